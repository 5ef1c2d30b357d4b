using System;
using System.Collections.Generic;
using System.Data;

namespace DataLayer
{
    /// <summary>
    /// Strongly typed access to data in DTPaths
    /// </summary>
    public class Path
    {
        private UCModel.DTPathsRow row;

        /// <summary>
        /// Create a Path wrapper for an underlying DTPathsRow
        /// </summary>
        /// <param name="r">Underlying DTPathsRow</param>
        public Path(UCModel.DTPathsRow r)
        {
            this.row = r;
        }

        /// <summary>
        /// Get the DataModel owning this DataObject
        /// </summary>
        public UCModel Model
        {
            get
            {
                if (row != null && row.Table != null)
                    return row.Table.DataSet as UCModel;
                else
                    return null;
            }
        }

        /// <summary>
        /// Delete this instance
        /// </summary>
        public void Delete()
        {
            // The steps are gathered and deleted while the row is still live. After row.Delete the
            // ID reads as 0, so the query could no longer find them.
            List<Step> steps = new Steps(Model).Select("Path=" + ID);
            foreach (Step s in steps)
            {
                s.Delete();
            }
            row.Delete();
            row = null;
        }

        /// <summary>
        /// Value comparison.
        /// </summary>
        /// <param name="obj">Object to compare</param>
        /// <returns>True if the same</returns>
        public override bool Equals(object obj)
        {
            // Identity is the row ID. Two wrappers over the same row compare equal, and all
            // invalid wrappers share ID 0.
            Path other = obj as Path;
            return (other != null) && (other.ID == this.ID);
        }

        /// <summary>
        /// Hash of this object
        /// </summary>
        /// <returns>Hash</returns>
        public override int GetHashCode()
        {
            return ID;
        }

        /// <summary>
        /// Determine if the underlying database row is in some way invalid
        /// </summary>
        /// <returns>True is there is no row or if the row has just been deleted</returns>
        private bool RowInvalid()
        {
            // A row removed by Delete, or never attached to a table, counts as invalid. Getters
            // then return empty defaults instead of throwing.
            return (row == null) || (row.RowState == DataRowState.Deleted) || (row.RowState == DataRowState.Detached);
        }

        /// <summary>
        /// Get/set the precondition for this path
        /// </summary>
        public string Precondition
        {
            get
            {
                if (RowInvalid())
                {
                    return "";
                }
                return row.Precondition;
            }
            set
            {
                row.Precondition = value;
            }
        }
        /// <summary>
        /// Get/set the extension point for this path
        /// </summary>
        public string ExtensionPoint
        {
            get
            {
                if (RowInvalid())
                {
                    return "";
                }
                return row.ExtensionPoint;
            }
            set
            {
                row.ExtensionPoint = value;
            }
        }
        /// <summary>
        /// Get/set the merge point
        /// </summary>
        public string MergePoint
        {
            get
            {
                if (RowInvalid())
                {
                    return "";
                }
                return row.MergePoint;
            }
            set
            {
                row.MergePoint = value;
            }
        }
        /// <summary>
        /// Get/set the casual description of this path
        /// </summary>
        public string CasualDescription
        {
            get
            {
                if (RowInvalid())
                {
                    return "";
                }
                return row.CasualDescription;
            }
            set
            {
                row.CasualDescription = value;
            }
        }
        /// <summary>
        /// Get the use case to which this path belongs
        /// </summary>
        public UseCase UseCase
        {
            get
            {
                if (RowInvalid())
                {
                    return null;
                }
                // The lookup goes by use case name, and the name is quote-encoded for the filter
                // expression. Only the first match is used.
                List<UseCase> cases = new UseCases(Model).Select("Name='" + Utility.QuoteEncode(row.UseCase) + "'");
                if ((cases != null) && (cases.Count > 0))
                {
                    return cases[0];
                }
                return null;
            }
        }
        /// <summary>
        /// Get/set internal info about the path
        /// </summary>
        public string AuxData
        {
            get
            {
                if (RowInvalid())
                {
                    return string.Empty;
                }
                // A trailing "P" in the stored value marks a parallel path. It is hidden from this
                // getter and kept by the setter, so callers see only the ordering text.
                if (row.AuxData.EndsWith("P"))
                {
                    return row.AuxData.Substring(0, row.AuxData.Length - 1);
                }
                else
                {
                    return row.AuxData;
                }
            }
            set
            {
                // The setter keeps the existing parallel marker. Passing a value ending in "P" on
                // a non-parallel path would itself read as parallel.
                if (row.AuxData.EndsWith("P"))
                {
                    row.AuxData = value + "P";
                }
                else
                {
                    row.AuxData = value;
                }
            }
        }
        /// <summary>
        /// Is this a parallel path
        /// </summary>
        public bool Parallel
        {
            get
            {
                if (RowInvalid())
                {
                    return false;
                }
                return ((row.AuxData != null) && (row.AuxData.EndsWith("P")));
            }
            set
            {
                // The marker is removed only when the path was parallel, and added only when it
                // was not, so the suffix never doubles.
                if (this.Parallel && !value)
                {
                    row.AuxData = row.AuxData.Substring(0, row.AuxData.Length-1);
                }
                else if (!this.Parallel)
                {
                    if (value) row.AuxData += "P";
                }
            }
        }
        /// <summary>
        /// Is this a primary path?
        /// </summary>
        public bool IsPrimary
        {
            get
            {
                if (RowInvalid())
                    return false;
                else
                    return row.Primary;
            }
        }
        /// <summary>
        /// Get the ID, which is PK for the path.
        /// </summary>
        public int ID
        {
            get
            {
                if (RowInvalid())
                {
                    return 0;
                }
                return row.ID;
            }
        }
        /// <summary>
        /// Get/set the ID of the Step from which this Path extends.
        /// </summary>
        public int ExtStepID
        {
            get
            {
                if (RowInvalid())
                {
                    return 0;
                }
                return row.ExtStepID;
            }
            set
            {
                row.ExtStepID = value;
            }
        }
        /// <summary>
        /// Get/set the ID of the Step to which this Path merges into.
        /// </summary>
        public int MrgStepID
        {
            get
            {
                if (RowInvalid())
                {
                    return 0;
                }
                return row.MrgStepID;
            }
            set
            {
                row.MrgStepID = value;
            }
        }
        /// <summary>
        /// Get list of Steps within this path.
        /// </summary>
        public List<Step> Steps
        {
            get
            {
                if (RowInvalid())
                {
                    // An invalid row yields an empty list rather than null, so callers can iterate
                    // without checks.
                    return new List<Step>();
                }
                return new Steps(Model).Select("Path=" + ID);
            }
        }
        /// <summary>
        /// Get the first Step in this Path.
        /// </summary>
        public Step FirstStep
        {
            get
            {
                if (RowInvalid())
                    return null;

                List<Step> steps = Steps;
                if (steps != null && steps.Count > 0)
                    return steps[0];
                else
                    return null;
            }
        }
        /// <summary>
        /// Get the last Step in this Path.
        /// </summary>
        public Step LastStep
        {
            get
            {
                if (RowInvalid())
                    return null;

                List<Step> steps = Steps;
                if (steps != null && steps.Count > 0)
                    return steps[steps.Count - 1];
                else
                    return null;
            }
        }
        /// <summary>
        /// Get Path that this one branches from
        /// </summary>
        public Path PathBranchedFrom
        {
            get
            {
                if (RowInvalid())
                {
                    return null;
                }
                // An ExtStepID of 0 means the path does not branch from any step.
                if (this.ExtStepID != 0)
                    return new Steps(Model).Find(this.ExtStepID).Path;
                else
                    return null;
            }
        }
        /// <summary>
        /// Get branch to which this step merges.
        /// </summary>
        public Path PathMergedTo
        {
            get
            {
                if (RowInvalid())
                {
                    return null;
                }
                if (this.MrgStepID != 0)
                    return new Steps(Model).Find(this.MrgStepID).Path;
                else
                    return null;
            }
        }
        /// <summary>
        /// Get getter to give a list of children
        /// </summary>
        public List<Path> Children
        {
            get
            {
                List<Path> kids = new List<Path>();
                if (RowInvalid())
                    return kids;

                // Children are found by scanning every path in the same use case and checking
                // which one it branches from.
                foreach (Path p in UseCase.Paths)
                {
                    if (this.Equals(p.PathBranchedFrom))
                    {
                        kids.Add(p);
                    }
                }
                return kids;
            }
        }
        /// <summary>
        /// Determines if this has child paths or is a child of another path.
        /// </summary>
        public bool HasBranchersOrMergers
        {
            get
            {
                if (RowInvalid())
                {
                    return false;
                }
                foreach (Path p in UseCase.Paths)
                {
                    if (this.Equals(p.PathBranchedFrom) || this.Equals(p.PathMergedTo))
                        return true;
                }
                return false;
            }
        }
        /// <summary>
        /// Get family: self first, then first descendant, then into second descendant
        /// on no children of first, then back, alternating pre-/post-insertion. 
        /// </summary>
        public List<Path> Family
        {
            get
            {
                List<Path> family = new List<Path>();
                if (RowInvalid())
                {
                    return family;
                }
                family.Add(this);
                List<Path> kids = this.Children ;
                for (int ind = 0; ind < kids.Count; ind++)
                {
                    // Odd-indexed children are appended after this path; even-indexed children are
                    // inserted before everything gathered so far.
                    if ((ind & 0x01) == 1)
                        family.AddRange(kids[ind].Family);
                    else
                        family.InsertRange(0,kids[ind].Family);
                }
                return family;
            }
        }
        /// <summary>
        /// Determines by contect if a ddeep compare of other Path and this is warranted.
        /// </summary>
        /// <param name="other">Other Path to compare.</param>
        /// <returns>True if deep compare is warranted, false if otherwise</returns>
        public bool SameAs(Path other)
        {
            if (RowInvalid() || other == null)
            {
                return false;
            }
            // Fields are compared before steps, so the cheap checks reject mismatches before any
            // step query.
            if (other.CasualDescription != this.CasualDescription) return false;
            if (other.ExtensionPoint != this.ExtensionPoint) return false;
            if (other.ExtStepID != this.ExtStepID) return false;
            if (other.IsPrimary != this.IsPrimary) return false;
            if (other.MergePoint != this.MergePoint) return false;
            if (other.MrgStepID != this.MrgStepID) return false;
            if (other.Precondition != this.Precondition) return false;
            if (other.UseCase.Name != this.UseCase.Name) return false;

            if (other.Steps.Count != this.Steps.Count) return false;
            foreach (Step os in other.Steps)
            {
                // Steps are matched by row ID, not by position, so a reordering with the same IDs
                // still counts as the same.
                Step ts = this.Steps.Find(delegate(Step cs) { return cs.ID == os.ID; });
                if ((ts == null) || (!ts.SameAs(os))) return false;
            }
            return true;
        }
        /// <summary>
        /// Get suitable string representation of this path.
        /// </summary>
        /// <returns>Use case name, with the precondition for an alternate path.</returns>
        public override string ToString()
        {
            // Alternate paths show the precondition in brackets only when one is set; a deleted
            // path reads as empty, as its getters do.
            if (RowInvalid()) return string.Empty;
            if (IsPrimary) return this.UseCase.Name + ": Primary path";
            else return this.UseCase.Name + ": Path" + (!string.IsNullOrEmpty(this.Precondition)?" ["+this.Precondition+"]":"");
        }
    }
    /// <summary>
    /// Collection of Paths from the model
    /// </summary>
    public class Paths
    {
        private UCModel model;

        /// <summary>
        /// Create an instance over a given data model
        /// </summary>
        /// <param name="m">Data model</param>
        public Paths(UCModel m)
        {
            this.model = m;
        }

        /// <summary>
        /// Translate a row set into a list of Paths
        /// </summary>
        /// <param name="ra">Row collection</param>
        /// <returns>Collection of Paths</returns>
        private static List<Path> ToList(DataRow[] ra)
        {
            List<Path> a = new List<Path>(ra.Length);
            foreach (DataRow r in ra)
            {
                UCModel.DTPathsRow tr = (UCModel.DTPathsRow)r;
                a.Add(new Path(tr));
            }

            return a;
        }

        /// <summary>
        /// List all the paths, ordered by a certain portion of the data
        /// </summary>
        /// <param name="order">Sorting order</param>
        /// <returns>List, perhaps empty</returns>
        public List<Path> AllOrderBy(string order)
        {
            // The filter "True" matches every row, so an ordering can be applied to the full
            // table.
            return Select("True", order);
        }

        /// <summary>
        /// List all paths
        /// </summary>
        /// <returns>Collection of paths</returns>
        public List<Path> All()
        {
            return AllOrderBy(null);
        }

        /// <summary>
        /// Query from our model
        /// </summary>
        /// <param name="where">Where clause</param>
        /// <returns>Query results</returns>
        public List<Path> Select(string where)
        {
            return Select(where, null);
        }

        /// <summary>
        /// Query from our model
        /// </summary>
        /// <param name="where">Where clause</param>
        /// <param name="order">Sorting order</param>
        /// <returns>Query results</returns>
        public List<Path> Select(string where, string order)
        {
            // Any query failure yields an empty list rather than an exception.
            try
            {
                DataRow[] selected = null;

                if (string.IsNullOrEmpty(where))
                {
                    selected = model.DTPaths.Select();
                }
                else if (string.IsNullOrEmpty(order))
                {
                    selected = model.DTPaths.Select(where);
                }
                else
                {
                    selected = model.DTPaths.Select(where, order);
                }
                return ToList(selected);
            }
            catch (Exception)
            {
                return new List<Path>();
            }
        }
        /// <summary>
        /// Get the path corresponding with this ID
        /// </summary>
        /// <param name="id">ID</param>
        /// <returns>Path instance, or null.</returns>
        public Path Find(int id)
        {
            UCModel.DTPathsRow row = model.DTPaths.FindByID(id);
            if (row == null)
                return null;
            else
                return new Path(row);
        }
        /// <summary>
        /// Create a new Path with given casual description and in given use case.
        /// </summary>
        /// <param name="pre">Precondition</param>
        /// <param name="ext">Extension point</param>
        /// <param name="mrg">Merge point</param>
        /// <param name="cas">Casual description</param>
        /// <param name="uc">Name of use case</param>
        /// <param name="primary">True for a primary path</param>
        /// <returns>Wrapper for the new Path</returns>
        public Path Create(string pre, string ext, string mrg, string cas, string uc, bool primary)
        {
            // AuxData starts empty, so the value assigned below has no parallel marker to
            // preserve.
            DataLayer.Path newPath = new Path(model.DTPaths.AddDTPathsRow(pre, ext, mrg, uc, cas, 0, 0, primary, ""));
            if (newPath.IsPrimary)
            {
                // The primary path always gets "000", so it sits ahead of every alternate numbered
                // by Reposition or by this method.
                newPath.AuxData = "000";
            }
            else
            {
                // The count already includes the row just added. With a primary path and two
                // earlier alternates the count is 4, so the new path gets "003".
                int nOrder = newPath.UseCase.Paths.Count;
                newPath.AuxData = string.Format("{0:000}",nOrder -1 );
            }
            return newPath;
        }
        /// <summary>
        /// Move a path above another
        /// </summary>
        /// <param name="replacer">Path to move</param>
        /// <param name="replacee">Path to move it above</param>
        /// <returns>The moved path</returns>
        static public Path Reposition(Path replacer, Path replacee)
        {
            if (replacer != null && replacee != null)
            {
                if (replacer.Equals(replacee))
                    return replacer;
                if (!replacer.UseCase.Equals(replacee.UseCase))
                    return replacer;
                if (replacer.IsPrimary || replacee.IsPrimary)
                    return replacer;

                DataLayer.UseCase uc = replacer.UseCase;
                List<DataLayer.Path> paths = uc.OtherPaths;
                // The insertion index is taken after removal, so the path lands just above the
                // target whichever side it came from.
                paths.Remove(replacer);
                int dropIndex = paths.IndexOf(replacee);
                paths.Insert(dropIndex, replacer);

                // Every alternate path is renumbered from "001" in list order. For four alternates
                // this gives "001" to "004", overwriting whatever numbers they had. Setting
                // AuxData keeps any "P" parallel marker.
                for (int i = 0; i < paths.Count; i++)
                {
                    paths[i].AuxData = string.Format("{0:000}", i + 1);
                }
            }

            return replacer;
        }

        /// <summary>
        /// Create a new auto-generated path
        /// </summary>
        /// <param name="uc">Use case</param>
        /// <param name="primary">True for a primary path</param>
        /// <returns>The new path</returns>
        public Path NewPath(string uc, bool primary)
        {
            int nInd = 1;
            DataLayer.UseCase useCase = new UseCases(model).Find(uc);
            if (useCase != null)
            {
                List<DataLayer.Path> paths = useCase.Paths;
                const int kMax = 10000;
                // The first free "Alt path N" label from 1 upward is used. If all numbers below
                // 10000 are taken, or the use case is not found, the label is "Alt path 1".
                for (int npn = 1; npn < kMax; npn++)
                {
                    if (!paths.Exists(delegate(Path p) { return p.ExtensionPoint == "Alt path " + npn; }))
                    {
                        nInd = npn;
                        break;
                    }
                }
            }
            return Create("","Alt path " + nInd, string.Empty, string.Empty, uc, primary);
        }
        /// <summary>
        /// Create a new path based upon an existing path.
        /// </summary>
        /// <param name="p">Path to replicate.</param>
        /// <param name="ucNameTable">Renamed use cases.</param>
        /// <param name="stepTable">Path step mapping</param>
        /// <returns>The new path, or the given path if it already belongs to this model</returns>
        public Path MergePath(Path p, Dictionary<string, string> ucNameTable, Dictionary<int, int> stepTable)
        {
            // A path that already belongs to this model is returned as is, with no copy.
            if (p != null && this.model == p.Model)
            {
                /* can't merge path into same model */
                return p;
            }
            // The indexer throws when the use case name has no entry in the rename table.
            Path np = Create(p.Precondition, p.ExtensionPoint, p.MergePoint, p.CasualDescription, ucNameTable[p.UseCase.Name], p.IsPrimary);
            Steps msp = new Steps(model);
            foreach (Step os in p.Steps)
            {
                Step ns = msp.MergeStepPath(os, np, ucNameTable);
                // Dictionary.Add throws if a source step ID is already mapped, so the table must
                // not already hold entries for this path's steps.
                stepTable.Add(os.ID, ns.ID);
            }

            return np;
        }
    }
}

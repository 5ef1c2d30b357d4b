using System;
using System.Collections.Generic;
using System.Data;

namespace DataLayer
{
    /// <summary>
    /// Strongly typed access to data in DTSteps
    /// </summary>
    public class Step
    {
        // Modifiers characters that indicate install at insert point between numbered steps.
        const string modifiers = " abcdefghijkmnopqrstuvwxyzABCDEFGHIJKMNPQRSTUVWXYZ";
        private UCModel.DTStepsRow row;

        /// <summary>
        /// Create a Step wrapper for an underlying Step
        /// </summary>
        /// <param name="r">Underlying Step</param>
        public Step(UCModel.DTStepsRow r)
        {
            this.row = r;
        }

        /// <summary>
        /// Get the DataModel owning this DataObject
        /// </summary>
        private UCModel Model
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
        /// Mark this instance as deleted.
        /// </summary>
        public void Delete()
        {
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
            Step other = obj as Step;
            // Steps are equal when they share a path ID and a displayed number, not when they
            // share a row ID.
            return (other != null) && (other.Path.ID == this.Path.ID) && (other.Number == this.Number);
        }
        /// <summary>
        /// Hash of this object.
        /// </summary>
        /// <returns>Hash</returns>
        public override int GetHashCode()
        {
            // Equal steps share their number, so the number's hash agrees with Equals.
            return Number.GetHashCode();
        }
        /// <summary>
        /// Determine if the underlying database row is in some way invalid
        /// </summary>
        /// <returns>True is there is no row or if the row has just been deleted</returns>
        private bool RowInvalid()
        {
            // Deleted or detached rows make every getter return an empty default.
            return (row == null) || (row.RowState == DataRowState.Deleted) || (row.RowState == DataRowState.Detached);
        }

        /// <summary>
        /// Get the step number, as per the generator numbering sceme.
        /// </summary>
        public string Number
        {
            get
            {
                if (RowInvalid())
                {
                    return "";
                }
                /* if base path (no extensions) then base steps are numbered literally. otherwise
                 * we put a letter in between to imply ordering based on extension steps affected. */
                if (this.Path == null || this.Path.IsPrimary)
                    return row.Number.ToString();
                // Sibling paths extending from the same step are ranked by ascending ID. That rank
                // selects the letter placed between the parent's number and this step's number.
                List<Path> ps = new Paths(Model).Select("ExtStepID=" + Path.ExtStepID, "ID ASC");
                if (ps.Count == 0)
                        return row.Number.ToString();
                int eind = 0;
                foreach (Path sibling in ps)
                {
                    if (sibling.ID == Path.ID)
                    {
                        Step sprev = new Steps(Model).Find(Path.ExtStepID);
                        // The first sibling gets no letter, for example "3.2". The second gets
                        // modifiers[1], for example "3a.2", and so on. Index 0 of modifiers is
                        // never reached here. Once the rank passes the table length, the plain
                        // number is returned.
                        if (sprev != null && eind == 0)
                            return sprev.Number + "." + row.Number.ToString();
                        else if (sprev != null && eind<modifiers.Length)
                            return sprev.Number + modifiers[eind] + "." + row.Number.ToString();
                        else
                            return row.Number.ToString();
                    }
                    eind++;
                }
                return row.Number.ToString();
            }
            set
            {
                if (string.IsNullOrEmpty(value)) return;

                /* take last thing after the '.' and parse it as a number */
                int dot = value.LastIndexOf('.');
                string vs = value.Substring(dot + 1);
                int vn;
                if (!System.Int32.TryParse(vs, out vn))
                    return;

                row.Number = vn;
            }
        }
        /// <summary>
        /// Get the raw actual number of this step.
        /// </summary>
        public int NumberValue
        {
            get
            {
                if (RowInvalid())
                {
                    return 0;
                }
                return row.Number;
            }
        }
        /// <summary>
        /// Get/set the type of this step
        /// </summary>
        public string Type
        {
            get
            {
                if (RowInvalid())
                {
                    return "";
                }
                return row.Type;
            }
            set
            {
                row.Type = value;
            }
        }
        /// <summary>
        /// Get/set the generative description of the text
        /// </summary>
        public string Description
        {
            get
            {
                if (RowInvalid())
                {
                    return "";
                }
                return row.Description;
            }
            set
            {
                row.Description = value ?? string.Empty;
            }
        }
        /// <summary>
        /// Get/set the include case for this step
        /// </summary>
        public string Include
        {
            get
            {
                if (RowInvalid())
                {
                    return "";
                }
                return row.Include;
            }
            set
            {
                row.Include = value ?? string.Empty;
            }
        }
        /// <summary>
        /// Get the path to which this step belongs
        /// </summary>
        public Path Path
        {
            get
            {
                if (RowInvalid())
                {
                    return null;
                }
                List<Path> paths = new Paths(Model).Select("ID=" + row.Path);
                if ((paths != null) && (paths.Count > 0))
                {
                    return paths[0];
                }
                return null;
            }
        }
        /// <summary>
        /// Get the previous step or null if this step has no predecessors.
        /// </summary>
        /// <returns>Step or null</returns>
        public Step GetPredecessor()
        {
            if (RowInvalid())
            {
                return null ;
            }
            List<Step> steps = Path.Steps ;
            // The position is found through Equals, which compares path and displayed number. A
            // step not found in the list gets no predecessor.
            int ind = steps.IndexOf(this);
            if (ind <= 0)
                return null;
            return steps[ind - 1];
        }
        /// <summary>
        /// Get the next step or null if this step has no successors.
        /// </summary>
        /// <returns>Step or null</returns>
        public Step GetSuccessor()
        {
            if (RowInvalid())
            {
                return null;
            }
            List<Step> steps = this.Path.Steps ;
            int ind = steps.IndexOf(this);
            if (ind >= steps.Count - 1 || ind < 0)
                return null;
            else
                return steps[ind + 1];
        }
        /// <summary>
        /// Get list of paths to which this step involves some branching behavior.
        /// </summary>
        public List<Path> BranchPaths
        {
            get
            {
                if (RowInvalid())
                {
                    return new List<Path>();
                }
                // The filter is restricted to this use case's name as well as the step ID.
                return new Paths(Model).Select("ExtStepID=" + ID + " AND UseCase='" + Utility.QuoteEncode(Path.UseCase.Name) + "'");
            }
        }
        /// <summary>
        /// Get list of first steps in paths branching from this step.
        /// </summary>
        public List<Step> BranchSteps
        {
            get
            {
                List<Step> steps = new List<Step>();
                if (RowInvalid())
                {
                    return steps;
                }
                foreach (Path p in BranchPaths)
                {
                    List<Step> ss = p.Steps;
                    if (ss != null && ss.Count > 0)
                    {
                        steps.Add(ss[0]);
                    }
                }
                return steps;
            }
        }
        /// <summary>
        /// Get list of paths to which this step involves some merging behavior.
        /// </summary>
        public List<Path> MergePaths
        {
            get
            {
                if (RowInvalid())
                {
                    return new List<Path>();
                }
                return new Paths(Model).Select("MrgStepID=" + ID + " AND UseCase='" + Utility.QuoteEncode(Path.UseCase.Name) + "'");
            }
        }
        /// <summary>
        /// Get list of last steps in paths merging into this step (there can be more than one).
        /// </summary>
        public List<Step> MergeSteps
        {
            get
            {
                List<Step> steps = new List<Step>();
                if (RowInvalid())
                {
                    return steps;
                }

                foreach (Path p in MergePaths)
                {
                    List<Step> ss = p.Steps;
                    if (ss != null && ss.Count > 0)
                    {
                        steps.Add(ss[ss.Count-1]);
                    }
                }
                return steps;
            }
        }
        /// <summary>
        /// Get the ID of this item.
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
        /// Get a string description of this step.
        /// </summary>
        /// <returns>String admissible as step</returns>
        public override string ToString()
        {
            if (RowInvalid())
            {
                return "";
            }
            return Number;
        }
        /// <summary>
        /// Determines by contect if a ddeep compare of other Step and this is warranted.
        /// </summary>
        /// <param name="other">Other Step to compare.</param>
        /// <returns>True if deep compare is warranted, false if otherwise</returns>
        public bool SameAs(Step other)
        {
            if (RowInvalid())
            {
                return false;
            }
            // Row IDs must match. Steps from separate models match only if their IDs happen to
            // coincide.
            if (other.ID != this.ID) return false;
            if (other.Description != this.Description) return false;
            if (other.Include != this.Include) return false;
            if (other.Type != this.Type) return false;
            return true;
        }
    }
    /// <summary>
    /// Collection of Steps from the model
    /// </summary>
    public class Steps: System.Collections.IComparer
    {
        private UCModel model;

        /// <summary>
        /// Translate row set into a list of step.
        /// </summary>
        /// <param name="ra">Row collection</param>
        /// <returns>Collection of Steps</returns>
        private static List<Step> ToList(DataRow[] ra)
        {
            List<Step> a = new List<Step>(ra.Length);
            foreach (DataRow r in ra)
            {
                UCModel.DTStepsRow tr = (UCModel.DTStepsRow)r;
                a.Add(new Step(tr));
            }

            return a;
        }

        /// <summary>
        /// Create an instance over a given data model
        /// </summary>
        /// <param name="m">Data model</param>
        public Steps(UCModel m)
        {
            this.model = m;
        }
        /// <summary>
        /// Query all steps from a given use case, excluding a given path.
        /// </summary>
        /// <param name="ucName">Name of use case</param>
        /// <param name="excludedPathID">Path to exclude</param>
        /// <returns>List of steps</returns>
        public List<Step> SelectFromUseCaseExcludingPath(string ucName, int excludedPathID)
        {
            List<Path> paths = new Paths(model).Select("UseCase='" + Utility.QuoteEncode(ucName) + "'");
            List<Step> steps = new List<Step>();
            foreach (Path p in paths)
            {
                if (p.ID != excludedPathID)
                {
                    steps.AddRange(Select("Path=" + p.ID));
                }
            }

            return steps;
        }
        /// <summary>
        /// Get list of all steps including the given use case
        /// </summary>
        /// <param name="ucName">Name of Include case</param>
        /// <returns>Collection of steps</returns>
        public List<Step> IncludersOfUseCase(string ucName)
        {
            return Select("Include='" + Utility.QuoteEncode(ucName) + "'");
        }
        /// <summary>
        /// Query from our model
        /// </summary>
        /// <param name="where">Where clause</param>
        /// <returns>Query results</returns>
        public List<Step> Select(string where)
        {
            // Any failure in the filter expression is swallowed and yields an empty list, so a bad
            // query looks the same as no matches.
            try
            {
                DataRow[] selected = null;

                if (string.IsNullOrEmpty(where))
                {
                    selected = model.DTSteps.Select("", "Number ASC");
                }
                else
                {
                    // Steps always come back in ascending number order. FirstStep, LastStep,
                    // GetPredecessor and GetSuccessor rely on this ordering.
                    selected = model.DTSteps.Select(where, "Number ASC");
                }
                return ToList(selected);
            }
            catch (Exception)
            {
                return new List<Step>();
            }
        }
        /// <summary>
        /// Get the Step matching a given id, if any
        /// </summary>
        /// <param name="id">ID</param>
        /// <returns>Step instance, or null.</returns>
        public Step Find(int id)
        {
            UCModel.DTStepsRow row = model.DTSteps.FindByID(id);
            if (row != null)
                return new Step(row);
            else
                return null;
        }
        /// <summary>
        /// Create a new DTStep
        /// </summary>
        /// <param name="num">Step number</param>
        /// <param name="tp">Step type</param>
        /// <param name="desc">Step description</param>
        /// <param name="pathId">Associated path</param>
        /// <returns>New step</returns>
        public Step Create(string num, string tp, string desc, int pathId)
        {
            int ival;
            // An unparsable number becomes 0.
            System.Int32.TryParse(num, out ival );
            return new Step(model.DTSteps.AddDTStepsRow(ival, tp, desc, pathId, string.Empty));
        }
        /// <summary>
        /// Create a new step with type from a given as-yet-unadded step.
        /// </summary>
        /// <param name="stepNum">Step number to insert new step before</param>
        /// <param name="pathId">Path associated</param>
        /// <returns>New step</returns>
        public Step NewStep(int stepNum,int pathId)
        {
            /* shift all up here */
            DataLayer.Path mp = new Paths(model).Find(pathId);
            if (mp == null)
                return null;
            List<DataLayer.Step> ssAfter = mp.Steps;
            // Every step numbered at or above stepNum moves up by one to open a gap. Inserting at
            // 2 into 1,2,3 gives 1,3,4 plus the new step 2.
            foreach (DataLayer.Step ss in ssAfter)
            {
                if (ss.NumberValue >= stepNum)
                    ss.Number = (ss.NumberValue + 1).ToString ();
            }
            return Create(stepNum.ToString(), "", "",pathId);
        }
        /// <summary>
        /// Create a new step after any and all steps in a path.
        /// </summary>
        /// <param name="p">Path to assign the step</param>
        /// <returns>Instance of Step</returns>
        public Step NewStepInPath(Path p)
        {
            if (p == null)
                return null;
            List<Step> ss = p.Steps;
            if (ss.Count == 0)
            {
                return (new Steps(p.Model)).NewStep(1, p.ID);
            }
            // The new step is numbered one past the current last step, so nothing has to shift. An
            // empty path starts at 1.
            return (new Steps(p.Model)).NewStep(ss[ss.Count-1].NumberValue+1, p.ID);
        }
        /// <summary>
        /// Remove a step and renumber the steps after it.
        /// </summary>
        /// <param name="s">Step</param>
        public static void RemoveStep(Step s)
        {
            if (s== null)
                return;
            // The path and number are read before Delete, because both read as null or 0 once the
            // row is deleted.
            DataLayer.Path sp = s.Path;
            int sn = s.NumberValue ;
            s.Delete();
            List<Step> ssAfter = sp.Steps;
            // The steps after the removed one each move down by one. Removing 2 from 1,2,3,4
            // leaves 1,2,3.
            foreach (Step ss in ssAfter)
            {
                if (ss.NumberValue > sn )
                    ss.Number = (ss.NumberValue - 1).ToString();
            }
        }
        /// <summary>
        /// Clone a step from another model, adding into another.
        /// </summary>
        /// <param name="s">Step to incorporate</param>
        /// <param name="p">Path to receive the new step</param>
        /// <param name="ucNameTable">renamed use cases.</param>
        /// <returns>Step in another model</returns>
        public Step MergeStepPath(Step s, Path p, Dictionary<string , string > ucNameTable)
        {
            // A step from this same model is returned unchanged rather than duplicated.
            if (s != null && s.Path != null && model == s.Path.Model)
            {
                return s;
            }
            // The step is appended at its source number, shifting any existing steps at or above
            // it. Include is copied under the new name of a use case the rename table holds.
            Step ns = (new Steps(p.Model)).NewStep(s.NumberValue, p.ID);
            ns.Description = s.Description;
            ns.Type = s.Type;
            if (!string.IsNullOrEmpty(s.Include) && ucNameTable.ContainsKey(s.Include))
                ns.Include = ucNameTable[s.Include];
            return ns;
        }

        /// <summary>
        /// Compare two elements
        /// </summary>
        /// <param name="ox">First</param>
        /// <param name="oy">Second</param>
        /// <returns>Result to be used by sort method.</returns>
        public int Compare(object ox, object oy)
        {
            Step sx = ox as Step;
            Step sy = oy as Step;
            // A null or non-Step value sorts before everything else.
            if (sx == null)
                return -1;
            if (sy == null)
                return 1;
            // The ordering uses the raw stored number, so steps on different paths with the same
            // number compare equal.
            return sx.NumberValue - sy.NumberValue;
        }
    }
}

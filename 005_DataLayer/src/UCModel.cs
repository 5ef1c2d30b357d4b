using System;
using System.Collections.Generic;
using System.Drawing;

namespace DataLayer
{
    #region Observer

    public static class UCModels
    {
        /// <summary>
        /// A static list, so observers are shared across all models and stay registered until they
        /// are detached.
        /// </summary>
        private static List<IObserver> obsList = new List<IObserver>();

        public static void Attach(IObserver o)
        {
            // Null and duplicate observers are ignored, so each one is told only once per Notify.
            if (o != null && !obsList.Contains(o))
                obsList.Add(o);
        }
        public static void Detach(IObserver o)
        {
            if (obsList.Contains(o))
                obsList.Remove(o);
        }
        public static void Notify(object o)
        {
            // Attaching or detaching an observer while this loop runs makes the enumeration throw.
            foreach (IObserver io in obsList)
                io.Update(o);
        }

        #region Utility

        /// <summary>
        /// Take two UCModel.'Candidate' or similar collections and return two aligned lists:
        /// [0] holds the proposed instances (null where only the latest has one); [1] holds the matching latest instances (null where none).
        /// </summary>
        /// <param name="proposed"></param>
        /// <param name="latest"></param>
        /// <returns>The two aligned lists</returns>
        public static List<T>[] Difference<T>(List<T> proposed, List<T> latest)
        {
            // Both lists always have the same length; index i pairs a proposed item with its
            // match, or with null.
            List<T>[] dl = new List<T>[] { new List<T>(), new List<T>() };
            foreach (T pt in proposed)
            {
                // Matching uses each type's Equals, so for packages a pair means the same name.
                T lt = latest.Find(l => l.Equals(pt));
                dl[0].Add(pt);
                dl[1].Add(lt);
            }
            foreach (T lt in latest)
            {
                T pt = proposed.Find(p => p.Equals(lt));
                // Only latest items with no proposed match are added, with null on the proposed
                // side, so matched pairs appear just once.
                if (pt == null)
                {
                    dl[0].Add(pt);
                    dl[1].Add(lt);
                }
            }
            return dl;
        }

        /// <summary>
        /// Return true if the given two instances are physically equal or are not
        /// physically equal and are considered equal.
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public static bool Same<T>(T a, T b)
        {
            // Null on both sides counts as the same.
            if (a == null && b == null)
                return true;
            if (a != null && b != null && a.Equals(b))
                return true;
            return false;
        }

        /// <summary>
        /// Compare two Lists for the same Count and same elements.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="al"></param>
        /// <param name="bl"></param>
        /// <returns></returns>
        public static bool ListSame<T>(List<T> al, List<T> bl)
        {
            if (al == null && bl == null)
                return true;
            // Only checks that each item of al has an equal in bl; with equal counts, repeated
            // items can still make differing lists compare as the same.
            if (al != null && bl != null && al.Count == bl.Count)
            {
                foreach (T a in al)
                {
                    T b = bl.Find(b2 => a.Equals(b2));
                    if (b == null)
                        return false;
                }
                return true;
            }
            return false;
        }

        #endregion Utility
    }

    #endregion Observer

    #region Drawing

    public class DrawingPoint
    {
        private UCModel.DTDrawingPointsRow row = null;

        public DrawingPoint(UCModel.DTDrawingPointsRow r)
        {
            row = r;
        }

        public UCModel Model
        {
            get{ return row != null && row.Table != null ? row.Table.DataSet as UCModel : null; }
        }

        /// <summary>
        /// Deletes the row in the drawing points.  It no longer exists,
        /// can't be used, can't be looked-up.  Deletion is used for abandonment.
        /// </summary>
        public void Delete()
        {
            row.Delete();
            row = null;
        }

        #region Overrides

        public override bool Equals(object obj)
        {
            DrawingPoint dp = obj as DrawingPoint;
            // Points are equal when name, source, destination and index all match; the location is
            // not compared.
            return dp != null && dp.Name == Name && dp.Source == Source && dp.Destination == Destination && dp.Index == Index;
        }
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion Overrides

        private bool RowInvalid()
        {
            return row == null || row.RowState == System.Data.DataRowState.Deleted || row.RowState == System.Data.DataRowState.Detached;
        }
        public string Name
        {
            get{ return RowInvalid() ? string.Empty : row.Name; }
            set { row.Name = value; }
        }
        public string Source
        {
            get{ return RowInvalid() ? string.Empty : row.Source; }
            set { row.Source = value; }
        }
        public string Destination
        {
            get{ return RowInvalid() ? string.Empty : row.Destination; }
            set { row.Destination = value; }
        }
        public int Index
        {
            get { return RowInvalid() ? 0 : row.Index; }
            set { row.Index = value; }
        }
        public PointF Location
        {
            get { return RowInvalid() ? new PointF(0.0f, 0.0f) : new PointF(row.X, row.Y); }
            set { row.X = value.X; row.Y = value.Y; }
        }
    }

    public class DrawingPoints
    {
        private UCModel model;

        public DrawingPoints(UCModel m)
        {
            this.model = m;
        }

        private static List<DrawingPoint> ToList(System.Data.DataRow[] ra)
        {
            List<DrawingPoint> al = new List<DrawingPoint>(ra.Length);
            foreach (System.Data.DataRow r in ra)
            {
                UCModel.DTDrawingPointsRow dr = (UCModel.DTDrawingPointsRow)r;
                al.Add(new DrawingPoint(dr));
            }
            return al;
        }

        /// <summary>
        /// Get all the drawing points entries
        /// </summary>
        /// <param name="order"></param>
        /// <returns></returns>
        public List<DrawingPoint> AllOrderBy(string order)
        {
            return Select("True", order);
        }
     
        /// <summary>
        /// Get all the drawing points entries
        /// </summary>
        /// <returns></returns>
        public List<DrawingPoint> All()
        {
            return AllOrderBy(null);
        }

        /// <summary>
        /// Select all DrawingPoints sans specific order
        /// </summary>
        /// <param name="where"></param>
        /// <returns></returns>
        public List<DrawingPoint> Select(string where)
        {
            return Select(where, null);
        }

        /// <summary>
        /// Get the specified set of drawing points
        /// </summary>
        /// <param name="where"></param>
        /// <param name="orderBy"></param>
        /// <returns></returns>
        public List<DrawingPoint> Select(string where, string orderBy)
        {
            try
            {
                System.Data.DataRow[] dr = null;
                // Unlike the other collections, a null or empty filter is passed straight to
                // DataTable.Select, which returns every row.
                if (String.IsNullOrEmpty(orderBy)) {
                    dr = model.DTDrawingPoints.Select(where);
                } else {
                    dr = model.DTDrawingPoints.Select(where, orderBy);
                }
                return ToList(dr);
            }
            catch (System.Exception ) { }
            return new List<DrawingPoint>();
        }

        public List<DrawingPoint> SelectPointSet(string nm, string src, string dst)
        {
            // The values are quote-encoded so that names with quotes do not break the filter; the
            // points come back in Index order.
            List<DrawingPoint> points = Select("Name='" + Utility.QuoteEncode(nm) + "' AND " + 
                "Source='" + Utility.QuoteEncode(src) + "' AND " + 
                "Destination='" + Utility.QuoteEncode(dst) + "'", "Index ASC");
            return points;
        }

        public DrawingPoint Find(string nm, string src, string dst, int idx)
        {
            List<DrawingPoint> set = SelectPointSet(nm, src, dst);
            foreach (DrawingPoint dp in set)
            {
                if (dp.Index == idx)
                    return dp;
            }
            return null;
        }

        public DrawingPoint SelectGraphicalItem(string nm, string name)
        {
            List<DrawingPoint> set = SelectPointSet(nm, name, String.Empty);
            // Finds the single point whose source is the given name and whose destination is
            // empty; zero or several matches give null.
            if (set.Count != 1) // This is the assumption - only one point will ever exist with a given name
                return null;
            return set[0];
        }

        public DrawingPoint Create(string nm, string src, string dst, int idx, PointF p)
        {
            return new DrawingPoint(model.DTDrawingPoints.AddDTDrawingPointsRow(nm, src, dst, idx, p.X, p.Y));
        }

        public void DeleteByName(string nm)
        {
            List<DrawingPoint> rx = this.Select("Name='" + Utility.QuoteEncode(nm) + "'");
            foreach (DrawingPoint dp in rx)
                dp.Delete();
        }

        public void DeleteByPrefix(string prefix)
        {
            // Matches every name that starts with the prefix, through the LIKE wildcard.
            List<DrawingPoint> rx = this.Select("Name LIKE '" + Utility.QuoteEncode(prefix) + "%'");
            foreach (DrawingPoint dp in rx)
                dp.Delete();
        }
    }

    #endregion Drawing

    #region Packages

    public class Package
    {
        private UCModel.DTPackagesRow row = null;

        public Package(UCModel.DTPackagesRow r)
        {
            row = r;
        }

        public UCModel Model
        {
            get { return row != null && row.Table != null ? row.Table.DataSet as UCModel : null; }
        }

        /// <summary>
        /// Deletes the package row and its use cases.  It no longer exists,
        /// can't be used, can't be looked-up.  Deletion is used for abandonment.
        /// </summary>
        public void Delete()
        {
            // The use cases are gathered while the name still reads, since the query filters on
            // Name and that reads empty once the row is deleted.
            List<UseCase> ul = UseCases;
            foreach (UseCase uc in ul)
                uc.Delete();
            row.Delete();
            row = null;
        }

        #region Overrides

        /// <summary>
        /// Packages are equal by name, which is the key of DTPackages.
        /// </summary>
        public override bool Equals(object obj)
        {
            Package pf = obj as Package;
            return pf != null && pf.Name == this.Name;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion Overrides

        private bool RowInvalid()
        {
            return row == null || row.RowState == System.Data.DataRowState.Deleted || row.RowState == System.Data.DataRowState.Detached;
        }

        /// <summary>
        /// The Name must be unique for all defined Packages.
        /// When changing the value, any UseCase's Package references must also be changed,
        /// </summary>
        public string Name
        {
            get { return RowInvalid() ? "" : row.Name; }
            set 
            { 
                // An empty name or the current name does nothing; a name already in use throws
                // before anything changes.
                if (String.IsNullOrEmpty(value) || row.Name == value)
                    return;
                if ((new Packages(Model)).Find(value) != null)
                    throw new ArgumentException("Package with this name already exists");
                // The use cases are listed under the old name first, because after the rename the
                // query would find none and their references would go stale.
                List<UseCase> ucl = this.UseCases;
                row.Name = value;
                foreach (UseCase uc in ucl)
                    uc.PackageName = value;
            }
        }
        public string Description
        {
            get { return RowInvalid() ? "" : row.Description; }
            set { row.Description = value; }
        }

        public List<UseCase> UseCases
        {
            get
            {
                if (RowInvalid())
                    return new List<UseCase>(); // empty
                return (new UseCases(Model)).Select("Package='" + Utility.QuoteEncode(Name) + "'", "Name ASC");
            }
        }

        /// <summary>
        /// Removes duplicates by Equals, so an actor shared by several use cases is listed once, in
        /// the order first met.
        /// </summary>
        private static void InsertActorIfNotThere(Actor ac, List<Actor> al)
        {
            foreach (Actor a in al)
            {
                if (ac.Equals(a))
                    return;
            }
            al.Add(ac);
        }

        public List<Actor> PackageActors
        {
            get
            {
                List<Actor> al = new List<Actor>();
                if (RowInvalid())
                    return al;
                List<UseCase> ucl = UseCases;
                foreach (UseCase uc in ucl)
                {
                    List<Actor> cal = uc.Actors;
                    foreach (Actor c in cal)
                        InsertActorIfNotThere(c, al);
                }
                return al;
            }
        }

        /// <summary>
        /// True if the other package has the same name and description
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        public bool SameAs(Package other)
        {
            if (RowInvalid() || other == null || other.Name != Name || other.Description != Description)
                return false;
            return true;
        }
    }

    public class Packages
    {
        private UCModel model;

        public Packages(UCModel m)
        {
            this.model = m;
        }

        private static List<Package> ToList(System.Data.DataRow[] ra)
        {
            List<Package> al = new List<Package>(ra.Length);
            foreach (System.Data.DataRow r in ra)
            {
                UCModel.DTPackagesRow pr = (UCModel.DTPackagesRow)r;
                al.Add(new Package(pr));
            }
            return al;
        }

        /// <summary>
        /// Get all the packages
        /// </summary>
        /// <param name="order"></param>
        /// <returns></returns>
        public List<Package> AllOrderBy(string order)
        {
            return Select("True", order);
        }

        /// <summary>
        /// Get all the packages
        /// </summary>
        /// <returns></returns>
        public List<Package> All()
        {
            return AllOrderBy(null);
        }

        /// <summary>
        /// Get the specified set of packages
        /// </summary>
        /// <param name="where"></param>
        /// <param name="order"></param>
        /// <returns></returns>
        public List<Package> Select(string where, string order)
        {
            try
            {
                System.Data.DataRow[] dr = null;
                if (String.IsNullOrEmpty(where)) {
                    dr = model.DTPackages.Select();
                } else if (String.IsNullOrEmpty(order)) {
                    dr = model.DTPackages.Select(where);
                } else {
                    dr = model.DTPackages.Select(where, order);
                }
                return ToList(dr);
            }
            catch (System.Exception ) { }
            return new List<Package>();
        }

        /// <summary>
        /// Find the specific package
        /// </summary>
        /// <param name="nm"></param>
        /// <returns></returns>
        public Package Find(string nm)
        {
            UCModel.DTPackagesRow pr = model.DTPackages.FindByName(nm);
            if (pr != null)
                return new Package(pr);
            return null;
        }

        /// <summary>
        /// Create a new package
        /// </summary>
        /// <param name="nm"></param>
        /// <param name="desc"></param>
        /// <returns></returns>
        public Package Create(string nm, string desc)
        {
            if (Find(nm) == null)
                return new Package(model.DTPackages.AddDTPackagesRow(nm, desc));
            return null;
        }

        /// <summary>
        /// Create new package with unique name
        /// </summary>
        /// <returns></returns>
        public Package NewPackage()
        {
            return UniqueNamedPackage("Package");
        }

        /// <summary>
        /// Get a unique name built upon the given string. If the string is not used, it is used instead of
        /// appending numbers to it.
        /// </summary>
        /// <param name="baseName"></param>
        /// <returns></returns>
        public Package UniqueNamedPackage(string baseName)
        {
            // The base name is used unchanged when it is free; otherwise "Package1", "Package2"
            // and so on are tried.
            Package pkg = Create(baseName, "");
            if (pkg != null)
                return pkg;
            for (int count = 1; count < 1000000; ++count)
            {
                pkg = Create(baseName + count, "");
                if (pkg != null)
                    return pkg;
            }
            return null;
        }

        /// <summary>
        /// Merge a provided package into the current collection. The resulting instance may have a different primary key.
        /// For example, imagine Module A contains UCPackage Z and Module B also contains UCPackage Z. A client selects 
        /// UCPackage Z from Module B to inject into Module A under then current Z's key 001; there is also the possibility 
        /// the the provided UCPackage Z's contents could differ. In this case, UCPackage Z from Module B gets a new unique 
        /// dictionary index. It becomes a separate but duplicate UCPackage. Subsequent changes to a single UCPackage are still synced 
        /// up for unique dictionary entries.
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        public Package MergePackage(Package p)
        {
            // A package from the same model is returned as is; a null package gets past this test
            // and fails when its name is read.
            if (p != null && p.Model == model)
                return p;
            Package pn = UniqueNamedPackage(p.Name);
            pn.Description = p.Description;
            // Merge all UseCases in p into the collection 
            Dictionary<int, int> ir = new Dictionary<int, int>();
            // Step ID 0 maps to 0, so links that hold no step keep their 0 through the remapping.
            ir.Add(0, 0);
            Dictionary<string, string> remap = new Dictionary<string, string>();
            UseCases ucs = new UseCases(model);
            // The first pass copies every use case and records old-to-new names in remap and
            // old-to-new step IDs in ir; links are fixed only afterwards, since their targets must
            // exist first.
            foreach (UseCase uc in p.UseCases)
                ucs.MergeUseCase(uc, pn, remap, ir);
            foreach (UseCase uc in p.UseCases)
            {
                if (String.IsNullOrEmpty(uc.Extends))
                    continue;
                // The copied use case is found through its new name; a link whose target was not
                // copied in this merge stays as the merge left it.
                if (!remap.ContainsKey(uc.Name))
                    continue;
                string nm = remap[uc.Name];
                if (String.IsNullOrEmpty(nm))
                    continue;
                UseCase other = ucs.Find(nm);
                if (other == null)
                    continue;
                if (!remap.ContainsKey(uc.Extends))
                    continue;
                other.Extends = remap[uc.Extends];
                // The merge step is remapped only when the extension step was, so the two stay a
                // pair.
                if (ir.ContainsKey(uc.ExtStepID))
                {
                    other.ExtStepID = ir[uc.ExtStepID];
                    if (uc.PrimaryPath != null && ir.ContainsKey(uc.PrimaryPath.MrgStepID))
                        other.PrimaryPath.MrgStepID = ir[uc.PrimaryPath.MrgStepID];
                }
            }
            Steps stp = new Steps(model);
            foreach (UseCase uc in p.UseCases)
            {
                foreach (Path pe in uc.Paths)
                {
                    foreach (Step sp in pe.Steps)
                    {
                        if (String.IsNullOrEmpty(sp.Include))
                            continue;// not an included use case remap
                        if (!ir.ContainsKey(sp.ID))
                            continue;// there were no steps that could be an anchor for this uc.
                        if (!remap.ContainsKey(sp.Include))
                            continue;// no new name for a use case to be included.
                        // A step ID found in ir has a copy in this model, so the lookup is
                        // expected to succeed.
                        Step that = stp.Find(ir[sp.ID]);
                        that.Include = remap[sp.Include];
                    }
                }
            }
            return pn;
        }
    }

    #endregion Packages
}

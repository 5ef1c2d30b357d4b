using System;
using System.Collections.Generic;
using System.Data;
using System.Collections;

namespace DataLayer
{
    // This is a collection class without database, per se.  
    // Indeed, the "collection" is the file containing the data.
    // To create, find, and select, the input UCModel is needed.

    public class GlossaryEntries: IEnumerable<string>
    {
        /// <summary>
        /// Every query runs against the DTGlossary table of this model; the collection holds no
        /// rows of its own.
        /// </summary>
        private DataLayer.UCModel model;

        public GlossaryEntries(UCModel m)
        {
            this.model = m;
        }

        private static List<GlossaryEntry> ToList(DataRow[] ra)
        {
            List<GlossaryEntry> al = new List<GlossaryEntry>(ra.Length);
            foreach (DataRow r in ra)
            {
                UCModel.DTGlossaryRow gr = (UCModel.DTGlossaryRow)r;
                // Terms starting with "@@" are never returned, so they stay out of every list this
                // class builds.
                if (!gr.Term.StartsWith("@@"))
                    al.Add(new GlossaryEntry(gr));
            }
            return al;
        }

        /// <summary>
        /// Get all the glossary entries
        /// </summary>
        /// <param name="order"></param>
        /// <returns></returns>
        public List<GlossaryEntry> AllOrderBy(string order)
        {
            // The filter "True" matches every row; it is passed so that the ordered overload of
            // Select is used whenever an order is given.
            return Select("True", order);
        }

        /// <summary>
        /// Get all the glossary entries
        /// </summary>
        /// <returns></returns>
        public List<GlossaryEntry> All()
        {
            return AllOrderBy(null);
        }

        /// <summary>
        /// Get the specified set of glossary entries
        /// </summary>
        /// <param name="where"></param>
        /// <param name="order"></param>
        /// <returns></returns>
        public List<GlossaryEntry> Select(string where, string order)
        {
            // Any failure in the filter or sort expression is swallowed and yields an empty list
            // rather than an exception.
            try
            {
                DataRow[] dr = null;
                // An empty filter also ignores the order, so rows come back in table order.
                if (String.IsNullOrEmpty(where)) {
                    dr = model.DTGlossary.Select();
                } else if (String.IsNullOrEmpty(order)) {
                    dr = model.DTGlossary.Select(where);
                } else {
                    dr = model.DTGlossary.Select(where, order);
                }
                return ToList(dr);
            }
            catch (System.Exception ) { }
            return new List<GlossaryEntry>();
        }

        /// <summary>
        /// Find the specific entry
        /// </summary>
        /// <param name="nm"></param>
        /// <returns></returns>
        public GlossaryEntry Find(string nm)
        {
            // The lookup is by primary key, so at most one row can match.
            UCModel.DTGlossaryRow gr = model.DTGlossary.FindByTerm(nm);
            if (gr != null)
                return new GlossaryEntry(gr);
            return null;
        }

        /// <summary>
        /// Create a new glossary entry
        /// </summary>
        /// <param name="nm"></param>
        /// <param name="desc"></param>
        /// <returns></returns>
        public GlossaryEntry Create(string nm, string desc)
        {
            // Returns null when the term already exists, because a second row with the same key
            // would be rejected.
            if (Find(nm) == null)
                return new GlossaryEntry(model.DTGlossary.AddDTGlossaryRow(nm, desc));
            return null;
        }

        /// <summary>
        /// Create new glossary entry with unique name
        /// </summary>
        /// <returns></returns>
        public GlossaryEntry NewGlossary()
        {
            // Tries "NewEntry1", "NewEntry2" and so on until an unused term is found; null only
            // after 999999 taken names.
            for (int count = 1; count < 1000000; ++count)
            {
                GlossaryEntry gl = Create("NewEntry" + count, "");
                if (gl != null)
                    return gl;
            }
            return null;
        }

        /// <summary>
        /// Merge a provided GlossaryEntry into the current collection. The resulting instance may have a different primary key.
        /// For example, imagine you take a glossary entry "My Fish" (GE) from the repository. You inject that glossary entry 
        /// into a different or equal repository under a different primary key.
        /// </summary>
        /// <param name="ge"></param>
        /// <returns></returns>
        public GlossaryEntry MergeGlossaryEntry(GlossaryEntry ge)
        {
            // An entry that already belongs to this model is returned unchanged, so merging into
            // the same model never copies it.
            if (ge != null && ge.Model == model)
                return ge;
            // A null entry passes the check above and fails here, since its Term is read.
            GlossaryEntry te = Find(ge.Term);
            // Only when the term is missing is a new row made; an existing term keeps its key and
            // just takes the incoming description.
            if (te == null)
            {
                te = this.NewGlossary();
                te.Term = ge.Term;
            }
            te.Description = ge.Description;
            return te;

        }

        #region IEnumerable

        public IEnumerator<string> GetEnumerator()
        {
            // Enumeration yields the terms sorted ascending; the "@@" test repeats the filter that
            // ToList already applied.
            List<GlossaryEntry> gl = AllOrderBy("Term ASC");
            for (int i = 0; i < gl.Count; ++i)
            {
                GlossaryEntry g = gl[i];
                if (!g.Term.StartsWith("@@"))
                    yield return g.Term;
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            List<GlossaryEntry> gl = AllOrderBy("Term ASC");
            for (int i = 0; i < gl.Count; ++i)
            {
                GlossaryEntry g = gl[i];
                if (!g.Term.StartsWith("@@"))
                    yield return g.Term;
            }
        }

        #endregion IEnumerable
    }
}

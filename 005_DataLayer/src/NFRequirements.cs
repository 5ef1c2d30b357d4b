using System;
using System.Collections.Generic;
using System.Data;

namespace DataLayer
{
    // There is no NFRequirements file per se. Use the UCModel.DTNFRequirements DataTable.
    public class NFRequirements
    {
        private UCModel model;

        public NFRequirements(UCModel m)
        {
            this.model = m;
        }

        private static List<NFRequirement> ToList(DataRow[] ra)
        {
            List<NFRequirement> al = new List<NFRequirement>(ra.Length);
            foreach (DataRow r in ra)
            {
                UCModel.DTNFRequirementsRow nfr = (UCModel.DTNFRequirementsRow)r;
                al.Add(new NFRequirement(nfr));
            }
            return al;
        }

        /// <summary>
        /// Get the NFRequirements linked to the given UseCase, or all defined NFRequirements when no UseCase is given.
        /// </summary>
        /// <param name="uc"></param>
        /// <returns></returns>
        public List<NFRequirement> All(UseCase uc)
        {
            List<NFRequirement> nl;
            if (uc != null)
            {
                nl = new List<NFRequirement>();
                // The name is encoded the same way MakeLink stores it, so the filter matches; the
                // result follows NFRID order.
                DataRow[] links = model.DTLinkNFRUseCase.Select("UseCase='" + Utility.QuoteEncode(uc.Name) + "'", "NFRID Asc");
                foreach (DataRow dr in links)
                {
                    int id = (dr as UCModel.DTLinkNFRUseCaseRow).NFRID;
                    NFRequirement nfr = Find(id);
                    if (nfr != null)
                        nl.Add(nfr);
                }
            }
            else
            {
                // AuxData holds a zero-padded position such as "007", so its text order matches
                // the numeric order.
                DataRow[] nfr = model.DTNFRequirements.Select("True", "AuxData Asc");
                nl = ToList(nfr);
            }
            return nl;
        }

        public List<NFRequirement> All()
        {
            return All(null);
        }

        /// <summary>
        /// Get a subset of all the defined NFRequirement
        /// </summary>
        /// <param name="where"></param>
        /// <param name="order"></param>
        /// <returns></returns>
        public List<NFRequirement> Select(string where, string order)
        {
            try
            {
                DataRow[] r = null;
                if (String.IsNullOrEmpty(where)) {
                    r = model.DTNFRequirements.Select(null, order);
                } else if (String.IsNullOrEmpty(order)) {
                    r = model.DTNFRequirements.Select(where);
                } else {
                    r = model.DTNFRequirements.Select(where, order);
                }
                return ToList(r);
            }
            catch (System.Exception) { }
            return new List<NFRequirement>();
        }

        /// <summary>
        /// Locate the nfr by primary key
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public NFRequirement Find(int id)
        {
            // A failed query comes back from Select as an empty list, so an unknown ID gives null.
            List<NFRequirement> ln = Select("ID=" + id, null);
            if (ln == null || ln.Count < 1)
                return null;
            return ln[0];
        }

        /// <summary>
        /// Create a new NFRequirement
        /// </summary>
        /// <param name="title"></param>
        /// <param name="description"></param>
        /// <returns></returns>
        public NFRequirement Create(string title, string description)
        {
            NFRequirement nfr = new NFRequirement(model.DTNFRequirements.AddDTNFRequirementsRow(title, description, ""));
            // The new row's empty AuxData sorts first, so the last entry holds the highest position
            // and the new one goes just past it: after "000" and "002" (a gap left by a deletion)
            // it gets "003".
            List<NFRequirement> all = All();
            int last = -1;
            if (all.Count > 1)
                int.TryParse(all[all.Count - 1].AuxData, out last);
            nfr.AuxData = string.Format("{0:000}", last + 1);
            return nfr;
        }

        /// <summary>
        /// Create new NFRequirement with empty title, add to the collection, return that instance
        /// </summary>
        /// <returns></returns>
        public NFRequirement NewNFRequirement()
        {
            return Create(string.Empty, string.Empty);
        }

        /// <summary>
        /// Merge a provided NFRequirement into the current collection. The resulting instance may 
        /// or may not have a different primary key
        /// </summary>
        /// <param name="nfr"></param>
        /// <returns></returns>
        public NFRequirement MergeNFRequirement(NFRequirement nfr)
        {
            // A requirement from the same model is returned as is; from any other model a new row
            // is made and its use-case links are not copied.
            if (nfr.Model == model)
                return nfr;
            NFRequirement nfra = NewNFRequirement();
            nfra.Title = nfr.Title;
            nfra.Description = nfr.Description;
            return nfra;
        }

        /// <summary>
        /// Connect the given NFR and UseCase
        /// </summary>
        /// <param name="ucName"></param>
        /// <param name="nfrID"></param>
        public void MakeLink(string ucName, int nfrID)
        {
            DataRow[] ra = model.DTLinkNFRUseCase.Select("UseCase='" + Utility.QuoteEncode(ucName) + "' AND NFRID=" + nfrID);
            // A link is added only when no identical one exists, so repeat calls never add
            // duplicates.
            if (ra == null || ra.Length == 0)
                model.DTLinkNFRUseCase.AddDTLinkNFRUseCaseRow(nfrID, ucName);
        }

        /// <summary>
        /// Disconnect the given NFR and UseCase
        /// </summary>
        /// <param name="ucName"></param>
        /// <param name="nfrID"></param>
        public void BreakLink(string ucName, int nfrID)
        {
            DataRow[] ra = model.DTLinkNFRUseCase.Select("UseCase='" + Utility.QuoteEncode(ucName) + "' AND NFRID=" + nfrID);
            if (ra != null)
                foreach (DataRow dr in ra)
                    dr.Delete();
        }

        /// <summary>
        /// Move the replacer to the position of the replacee, renumber the order and return the replacer
        /// </summary>
        public static NFRequirement Reposition(NFRequirement replacer, NFRequirement replacee)
        {
            if (replacer != null && replacee != null && !replacer.Equals(replacee))
            {
                // The list comes from All(), which is in AuxData order; Equals matches by ID, so
                // IndexOf and Remove find the matching entries.
                List<NFRequirement> all = new NFRequirements(replacer.Model).All();
                // The drop index is taken before removal, so moving down lands the item just after
                // the replacee, and moving up lands it just before.
                int dropIndex = all.IndexOf(replacee);
                all.Remove(replacer);
                all.Insert(dropIndex, replacer);
                // Every entry is renumbered from "000", which closes any gaps left by earlier
                // deletions.
                for (int i = 0; i < all.Count; ++i)
                    all[i].AuxData = string.Format("{0:000}", i);
            }
            return replacer;
        }
    }
}

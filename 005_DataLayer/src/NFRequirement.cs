using System.Collections.Generic;
using System.Data;

namespace DataLayer
{
    public class NFRequirement
    {
        private UCModel.DTNFRequirementsRow row = null;

        public NFRequirement(UCModel.DTNFRequirementsRow r)
        {
            row = r;
            // Starts as false; callers set it when the requirement appears in a use-case list.
            IsAssociated = false;
        }

        public UCModel Model
        {
            get { return row != null && row.Table != null ? row.Table.DataSet as UCModel : null; }
        }

        /// <summary>
        /// Deletes the row and its use case links.  It no longer exists,
        /// can't be used, can't be looked-up.  Deletion is used for abandonment.
        /// </summary>
        public void Delete()
        {
            // Link rows are removed first, because ID reads 0 once the requirement row is deleted.
            DataRow[] rows = Model.DTLinkNFRUseCase.Select("NFRID=" + this.ID);
            foreach (DataRow dr in rows)
                dr.Delete();
            row.Delete();
            row = null;
        }

        #region Overrides

        /// <summary>
        /// Equality is by ID only, and every invalid requirement reads ID 0.
        /// </summary>
        public override bool Equals(object obj)
        {
            NFRequirement other = obj as NFRequirement;
            return other != null && other.ID == this.ID;
        }

        public override int GetHashCode()
        {
            return ID;
        }

        #endregion Overrides

        private bool RowInvalid()
        {
            return row == null || row.RowState == System.Data.DataRowState.Deleted || row.RowState == System.Data.DataRowState.Detached;
        }

        public int ID
        {
            get { return RowInvalid() ? 0 : row.ID; }
            // The setters write straight to the row and throw once Delete has cleared it.
            set { row.ID = value; }
        }

        /// <summary>
        /// Get the one-based index of the NFR within the complete list.
        /// This determines the order and is used for readability.
        /// </summary>
        public int Number
        {
            get {
                if (RowInvalid())
                    return 0;
                // The position comes from the complete list, which All() gives in AuxData order, so
                // it follows Reposition.
                return 1 + new NFRequirements(Model).All().IndexOf(this);
            }
        }

        public string Title 
        {
            get { return RowInvalid() ? "" : row.Title; }
            set { row.Title = value; }
        }

        public string Description 
        {
            get { return RowInvalid() ? "" : row.Description; }
            set { row.Description = value; }
        }
        
        public string AuxData
        {
            get { return RowInvalid() ? string.Empty : row.AuxData; }
            set { row.AuxData = value; }
        }

        /// <summary>
        /// Assume false until the NFR is in a list of UseCase related NFRs.  When collating 
        /// a project-wide list or a UseCase related list, this field is set so that a B&W vs. Color rendering
        /// can be shown. 
        /// </summary>
        public bool IsAssociated { get; set; }

        public List<UseCase> UseCases
        {
            get
            {
                List<UseCase> ucl = new List<UseCase>();
                if (RowInvalid())
                    return ucl;
                UseCases ucs = new UseCases(Model);
                DataRow[] rows = Model.DTLinkNFRUseCase.Select("NFRID=" + this.ID);
                foreach (DataRow dr in rows)
                {
                    // Use-case names are stored as they are in the link table (QuoteEncode only
                    // escapes them inside filters); links to missing use cases are skipped.
                    string name = (dr as UCModel.DTLinkNFRUseCaseRow).UseCase;
                    UseCase uc = ucs.Find(name);
                    if (uc != null)
                        ucl.Add(uc);
                }
                return ucl;
            }
        }
    }
}

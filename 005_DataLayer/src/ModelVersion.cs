/*
 * Wraps one row of a VersionStore versions table, giving its number, description, date and
 * creator, or 0, empty or DateTime.MinValue once the row is gone. Model reads the saved UCModel
 * from the file the store names for that number, on first access only, and Delete removes that
 * file and then the row.
 */
using System;
using System.IO;

namespace DataLayer
{
    public class ModelVersion : IModelVersion
    { 
        private UCModel model = null;
        private VersionStore.DTVersionsRow row = null;

        public ModelVersion(VersionStore.DTVersionsRow r)
        {
            row = r;
        }

        public VersionStore VersionStore
        {
            get { return row != null && row.Table != null ? row.Table.DataSet as VersionStore : null; }
        }

        public void Delete()
        {
            // The path is built before the row is deleted, because VersionNumber turns 0 and
            // VersionStore null once the row is gone.
            string vf = VersionStore.VersionPath(VersionNumber);
            if (File.Exists(vf))
                File.Delete(vf);
            row.Delete();
            row = null;
        }

        #region Overrides

        public override bool Equals(object obj)
        {
            ModelVersion mv = obj as ModelVersion;
            return mv != null && mv.VersionNumber == VersionNumber;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion Overrides

        /// <summary>
        /// Reading fields of a deleted or detached DataRow throws, so every getter checks this
        /// first.
        /// </summary>
        private bool RowInvalid()
        {
            return row == null || row.RowState == System.Data.DataRowState.Deleted || row.RowState == System.Data.DataRowState.Detached;
        }

        public int VersionNumber
        {
            get { return RowInvalid() ? 0 : row.Number; }
        }

        public string VersionDescription
        {
            get { return RowInvalid() ? "" : row.Description; }
        }

        public DateTime InsertionDate
        {
            get { return RowInvalid() ? DateTime.MinValue : row.InsertionDate; }
        }

        public string Creator
        {
            get { return RowInvalid() ? "" : row.Creator; }
        }

        public UCModel Model 
        { 
            get
            {
                if (model == null)
                {

                    string vf = VersionStore.VersionPath(VersionNumber);
                    model = DataIO.ReadModel<UCModel>(vf);
                    // Marks all loaded rows unchanged, so later edits are the only pending
                    // changes.
                    model.AcceptChanges();
                }
                return model;
            }
        }
    }
}

using System;
using System.Data;

namespace DataLayer
{
    /// <summary>
    /// The index of a model store: one row per checked-in version. The index and every version are
    /// .xz files in the store's folder.
    /// </summary>
    public partial class VersionStore : DataSet
    {
        public VersionStore()
        {
            DataSetName = "VersionStore";
            DTVersions = new DTVersionsDataTable();
            Tables.Add(DTVersions);
        }

        public DTVersionsDataTable DTVersions { get; private set; }

        /// <summary>
        /// The store's folder; not written to the index.
        /// </summary>
        public string Path { get; set; }

        public static string IndexPath(string path)
        {
            return System.IO.Path.Combine(path, "VersionIndex.xz");
        }

        public string IndexPath()
        {
            return IndexPath(Path);
        }

        public static string VersionPath(string path, int version)
        {
            return System.IO.Path.Combine(path, "Version" + version + ".xz");
        }

        public string VersionPath(int version)
        {
            return VersionPath(Path, version);
        }

        public class DTVersionsDataTable : DTTable<DTVersionsRow>
        {
            public DTVersionsDataTable() : base("DTVersions", null, "Creator", typeof(string), "Number", typeof(int),
                "Description", typeof(string), "InsertionDate", typeof(DateTime))
            {
                // Version numbers are given by the caller, so the key does not count up by itself.
                PrimaryKey = new DataColumn[] { Columns["Number"] };
            }
            protected override DataRow NewRowFromBuilder(DataRowBuilder rb) { return new DTVersionsRow(rb); }
            public DTVersionsRow AddDTVersionsRow(string Creator, int Number, string Description, DateTime InsertionDate)
            {
                return AddRow(Creator, Number, Description, InsertionDate);
            }
            public DTVersionsRow FindByNumber(int Number) { return FindByKey(Number); }
        }

        public class DTVersionsRow : DTRow
        {
            internal DTVersionsRow(DataRowBuilder rb) : base(rb) { }
            public string Creator { get { return Str("Creator"); } set { this["Creator"] = value; } }
            public int Number { get { return (int)this["Number"]; } set { this["Number"] = value; } }
            public string Description { get { return Str("Description"); } set { this["Description"] = value; } }
            public DateTime InsertionDate { get { return (DateTime)this["InsertionDate"]; } set { this["InsertionDate"] = value; } }
        }
    }
}

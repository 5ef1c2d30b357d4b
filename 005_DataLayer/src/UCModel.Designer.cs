using System;
using System.Data;

namespace DataLayer
{
    /// <summary>
    /// Base of the typed tables: creates rows of its row type, and builds its columns and primary key
    /// from name/type pairs. No foreign keys or other constraints are set.
    /// </summary>
    public abstract class DTTable<TRow> : TypedTableBase<TRow> where TRow : DataRow
    {
        protected DTTable(string name, string key, params object[] columns)
        {
            TableName = name;
            for (int i = 0; i < columns.Length; i += 2)
            {
                DataColumn col = Columns.Add((string)columns[i], (Type)columns[i + 1]);
                if (col.DataType == typeof(string)) col.DefaultValue = "";
            }
            if (key == null) return;
            DataColumn kc = Columns[key];
            // Integer keys count up from 1, because 0 means "none" in the model.
            if (kc.DataType == typeof(int))
            {
                kc.AutoIncrement = true;
                kc.AutoIncrementSeed = 1;
                kc.AutoIncrementStep = 1;
            }
            PrimaryKey = new DataColumn[] { kc };
        }

        protected override Type GetRowType()
        {
            return typeof(TRow);
        }

        protected TRow AddRow(params object[] values)
        {
            return (TRow)Rows.Add(values);
        }

        protected TRow FindByKey(object key)
        {
            return (TRow)Rows.Find(key);
        }
    }

    /// <summary>
    /// Base of the typed rows; a string column that holds no value reads as null.
    /// </summary>
    public abstract class DTRow : DataRow
    {
        protected DTRow(DataRowBuilder rb) : base(rb) { }

        protected string Str(string column)
        {
            return this[column] as string;
        }
    }

    /// <summary>
    /// The use case model: actors, packages, use cases, paths, steps, classes and types, attributes,
    /// associations, NF requirements, glossary and drawing points.
    /// </summary>
    public partial class UCModel : DataSet
    {
        public UCModel()
        {
            DataSetName = "UCModel";
            DTActors = Add(new DTActorsDataTable());
            DTAssociation = Add(new DTAssociationDataTable());
            DTAttribute = Add(new DTAttributeDataTable());
            DTClassOrType = Add(new DTClassOrTypeDataTable());
            DTDrawingPoints = Add(new DTDrawingPointsDataTable());
            DTGlossary = Add(new DTGlossaryDataTable());
            DTLinkActorUseCase = Add(new DTLinkActorUseCaseDataTable());
            DTLinkNFRUseCase = Add(new DTLinkNFRUseCaseDataTable());
            DTNFRequirements = Add(new DTNFRequirementsDataTable());
            DTPackages = Add(new DTPackagesDataTable());
            DTPaths = Add(new DTPathsDataTable());
            DTSteps = Add(new DTStepsDataTable());
            DTUseCases = Add(new DTUseCasesDataTable());
        }

        private T Add<T>(T table) where T : DataTable
        {
            Tables.Add(table);
            return table;
        }

        public DTActorsDataTable DTActors { get; private set; }
        public DTAssociationDataTable DTAssociation { get; private set; }
        public DTAttributeDataTable DTAttribute { get; private set; }
        public DTClassOrTypeDataTable DTClassOrType { get; private set; }
        public DTDrawingPointsDataTable DTDrawingPoints { get; private set; }
        public DTGlossaryDataTable DTGlossary { get; private set; }
        public DTLinkActorUseCaseDataTable DTLinkActorUseCase { get; private set; }
        public DTLinkNFRUseCaseDataTable DTLinkNFRUseCase { get; private set; }
        public DTNFRequirementsDataTable DTNFRequirements { get; private set; }
        public DTPackagesDataTable DTPackages { get; private set; }
        public DTPathsDataTable DTPaths { get; private set; }
        public DTStepsDataTable DTSteps { get; private set; }
        public DTUseCasesDataTable DTUseCases { get; private set; }

        #region Actors

        public class DTActorsDataTable : DTTable<DTActorsRow>
        {
            public DTActorsDataTable() : base("DTActors", "Name", "Name", typeof(string), "Description", typeof(string)) { }
            protected override DataRow NewRowFromBuilder(DataRowBuilder rb) { return new DTActorsRow(rb); }
            public DTActorsRow AddDTActorsRow(string Name, string Description) { return AddRow(Name, Description); }
            public DTActorsRow FindByName(string Name) { return FindByKey(Name); }
        }

        public class DTActorsRow : DTRow
        {
            internal DTActorsRow(DataRowBuilder rb) : base(rb) { }
            public string Name { get { return Str("Name"); } set { this["Name"] = value; } }
            public string Description { get { return Str("Description"); } set { this["Description"] = value; } }
        }

        #endregion Actors

        #region Associations

        public class DTAssociationDataTable : DTTable<DTAssociationRow>
        {
            public DTAssociationDataTable() : base("DTAssociation", null, "Source", typeof(string), "Target", typeof(string),
                "SourceRole", typeof(string), "TargetRole", typeof(string), "Description", typeof(string), "Label", typeof(string),
                "ReverseLabel", typeof(string), "SourceMin", typeof(int), "SourceMax", typeof(int), "TargetMin", typeof(int), "TargetMax", typeof(int)) { }
            protected override DataRow NewRowFromBuilder(DataRowBuilder rb) { return new DTAssociationRow(rb); }
            public DTAssociationRow AddDTAssociationRow(string Source, string Target, string SourceRole, string TargetRole, string Description,
                string Label, string ReverseLabel, int SourceMin, int SourceMax, int TargetMin, int TargetMax)
            {
                return AddRow(Source, Target, SourceRole, TargetRole, Description, Label, ReverseLabel, SourceMin, SourceMax, TargetMin, TargetMax);
            }
        }

        public class DTAssociationRow : DTRow
        {
            internal DTAssociationRow(DataRowBuilder rb) : base(rb) { }
            public string Source { get { return Str("Source"); } set { this["Source"] = value; } }
            public string Target { get { return Str("Target"); } set { this["Target"] = value; } }
            public string SourceRole { get { return Str("SourceRole"); } set { this["SourceRole"] = value; } }
            public string TargetRole { get { return Str("TargetRole"); } set { this["TargetRole"] = value; } }
            public string Description { get { return Str("Description"); } set { this["Description"] = value; } }
            public string Label { get { return Str("Label"); } set { this["Label"] = value; } }
            public string ReverseLabel { get { return Str("ReverseLabel"); } set { this["ReverseLabel"] = value; } }
            public int SourceMin { get { return (int)this["SourceMin"]; } set { this["SourceMin"] = value; } }
            public int SourceMax { get { return (int)this["SourceMax"]; } set { this["SourceMax"] = value; } }
            public int TargetMin { get { return (int)this["TargetMin"]; } set { this["TargetMin"] = value; } }
            public int TargetMax { get { return (int)this["TargetMax"]; } set { this["TargetMax"] = value; } }
        }

        #endregion Associations

        #region Attributes

        public class DTAttributeDataTable : DTTable<DTAttributeRow>
        {
            public DTAttributeDataTable() : base("DTAttribute", null, "Name", typeof(string), "Description", typeof(string),
                "ClassOrTypeName", typeof(string), "Class", typeof(string)) { }
            protected override DataRow NewRowFromBuilder(DataRowBuilder rb) { return new DTAttributeRow(rb); }
            public DTAttributeRow AddDTAttributeRow(string Name, string Description, string ClassOrTypeName, string Class)
            {
                return AddRow(Name, Description, ClassOrTypeName, Class);
            }
        }

        public class DTAttributeRow : DTRow
        {
            internal DTAttributeRow(DataRowBuilder rb) : base(rb) { }
            public string Name { get { return Str("Name"); } set { this["Name"] = value; } }
            public string Description { get { return Str("Description"); } set { this["Description"] = value; } }
            public string ClassOrTypeName { get { return Str("ClassOrTypeName"); } set { this["ClassOrTypeName"] = value; } }
            public string Class { get { return Str("Class"); } set { this["Class"] = value; } }
        }

        #endregion Attributes

        #region Classes or types

        public class DTClassOrTypeDataTable : DTTable<DTClassOrTypeRow>
        {
            public DTClassOrTypeDataTable() : base("DTClassOrType", "Name", "Name", typeof(string), "Description", typeof(string), "IsClass", typeof(bool)) { }
            protected override DataRow NewRowFromBuilder(DataRowBuilder rb) { return new DTClassOrTypeRow(rb); }
            public DTClassOrTypeRow AddDTClassOrTypeRow(string Name, string Description, bool IsClass) { return AddRow(Name, Description, IsClass); }
            public DTClassOrTypeRow FindByName(string Name) { return FindByKey(Name); }
        }

        public class DTClassOrTypeRow : DTRow
        {
            internal DTClassOrTypeRow(DataRowBuilder rb) : base(rb) { }
            public string Name { get { return Str("Name"); } set { this["Name"] = value; } }
            public string Description { get { return Str("Description"); } set { this["Description"] = value; } }
            public bool IsClass { get { return (bool)this["IsClass"]; } set { this["IsClass"] = value; } }
        }

        #endregion Classes or types

        #region Drawing points

        public class DTDrawingPointsDataTable : DTTable<DTDrawingPointsRow>
        {
            public DTDrawingPointsDataTable() : base("DTDrawingPoints", null, "Name", typeof(string), "Source", typeof(string),
                "Destination", typeof(string), "Index", typeof(int), "X", typeof(float), "Y", typeof(float)) { }
            protected override DataRow NewRowFromBuilder(DataRowBuilder rb) { return new DTDrawingPointsRow(rb); }
            public DTDrawingPointsRow AddDTDrawingPointsRow(string Name, string Source, string Destination, int Index, float X, float Y)
            {
                return AddRow(Name, Source, Destination, Index, X, Y);
            }
        }

        public class DTDrawingPointsRow : DTRow
        {
            internal DTDrawingPointsRow(DataRowBuilder rb) : base(rb) { }
            public string Name { get { return Str("Name"); } set { this["Name"] = value; } }
            public string Source { get { return Str("Source"); } set { this["Source"] = value; } }
            public string Destination { get { return Str("Destination"); } set { this["Destination"] = value; } }
            public int Index { get { return (int)this["Index"]; } set { this["Index"] = value; } }
            public float X { get { return (float)this["X"]; } set { this["X"] = value; } }
            public float Y { get { return (float)this["Y"]; } set { this["Y"] = value; } }
        }

        #endregion Drawing points

        #region Glossary

        public class DTGlossaryDataTable : DTTable<DTGlossaryRow>
        {
            public DTGlossaryDataTable() : base("DTGlossary", "Term", "Term", typeof(string), "Description", typeof(string)) { }
            protected override DataRow NewRowFromBuilder(DataRowBuilder rb) { return new DTGlossaryRow(rb); }
            public DTGlossaryRow AddDTGlossaryRow(string Term, string Description) { return AddRow(Term, Description); }
            public DTGlossaryRow FindByTerm(string Term) { return FindByKey(Term); }
        }

        public class DTGlossaryRow : DTRow
        {
            internal DTGlossaryRow(DataRowBuilder rb) : base(rb) { }
            public string Term { get { return Str("Term"); } set { this["Term"] = value; } }
            public string Description { get { return Str("Description"); } set { this["Description"] = value; } }
        }

        #endregion Glossary

        #region Links

        public class DTLinkActorUseCaseDataTable : DTTable<DTLinkActorUseCaseRow>
        {
            public DTLinkActorUseCaseDataTable() : base("DTLinkActorUseCase", null, "UseCaseName", typeof(string), "ActorName", typeof(string), "Initiator", typeof(bool)) { }
            protected override DataRow NewRowFromBuilder(DataRowBuilder rb) { return new DTLinkActorUseCaseRow(rb); }
            public DTLinkActorUseCaseRow AddDTLinkActorUseCaseRow(string UseCaseName, string ActorName, bool Initiator) { return AddRow(UseCaseName, ActorName, Initiator); }
        }

        public class DTLinkActorUseCaseRow : DTRow
        {
            internal DTLinkActorUseCaseRow(DataRowBuilder rb) : base(rb) { }
            public string UseCaseName { get { return Str("UseCaseName"); } set { this["UseCaseName"] = value; } }
            public string ActorName { get { return Str("ActorName"); } set { this["ActorName"] = value; } }
            public bool Initiator { get { return (bool)this["Initiator"]; } set { this["Initiator"] = value; } }
        }

        public class DTLinkNFRUseCaseDataTable : DTTable<DTLinkNFRUseCaseRow>
        {
            public DTLinkNFRUseCaseDataTable() : base("DTLinkNFRUseCase", null, "NFRID", typeof(int), "UseCase", typeof(string)) { }
            protected override DataRow NewRowFromBuilder(DataRowBuilder rb) { return new DTLinkNFRUseCaseRow(rb); }
            public DTLinkNFRUseCaseRow AddDTLinkNFRUseCaseRow(int NFRID, string UseCase) { return AddRow(NFRID, UseCase); }
        }

        public class DTLinkNFRUseCaseRow : DTRow
        {
            internal DTLinkNFRUseCaseRow(DataRowBuilder rb) : base(rb) { }
            public int NFRID { get { return (int)this["NFRID"]; } set { this["NFRID"] = value; } }
            public string UseCase { get { return Str("UseCase"); } set { this["UseCase"] = value; } }
        }

        #endregion Links

        #region NF requirements

        public class DTNFRequirementsDataTable : DTTable<DTNFRequirementsRow>
        {
            public DTNFRequirementsDataTable() : base("DTNFRequirements", "ID", "ID", typeof(int), "Title", typeof(string),
                "Description", typeof(string), "AuxData", typeof(string)) { }
            protected override DataRow NewRowFromBuilder(DataRowBuilder rb) { return new DTNFRequirementsRow(rb); }
            public DTNFRequirementsRow AddDTNFRequirementsRow(string Title, string Description, string AuxData) { return AddRow(null, Title, Description, AuxData); }
        }

        public class DTNFRequirementsRow : DTRow
        {
            internal DTNFRequirementsRow(DataRowBuilder rb) : base(rb) { }
            public int ID { get { return (int)this["ID"]; } set { this["ID"] = value; } }
            public string Title { get { return Str("Title"); } set { this["Title"] = value; } }
            public string Description { get { return Str("Description"); } set { this["Description"] = value; } }
            public string AuxData { get { return Str("AuxData"); } set { this["AuxData"] = value; } }
        }

        #endregion NF requirements

        #region Packages

        public class DTPackagesDataTable : DTTable<DTPackagesRow>
        {
            public DTPackagesDataTable() : base("DTPackages", "Name", "Name", typeof(string), "Description", typeof(string)) { }
            protected override DataRow NewRowFromBuilder(DataRowBuilder rb) { return new DTPackagesRow(rb); }
            public DTPackagesRow AddDTPackagesRow(string Name, string Description) { return AddRow(Name, Description); }
            public DTPackagesRow FindByName(string Name) { return FindByKey(Name); }
        }

        public class DTPackagesRow : DTRow
        {
            internal DTPackagesRow(DataRowBuilder rb) : base(rb) { }
            public string Name { get { return Str("Name"); } set { this["Name"] = value; } }
            public string Description { get { return Str("Description"); } set { this["Description"] = value; } }
        }

        #endregion Packages

        #region Paths and steps

        public class DTPathsDataTable : DTTable<DTPathsRow>
        {
            public DTPathsDataTable() : base("DTPaths", "ID", "ID", typeof(int), "Precondition", typeof(string), "ExtensionPoint", typeof(string),
                "MergePoint", typeof(string), "UseCase", typeof(string), "CasualDescription", typeof(string), "ExtStepID", typeof(int),
                "MrgStepID", typeof(int), "Primary", typeof(bool), "AuxData", typeof(string)) { }
            protected override DataRow NewRowFromBuilder(DataRowBuilder rb) { return new DTPathsRow(rb); }
            public DTPathsRow AddDTPathsRow(string Precondition, string ExtensionPoint, string MergePoint, string UseCase, string CasualDescription,
                int ExtStepID, int MrgStepID, bool Primary, string AuxData)
            {
                return AddRow(null, Precondition, ExtensionPoint, MergePoint, UseCase, CasualDescription, ExtStepID, MrgStepID, Primary, AuxData);
            }
            public DTPathsRow FindByID(int ID) { return FindByKey(ID); }
        }

        public class DTPathsRow : DTRow
        {
            internal DTPathsRow(DataRowBuilder rb) : base(rb) { }
            public int ID { get { return (int)this["ID"]; } }
            public string Precondition { get { return Str("Precondition"); } set { this["Precondition"] = value; } }
            public string ExtensionPoint { get { return Str("ExtensionPoint"); } set { this["ExtensionPoint"] = value; } }
            public string MergePoint { get { return Str("MergePoint"); } set { this["MergePoint"] = value; } }
            public string UseCase { get { return Str("UseCase"); } set { this["UseCase"] = value; } }
            public string CasualDescription { get { return Str("CasualDescription"); } set { this["CasualDescription"] = value; } }
            public int ExtStepID { get { return (int)this["ExtStepID"]; } set { this["ExtStepID"] = value; } }
            public int MrgStepID { get { return (int)this["MrgStepID"]; } set { this["MrgStepID"] = value; } }
            public bool Primary { get { return (bool)this["Primary"]; } set { this["Primary"] = value; } }
            public string AuxData { get { return Str("AuxData"); } set { this["AuxData"] = value; } }
        }

        public class DTStepsDataTable : DTTable<DTStepsRow>
        {
            public DTStepsDataTable() : base("DTSteps", "ID", "ID", typeof(int), "Number", typeof(int), "Type", typeof(string),
                "Description", typeof(string), "Path", typeof(int), "Include", typeof(string)) { }
            protected override DataRow NewRowFromBuilder(DataRowBuilder rb) { return new DTStepsRow(rb); }
            public DTStepsRow AddDTStepsRow(int Number, string Type, string Description, int Path, string Include)
            {
                return AddRow(null, Number, Type, Description, Path, Include);
            }
            public DTStepsRow FindByID(int ID) { return FindByKey(ID); }
        }

        public class DTStepsRow : DTRow
        {
            internal DTStepsRow(DataRowBuilder rb) : base(rb) { }
            public int ID { get { return (int)this["ID"]; } }
            public int Number { get { return (int)this["Number"]; } set { this["Number"] = value; } }
            public string Type { get { return Str("Type"); } set { this["Type"] = value; } }
            public string Description { get { return Str("Description"); } set { this["Description"] = value; } }
            public int Path { get { return (int)this["Path"]; } set { this["Path"] = value; } }
            public string Include { get { return Str("Include"); } set { this["Include"] = value; } }
        }

        #endregion Paths and steps

        #region Use cases

        public class DTUseCasesDataTable : DTTable<DTUseCasesRow>
        {
            public DTUseCasesDataTable() : base("DTUseCases", "Name", "Name", typeof(string), "Package", typeof(string), "Extends", typeof(string),
                "ExtStepID", typeof(int), "Success", typeof(string), "Minimal", typeof(string)) { }
            protected override DataRow NewRowFromBuilder(DataRowBuilder rb) { return new DTUseCasesRow(rb); }
            public DTUseCasesRow AddDTUseCasesRow(string Name, string Package, string Extends, int ExtStepID, string Success, string Minimal)
            {
                return AddRow(Name, Package, Extends, ExtStepID, Success, Minimal);
            }
            public DTUseCasesRow FindByName(string Name) { return FindByKey(Name); }
        }

        public class DTUseCasesRow : DTRow
        {
            internal DTUseCasesRow(DataRowBuilder rb) : base(rb) { }
            public string Name { get { return Str("Name"); } set { this["Name"] = value; } }
            public string Package { get { return Str("Package"); } set { this["Package"] = value; } }
            public string Extends { get { return Str("Extends"); } set { this["Extends"] = value; } }
            public string Success { get { return Str("Success"); } set { this["Success"] = value; } }
            public string Minimal { get { return Str("Minimal"); } set { this["Minimal"] = value; } }
        }

        #endregion Use cases
    }
}

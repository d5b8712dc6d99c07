/*
 * Holds contractors in memory together with their elements and extended attributes, documents and
 * the contractors attached to them, and the links between contractors, as a typed ADO.NET DataSet
 * of six tables. The constructor builds the tables, and the accessors fetch them by their Name
 * constants. Every table keys on an auto-numbered int Id. The cross-references are plain columns
 * with no DataRelation or constraint behind them: ints in DocumentsSubjects and
 * ElementExAttributes, Guids in Coordinations and Contractors.MainElement. Rows are made with the
 * NewXRow helpers and added by the caller; only Coordinations has a helper that also adds the row.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace PrilaDex.DocumentsSystem.Services.DataSet
{
    /// <summary>
    /// The contractors as the documents system reads them (with their structure elements and extended attributes), the documents with their subjects, and the links between contractors (Coordinations: source and destination contractor).
    /// </summary>
    public class SubjectsDS : System.Data.DataSet
    {
        /// <summary>
        /// Table order here does not matter to the accessors, which look each table up by name.
        /// Renaming a table class's Name constant changes the key they use.
        /// </summary>
        public SubjectsDS()
        {
            DataSetName = nameof(SubjectsDS);
            Tables.Add(new ContractorsDataTable());
            Tables.Add(new ElementsDataTable());
            Tables.Add(new ElementExAttributesDataTable());
            Tables.Add(new DocumentsDataTable());
            Tables.Add(new DocumentsSubjectsDataTable());
            Tables.Add(new CoordinationsDataTable());
        }

        public ContractorsDataTable Contractors => (ContractorsDataTable)Tables[ContractorsDataTable.Name];
        public ElementsDataTable Elements => (ElementsDataTable)Tables[ElementsDataTable.Name];
        public ElementExAttributesDataTable ElementExAttributes => (ElementExAttributesDataTable)Tables[ElementExAttributesDataTable.Name];
        public DocumentsDataTable Documents => (DocumentsDataTable)Tables[DocumentsDataTable.Name];
        public DocumentsSubjectsDataTable DocumentsSubjects => (DocumentsSubjectsDataTable)Tables[DocumentsSubjectsDataTable.Name];
        public CoordinationsDataTable Coordinations => (CoordinationsDataTable)Tables[CoordinationsDataTable.Name];

        /// <summary>
        /// Has the same columns as RepositoryContractorsDataSet.ContractorsDataTable but is a
        /// different nested type, so rows of one cannot be cast to the other's row class.
        /// </summary>
        public class ContractorsDataTable : DataTable, IEnumerable<ContractorsRow>
        {
            public const string Name = "Contractors";

            public ContractorsDataTable() : base(Name)
            {
                DataColumn id = Columns.Add("Id", typeof(int));
                id.AutoIncrement = true;
                id.AutoIncrementSeed = -1;
                // Tables filled from this counter number rows -1, -2, -3…, so counter-assigned Ids
                // stay apart from any explicit non-negative Id.
                id.AutoIncrementStep = -1;
                // Id is the only key: Guid, NIP and the other identifier columns may repeat
                // without error.
                PrimaryKey = new[] { id };
                Columns.Add("Guid", typeof(Guid));
                Columns.Add("Shortcut", typeof(string));
                Columns.Add("Name", typeof(string));
                Columns.Add("NIP", typeof(string));
                Columns.Add("NIP_UE", typeof(string));
                Columns.Add("REGON", typeof(string));
                Columns.Add("PESEL", typeof(string));
                Columns.Add("MainElement", typeof(Guid));
            }

            public DataColumn IdColumn => Columns["Id"];
            public DataColumn GuidColumn => Columns["Guid"];
            public DataColumn ShortcutColumn => Columns["Shortcut"];
            public DataColumn NameColumn => Columns["Name"];
            public DataColumn NIPColumn => Columns["NIP"];
            public DataColumn NIP_UEColumn => Columns["NIP_UE"];
            public DataColumn REGONColumn => Columns["REGON"];
            public DataColumn PESELColumn => Columns["PESEL"];
            public DataColumn MainElementColumn => Columns["MainElement"];

            public int Count => Rows.Count;

            public ContractorsRow this[int index] => (ContractorsRow)Rows[index];

            /// <summary>
            /// The row is detached. It joins the table only when the caller passes it to Rows.Add,
            /// after which a duplicate Id throws ConstraintException.
            /// </summary>
            public ContractorsRow NewContractorsRow() => (ContractorsRow)NewRow();

            public IEnumerator<ContractorsRow> GetEnumerator() => Rows.Cast<ContractorsRow>().GetEnumerator();

            IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

            protected override Type GetRowType() => typeof(ContractorsRow);

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new ContractorsRow(builder);

            protected override DataTable CreateInstance() => new ContractorsDataTable();
        }

        /// <summary>
        /// String properties read DBNull as null; Id, Guid and MainElement throw
        /// InvalidCastException on DBNull.
        /// </summary>
        public class ContractorsRow : DataRow
        {
            internal ContractorsRow(DataRowBuilder builder) : base(builder) { }

            public int Id { get => (int)this["Id"]; set => this["Id"] = value; }
            public Guid Guid { get => (Guid)this["Guid"]; set => this["Guid"] = value; }
            public string Shortcut { get => this["Shortcut"] as string; set => this["Shortcut"] = value; }
            public string Name { get => this["Name"] as string; set => this["Name"] = value; }
            public string NIP { get => this["NIP"] as string; set => this["NIP"] = value; }
            public string NIP_UE { get => this["NIP_UE"] as string; set => this["NIP_UE"] = value; }
            public string REGON { get => this["REGON"] as string; set => this["REGON"] = value; }
            public string PESEL { get => this["PESEL"] as string; set => this["PESEL"] = value; }
            public Guid MainElement { get => (Guid)this["MainElement"]; set => this["MainElement"] = value; }
        }

        public class ElementsDataTable : DataTable, IEnumerable<ElementsRow>
        {
            public const string Name = "Elements";

            public ElementsDataTable() : base(Name)
            {
                DataColumn id = Columns.Add("Id", typeof(int));
                id.AutoIncrement = true;
                id.AutoIncrementSeed = -1;
                id.AutoIncrementStep = -1;
                PrimaryKey = new[] { id };
                Columns.Add("Guid", typeof(Guid));
                // ElementId is a separate int from the Id key; nothing here requires it to be
                // unique or to match another table.
                Columns.Add("ElementId", typeof(int));
                Columns.Add("Active", typeof(bool));
            }

            public DataColumn IdColumn => Columns["Id"];
            public DataColumn GuidColumn => Columns["Guid"];
            public DataColumn ElementIdColumn => Columns["ElementId"];
            public DataColumn ActiveColumn => Columns["Active"];

            public int Count => Rows.Count;

            public ElementsRow this[int index] => (ElementsRow)Rows[index];

            /// <summary>
            /// NewRow returns ElementsRow here because NewRowFromBuilder builds it, which is why
            /// the cast cannot fail.
            /// </summary>
            public ElementsRow NewElementsRow() => (ElementsRow)NewRow();

            public IEnumerator<ElementsRow> GetEnumerator() => Rows.Cast<ElementsRow>().GetEnumerator();

            IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

            protected override Type GetRowType() => typeof(ElementsRow);

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new ElementsRow(builder);

            protected override DataTable CreateInstance() => new ElementsDataTable();
        }

        /// <summary>
        /// All four properties unbox directly, so Active on a row whose Active cell was never set
        /// throws instead of reading false.
        /// </summary>
        public class ElementsRow : DataRow
        {
            internal ElementsRow(DataRowBuilder builder) : base(builder) { }

            public int Id { get => (int)this["Id"]; set => this["Id"] = value; }
            public Guid Guid { get => (Guid)this["Guid"]; set => this["Guid"] = value; }
            public int ElementId { get => (int)this["ElementId"]; set => this["ElementId"] = value; }
            public bool Active { get => (bool)this["Active"]; set => this["Active"] = value; }
        }

        /// <summary>
        /// Holds string attributes keyed by ElementId, so one element can have any number of rows.
        /// Even repeated Name values under one ElementId are not rejected.
        /// </summary>
        public class ElementExAttributesDataTable : DataTable, IEnumerable<ElementExAttributesRow>
        {
            public const string Name = "ElementExAttributes";

            public ElementExAttributesDataTable() : base(Name)
            {
                DataColumn id = Columns.Add("Id", typeof(int));
                id.AutoIncrement = true;
                id.AutoIncrementSeed = -1;
                id.AutoIncrementStep = -1;
                PrimaryKey = new[] { id };
                Columns.Add("Guid", typeof(Guid));
                Columns.Add("ElementId", typeof(int));
                Columns.Add("Name", typeof(string));
                Columns.Add("Title", typeof(string));
                Columns.Add("StringValue", typeof(string));
            }

            public DataColumn IdColumn => Columns["Id"];
            public DataColumn GuidColumn => Columns["Guid"];
            public DataColumn ElementIdColumn => Columns["ElementId"];
            public DataColumn NameColumn => Columns["Name"];
            public DataColumn TitleColumn => Columns["Title"];
            public DataColumn StringValueColumn => Columns["StringValue"];

            public int Count => Rows.Count;

            public ElementExAttributesRow this[int index] => (ElementExAttributesRow)Rows[index];

            /// <summary>
            /// Gives a detached row; set ElementId and the text columns before Rows.Add.
            /// </summary>
            public ElementExAttributesRow NewElementExAttributesRow() => (ElementExAttributesRow)NewRow();

            public IEnumerator<ElementExAttributesRow> GetEnumerator() => Rows.Cast<ElementExAttributesRow>().GetEnumerator();

            IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

            protected override Type GetRowType() => typeof(ElementExAttributesRow);

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new ElementExAttributesRow(builder);

            protected override DataTable CreateInstance() => new ElementExAttributesDataTable();
        }

        /// <summary>
        /// Name, Title and StringValue read DBNull as null, so an unset attribute value and an
        /// explicit DBNull look the same. Id, Guid and ElementId throw on DBNull.
        /// </summary>
        public class ElementExAttributesRow : DataRow
        {
            internal ElementExAttributesRow(DataRowBuilder builder) : base(builder) { }

            public int Id { get => (int)this["Id"]; set => this["Id"] = value; }
            public Guid Guid { get => (Guid)this["Guid"]; set => this["Guid"] = value; }
            public int ElementId { get => (int)this["ElementId"]; set => this["ElementId"] = value; }
            public string Name { get => this["Name"] as string; set => this["Name"] = value; }
            public string Title { get => this["Title"] as string; set => this["Title"] = value; }
            public string StringValue { get => this["StringValue"] as string; set => this["StringValue"] = value; }
        }

        public class DocumentsDataTable : DataTable, IEnumerable<DocumentsRow>
        {
            public const string Name = "Documents";

            public DocumentsDataTable() : base(Name)
            {
                DataColumn id = Columns.Add("Id", typeof(int));
                id.AutoIncrement = true;
                id.AutoIncrementSeed = -1;
                id.AutoIncrementStep = -1;
                PrimaryKey = new[] { id };
                Columns.Add("Guid", typeof(Guid));
                // TypeId is a plain int with no lookup table here to check it against.
                Columns.Add("TypeId", typeof(int));
            }

            public DataColumn IdColumn => Columns["Id"];
            public DataColumn GuidColumn => Columns["Guid"];
            public DataColumn TypeIdColumn => Columns["TypeId"];

            public int Count => Rows.Count;

            public DocumentsRow this[int index] => (DocumentsRow)Rows[index];

            public DocumentsRow NewDocumentsRow() => (DocumentsRow)NewRow();

            public IEnumerator<DocumentsRow> GetEnumerator() => Rows.Cast<DocumentsRow>().GetEnumerator();

            IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

            protected override Type GetRowType() => typeof(DocumentsRow);

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new DocumentsRow(builder);

            protected override DataTable CreateInstance() => new DocumentsDataTable();
        }

        /// <summary>
        /// All three properties throw InvalidCastException when the cell holds DBNull.
        /// </summary>
        public class DocumentsRow : DataRow
        {
            internal DocumentsRow(DataRowBuilder builder) : base(builder) { }

            public int Id { get => (int)this["Id"]; set => this["Id"] = value; }
            public Guid Guid { get => (Guid)this["Guid"]; set => this["Guid"] = value; }
            public int TypeId { get => (int)this["TypeId"]; set => this["TypeId"] = value; }
        }

        /// <summary>
        /// Each row ties one document to one contractor in one role. The key is only Id, so the
        /// same document, contractor and role may appear in several rows.
        /// </summary>
        public class DocumentsSubjectsDataTable : DataTable, IEnumerable<DocumentsSubjectsRow>
        {
            public const string Name = "DocumentsSubjects";

            public DocumentsSubjectsDataTable() : base(Name)
            {
                DataColumn id = Columns.Add("Id", typeof(int));
                id.AutoIncrement = true;
                id.AutoIncrementSeed = -1;
                id.AutoIncrementStep = -1;
                PrimaryKey = new[] { id };
                Columns.Add("Guid", typeof(Guid));
                Columns.Add("DocumentId", typeof(int));
                Columns.Add("ContractorId", typeof(int));
                // DocumentId and ContractorId are not checked against Documents.Id or
                // Contractors.Id, and nothing updates them when those Ids change.
                Columns.Add("SubjectRoleId", typeof(int));
            }

            public DataColumn IdColumn => Columns["Id"];
            public DataColumn GuidColumn => Columns["Guid"];
            public DataColumn DocumentIdColumn => Columns["DocumentId"];
            public DataColumn ContractorIdColumn => Columns["ContractorId"];
            public DataColumn SubjectRoleIdColumn => Columns["SubjectRoleId"];

            public int Count => Rows.Count;

            public DocumentsSubjectsRow this[int index] => (DocumentsSubjectsRow)Rows[index];

            /// <summary>
            /// Returns a detached row that the caller fills and adds.
            /// </summary>
            public DocumentsSubjectsRow NewDocumentsSubjectsRow() => (DocumentsSubjectsRow)NewRow();

            public IEnumerator<DocumentsSubjectsRow> GetEnumerator() => Rows.Cast<DocumentsSubjectsRow>().GetEnumerator();

            IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

            protected override Type GetRowType() => typeof(DocumentsSubjectsRow);

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new DocumentsSubjectsRow(builder);

            protected override DataTable CreateInstance() => new DocumentsSubjectsDataTable();
        }

        /// <summary>
        /// Every property unboxes directly, so reading any unset column throws.
        /// </summary>
        public class DocumentsSubjectsRow : DataRow
        {
            internal DocumentsSubjectsRow(DataRowBuilder builder) : base(builder) { }

            public int Id { get => (int)this["Id"]; set => this["Id"] = value; }
            public Guid Guid { get => (Guid)this["Guid"]; set => this["Guid"] = value; }
            public int DocumentId { get => (int)this["DocumentId"]; set => this["DocumentId"] = value; }
            public int ContractorId { get => (int)this["ContractorId"]; set => this["ContractorId"] = value; }
            public int SubjectRoleId { get => (int)this["SubjectRoleId"]; set => this["SubjectRoleId"] = value; }
        }

        /// <summary>
        /// Unlike the other link tables, this one refers to contractors by Guid, not by int Id. A
        /// link therefore stays valid when a contractor row's Id changes, as long as its Guid stays
        /// the same.
        /// </summary>
        public class CoordinationsDataTable : DataTable, IEnumerable<CoordinationsRow>
        {
            public const string Name = "Coordinations";

            public CoordinationsDataTable() : base(Name)
            {
                DataColumn id = Columns.Add("Id", typeof(int));
                id.AutoIncrement = true;
                id.AutoIncrementSeed = -1;
                id.AutoIncrementStep = -1;
                PrimaryKey = new[] { id };
                Columns.Add("Guid", typeof(Guid));
                Columns.Add("GuidSource", typeof(Guid));
                // Only Id is unique, so the same source and destination pair can be stored more
                // than once, and a source equal to its destination is accepted.
                Columns.Add("GuidDest", typeof(Guid));
            }

            public DataColumn IdColumn => Columns["Id"];
            public DataColumn GuidColumn => Columns["Guid"];
            public DataColumn GuidSourceColumn => Columns["GuidSource"];
            public DataColumn GuidDestColumn => Columns["GuidDest"];

            public int Count => Rows.Count;

            public CoordinationsRow this[int index] => (CoordinationsRow)Rows[index];

            public CoordinationsRow NewCoordinationsRow() => (CoordinationsRow)NewRow();

            /// <summary>
            /// Builds the row through NewCoordinationsRow, sets all columns but the auto-numbered
            /// Id, and appends it. The returned row is already in the table.
            /// </summary>
            public CoordinationsRow AddCoordinationsRow(Guid Guid, Guid GuidSource, Guid GuidDest)
            {
                CoordinationsRow row = NewCoordinationsRow();
                row.Guid = Guid;
                row.GuidSource = GuidSource;
                row.GuidDest = GuidDest;
                Rows.Add(row);
                return row;
            }

            public IEnumerator<CoordinationsRow> GetEnumerator() => Rows.Cast<CoordinationsRow>().GetEnumerator();

            IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

            protected override Type GetRowType() => typeof(CoordinationsRow);

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new CoordinationsRow(builder);

            protected override DataTable CreateInstance() => new CoordinationsDataTable();
        }

        /// <summary>
        /// All properties are hard casts and throw InvalidCastException on DBNull.
        /// </summary>
        public class CoordinationsRow : DataRow
        {
            internal CoordinationsRow(DataRowBuilder builder) : base(builder) { }

            public int Id { get => (int)this["Id"]; set => this["Id"] = value; }
            public Guid Guid { get => (Guid)this["Guid"]; set => this["Guid"] = value; }
            public Guid GuidSource { get => (Guid)this["GuidSource"]; set => this["GuidSource"] = value; }
            public Guid GuidDest { get => (Guid)this["GuidDest"]; set => this["GuidDest"] = value; }
        }
    }
}

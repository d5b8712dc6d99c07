/*
 * Defines a DataSet of nine typed tables, all built on TypedTable. TypedTable gives every table an
 * integer Id key and a Guid column ahead of the table's own columns. The constructor registers
 * each table under its Name constant, and each accessor property fetches the table back by that
 * same name and casts it, so a table's constant, its registration and its accessor have to agree.
 * Tables with a row class override NewRowFromBuilder so that NewRow yields that class. The row
 * getters treat DBNull in one of two ways: some cast directly, and others fall back to null, 0 or
 * Guid.Empty.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace PrilaDex.Documents
{
    /// <summary>
    /// The documents repository's tables: documents, their types, subjects (with the contractors they name),
    /// links between documents, attachments and history. Each table is saved and read through the DAL
    /// under its own name.
    /// </summary>
    public class DataSetDocuments : DataSet
    {
        /// <summary>
        /// The order of the adds only sets each table's index in Tables. Lookups elsewhere go by
        /// name, so reordering them does not affect the accessors.
        /// </summary>
        public DataSetDocuments()
        {
            DataSetName = nameof(DataSetDocuments);
            Tables.Add(new DocumentsDataTable());
            Tables.Add(new DocumentsTypesDataTable());
            Tables.Add(new DocumentsSubjectsDataTable());
            Tables.Add(new DocumentsSubjectsDetailsDataTable());
            Tables.Add(new ContractorsDataTable());
            Tables.Add(new DocumentsLinksDataTable());
            Tables.Add(new DocumentsAttachmentsDataTable());
            Tables.Add(new DocumentsHistoryDataTable());
            Tables.Add(new DocumentsPropertiesDataTable());
        }

        /// <summary>
        /// Each accessor looks the table up by name on every call and casts it. If a table of that
        /// name is replaced by a plain DataTable, the cast throws.
        /// </summary>
        public DocumentsDataTable Documents => (DocumentsDataTable)Tables[DocumentsDataTable.Name];
        public DocumentsTypesDataTable DocumentsTypes => (DocumentsTypesDataTable)Tables[DocumentsTypesDataTable.Name];
        public DocumentsSubjectsDataTable DocumentsSubjects => (DocumentsSubjectsDataTable)Tables[DocumentsSubjectsDataTable.Name];
        public DocumentsSubjectsDetailsDataTable DocumentsSubjectsDetails => (DocumentsSubjectsDetailsDataTable)Tables[DocumentsSubjectsDetailsDataTable.Name];
        public ContractorsDataTable Contractors => (ContractorsDataTable)Tables[ContractorsDataTable.Name];
        public DocumentsLinksDataTable DocumentsLinks => (DocumentsLinksDataTable)Tables[DocumentsLinksDataTable.Name];
        public DocumentsAttachmentsDataTable DocumentsAttachments => (DocumentsAttachmentsDataTable)Tables[DocumentsAttachmentsDataTable.Name];
        public DocumentsHistoryDataTable DocumentsHistory => (DocumentsHistoryDataTable)Tables[DocumentsHistoryDataTable.Name];
        public DocumentsPropertiesDataTable DocumentsProperties => (DocumentsPropertiesDataTable)Tables[DocumentsPropertiesDataTable.Name];

        /// <summary>
        /// A table with an integer key (negative until saved) and a Guid, and the further columns given.
        /// </summary>
        public abstract class TypedTable<TRow> : DataTable, IEnumerable<TRow> where TRow : DataRow
        {
            /// <summary>
            /// The columns come in a fixed order: Id, then Guid, then the given pairs in the order
            /// passed. An empty params list (as in DocumentsTypesDataTable) leaves just Id and
            /// Guid.
            /// </summary>
            protected TypedTable(string name, params (string Name, Type Type)[] columns) : base(name)
            {
                DataColumn id = Columns.Add("Id", typeof(int));
                // The seed and step of -1 make new rows take -1, -2, -3 and so on. For example,
                // three rows added to an empty table get Ids -1, -2 and -3, so they cannot clash
                // with the positive keys read from the database.
                id.AutoIncrement = true;
                id.AutoIncrementSeed = -1;
                id.AutoIncrementStep = -1;
                // Making Id the primary key lets Rows.Find look a row up by Id. Adding a second
                // row with an Id already present throws a ConstraintException.
                PrimaryKey = new[] { id };
                // The Guid column has no constraint, so it may hold DBNull or repeated values.
                Columns.Add("Guid", typeof(Guid));
                foreach (var c in columns)
                    Columns.Add(c.Name, c.Type);
            }

            /// <summary>
            /// Both properties look the column up by name on each call.
            /// </summary>
            public DataColumn IdColumn => Columns["Id"];
            public DataColumn GuidColumn => Columns["Guid"];
            /// <summary>
            /// Rows still holds rows marked Deleted until changes are accepted, so Count includes
            /// them.
            /// </summary>
            public int Count => Rows.Count;
            /// <summary>
            /// The cast is valid because each table whose TRow is a row class overrides
            /// NewRowFromBuilder to create that class. An index out of range throws as it does for
            /// Rows.
            /// </summary>
            public TRow this[int index] => (TRow)Rows[index];
            /// <summary>
            /// Cast converts each row only as enumeration reaches it. Enumeration also yields rows
            /// marked Deleted, and reading fields of those rows throws.
            /// </summary>
            public IEnumerator<TRow> GetEnumerator() => Rows.Cast<TRow>().GetEnumerator();
            IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
            /// <summary>
            /// GetRowType tells DataTable which row class this table creates, matching the class
            /// that NewRowFromBuilder builds.
            /// </summary>
            protected override Type GetRowType() => typeof(TRow);
        }

        /// <summary>
        /// Documents: type, number, issue date, description, portal identifier and the document's data columns.
        /// </summary>
        public class DocumentsDataTable : TypedTable<DocumentsRow>
        {
            public const string Name = "Documents";

            /// <summary>
            /// IssueDate and PoohDocumentUUID are value-type columns. They can still be empty
            /// because DocumentsRow maps null to DBNull for them.
            /// </summary>
            public DocumentsDataTable() : base(Name, ("TypeId", typeof(int)), ("Number", typeof(string)), ("IssueDate", typeof(DateTime)),
                ("Description", typeof(string)), ("PoohDocumentUUID", typeof(Guid)))
            {
            }

            public DataColumn TypeIdColumn => Columns["TypeId"];
            public DataColumn NumberColumn => Columns["Number"];
            public DataColumn IssueDateColumn => Columns["IssueDate"];
            public DataColumn DescriptionColumn => Columns["Description"];
            public DataColumn PoohDocumentUUIDColumn => Columns["PoohDocumentUUID"];
            /// <summary>
            /// The row returned is detached. It belongs to the table only after Rows.Add.
            /// </summary>
            public DocumentsRow NewDocumentsRow() => (DocumentsRow)NewRow();
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new DocumentsRow(builder);
            /// <summary>
            /// Clone and Copy create the new table through CreateInstance, so the result is a
            /// DocumentsDataTable again; the other tables do the same with their own types.
            /// </summary>
            protected override DataTable CreateInstance() => new DocumentsDataTable();
        }

        public class DocumentsRow : DataRow
        {
            internal DocumentsRow(DataRowBuilder builder) : base(builder) { }

            /// <summary>
            /// Id, Guid and TypeId are cast directly, so reading them while they hold DBNull throws
            /// InvalidCastException. The string and nullable getters use as, so DBNull reads as
            /// null, and their setters turn null back into DBNull.
            /// </summary>
            public int Id { get => (int)this["Id"]; set => this["Id"] = value; }
            public Guid Guid { get => (Guid)this["Guid"]; set => this["Guid"] = value; }
            /// <summary>
            /// TypeId holds the integer key of a DocumentsTypes row, not the type's Guid. The Guid
            /// is found by looking that key up in DocumentsTypes.
            /// </summary>
            public int TypeId { get => (int)this["TypeId"]; set => this["TypeId"] = value; }
            public string Number { get => this["Number"] as string; set => this["Number"] = (object)value ?? DBNull.Value; }
            /// <summary>
            /// DBNull is read as a null DateTime?. For example, a document saved without a date
            /// returns null here instead of DateTime.MinValue.
            /// </summary>
            public DateTime? IssueDate { get => this["IssueDate"] as DateTime?; set => this["IssueDate"] = (object)value ?? DBNull.Value; }
            public string Description { get => this["Description"] as string; set => this["Description"] = (object)value ?? DBNull.Value; }
            public Guid? PoohDocumentUUID { get => this["PoohDocumentUUID"] as Guid?; set => this["PoohDocumentUUID"] = (object)value ?? DBNull.Value; }
        }

        /// <summary>
        /// Document types as saved in the database (the integer key that documents refer to, the type's Guid).
        /// </summary>
        public class DocumentsTypesDataTable : TypedTable<DocumentsTypesRow>
        {
            public const string Name = "DocumentsTypes";

            /// <summary>
            /// Passing no extra columns leaves only Id and Guid, so each row pairs a type's integer
            /// key with its Guid.
            /// </summary>
            public DocumentsTypesDataTable() : base(Name) { }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new DocumentsTypesRow(builder);
            protected override DataTable CreateInstance() => new DocumentsTypesDataTable();
        }

        public class DocumentsTypesRow : DataRow
        {
            internal DocumentsTypesRow(DataRowBuilder builder) : base(builder) { }

            public int Id { get => (int)this["Id"]; set => this["Id"] = value; }
            public Guid Guid { get => (Guid)this["Guid"]; set => this["Guid"] = value; }
        }

        /// <summary>
        /// Subjects of documents: the subject's kind and identifier, the contractor (for contractor subjects) and the role.
        /// </summary>
        public class DocumentsSubjectsDataTable : TypedTable<DocumentsSubjectsRow>
        {
            public const string Name = "DocumentsSubjects";

            /// <summary>
            /// Both the subject and its role are stored by integer key and by Guid. SubjectKind is
            /// kept as an int.
            /// </summary>
            public DocumentsSubjectsDataTable() : base(Name, ("DocumentId", typeof(int)), ("SubjectKind", typeof(int)), ("SubjectId", typeof(int)),
                ("SubjectGuid", typeof(Guid)), ("ContractorId", typeof(int)), ("SubjectRoleId", typeof(int)), ("SubjectRoleGuid", typeof(Guid)))
            {
            }

            public DataColumn DocumentIdColumn => Columns["DocumentId"];
            public DataColumn SubjectKindColumn => Columns["SubjectKind"];
            public DataColumn SubjectIdColumn => Columns["SubjectId"];
            public DataColumn SubjectGuidColumn => Columns["SubjectGuid"];
            public DataColumn ContractorIdColumn => Columns["ContractorId"];
            public DataColumn SubjectRoleIdColumn => Columns["SubjectRoleId"];
            public DataColumn SubjectRoleGuidColumn => Columns["SubjectRoleGuid"];
            public DocumentsSubjectsRow NewDocumentsSubjectsRow() => (DocumentsSubjectsRow)NewRow();
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new DocumentsSubjectsRow(builder);
            protected override DataTable CreateInstance() => new DocumentsSubjectsDataTable();
        }

        public class DocumentsSubjectsRow : DataRow
        {
            internal DocumentsSubjectsRow(DataRowBuilder builder) : base(builder) { }

            /// <summary>
            /// Unlike DocumentsRow.Guid, this getter does not throw on DBNull: it returns
            /// Guid.Empty. A row whose Guid is not yet set therefore reads as empty.
            /// </summary>
            public Guid Guid { get => this["Guid"] is Guid g ? g : Guid.Empty; set => this["Guid"] = value; }

            public int Id { get => (int)this["Id"]; set => this["Id"] = value; }
            public int DocumentId { get => (int)this["DocumentId"]; set => this["DocumentId"] = value; }
            public int SubjectKind { get => (int)this["SubjectKind"]; set => this["SubjectKind"] = value; }
            /// <summary>
            /// Anything that is not an int, DBNull included, reads as 0. A stored 0 and a missing
            /// value therefore look the same.
            /// </summary>
            public int SubjectId { get => this["SubjectId"] is int i ? i : 0; set => this["SubjectId"] = value; }
            public Guid SubjectGuid { get => this["SubjectGuid"] is Guid g ? g : Guid.Empty; set => this["SubjectGuid"] = value; }
            /// <summary>
            /// The row has no typed property for ContractorId or SubjectRoleId. Those are read
            /// through ContractorIdColumn and SubjectRoleIdColumn.
            /// </summary>
            public Guid SubjectRoleGuid { get => this["SubjectRoleGuid"] is Guid g ? g : Guid.Empty; set => this["SubjectRoleGuid"] = value; }
        }

        /// <summary>
        /// Subjects of documents with the contractor's Guid beside its key (a view over the subjects and contractors).
        /// </summary>
        public class DocumentsSubjectsDetailsDataTable : TypedTable<DataRow>
        {
            public const string Name = "DocumentsSubjectsDetails";

            /// <summary>
            /// No row class is defined and TRow is DataRow, so values are read by column, for
            /// example row[table.ContractorGuidColumn].
            /// </summary>
            public DocumentsSubjectsDetailsDataTable() : base(Name, ("DocumentId", typeof(int)), ("ContractorId", typeof(int)),
                ("ContractorGuid", typeof(Guid)), ("SubjectRoleId", typeof(int)))
            {
            }

            public DataColumn DocumentIdColumn => Columns["DocumentId"];
            public DataColumn ContractorIdColumn => Columns["ContractorId"];
            public DataColumn ContractorGuidColumn => Columns["ContractorGuid"];
            public DataColumn SubjectRoleIdColumn => Columns["SubjectRoleId"];
            /// <summary>
            /// No NewRowFromBuilder override is needed, because the rows are plain DataRow objects.
            /// </summary>
            protected override DataTable CreateInstance() => new DocumentsSubjectsDetailsDataTable();
        }

        /// <summary>
        /// Contractors as the documents repository names them.
        /// </summary>
        public class ContractorsDataTable : TypedTable<DataRow>
        {
            public const string Name = "Contractors";

            /// <summary>
            /// All six identifying columns are typed as strings, and rows are read through the
            /// column properties because TRow is DataRow.
            /// </summary>
            public ContractorsDataTable() : base(Name, ("Shortcut", typeof(string)), ("Name", typeof(string)), ("NIP", typeof(string)),
                ("NIP_UE", typeof(string)), ("REGON", typeof(string)), ("PESEL", typeof(string)))
            {
            }

            public DataColumn ShortcutColumn => Columns["Shortcut"];
            public DataColumn NameColumn => Columns["Name"];
            public DataColumn NIPColumn => Columns["NIP"];
            public DataColumn NIP_UEColumn => Columns["NIP_UE"];
            public DataColumn REGONColumn => Columns["REGON"];
            public DataColumn PESELColumn => Columns["PESEL"];
            protected override DataTable CreateInstance() => new ContractorsDataTable();
        }

        /// <summary>
        /// Links between two documents (the first links to the second).
        /// </summary>
        public class DocumentsLinksDataTable : TypedTable<DocumentsLinksRow>
        {
            public const string Name = "DocumentsLinks";

            /// <summary>
            /// LinkTypeId has no typed property on DocumentsLinksRow; it is read through
            /// LinkTypeIdColumn.
            /// </summary>
            public DocumentsLinksDataTable() : base(Name, ("Document1Id", typeof(int)), ("Document2Id", typeof(int)), ("LinkTypeId", typeof(int)))
            {
            }

            public DataColumn Document1IdColumn => Columns["Document1Id"];
            public DataColumn Document2IdColumn => Columns["Document2Id"];
            public DataColumn LinkTypeIdColumn => Columns["LinkTypeId"];
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new DocumentsLinksRow(builder);
            protected override DataTable CreateInstance() => new DocumentsLinksDataTable();
        }

        public class DocumentsLinksRow : DataRow
        {
            internal DocumentsLinksRow(DataRowBuilder builder) : base(builder) { }

            public int Id { get => (int)this["Id"]; set => this["Id"] = value; }
            /// <summary>
            /// Both ends are cast directly, so a row missing either end throws when the end is
            /// read.
            /// </summary>
            public int Document1Id { get => (int)this["Document1Id"]; set => this["Document1Id"] = value; }
            public int Document2Id { get => (int)this["Document2Id"]; set => this["Document2Id"] = value; }
        }

        /// <summary>
        /// Attachments of documents: role, name, description, content type and format (dictionary elements) and content.
        /// </summary>
        public class DocumentsAttachmentsDataTable : TypedTable<DocumentsAttachmentsRow>
        {
            public const string Name = "DocumentsAttachments";

            /// <summary>
            /// Content holds the whole attachment as a byte array in the row, while the content
            /// type and format are kept only as Guids.
            /// </summary>
            public DocumentsAttachmentsDataTable() : base(Name, ("DocumentId", typeof(int)), ("Type", typeof(int)), ("Name", typeof(string)),
                ("Description", typeof(string)), ("ContentTypeGuid", typeof(Guid)), ("ContentFormatGuid", typeof(Guid)), ("Content", typeof(byte[])))
            {
            }

            public DataColumn DocumentIdColumn => Columns["DocumentId"];
            /// <summary>
            /// The row returned is detached, like the other New...Row methods, and needs Rows.Add.
            /// </summary>
            public DocumentsAttachmentsRow NewDocumentsAttachmentsRow() => (DocumentsAttachmentsRow)NewRow();
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new DocumentsAttachmentsRow(builder);
            protected override DataTable CreateInstance() => new DocumentsAttachmentsDataTable();
        }

        public class DocumentsAttachmentsRow : DataRow
        {
            internal DocumentsAttachmentsRow(DataRowBuilder builder) : base(builder) { }

            public int Id { get => (int)this["Id"]; set => this["Id"] = value; }
            /// <summary>
            /// A Guid that is DBNull reads as Guid.Empty, whereas Id, DocumentId and Type are cast
            /// directly and throw on DBNull.
            /// </summary>
            public Guid Guid { get => this["Guid"] is Guid g ? g : Guid.Empty; set => this["Guid"] = value; }
            public int DocumentId { get => (int)this["DocumentId"]; set => this["DocumentId"] = value; }
            public int Type { get => (int)this["Type"]; set => this["Type"] = value; }
            public string Name { get => this["Name"] as string; set => this["Name"] = (object)value ?? DBNull.Value; }
            public string Description { get => this["Description"] as string; set => this["Description"] = (object)value ?? DBNull.Value; }
            /// <summary>
            /// A missing content type or format reads as null; assigning null stores DBNull.
            /// </summary>
            public Guid? ContentTypeGuid { get => this["ContentTypeGuid"] as Guid?; set => this["ContentTypeGuid"] = (object)value ?? DBNull.Value; }
            public Guid? ContentFormatGuid { get => this["ContentFormatGuid"] as Guid?; set => this["ContentFormatGuid"] = (object)value ?? DBNull.Value; }
            /// <summary>
            /// A DBNull content reads as a null array, and assigning null clears the column.
            /// </summary>
            public byte[] Content { get => this["Content"] as byte[]; set => this["Content"] = (object)value ?? DBNull.Value; }
        }

        /// <summary>
        /// History of documents: when, what, the operation type and how the operator is shown.
        /// </summary>
        public class DocumentsHistoryDataTable : TypedTable<DocumentsHistoryRow>
        {
            public const string Name = "DocumentsHistory";

            /// <summary>
            /// Each history entry keeps the operation type by both key and Guid, and the login
            /// presentation by Guid only.
            /// </summary>
            public DocumentsHistoryDataTable() : base(Name, ("DocumentId", typeof(int)), ("Date", typeof(DateTime)), ("Description", typeof(string)),
                ("OperationTypeId", typeof(int)), ("OperationTypeGuid", typeof(Guid)), ("LoginPresentationTypeGuid", typeof(Guid)))
            {
            }

            public DataColumn DocumentIdColumn => Columns["DocumentId"];
            public DataColumn OperationTypeGuidColumn => Columns["OperationTypeGuid"];
            /// <summary>
            /// The row returned is detached until it is added to Rows.
            /// </summary>
            public DocumentsHistoryRow NewDocumentsHistoryRow() => (DocumentsHistoryRow)NewRow();
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new DocumentsHistoryRow(builder);
            protected override DataTable CreateInstance() => new DocumentsHistoryDataTable();
        }

        public class DocumentsHistoryRow : DataRow
        {
            internal DocumentsHistoryRow(DataRowBuilder builder) : base(builder) { }

            /// <summary>
            /// A Guid that is DBNull reads as Guid.Empty.
            /// </summary>
            public Guid Guid { get => this["Guid"] is Guid g ? g : Guid.Empty; set => this["Guid"] = value; }

            public int DocumentId { get => (int)this["DocumentId"]; set => this["DocumentId"] = value; }
            /// <summary>
            /// Date is cast directly, so a history row without a Date throws InvalidCastException
            /// when this property is read.
            /// </summary>
            public DateTime Date { get => (DateTime)this["Date"]; set => this["Date"] = value; }
            public string Description { get => this["Description"] as string; set => this["Description"] = (object)value ?? DBNull.Value; }
            /// <summary>
            /// A missing operation type key reads as 0. The Guid getters on the next two lines read
            /// a missing value as Guid.Empty.
            /// </summary>
            public int OperationTypeId { get => this["OperationTypeId"] is int i ? i : 0; set => this["OperationTypeId"] = value; }
            public Guid OperationTypeGuid { get => this["OperationTypeGuid"] is Guid g ? g : Guid.Empty; set => this["OperationTypeGuid"] = value; }
            public Guid LoginPresentationTypeGuid { get => this["LoginPresentationTypeGuid"] is Guid g ? g : Guid.Empty; set => this["LoginPresentationTypeGuid"] = value; }
        }
    
        /// <summary>
        /// The values a specialised document keeps beyond the common columns (name and invariant text of each).
        /// </summary>
        public class DocumentsPropertiesDataTable : TypedTable<DocumentsPropertiesRow>
        {
            public const string Name = "DocumentsProperties";

            /// <summary>
            /// One row per value: DocumentId and Name pick the document and the value, and Value
            /// holds its text.
            /// </summary>
            public DocumentsPropertiesDataTable() : base(Name, ("DocumentId", typeof(int)), ("Name", typeof(string)), ("Value", typeof(string)))
            {
            }

            public DataColumn DocumentIdColumn => Columns["DocumentId"];
            /// <summary>
            /// The row returned is detached and belongs to the table only after Rows.Add.
            /// </summary>
            public DocumentsPropertiesRow NewDocumentsPropertiesRow() => (DocumentsPropertiesRow)NewRow();
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new DocumentsPropertiesRow(builder);
            protected override DataTable CreateInstance() => new DocumentsPropertiesDataTable();
        }

        public class DocumentsPropertiesRow : DataRow
        {
            internal DocumentsPropertiesRow(DataRowBuilder builder) : base(builder) { }

            /// <summary>
            /// A Guid that is DBNull reads as Guid.Empty.
            /// </summary>
            public Guid Guid { get => this["Guid"] is Guid g ? g : Guid.Empty; set => this["Guid"] = value; }
            public int DocumentId { get => (int)this["DocumentId"]; set => this["DocumentId"] = value; }
            /// <summary>
            /// The Name setter writes the value as given, with no mapping of null to DBNull as
            /// Value's setter does.
            /// </summary>
            public string Name { get => this["Name"] as string; set => this["Name"] = value; }
            /// <summary>
            /// A DBNull Value reads as null, and assigning null stores DBNull.
            /// </summary>
            public string Value { get => this["Value"] as string; set => this["Value"] = (object)value ?? DBNull.Value; }
        }
}
}

/*
 * Typed DataSet whose ReceivedDocuments table holds one row per mark: the mark's own Id and Guid,
 * the integer id of the document, a module name and a date. The table class adds typed column
 * accessors, typed row creation and enumeration, and its overrides make every row it creates a
 * ReceivedDocumentsRow, which the casts in the indexer and enumerator depend on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace PrilaDex.DocumentsSystem.Services.DataSet
{
    /// <summary>
    /// The marks of documents received (imported) by a client module: which document, by which module family, when.
    /// </summary>
    public class ClientDataSet : System.Data.DataSet
    {
        public ClientDataSet()
        {
            DataSetName = nameof(ClientDataSet);
            // Added in the constructor so that the ReceivedDocuments property, which looks the
            // table up by name and casts it, finds it in every new set.
            Tables.Add(new ReceivedDocumentsDataTable());
        }

        public ReceivedDocumentsDataTable ReceivedDocuments => (ReceivedDocumentsDataTable)Tables[ReceivedDocumentsDataTable.Name];

        public class ReceivedDocumentsDataTable : DataTable, IEnumerable<ReceivedDocumentsRow>
        {
            public const string Name = "ReceivedDocuments";

            public ReceivedDocumentsDataTable() : base(Name)
            {
                // Ids given locally count down from -1 (-1, -2, -3 ...), keeping them below zero
                // and apart from positive ids. As the primary key, Id makes Rows.Add reject a
                // second row with the same value.
                DataColumn id = Columns.Add("Id", typeof(int));
                id.AutoIncrement = true;
                id.AutoIncrementSeed = -1;
                id.AutoIncrementStep = -1;
                PrimaryKey = new[] { id };
                Columns.Add("Guid", typeof(Guid));
                Columns.Add("DocumentId", typeof(int));
                Columns.Add("ModuleName", typeof(string));
                Columns.Add("Date", typeof(DateTime));
            }

            public DataColumn IdColumn => Columns["Id"];
            public DataColumn GuidColumn => Columns["Guid"];
            public DataColumn DocumentIdColumn => Columns["DocumentId"];
            public DataColumn ModuleNameColumn => Columns["ModuleName"];
            public DataColumn DateColumn => Columns["Date"];

            public int Count => Rows.Count;

            public ReceivedDocumentsRow this[int index] => (ReceivedDocumentsRow)Rows[index];

            public ReceivedDocumentsRow NewReceivedDocumentsRow() => (ReceivedDocumentsRow)NewRow();

            public void AddReceivedDocumentsRow(ReceivedDocumentsRow row) => Rows.Add(row);

            /// <summary>
            /// Cast throws for any row that is not a ReceivedDocumentsRow; the GetRowType and
            /// NewRowFromBuilder overrides below ensure that rows made by NewRow are of that type.
            /// </summary>
            public IEnumerator<ReceivedDocumentsRow> GetEnumerator() => Rows.Cast<ReceivedDocumentsRow>().GetEnumerator();

            IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

            protected override Type GetRowType() => typeof(ReceivedDocumentsRow);

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new ReceivedDocumentsRow(builder);

            protected override DataTable CreateInstance() => new ReceivedDocumentsDataTable();
        }

        public class ReceivedDocumentsRow : DataRow
        {
            internal ReceivedDocumentsRow(DataRowBuilder builder) : base(builder) { }

            /// <summary>
            /// A DBNull cell makes the Id, Guid, DocumentId and Date getters throw
            /// InvalidCastException. ModuleName reads through as and gives null instead, and this
            /// row type has no IsNull helpers.
            /// </summary>
            public int Id { get => (int)this["Id"]; set => this["Id"] = value; }
            public Guid Guid { get => (Guid)this["Guid"]; set => this["Guid"] = value; }
            public int DocumentId { get => (int)this["DocumentId"]; set => this["DocumentId"] = value; }
            public string ModuleName { get => this["ModuleName"] as string; set => this["ModuleName"] = value; }
            public DateTime Date { get => (DateTime)this["Date"]; set => this["Date"] = value; }
        }

        /// <summary>The documents the marks are joined to (by DocumentId); added to the set when first asked for.</summary>
        public PrilaDex.Documents.DataSetDocuments.DocumentsDataTable Documents
        {
            get
            {
                string name = PrilaDex.Documents.DataSetDocuments.DocumentsDataTable.Name;
                // Checking Contains first means a repeated read returns the same table instead of
                // adding a second one with the same name, which Tables.Add would reject with
                // DuplicateNameException.
                if (!Tables.Contains(name))
                    Tables.Add(new PrilaDex.Documents.DataSetDocuments.DocumentsDataTable());
                return (PrilaDex.Documents.DataSetDocuments.DocumentsDataTable)Tables[name];
            }
        }
    }
}

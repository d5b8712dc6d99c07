/*
 * Typed DataSet that pairs the PoohSendingInfos table with the shared documents table. Callers
 * reach each table through a property that looks it up by name. They build rows through the table,
 * so each row comes out as a PoohSendingInfosRow with named, typed accessors.
 */
using System;
using System.Data;
using PrilaDex.Documents;

namespace PrilaDex.DocumentsRepository.Services.DataSet
{
    /// <summary>
    /// Records of documents sent to the exchange portal (table PoohSendingInfos: local document, portal
    /// identifier, sending date, date of the latest portal event, sender), with the Documents table they
    /// are joined to when looked up by the document's Guid.
    /// </summary>
    public class DataSetPoohDocuments : System.Data.DataSet
    {
        public DataSetPoohDocuments()
        {
            DataSetName = nameof(DataSetPoohDocuments);
            // Tables.Add throws DuplicateNameException when a table of that name is already in the
            // set, so each name appears once. The order of the two adds does not matter to the
            // properties below, which look tables up by name.
            Tables.Add(new PoohSendingInfosDataTable());
            Tables.Add(new DataSetDocuments.DocumentsDataTable());
        }

        /// <summary>
        /// The collection's string indexer gives null when no table has that name, and the cast
        /// keeps the null.
        /// </summary>
        public PoohSendingInfosDataTable PoohSendingInfos => (PoohSendingInfosDataTable)Tables[PoohSendingInfosDataTable.Name];
        public DataSetDocuments.DocumentsDataTable Documents => (DataSetDocuments.DocumentsDataTable)Tables[DataSetDocuments.DocumentsDataTable.Name];

        public class PoohSendingInfosDataTable : DataSetDocuments.TypedTable<PoohSendingInfosRow>
        {
            public const string Name = "PoohSendingInfos";

            public PoohSendingInfosDataTable() : base(Name, ("DocumentId", typeof(int)), ("DocumentPoohId", typeof(Guid)),
                ("SendingDate", typeof(DateTime)), ("LastEventDate", typeof(DateTime)), ("UserId", typeof(int)))
            {
            }

            public DataColumn DocumentIdColumn => Columns["DocumentId"];
            public DataColumn DocumentPoohIdColumn => Columns["DocumentPoohId"];
            public DataColumn SendingDateColumn => Columns["SendingDate"];
            public DataColumn LastEventDateColumn => Columns["LastEventDate"];
            public DataColumn UserIdColumn => Columns["UserId"];
            /// <summary>
            /// The cast holds because NewRow builds its row through the NewRowFromBuilder override
            /// below. The row stays detached until AddPoohSendingInfosRow adds it.
            /// </summary>
            public PoohSendingInfosRow NewPoohSendingInfosRow() => (PoohSendingInfosRow)NewRow();
            public void AddPoohSendingInfosRow(PoohSendingInfosRow row) => Rows.Add(row);
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new PoohSendingInfosRow(builder);
            /// <summary>
            /// Clone and Copy make the new table through CreateInstance, so copies stay
            /// PoohSendingInfosDataTable and keep producing typed rows.
            /// </summary>
            protected override DataTable CreateInstance() => new PoohSendingInfosDataTable();
        }

        public class PoohSendingInfosRow : DataRow
        {
            /// <summary>
            /// The constructor is internal, so outside code gets rows only from the table's NewRow.
            /// </summary>
            internal PoohSendingInfosRow(DataRowBuilder builder) : base(builder) { }

            /// <summary>
            /// Each getter casts the stored value, so reading a column that holds DBNull throws
            /// InvalidCastException. Check IsNull first for any column that may be empty.
            /// </summary>
            public int Id { get => (int)this["Id"]; set => this["Id"] = value; }
            public Guid Guid { get => (Guid)this["Guid"]; set => this["Guid"] = value; }
            public int DocumentId { get => (int)this["DocumentId"]; set => this["DocumentId"] = value; }
            public Guid DocumentPoohId { get => (Guid)this["DocumentPoohId"]; set => this["DocumentPoohId"] = value; }
            public DateTime SendingDate { get => (DateTime)this["SendingDate"]; set => this["SendingDate"] = value; }
            public DateTime LastEventDate { get => (DateTime)this["LastEventDate"]; set => this["LastEventDate"] = value; }
            public int UserId { get => (int)this["UserId"]; set => this["UserId"] = value; }
        }
    }
}

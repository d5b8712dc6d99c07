/*
 * Typed DataSet with a single DocumentsSystemPlugins table. Each row is a
 * DocumentsSystemPluginsRow holding a plugin's Id, Guid, name, version text and install and modify
 * dates. The table follows the same pattern as the other typed tables: typed columns and rows,
 * enumeration, and overrides so that NewRow, Clone and Copy produce the typed classes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace PrilaDex.DocumentsSystem.Services.DataSet
{
    /// <summary>The documents system plugins installed in the database (table DocumentsSystemPlugins), one row per plugin.</summary>
    public class DocumentsSystemPluginsDataSet : System.Data.DataSet
    {
        public DocumentsSystemPluginsDataSet()
        {
            DataSetName = nameof(DocumentsSystemPluginsDataSet);
            Tables.Add(new DocumentsSystemPluginsDataTable());
        }

        public DocumentsSystemPluginsDataTable DocumentsSystemPlugins => (DocumentsSystemPluginsDataTable)Tables[DocumentsSystemPluginsDataTable.Name];

        /// <summary>The table of installed plugins.</summary>
        public class DocumentsSystemPluginsDataTable : DataTable, IEnumerable<DocumentsSystemPluginsRow>
        {
            public const string Name = "DocumentsSystemPlugins";

            public DocumentsSystemPluginsDataTable() : base(Name)
            {
                // Ids given locally count down from -1 and Id is the primary key, so Rows.Add
                // rejects a second row with the same Id.
                DataColumn id = Columns.Add("Id", typeof(int));
                id.AutoIncrement = true;
                id.AutoIncrementSeed = -1;
                id.AutoIncrementStep = -1;
                PrimaryKey = new[] { id };
                Columns.Add("Guid", typeof(Guid));
                Columns.Add("Name", typeof(string));
                // Version is held as text, not a number, so any ordering done on this column sorts
                // as text, where "10.0" comes before "9.0".
                Columns.Add("Version", typeof(string));
                Columns.Add("InstallDate", typeof(DateTime));
                Columns.Add("ModifyDate", typeof(DateTime));
            }

            public DataColumn IdColumn => Columns["Id"];
            public DataColumn GuidColumn => Columns["Guid"];
            public DataColumn NameColumn => Columns["Name"];
            public DataColumn VersionColumn => Columns["Version"];
            public DataColumn InstallDateColumn => Columns["InstallDate"];
            public DataColumn ModifyDateColumn => Columns["ModifyDate"];

            public int Count => Rows.Count;

            public DocumentsSystemPluginsRow this[int index] => (DocumentsSystemPluginsRow)Rows[index];

            public DocumentsSystemPluginsRow NewDocumentsSystemPluginsRow() => (DocumentsSystemPluginsRow)NewRow();

            public void AddDocumentsSystemPluginsRow(DocumentsSystemPluginsRow row) => Rows.Add(row);

            public IEnumerator<DocumentsSystemPluginsRow> GetEnumerator() => Rows.Cast<DocumentsSystemPluginsRow>().GetEnumerator();

            IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

            protected override Type GetRowType() => typeof(DocumentsSystemPluginsRow);

            /// <summary>
            /// Makes NewRow return a DocumentsSystemPluginsRow, which the casts in the indexer,
            /// NewDocumentsSystemPluginsRow and the enumerator depend on.
            /// </summary>
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new DocumentsSystemPluginsRow(builder);

            protected override DataTable CreateInstance() => new DocumentsSystemPluginsDataTable();
        }

        /// <summary>One installed plugin: its identifier, name, installed version and dates.</summary>
        public class DocumentsSystemPluginsRow : DataRow
        {
            internal DocumentsSystemPluginsRow(DataRowBuilder builder) : base(builder) { }

            public int Id { get => (int)this["Id"]; set => this["Id"] = value; }
            public Guid Guid { get => (Guid)this["Guid"]; set => this["Guid"] = value; }
            public string Name { get => this["Name"] as string; set => this["Name"] = value; }
            public string Version { get => this["Version"] as string; set => this["Version"] = value; }
            /// <summary>
            /// InstallDate has no null check of its own, so a DBNull cell throws
            /// InvalidCastException on read, as it does for Id and Guid; Name and Version read as
            /// null.
            /// </summary>
            public DateTime InstallDate { get => (DateTime)this["InstallDate"]; set => this["InstallDate"] = value; }
            public DateTime ModifyDate { get => (DateTime)this["ModifyDate"]; set => this["ModifyDate"] = value; }

            /// <summary>
            /// Call this before reading ModifyDate, because its getter casts straight to DateTime
            /// and throws InvalidCastException on DBNull. A new row whose ModifyDate was never set
            /// is an example.
            /// </summary>
            public bool IsModifyDateNull() => IsNull("ModifyDate");
        }
    }
}

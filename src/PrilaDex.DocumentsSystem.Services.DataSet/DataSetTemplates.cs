/*
 * Typed DataSet with a single Templates table. Each row is a TemplatesRow that exposes all twelve
 * columns as typed properties. The constructor adds the table, and the Templates property finds it
 * again by name. Through its overrides, the table creates, enumerates and copies only TemplatesRow
 * rows and TemplatesDataTable instances.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace PrilaDex.DocumentsSystem.Services.DataSet
{
    /// <summary>The message and document templates of the documents system (table Templates), one row per template.</summary>
    public class DataSetTemplates : System.Data.DataSet
    {
        public DataSetTemplates()
        {
            DataSetName = nameof(DataSetTemplates);
            Tables.Add(new TemplatesDataTable());
        }

        public TemplatesDataTable Templates => (TemplatesDataTable)Tables[TemplatesDataTable.Name];

        /// <summary>The table of templates.</summary>
        public class TemplatesDataTable : DataTable, IEnumerable<TemplatesRow>
        {
            public const string Name = "Templates";

            public TemplatesDataTable() : base(Name)
            {
                // Ids given locally count down from -1 and Id is the primary key, so two rows with
                // the same Id cannot both be added.
                DataColumn id = Columns.Add("Id", typeof(int));
                id.AutoIncrement = true;
                id.AutoIncrementSeed = -1;
                id.AutoIncrementStep = -1;
                PrimaryKey = new[] { id };
                Columns.Add("Guid", typeof(Guid));
                Columns.Add("Type", typeof(int));
                Columns.Add("Name", typeof(string));
                Columns.Add("Description", typeof(string));
                Columns.Add("ContentType", typeof(string));
                // ContentSize and Content are separate columns, and nothing here keeps ContentSize
                // equal to Content's length; setting Content leaves ContentSize as it was.
                Columns.Add("ContentSize", typeof(long));
                Columns.Add("Content", typeof(byte[]));
                Columns.Add("Predefined", typeof(bool));
                Columns.Add("Active", typeof(bool));
                Columns.Add("Default", typeof(bool));
                Columns.Add("Version", typeof(int));
            }

            /// <summary>
            /// Only seven of the twelve columns get a Column accessor. Name, Description,
            /// ContentSize, Content and Version must be reached through Columns by name, where a
            /// misspelt name gives null rather than a compile error.
            /// </summary>
            public DataColumn IdColumn => Columns["Id"];
            public DataColumn GuidColumn => Columns["Guid"];
            public DataColumn TypeColumn => Columns["Type"];
            public DataColumn ContentTypeColumn => Columns["ContentType"];
            public DataColumn PredefinedColumn => Columns["Predefined"];
            public DataColumn ActiveColumn => Columns["Active"];
            public DataColumn DefaultColumn => Columns["Default"];

            public int Count => Rows.Count;

            public TemplatesRow this[int index] => (TemplatesRow)Rows[index];

            public TemplatesRow NewTemplatesRow() => (TemplatesRow)NewRow();

            public void AddTemplatesRow(TemplatesRow row) => Rows.Add(row);

            public IEnumerator<TemplatesRow> GetEnumerator() => Rows.Cast<TemplatesRow>().GetEnumerator();

            IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

            protected override Type GetRowType() => typeof(TemplatesRow);

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new TemplatesRow(builder);

            /// <summary>
            /// Used when the table is cloned or copied, so DataTable.Clone and Copy return a
            /// TemplatesDataTable rather than a plain DataTable, and the typed casts keep working
            /// on the copy.
            /// </summary>
            protected override DataTable CreateInstance() => new TemplatesDataTable();
        }

        /// <summary>One template: kind, texts, content with its format and size, flags and version.</summary>
        public class TemplatesRow : DataRow
        {
            internal TemplatesRow(DataRowBuilder builder) : base(builder) { }

            public int Id { get => (int)this["Id"]; set => this["Id"] = value; }
            public Guid Guid { get => (Guid)this["Guid"]; set => this["Guid"] = value; }
            public int Type { get => (int)this["Type"]; set => this["Type"] = value; }
            public string Name { get => this["Name"] as string; set => this["Name"] = value; }
            public string Description { get => this["Description"] as string; set => this["Description"] = value; }
            public string ContentType { get => this["ContentType"] as string; set => this["ContentType"] = value; }
            /// <summary>
            /// ContentSize, Type, Version, Id, Guid and the three flags throw InvalidCastException
            /// when their cell is DBNull, with no IsNull helper to check first. Name, Description,
            /// ContentType and Content read through as and give null.
            /// </summary>
            public long ContentSize { get => (long)this["ContentSize"]; set => this["ContentSize"] = value; }
            public byte[] Content { get => this["Content"] as byte[]; set => this["Content"] = value; }
            public bool Predefined { get => (bool)this["Predefined"]; set => this["Predefined"] = value; }
            public bool Active { get => (bool)this["Active"]; set => this["Active"] = value; }
            public bool Default { get => (bool)this["Default"]; set => this["Default"] = value; }
            public int Version { get => (int)this["Version"]; set => this["Version"] = value; }
        }
    }
}

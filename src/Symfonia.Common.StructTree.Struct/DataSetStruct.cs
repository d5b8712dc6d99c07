/*
 * Describes the dictionary-elements table SSCommon.STElements as a DataSet with one DataTable,
 * whose DbName extended property carries the database table name for data requests. The
 * constructor builds the table and its nine columns once, and the column properties hand out those
 * same DataColumn objects for use in conditions.
 */
using System;
using System.Data;

namespace Symfonia.Common.StructTree.Struct
{
    /// <summary>The tables of dictionaries as data tables, for conditions of data requests.</summary>
    public class DataSetStruct : DataSet
    {
        public DataSetStruct()
        {
            DataSetName = nameof(DataSetStruct);
            Tables.Add(new ElementsDataTable());
        }

        /// <summary>
        /// The cast holds because the constructor adds an ElementsDataTable named "Elements"; if
        /// that table is removed or replaced, this returns null or throws.
        /// </summary>
        public ElementsDataTable Elements => (ElementsDataTable)Tables["Elements"];

        /// <summary>SSCommon.STElements.</summary>
        public class ElementsDataTable : DataTable
        {
            public ElementsDataTable() : base("Elements")
            {
                ExtendedProperties["DbName"] = "SSCommon.STElements";
                ElementIdColumn = Columns.Add("ElementId", typeof(int));
                GuidColumn = Columns.Add("Guid", typeof(Guid));
                TitleColumn = Columns.Add("Title", typeof(string));
                ActiveColumn = Columns.Add("Active", typeof(bool));
                AccountNoColumn = Columns.Add("AccountNo", typeof(string));
                DescriptionColumn = Columns.Add("Description", typeof(string));
                ElementKindIdColumn = Columns.Add("ElementKindId", typeof(int));
                ShortcutColumn = Columns.Add("Shortcut", typeof(string));
                PositionColumn = Columns.Add("Position", typeof(int));
            }

            /// <summary>
            /// Each column property is set once in the constructor and refers to the column already
            /// in Columns, so conditions built from it point at this table.
            /// </summary>
            public DataColumn ElementIdColumn { get; }
            public DataColumn GuidColumn { get; }
            public DataColumn TitleColumn { get; }
            public DataColumn ActiveColumn { get; }
            public DataColumn AccountNoColumn { get; }
            public DataColumn DescriptionColumn { get; }
            public DataColumn ElementKindIdColumn { get; }
            public DataColumn ShortcutColumn { get; }
            public DataColumn PositionColumn { get; }
        }
    }
}

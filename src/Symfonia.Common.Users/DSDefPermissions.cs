/*
 * Holds permission rows in memory as a typed DataSet with one table, DefPermissions, whose rows
 * expose each column as a property. The table builds its thirteen columns in its constructor. Its
 * overrides of GetRowType, NewRowFromBuilder and CreateInstance make DataTable create
 * DefPermissionsRow objects, so every row reached through the indexer or the enumerator can be
 * cast to that type. PermissionGranted is a byte rather than a bool, and SetDefinedPermissions in
 * FPermissions reads a table of this shape by column name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Symfonia.Common.Users
{
    /// <summary>The permissions that can be granted to a user, one row per operation, with whether the user holds it.</summary>
    public class DSDefPermissions : DataSet
    {
        public DSDefPermissions()
        {
            DataSetName = nameof(DSDefPermissions);
            // The table is registered under DefPermissionsDataTable.Name, and the DefPermissions
            // property looks it up by that name.
            Tables.Add(new DefPermissionsDataTable());
        }

        public DefPermissionsDataTable DefPermissions => (DefPermissionsDataTable)Tables[DefPermissionsDataTable.Name];

        /// <summary>The table of operations and their grants.</summary>
        public class DefPermissionsDataTable : DataTable, IEnumerable<DefPermissionsRow>
        {
            public const string Name = "DefPermissions";

            public DefPermissionsDataTable() : base(Name)
            {
                Columns.Add("Id", typeof(int));
                Columns.Add("Guid", typeof(Guid));
                Columns.Add("UserId", typeof(int));
                Columns.Add("UserName", typeof(string));
                Columns.Add("OperationId", typeof(int));
                Columns.Add("OperationName", typeof(string));
                Columns.Add("OperationDesc", typeof(string));
                Columns.Add("ElementKindId", typeof(int));
                Columns.Add("ElementKindGuid", typeof(Guid));
                Columns.Add("ElementKindName", typeof(string));
                Columns.Add("SetId", typeof(int));
                Columns.Add("SetName", typeof(string));
                // Stored as a byte; SetDefinedPermissions in FPermissions reads this column by
                // name and treats only the value 1 as a grant.
                Columns.Add("PermissionGranted", typeof(byte));
            }

            public int Count => Rows.Count;

            /// <summary>
            /// This cast, like the one in the enumerator, holds because NewRowFromBuilder makes
            /// every row of this table a DefPermissionsRow.
            /// </summary>
            public DefPermissionsRow this[int index] => (DefPermissionsRow)Rows[index];

            /// <summary>
            /// Creates a detached row with the table's columns; the row belongs to the table only
            /// after AddDefPermissionsRow.
            /// </summary>
            public DefPermissionsRow NewDefPermissionsRow() => (DefPermissionsRow)NewRow();

            public void AddDefPermissionsRow(DefPermissionsRow row) => Rows.Add(row);

            public IEnumerator<DefPermissionsRow> GetEnumerator() => Rows.Cast<DefPermissionsRow>().GetEnumerator();

            IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

            protected override Type GetRowType() => typeof(DefPermissionsRow);

            /// <summary>
            /// DataTable calls this for every new row, including rows made by NewRow and rows
            /// loaded into the table, so each of them gets the typed properties.
            /// </summary>
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new DefPermissionsRow(builder);

            /// <summary>
            /// DataTable uses this when it clones the table, so a clone stays this type and keeps
            /// creating typed rows.
            /// </summary>
            protected override DataTable CreateInstance() => new DefPermissionsDataTable();
        }

        /// <summary>One operation and whether the user holds it (<see cref="PermissionGranted"/> not 0).</summary>
        public class DefPermissionsRow : DataRow
        {
            internal DefPermissionsRow(DataRowBuilder builder) : base(builder) { }

            /// <summary>
            /// The int, Guid and byte getters cast the column value directly, so reading a column
            /// that holds DBNull throws InvalidCastException; the string getters use as and return
            /// null instead.
            /// </summary>
            public int Id { get => (int)this["Id"]; set => this["Id"] = value; }
            public Guid Guid { get => (Guid)this["Guid"]; set => this["Guid"] = value; }
            public int UserId { get => (int)this["UserId"]; set => this["UserId"] = value; }
            public string UserName { get => this["UserName"] as string; set => this["UserName"] = value; }
            public int OperationId { get => (int)this["OperationId"]; set => this["OperationId"] = value; }
            public string OperationName { get => this["OperationName"] as string; set => this["OperationName"] = value; }
            public string OperationDesc { get => this["OperationDesc"] as string; set => this["OperationDesc"] = value; }
            public int ElementKindId { get => (int)this["ElementKindId"]; set => this["ElementKindId"] = value; }
            public Guid ElementKindGuid { get => (Guid)this["ElementKindGuid"]; set => this["ElementKindGuid"] = value; }
            public string ElementKindName { get => this["ElementKindName"] as string; set => this["ElementKindName"] = value; }
            public int SetId { get => (int)this["SetId"]; set => this["SetId"] = value; }
            public byte PermissionGranted { get => (byte)this["PermissionGranted"]; set => this["PermissionGranted"] = value; }
        }
    }
}

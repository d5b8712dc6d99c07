/*
 * A typed DataSet with one table of firm parameters, in which each row ties a parameter identifier
 * (a Guid) to a yes/no value that may be null. The constructor creates and registers the table,
 * and the FirmParameters property finds it again by name, so the Name constant and the name passed
 * to the table's base constructor must stay the same. The table overrides the row hooks of
 * DataTable so that the rows it creates, clones or copies are FirmParametersRow objects. It also
 * enumerates its rows in that typed form.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace PrilaDex.DocumentsSystem.Services
{
    /// <summary>The documents system's parameter data (used through <c>using static</c>).</summary>
    public static class DocumentsSystemParameters
    {
        /// <summary>
        /// The company (firm) parameters table of the older parameters store: one row per parameter (its identifier and its yes/no value); read when the values move to ParametersService.
        /// </summary>
        public class ParametersDataSet : System.Data.DataSet
        {
            public ParametersDataSet()
            {
                DataSetName = nameof(ParametersDataSet);
                Tables.Add(new FirmParametersDataTable());
            }

            /// <summary>
            /// Tables returns null for a missing name, so this is null if the table has been
            /// removed from the set.
            /// </summary>
            public FirmParametersDataTable FirmParameters => (FirmParametersDataTable)Tables[FirmParametersDataTable.Name];

            public class FirmParametersDataTable : DataTable, IEnumerable<FirmParametersRow>
            {
                public const string Name = "FirmParameters";

                public FirmParametersDataTable() : base(Name)
                {
                    DataColumn id = Columns.Add("Id", typeof(int));
                    // New rows get ids counting down from -1 (-1, -2, -3 ...), each one step below
                    // the last; as the primary key, a duplicate id is refused when the row is
                    // added.
                    id.AutoIncrement = true;
                    id.AutoIncrementSeed = -1;
                    id.AutoIncrementStep = -1;
                    PrimaryKey = new[] { id };
                    Columns.Add("Guid", typeof(Guid));
                    Columns.Add("ParameterGuid", typeof(Guid));
                    Columns.Add("BoolParameterValue", typeof(bool));
                }

                public DataColumn IdColumn => Columns["Id"];
                public DataColumn GuidColumn => Columns["Guid"];
                public DataColumn ParameterGuidColumn => Columns["ParameterGuid"];
                public DataColumn BoolParameterValueColumn => Columns["BoolParameterValue"];

                public int Count => Rows.Count;

                /// <summary>
                /// Indexes Rows directly, so an index outside 0..Count-1 throws
                /// IndexOutOfRangeException.
                /// </summary>
                public FirmParametersRow this[int index] => (FirmParametersRow)Rows[index];

                /// <summary>
                /// NewRow builds the row through NewRowFromBuilder below, so the cast holds; the
                /// row stays detached until it is added to Rows.
                /// </summary>
                public FirmParametersRow NewFirmParametersRow() => (FirmParametersRow)NewRow();

                public IEnumerator<FirmParametersRow> GetEnumerator() => Rows.Cast<FirmParametersRow>().GetEnumerator();

                IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

                /// <summary>
                /// Makes the row arrays the table hands out, such as those from Select, typed as
                /// FirmParametersRow.
                /// </summary>
                protected override Type GetRowType() => typeof(FirmParametersRow);

                protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new FirmParametersRow(builder);

                /// <summary>
                /// Used when the table is cloned or copied, so the copy also produces typed rows.
                /// </summary>
                protected override DataTable CreateInstance() => new FirmParametersDataTable();
            }

            public class FirmParametersRow : DataRow
            {
                internal FirmParametersRow(DataRowBuilder builder) : base(builder) { }

                /// <summary>
                /// These getters cast the raw cell value, so reading a column that holds DBNull
                /// throws InvalidCastException.
                /// </summary>
                public int Id { get => (int)this["Id"]; set => this["Id"] = value; }
                public Guid Guid { get => (Guid)this["Guid"]; set => this["Guid"] = value; }
                public Guid ParameterGuid { get => (Guid)this["ParameterGuid"]; set => this["ParameterGuid"] = value; }
                /// <summary>
                /// A null value throws when read, so check IsBoolParameterValueNull first.
                /// </summary>
                public bool BoolParameterValue { get => (bool)this["BoolParameterValue"]; set => this["BoolParameterValue"] = value; }
                public bool IsBoolParameterValueNull() => IsNull("BoolParameterValue");
                public void SetBoolParameterValueNull() => this["BoolParameterValue"] = DBNull.Value;
            }
        }
    }
}

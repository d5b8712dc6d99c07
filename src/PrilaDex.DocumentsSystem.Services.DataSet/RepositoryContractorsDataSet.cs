/*
 * Holds per-contractor repository data together with the contractors it belongs to, as a typed
 * ADO.NET DataSet with two in-memory tables. The constructor builds both tables. The two
 * properties fetch them by their Name constants and cast them to the typed table classes. No
 * DataRelation or foreign key joins the tables: RepositoryContractors.ContractorId is a plain int,
 * and any matching against Contractors.Id is up to the caller. Rows are created with the NewXRow
 * helpers, filled by the caller and added through Rows.Add, and they are read back through typed
 * properties that cast the boxed column values.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace PrilaDex.DocumentsSystem.Services.DataSet
{
    /// <summary>
    /// The documents repository data kept per contractor (RepositoryContractors: last check date and the portal contractor UUID), with the contractors they belong to.
    /// </summary>
    public class RepositoryContractorsDataSet : System.Data.DataSet
    {
        /// <summary>
        /// Each table is added once, under the name its class passes to the base constructor. The
        /// accessors below look tables up by those same Name constants, so renaming one side breaks
        /// the lookup. A table removed from Tables makes its accessor return null.
        /// </summary>
        public RepositoryContractorsDataSet()
        {
            DataSetName = nameof(RepositoryContractorsDataSet);
            Tables.Add(new RepositoryContractorsDataTable());
            Tables.Add(new ContractorsDataTable());
        }

        public RepositoryContractorsDataTable RepositoryContractors => (RepositoryContractorsDataTable)Tables[RepositoryContractorsDataTable.Name];
        public ContractorsDataTable Contractors => (ContractorsDataTable)Tables[ContractorsDataTable.Name];

        /// <summary>
        /// Count and the enumerator go over Rows as they stand. Rows marked Deleted stay in Rows
        /// until AcceptChanges, so they are counted and enumerated, and reading a field of such a
        /// row throws.
        /// </summary>
        public class RepositoryContractorsDataTable : DataTable, IEnumerable<RepositoryContractorsRow>
        {
            public const string Name = "RepositoryContractors";

            public RepositoryContractorsDataTable() : base(Name)
            {
                DataColumn id = Columns.Add("Id", typeof(int));
                id.AutoIncrement = true;
                // With a seed and step of -1, rows that take their Id from the counter get -1, -2,
                // -3 and so on. They therefore never share a value with rows given non-negative
                // Ids.
                id.AutoIncrementSeed = -1;
                id.AutoIncrementStep = -1;
                // Id is the only key, so it must be unique and non-null. Adding a row with an Id
                // already in the table throws ConstraintException, and Rows.Find(id) can look rows
                // up.
                PrimaryKey = new[] { id };
                Columns.Add("Guid", typeof(Guid));
                // ContractorId has no constraint behind it: a value with no matching Contractors
                // row is accepted, and nothing cascades when a contractor row changes or goes
                // away.
                Columns.Add("ContractorId", typeof(int));
                Columns.Add("LastCheckDate", typeof(DateTime));
                Columns.Add("PoohContractorUUID", typeof(Guid));
            }

            public DataColumn IdColumn => Columns["Id"];
            public DataColumn GuidColumn => Columns["Guid"];
            public DataColumn ContractorIdColumn => Columns["ContractorId"];
            public DataColumn LastCheckDateColumn => Columns["LastCheckDate"];
            public DataColumn PoohContractorUUIDColumn => Columns["PoohContractorUUID"];

            public int Count => Rows.Count;

            public RepositoryContractorsRow this[int index] => (RepositoryContractorsRow)Rows[index];

            /// <summary>
            /// The returned row is detached until the caller passes it to Rows.Add. The cast holds
            /// only because NewRowFromBuilder below builds RepositoryContractorsRow.
            /// </summary>
            public RepositoryContractorsRow NewRepositoryContractorsRow() => (RepositoryContractorsRow)NewRow();

            public IEnumerator<RepositoryContractorsRow> GetEnumerator() => Rows.Cast<RepositoryContractorsRow>().GetEnumerator();

            IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

            protected override Type GetRowType() => typeof(RepositoryContractorsRow);

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new RepositoryContractorsRow(builder);

            /// <summary>
            /// Clone and Copy create the new table through CreateInstance, so a cloned table is
            /// again a RepositoryContractorsDataTable with its typed members working.
            /// </summary>
            protected override DataTable CreateInstance() => new RepositoryContractorsDataTable();
        }

        /// <summary>
        /// The getters unbox the stored value, so Id, Guid, ContractorId and the two
        /// nullable-column properties throw InvalidCastException when the cell holds DBNull. Only
        /// LastCheckDate and PoohContractorUUID have Is…Null checks, and they should be called
        /// before reading.
        /// </summary>
        public class RepositoryContractorsRow : DataRow
        {
            internal RepositoryContractorsRow(DataRowBuilder builder) : base(builder) { }

            public int Id { get => (int)this["Id"]; set => this["Id"] = value; }
            public Guid Guid { get => (Guid)this["Guid"]; set => this["Guid"] = value; }
            public int ContractorId { get => (int)this["ContractorId"]; set => this["ContractorId"] = value; }
            public DateTime LastCheckDate { get => (DateTime)this["LastCheckDate"]; set => this["LastCheckDate"] = value; }
            public bool IsLastCheckDateNull() => IsNull("LastCheckDate");
            /// <summary>
            /// Storing DBNull.Value is the only way to clear this cell, since the property setter
            /// takes a non-nullable DateTime.
            /// </summary>
            public void SetLastCheckDateNull() => this["LastCheckDate"] = DBNull.Value;
            public Guid PoohContractorUUID { get => (Guid)this["PoohContractorUUID"]; set => this["PoohContractorUUID"] = value; }
            public bool IsPoohContractorUUIDNull() => IsNull("PoohContractorUUID");
            public void SetPoohContractorUUIDNull() => this["PoohContractorUUID"] = DBNull.Value;
        }

        public class ContractorsDataTable : DataTable, IEnumerable<ContractorsRow>
        {
            public const string Name = "Contractors";

            public ContractorsDataTable() : base(Name)
            {
                DataColumn id = Columns.Add("Id", typeof(int));
                id.AutoIncrement = true;
                id.AutoIncrementSeed = -1;
                id.AutoIncrementStep = -1;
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

            public ContractorsRow NewContractorsRow() => (ContractorsRow)NewRow();

            public IEnumerator<ContractorsRow> GetEnumerator() => Rows.Cast<ContractorsRow>().GetEnumerator();

            IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

            protected override Type GetRowType() => typeof(ContractorsRow);

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new ContractorsRow(builder);

            protected override DataTable CreateInstance() => new ContractorsDataTable();
        }

        /// <summary>
        /// The string getters use as, so a DBNull cell reads as null instead of throwing. Id, Guid
        /// and MainElement use a hard cast and throw on DBNull.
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
    }
}

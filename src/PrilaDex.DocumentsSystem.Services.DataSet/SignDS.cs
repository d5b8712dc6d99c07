/*
 * Keeps electronic signatures and stamps in memory together with the link rows that tie each one
 * to its owner, as a typed ADO.NET DataSet of seven tables. Signs holds the certificate data of
 * every signature or stamp. Four link tables point at a Signs row through SignId, and, except for
 * the company-stamp table, at an owner through SubjectId: a Persons row for own signatures, a
 * Contractors row for foreign stamps and signatures. The Add…Row helpers of the link tables copy
 * the Id of the parent rows passed to them. No DataRelation is defined, so links are plain ints
 * that nothing checks or updates.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace PrilaDex.DocumentsSystem.Services.DataSet
{
    /// <summary>
    /// The e-signatures and stamps (table Signs) with their links: own stamps of the company,
    /// own signatures of persons, foreign stamps and signatures of contractors; and the persons and
    /// contractors the links point at (Id, Guid and the names FSigns shows).
    /// </summary>
    public class SignDS : System.Data.DataSet
    {
        /// <summary>
        /// The order here only fixes the order of Tables. The typed accessors find each table by
        /// its Name constant, not by its position.
        /// </summary>
        public SignDS()
        {
            DataSetName = nameof(SignDS);
            Tables.Add(new SignsDataTable());
            Tables.Add(new PersonsDataTable());
            Tables.Add(new ContractorsDataTable());
            Tables.Add(new SignsFirmDataOwnStampsDataTable());
            Tables.Add(new SignsPersonsOwnSignaturesDataTable());
            Tables.Add(new SignsContractorsForeignStampsDataTable());
            Tables.Add(new SignsContractrosForeignSignaturesDataTable());
        }

        /// <summary>
        /// Each accessor looks its table up by name on every call and casts it. A table missing
        /// from Tables gives null instead of throwing.
        /// </summary>
        public SignsDataTable Signs => (SignsDataTable)Tables[SignsDataTable.Name];
        public PersonsDataTable Persons => (PersonsDataTable)Tables[PersonsDataTable.Name];
        public ContractorsDataTable Contractors => (ContractorsDataTable)Tables[ContractorsDataTable.Name];
        public SignsFirmDataOwnStampsDataTable SignsFirmDataOwnStamps => (SignsFirmDataOwnStampsDataTable)Tables[SignsFirmDataOwnStampsDataTable.Name];
        public SignsPersonsOwnSignaturesDataTable SignsPersonsOwnSignatures => (SignsPersonsOwnSignaturesDataTable)Tables[SignsPersonsOwnSignaturesDataTable.Name];
        public SignsContractorsForeignStampsDataTable SignsContractorsForeignStamps => (SignsContractorsForeignStampsDataTable)Tables[SignsContractorsForeignStampsDataTable.Name];
        public SignsContractrosForeignSignaturesDataTable SignsContractrosForeignSignatures => (SignsContractrosForeignSignaturesDataTable)Tables[SignsContractrosForeignSignaturesDataTable.Name];

        /// <summary>
        /// Count and enumeration include rows in the Deleted state until AcceptChanges; reading
        /// fields of such rows throws.
        /// </summary>
        public class SignsDataTable : DataTable, IEnumerable<SignsRow>
        {
            public const string Name = "Signs";

            public SignsDataTable() : base(Name)
            {
                DataColumn id = Columns.Add("Id", typeof(int));
                id.AutoIncrement = true;
                // New rows take Ids -1, -2, -3…, so an Id below zero marks a row numbered by this
                // table rather than one given an explicit non-negative Id.
                id.AutoIncrementSeed = -1;
                id.AutoIncrementStep = -1;
                // As the only primary key, Id rejects duplicates with ConstraintException on
                // Rows.Add and enables Rows.Find. Guid and Name are not unique, so two Signs rows
                // may share either.
                PrimaryKey = new[] { id };
                Columns.Add("Guid", typeof(Guid));
                Columns.Add("Name", typeof(string));
                Columns.Add("ValidFrom", typeof(DateTime));
                Columns.Add("ValidTo", typeof(DateTime));
                Columns.Add("IsActive", typeof(bool));
                Columns.Add("IsDefault", typeof(bool));
                Columns.Add("IsQualified", typeof(bool));
                Columns.Add("Source", typeof(string));
                // The two certificate columns hold whole byte arrays. A cell left unset reads back
                // through the row properties as null.
                Columns.Add("CertificateRawData", typeof(byte[]));
                Columns.Add("CertificatePKData", typeof(byte[]));
            }

            public DataColumn IdColumn => Columns["Id"];
            public DataColumn GuidColumn => Columns["Guid"];
            public DataColumn NameColumn => Columns["Name"];
            public DataColumn ValidFromColumn => Columns["ValidFrom"];
            public DataColumn ValidToColumn => Columns["ValidTo"];
            public DataColumn IsActiveColumn => Columns["IsActive"];
            public DataColumn IsDefaultColumn => Columns["IsDefault"];
            public DataColumn IsQualifiedColumn => Columns["IsQualified"];
            public DataColumn SourceColumn => Columns["Source"];
            public DataColumn CertificateRawDataColumn => Columns["CertificateRawData"];
            public DataColumn CertificatePKDataColumn => Columns["CertificatePKData"];

            /// <summary>
            /// Rows.Count, which counts Deleted rows that have not yet been accepted.
            /// </summary>
            public int Count => Rows.Count;

            public SignsRow this[int index] => (SignsRow)Rows[index];

            /// <summary>
            /// Sets every column except Id, which comes from the auto-increment counter. The row is
            /// then appended, so all three bool flags and both dates hold values and their getters
            /// do not throw on rows made here. For example, the first row added this way to an
            /// empty table, with no other rows numbered before it, gets Id -1 and the second -2.
            /// </summary>
            public SignsRow AddSignsRow(Guid Guid, string Name, DateTime ValidFrom, DateTime ValidTo, bool IsActive, bool IsDefault, bool IsQualified, string Source, byte[] CertificateRawData, byte[] CertificatePKData)
            {
                SignsRow row = (SignsRow)NewRow();
                row.Guid = Guid;
                row.Name = Name;
                row.ValidFrom = ValidFrom;
                row.ValidTo = ValidTo;
                row.IsActive = IsActive;
                row.IsDefault = IsDefault;
                row.IsQualified = IsQualified;
                row.Source = Source;
                row.CertificateRawData = CertificateRawData;
                row.CertificatePKData = CertificatePKData;
                // Until this call the row is detached. If a setter above throws, nothing is added
                // to the table.
                Rows.Add(row);
                return row;
            }

            public IEnumerator<SignsRow> GetEnumerator() => Rows.Cast<SignsRow>().GetEnumerator();

            IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

            /// <summary>
            /// GetRowType and NewRowFromBuilder together make NewRow and Load build SignsRow
            /// objects, which the casts in this table rely on. CreateInstance keeps the typed class
            /// for Clone and Copy.
            /// </summary>
            protected override Type GetRowType() => typeof(SignsRow);

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new SignsRow(builder);

            protected override DataTable CreateInstance() => new SignsDataTable();
        }

        /// <summary>
        /// The value-type properties (Id, Guid, both dates and the three flags) cast the stored
        /// value and throw InvalidCastException on DBNull; this table has no Is…Null helpers. Name,
        /// Source and the byte-array properties use as and read DBNull as null.
        /// </summary>
        public class SignsRow : DataRow
        {
            internal SignsRow(DataRowBuilder builder) : base(builder) { }

            public int Id { get => (int)this["Id"]; set => this["Id"] = value; }
            public Guid Guid { get => (Guid)this["Guid"]; set => this["Guid"] = value; }
            public string Name { get => this["Name"] as string; set => this["Name"] = value; }
            public DateTime ValidFrom { get => (DateTime)this["ValidFrom"]; set => this["ValidFrom"] = value; }
            public DateTime ValidTo { get => (DateTime)this["ValidTo"]; set => this["ValidTo"] = value; }
            public bool IsActive { get => (bool)this["IsActive"]; set => this["IsActive"] = value; }
            public bool IsDefault { get => (bool)this["IsDefault"]; set => this["IsDefault"] = value; }
            public bool IsQualified { get => (bool)this["IsQualified"]; set => this["IsQualified"] = value; }
            public string Source { get => this["Source"] as string; set => this["Source"] = value; }
            public byte[] CertificateRawData { get => this["CertificateRawData"] as byte[]; set => this["CertificateRawData"] = value; }
            public byte[] CertificatePKData { get => this["CertificatePKData"] as byte[]; set => this["CertificatePKData"] = value; }
        }

        /// <summary>
        /// Lacks an Add…Row helper. Rows are made with the inherited NewRow, which yields
        /// PersonsRow through NewRowFromBuilder, then filled and added with Rows.Add.
        /// </summary>
        public class PersonsDataTable : DataTable, IEnumerable<PersonsRow>
        {
            public const string Name = "Persons";

            public PersonsDataTable() : base(Name)
            {
                DataColumn id = Columns.Add("Id", typeof(int));
                id.AutoIncrement = true;
                id.AutoIncrementSeed = -1;
                id.AutoIncrementStep = -1;
                // The Id of a row here is what AddSignsPersonsOwnSignaturesRow copies into
                // SubjectId, so changing it afterwards leaves existing links pointing at the old
                // value.
                PrimaryKey = new[] { id };
                Columns.Add("Guid", typeof(Guid));
                Columns.Add("Firstname", typeof(string));
                Columns.Add("Surname", typeof(string));
            }

            public DataColumn IdColumn => Columns["Id"];
            public DataColumn GuidColumn => Columns["Guid"];
            public DataColumn FirstnameColumn => Columns["Firstname"];
            public DataColumn SurnameColumn => Columns["Surname"];

            public int Count => Rows.Count;

            public PersonsRow this[int index] => (PersonsRow)Rows[index];

            public IEnumerator<PersonsRow> GetEnumerator() => Rows.Cast<PersonsRow>().GetEnumerator();

            IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

            protected override Type GetRowType() => typeof(PersonsRow);

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new PersonsRow(builder);

            protected override DataTable CreateInstance() => new PersonsDataTable();
        }

        /// <summary>
        /// Firstname and Surname read as null for DBNull; Id and Guid throw on DBNull.
        /// </summary>
        public class PersonsRow : DataRow
        {
            internal PersonsRow(DataRowBuilder builder) : base(builder) { }

            public int Id { get => (int)this["Id"]; set => this["Id"] = value; }
            public Guid Guid { get => (Guid)this["Guid"]; set => this["Guid"] = value; }
            public string Firstname { get => this["Firstname"] as string; set => this["Firstname"] = value; }
            public string Surname { get => this["Surname"] as string; set => this["Surname"] = value; }
        }

        /// <summary>
        /// Holds only Id, Guid and Name, and as a nested type it is distinct from the Contractors
        /// tables of the other data sets, so their row objects cannot be cast to one another.
        /// </summary>
        public class ContractorsDataTable : DataTable, IEnumerable<ContractorsRow>
        {
            public const string Name = "Contractors";

            public ContractorsDataTable() : base(Name)
            {
                DataColumn id = Columns.Add("Id", typeof(int));
                id.AutoIncrement = true;
                id.AutoIncrementSeed = -1;
                id.AutoIncrementStep = -1;
                // The Ids here become SubjectId in both foreign-sign link tables, through their
                // Add…Row helpers.
                PrimaryKey = new[] { id };
                Columns.Add("Guid", typeof(Guid));
                Columns.Add("Name", typeof(string));
            }

            public DataColumn IdColumn => Columns["Id"];
            public DataColumn GuidColumn => Columns["Guid"];
            public DataColumn NameColumn => Columns["Name"];

            public int Count => Rows.Count;

            public ContractorsRow this[int index] => (ContractorsRow)Rows[index];

            public IEnumerator<ContractorsRow> GetEnumerator() => Rows.Cast<ContractorsRow>().GetEnumerator();

            IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

            protected override Type GetRowType() => typeof(ContractorsRow);

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new ContractorsRow(builder);

            protected override DataTable CreateInstance() => new ContractorsDataTable();
        }

        /// <summary>
        /// Name reads DBNull as null; Id and Guid throw on DBNull.
        /// </summary>
        public class ContractorsRow : DataRow
        {
            internal ContractorsRow(DataRowBuilder builder) : base(builder) { }

            public int Id { get => (int)this["Id"]; set => this["Id"] = value; }
            public Guid Guid { get => (Guid)this["Guid"]; set => this["Guid"] = value; }
            public string Name { get => this["Name"] as string; set => this["Name"] = value; }
        }

        /// <summary>
        /// Company stamps have no owner column: a row only ties one Signs row to the company
        /// through SignId.
        /// </summary>
        public class SignsFirmDataOwnStampsDataTable : DataTable, IEnumerable<SignsFirmDataOwnStampsRow>
        {
            public const string Name = "SignsFirmDataOwnStamps";

            public SignsFirmDataOwnStampsDataTable() : base(Name)
            {
                DataColumn id = Columns.Add("Id", typeof(int));
                id.AutoIncrement = true;
                id.AutoIncrementSeed = -1;
                id.AutoIncrementStep = -1;
                PrimaryKey = new[] { id };
                Columns.Add("Guid", typeof(Guid));
                // SignId is an int with no constraint, so a value matching no Signs row is
                // accepted, and removing a Signs row leaves the link in place.
                Columns.Add("SignId", typeof(int));
            }

            public DataColumn IdColumn => Columns["Id"];
            public DataColumn GuidColumn => Columns["Guid"];
            public DataColumn SignIdColumn => Columns["SignId"];

            public int Count => Rows.Count;

            public SignsFirmDataOwnStampsRow this[int index] => (SignsFirmDataOwnStampsRow)Rows[index];

            /// <summary>
            /// Takes the parent's Id at call time and stores it in SignId. For a parent with Id -3,
            /// SignId becomes -3; if the parent's Id is later changed to 17, SignId stays -3, since
            /// no relation carries the change. A null parent throws NullReferenceException before
            /// Rows.Add, leaving the table unchanged.
            /// </summary>
            public SignsFirmDataOwnStampsRow AddSignsFirmDataOwnStampsRow(Guid Guid, SignsRow parentSignsRow)
            {
                SignsFirmDataOwnStampsRow row = (SignsFirmDataOwnStampsRow)NewRow();
                row.Guid = Guid;
                row.SignId = parentSignsRow.Id;
                Rows.Add(row);
                return row;
            }

            public IEnumerator<SignsFirmDataOwnStampsRow> GetEnumerator() => Rows.Cast<SignsFirmDataOwnStampsRow>().GetEnumerator();

            IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

            protected override Type GetRowType() => typeof(SignsFirmDataOwnStampsRow);

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new SignsFirmDataOwnStampsRow(builder);

            protected override DataTable CreateInstance() => new SignsFirmDataOwnStampsDataTable();
        }

        /// <summary>
        /// Id, Guid and SignId are all hard casts and throw InvalidCastException on DBNull.
        /// </summary>
        public class SignsFirmDataOwnStampsRow : DataRow
        {
            internal SignsFirmDataOwnStampsRow(DataRowBuilder builder) : base(builder) { }

            public int Id { get => (int)this["Id"]; set => this["Id"] = value; }
            public Guid Guid { get => (Guid)this["Guid"]; set => this["Guid"] = value; }
            public int SignId { get => (int)this["SignId"]; set => this["SignId"] = value; }
        }

        /// <summary>
        /// Each row ties a Signs row to a Persons row. Nothing stops several rows from linking the
        /// same pair.
        /// </summary>
        public class SignsPersonsOwnSignaturesDataTable : DataTable, IEnumerable<SignsPersonsOwnSignaturesRow>
        {
            public const string Name = "SignsPersonsOwnSignatures";

            public SignsPersonsOwnSignaturesDataTable() : base(Name)
            {
                DataColumn id = Columns.Add("Id", typeof(int));
                id.AutoIncrement = true;
                id.AutoIncrementSeed = -1;
                id.AutoIncrementStep = -1;
                PrimaryKey = new[] { id };
                Columns.Add("Guid", typeof(Guid));
                Columns.Add("SignId", typeof(int));
                // In this table SubjectId is a Persons Id. In the two contractor link tables the
                // same column name holds a Contractors Id.
                Columns.Add("SubjectId", typeof(int));
            }

            public DataColumn IdColumn => Columns["Id"];
            public DataColumn GuidColumn => Columns["Guid"];
            public DataColumn SignIdColumn => Columns["SignId"];
            public DataColumn SubjectIdColumn => Columns["SubjectId"];

            public int Count => Rows.Count;

            public SignsPersonsOwnSignaturesRow this[int index] => (SignsPersonsOwnSignaturesRow)Rows[index];

            /// <summary>
            /// Reads both parent Ids at call time: with a sign row Id -2 and a person row Id 5, the
            /// new link gets SignId -2 and SubjectId 5. Either parent being null throws before the
            /// row is added. Any SignsRow or PersonsRow instance is accepted, and only its Id is
            /// used.
            /// </summary>
            public SignsPersonsOwnSignaturesRow AddSignsPersonsOwnSignaturesRow(Guid Guid, SignsRow parentSignsRow, PersonsRow parentPersonsRow)
            {
                SignsPersonsOwnSignaturesRow row = (SignsPersonsOwnSignaturesRow)NewRow();
                row.Guid = Guid;
                row.SignId = parentSignsRow.Id;
                row.SubjectId = parentPersonsRow.Id;
                Rows.Add(row);
                return row;
            }

            public IEnumerator<SignsPersonsOwnSignaturesRow> GetEnumerator() => Rows.Cast<SignsPersonsOwnSignaturesRow>().GetEnumerator();

            IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

            protected override Type GetRowType() => typeof(SignsPersonsOwnSignaturesRow);

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new SignsPersonsOwnSignaturesRow(builder);

            protected override DataTable CreateInstance() => new SignsPersonsOwnSignaturesDataTable();
        }

        /// <summary>
        /// All four properties are hard casts and throw on DBNull.
        /// </summary>
        public class SignsPersonsOwnSignaturesRow : DataRow
        {
            internal SignsPersonsOwnSignaturesRow(DataRowBuilder builder) : base(builder) { }

            public int Id { get => (int)this["Id"]; set => this["Id"] = value; }
            public Guid Guid { get => (Guid)this["Guid"]; set => this["Guid"] = value; }
            public int SignId { get => (int)this["SignId"]; set => this["SignId"] = value; }
            public int SubjectId { get => (int)this["SubjectId"]; set => this["SubjectId"] = value; }
        }

        /// <summary>
        /// Links a Signs row to a Contractors row of this data set.
        /// </summary>
        public class SignsContractorsForeignStampsDataTable : DataTable, IEnumerable<SignsContractorsForeignStampsRow>
        {
            public const string Name = "SignsContractorsForeignStamps";

            public SignsContractorsForeignStampsDataTable() : base(Name)
            {
                DataColumn id = Columns.Add("Id", typeof(int));
                id.AutoIncrement = true;
                id.AutoIncrementSeed = -1;
                id.AutoIncrementStep = -1;
                PrimaryKey = new[] { id };
                Columns.Add("Guid", typeof(Guid));
                Columns.Add("SignId", typeof(int));
                // SubjectId here holds a Contractors Id, filled from parentContractorsRow.Id by
                // the helper below.
                Columns.Add("SubjectId", typeof(int));
            }

            public DataColumn IdColumn => Columns["Id"];
            public DataColumn GuidColumn => Columns["Guid"];
            public DataColumn SignIdColumn => Columns["SignId"];
            public DataColumn SubjectIdColumn => Columns["SubjectId"];

            public int Count => Rows.Count;

            public SignsContractorsForeignStampsRow this[int index] => (SignsContractorsForeignStampsRow)Rows[index];

            /// <summary>
            /// Copies parentSignsRow.Id into SignId and parentContractorsRow.Id into SubjectId when
            /// called. Later Id changes on either parent are not reflected here, and a null parent
            /// throws before anything is added.
            /// </summary>
            public SignsContractorsForeignStampsRow AddSignsContractorsForeignStampsRow(Guid Guid, SignsRow parentSignsRow, ContractorsRow parentContractorsRow)
            {
                SignsContractorsForeignStampsRow row = (SignsContractorsForeignStampsRow)NewRow();
                row.Guid = Guid;
                row.SignId = parentSignsRow.Id;
                row.SubjectId = parentContractorsRow.Id;
                Rows.Add(row);
                return row;
            }

            public IEnumerator<SignsContractorsForeignStampsRow> GetEnumerator() => Rows.Cast<SignsContractorsForeignStampsRow>().GetEnumerator();

            IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

            protected override Type GetRowType() => typeof(SignsContractorsForeignStampsRow);

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new SignsContractorsForeignStampsRow(builder);

            protected override DataTable CreateInstance() => new SignsContractorsForeignStampsDataTable();
        }

        /// <summary>
        /// Every property unboxes directly and throws InvalidCastException on DBNull.
        /// </summary>
        public class SignsContractorsForeignStampsRow : DataRow
        {
            internal SignsContractorsForeignStampsRow(DataRowBuilder builder) : base(builder) { }

            public int Id { get => (int)this["Id"]; set => this["Id"] = value; }
            public Guid Guid { get => (Guid)this["Guid"]; set => this["Guid"] = value; }
            public int SignId { get => (int)this["SignId"]; set => this["SignId"] = value; }
            public int SubjectId { get => (int)this["SubjectId"]; set => this["SubjectId"] = value; }
        }

        /// <summary>
        /// Has the same columns as SignsContractorsForeignStampsDataTable but is a separate table,
        /// so a Signs row counts as a contractor's foreign signature only through a row here.
        /// </summary>
        public class SignsContractrosForeignSignaturesDataTable : DataTable, IEnumerable<SignsContractrosForeignSignaturesRow>
        {
            public const string Name = "SignsContractrosForeignSignatures";

            public SignsContractrosForeignSignaturesDataTable() : base(Name)
            {
                DataColumn id = Columns.Add("Id", typeof(int));
                id.AutoIncrement = true;
                id.AutoIncrementSeed = -1;
                id.AutoIncrementStep = -1;
                PrimaryKey = new[] { id };
                Columns.Add("Guid", typeof(Guid));
                Columns.Add("SignId", typeof(int));
                // SubjectId holds a Contractors Id, set from parentContractorsRow.Id by the helper
                // below.
                Columns.Add("SubjectId", typeof(int));
            }

            public DataColumn IdColumn => Columns["Id"];
            public DataColumn GuidColumn => Columns["Guid"];
            public DataColumn SignIdColumn => Columns["SignId"];
            public DataColumn SubjectIdColumn => Columns["SubjectId"];

            public int Count => Rows.Count;

            public SignsContractrosForeignSignaturesRow this[int index] => (SignsContractrosForeignSignaturesRow)Rows[index];

            /// <summary>
            /// Works like the foreign-stamp helper. For example, a sign row Id -1 and a contractor
            /// row Id 12 give SignId -1 and SubjectId 12. A null parent throws before Rows.Add.
            /// </summary>
            public SignsContractrosForeignSignaturesRow AddSignsContractrosForeignSignaturesRow(Guid Guid, SignsRow parentSignsRow, ContractorsRow parentContractorsRow)
            {
                SignsContractrosForeignSignaturesRow row = (SignsContractrosForeignSignaturesRow)NewRow();
                row.Guid = Guid;
                row.SignId = parentSignsRow.Id;
                row.SubjectId = parentContractorsRow.Id;
                Rows.Add(row);
                return row;
            }

            public IEnumerator<SignsContractrosForeignSignaturesRow> GetEnumerator() => Rows.Cast<SignsContractrosForeignSignaturesRow>().GetEnumerator();

            IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

            protected override Type GetRowType() => typeof(SignsContractrosForeignSignaturesRow);

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new SignsContractrosForeignSignaturesRow(builder);

            protected override DataTable CreateInstance() => new SignsContractrosForeignSignaturesDataTable();
        }

        /// <summary>
        /// Like the other link rows, every property is a hard cast that throws on DBNull.
        /// </summary>
        public class SignsContractrosForeignSignaturesRow : DataRow
        {
            internal SignsContractrosForeignSignaturesRow(DataRowBuilder builder) : base(builder) { }

            public int Id { get => (int)this["Id"]; set => this["Id"] = value; }
            public Guid Guid { get => (Guid)this["Guid"]; set => this["Guid"] = value; }
            public int SignId { get => (int)this["SignId"]; set => this["SignId"] = value; }
            public int SubjectId { get => (int)this["SubjectId"]; set => this["SubjectId"] = value; }
        }
    }
}

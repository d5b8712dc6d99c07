/*
 * Keeps contractors in SQL Server tables under the SSCommon schema: one main row per contractor,
 * plus rows of postal addresses and tele/IT contacts keyed by its int id. Each database step goes
 * through Do, which first makes sure the tables and columns exist and turns any exception into an
 * error of the returned IResult instead of letting it escape. GetContractor builds a contractor
 * from its row (ReadColumns, then Load for marks, main person and bank accounts) and then adds its
 * contact data through LoadContact. SaveContractor writes the same data back. Saving and removing
 * first raise ContractorChanging, which a handler may cancel, and raise ContractorChanged only
 * after the write succeeded.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Symfonia.Common.DAL;
using Symfonia.Common.Defs;
using Symfonia.Common.StructTree.Struct;
using Symfonia.Common.Subjects.BankingInfos;
using Symfonia.Common.Subjects.Contacts;
using Symfonia.Common.Subjects.Persons;

namespace Symfonia.Common.Subjects.Contractors
{
    /// <summary>A contractor (a row of SSCommon.STContractors) with its contacts, bank accounts and marks.</summary>
    public interface IContractor : IIdentifiable
    {
        new IIdentifier Id { get; set; }
        string Shortcut { get; set; }
        string Name { get; set; }
        string NIP { get; set; }
        string REGON { get; set; }
        string PESEL { get; set; }
        string NIP_UE { get; set; }
        bool VIES { get; set; }
        bool Active { get; set; }
        bool VATPayerActive { get; set; }
        bool Negotiation { get; set; }
        bool Limit { get; set; }
        decimal LimitAmount { get; set; }
        /// <summary>Whether the contractor is a unit linked with the company.</summary>
        bool LinkedUnit { get; set; }
        /// <summary>Whether the contractor is a natural person (not a company).</summary>
        bool NaturalPerson { get; set; }
        IContact Contact { get; set; }
        IBankingInfo BankingInfo { get; set; }
        IPerson MainPerson { get; set; }

        /// <summary>The element that carries the contractor's extended attributes.</summary>
        IElement Element { get; set; }

        /// <summary>The contractor's kind, catalogue and tag: elements of their dictionaries.</summary>
        IElement RodzajKh { get; set; }
        IElement KatalogKh { get; set; }
        IElement ZnacznikKh { get; set; }
    }

    /// <summary>
    /// The defaults describe a contractor not yet stored: an empty identifier, Active set and an
    /// empty contact, so Contact is non-null until a caller assigns null.
    /// </summary>
    public class CContractor : IContractor, IDRInterpreter, IDataTargetFasade4Subjects
    {
        public IIdentifier Id { get; set; } = CIdentifier.Empty;
        /// <summary>
        /// The int part of Id, or 0 when Id is null; LoadContact queries the address and tele/IT
        /// tables by this value.
        /// </summary>
        public int ContractorId => Id?.IntId ?? 0;
        public string Shortcut { get; set; }
        public string Name { get; set; }
        public string NIP { get; set; }
        public string REGON { get; set; }
        public string PESEL { get; set; }
        public string NIP_UE { get; set; }
        public bool VIES { get; set; }
        public bool Active { get; set; } = true;
        public bool VATPayerActive { get; set; }
        public bool Negotiation { get; set; }
        public bool Limit { get; set; }
        public decimal LimitAmount { get; set; }
        public bool LinkedUnit { get; set; }
        public bool NaturalPerson { get; set; }
        public IContact Contact { get; set; } = new CContact();
        public IBankingInfo BankingInfo { get; set; }
        public IPerson MainPerson { get; set; }
        public IElement Element { get; set; }
        public IElement RodzajKh { get; set; }
        public IElement KatalogKh { get; set; }
        public IElement ZnacznikKh { get; set; }

        /// <summary>Reads the contractor's own columns of the current row (the rest is read by <see cref="FContractors.GetContractor"/>).</summary>
        public bool Read(System.Data.Common.DbDataReader dr, Dictionary<string, string> columns)
        {
            // Only the scalar columns of the row are read here; the columns map is not consulted,
            // the marks, main person, bank accounts and contact stay unset, and true is returned
            // for every row.
            FContractors.ReadColumns(this, dr);
            return true;
        }
    }

    public class CancelContractorChangingEventArgs : SCTCancelDataChangingEventArgs
    {
        public CancelContractorChangingEventArgs(IIdentifier contractorId, DataChangeType changeType) : base(changeType, false)
        {
            ContractorId = contractorId;
        }

        public IIdentifier ContractorId { get; }

        /// <summary>
        /// A ContractorChanging handler calls this to refuse the change; Changing then reads Cancel
        /// and CancelReason and turns them into an OperationCanceledException in the result.
        /// </summary>
        public void CancelEvent(string reason) => CancelChange(reason);
    }

    public class ContractorChangedArgs : EventArgs
    {
        public ContractorChangedArgs(IIdentifier contractorId, DataChangeType changeType)
        {
            ContractorId = contractorId;
            ChangeType = changeType;
        }

        public IIdentifier ContractorId { get; }
        public DataChangeType ChangeType { get; }
    }

    /// <summary>Contractors: read, validated, saved and removed, with notifications of changes.</summary>
    public static class FContractors
    {
        public static class OperationsGuids
        {
            public static readonly Guid Access = new Guid("{5A1D7E10-0000-4000-8000-000000001001}");
            public static readonly Guid View = new Guid("{5A1D7E10-0000-4000-8000-000000001002}");
            public static readonly Guid Edit = new Guid("{5A1D7E10-0000-4000-8000-000000001003}");
            public static readonly Guid EditIdentify = new Guid("{5A1D7E10-0000-4000-8000-000000001004}");
            public static readonly Guid Remove = new Guid("{5A1D7E10-0000-4000-8000-000000001005}");
            public static readonly Guid Activity = new Guid("{5A1D7E10-0000-4000-8000-000000001006}");
        }

        /// <summary>Raised before a contractor changes; a handler may cancel the change.</summary>
        public static event EventHandler<CancelContractorChangingEventArgs> ContractorChanging;

        /// <summary>Raised after a contractor changed.</summary>
        public static event EventHandler<ContractorChangedArgs> ContractorChanged;

        private const string Columns = "Id, Guid, Shortcut, Name, NIP, REGON, PESEL, VIES, Active, VATPayerActive, Negotiation, Limit, LimitAmount, " +
                                       "RodzajKhId, KatalogKhId, ZnacznikKhId, MainPersonId, BankingInfoGuid, NIP_UE, LinkedUnit, NaturalPerson";
        private static readonly string[] AddressColumns = { "AddressName", "Street", "HouseNo", "ApartmentNo", "PostCode", "Place", "PostOffice", "PostOfficeBox", "Province", "District", "Country" };
        private static readonly string[] TeleColumns = { "Name", "Description", "Telephone1", "Telephone2", "Fax", "Fax2", "Email1", "WWW" };

        /// <summary>
        /// Builds one T-SQL batch that creates the schema and the main table when they are missing.
        /// It then adds each listed column only when COL_LENGTH finds no column of that name (the
        /// first word of its definition), so a table lacking some of them gets just those. The NOT
        /// NULL columns carry defaults so that rows already in the table can take them.
        /// </summary>
        private static void Ensure()
        {
            var add = new[] { "Guid uniqueidentifier NULL", "REGON nvarchar(30) NULL", "PESEL nvarchar(11) NULL", "VIES bit NOT NULL DEFAULT 0", "Active bit NOT NULL DEFAULT 1",
                              "VATPayerActive bit NOT NULL DEFAULT 0", "Negotiation bit NOT NULL DEFAULT 0", "Limit bit NOT NULL DEFAULT 0", "LimitAmount decimal(19,4) NOT NULL DEFAULT 0",
                              "RodzajKhId int NULL", "KatalogKhId int NULL", "ZnacznikKhId int NULL", "MainPersonId int NULL", "BankingInfoGuid uniqueidentifier NULL",
                              "NIP_UE nvarchar(30) NULL", "LinkedUnit bit NOT NULL DEFAULT 0", "NaturalPerson bit NOT NULL DEFAULT 0" };
            DALSql.Ensure("Symfonia.Common.Subjects.Contractors",
                "IF SCHEMA_ID('SSCommon') IS NULL EXEC('CREATE SCHEMA SSCommon');" +
                "IF OBJECT_ID('SSCommon.STContractors') IS NULL CREATE TABLE SSCommon.STContractors (Id int IDENTITY PRIMARY KEY, Shortcut nvarchar(100) NULL, Name nvarchar(400) NULL, NIP nvarchar(30) NULL);" +
                string.Concat(add.Select(c => "IF COL_LENGTH('SSCommon.STContractors', '" + c.Split(' ')[0] + "') IS NULL ALTER TABLE SSCommon.STContractors ADD " + c + ";")) +
                "IF OBJECT_ID('SSCommon.STContractorAddresses') IS NULL CREATE TABLE SSCommon.STContractorAddresses (ContractorId int NOT NULL, " +
                string.Join(", ", AddressColumns.Select(c => c + " nvarchar(200) NULL")) + ");" +
                "IF OBJECT_ID('SSCommon.STContractorTeleIT') IS NULL CREATE TABLE SSCommon.STContractorTeleIT (ContractorId int NOT NULL, " +
                string.Join(", ", TeleColumns.Select(c => c + " nvarchar(200) NULL")) + ")");
        }

        /// <summary>
        /// Runs Ensure before every action and catches any exception, whether from SQL or from a
        /// lookup such as Mark, into a result named after the operation; callers test the result's
        /// error instead of catching.
        /// </summary>
        private static IResult Do(string name, Action action)
        {
            var result = new CResult("FContractors." + name);
            try { Ensure(); action(); }
            catch (Exception e) { result.Add(e); }
            return result;
        }

        /// <summary>
        /// A database NULL becomes default(T): for example, a NULL LimitAmount reads as 0 and a
        /// NULL bit reads as false. Any other value is converted with Convert.ChangeType.
        /// </summary>
        private static T Get<T>(IDataRecord r, string c) => r[c] is DBNull ? default(T) : (T)Convert.ChangeType(r[c], typeof(T));

        internal static void ReadColumns(CContractor c, IDataRecord r)
        {
            // Guid is nullable in the table, so a row without one gets an identifier with
            // Guid.Empty, and GetContractor then loads no Element for it.
            c.Id = new CIdentifier(Convert.ToInt32(r["Id"]), r["Guid"] is Guid g ? g : Guid.Empty);
            c.Shortcut = r["Shortcut"] as string;
            c.Name = r["Name"] as string;
            c.NIP = r["NIP"] as string;
            c.REGON = r["REGON"] as string;
            c.PESEL = r["PESEL"] as string;
            c.VIES = Get<bool>(r, "VIES");
            c.Active = Get<bool>(r, "Active");
            c.VATPayerActive = Get<bool>(r, "VATPayerActive");
            c.Negotiation = Get<bool>(r, "Negotiation");
            c.Limit = Get<bool>(r, "Limit");
            c.LimitAmount = Get<decimal>(r, "LimitAmount");
            c.NIP_UE = r["NIP_UE"] as string;
            c.LinkedUnit = Get<bool>(r, "LinkedUnit");
            c.NaturalPerson = Get<bool>(r, "NaturalPerson");
        }

        /// <summary>
        /// Turns a nullable element id column into an element: null for NULL or a missing value,
        /// otherwise the element found by its int id.
        /// </summary>
        private static IElement Element(object id)
        {
            if (id == null || id is DBNull) return null;
            CResult.Verify(FElements.GetElement(new CIdentifier(Convert.ToInt32(id)), out IElement e));
            return e;
        }

        private static CContractor Load(IDataRecord r)
        {
            var c = new CContractor();
            ReadColumns(c, r);
            c.RodzajKh = Element(r["RodzajKhId"]);
            c.KatalogKh = Element(r["KatalogKhId"]);
            c.ZnacznikKh = Element(r["ZnacznikKhId"]);
            // MainPersonId is matched against the Id column of the persons table; if no person has
            // that id, MainPerson stays null.
            if (!(r["MainPersonId"] is DBNull))
            {
                CResult.Verify(FPersons.GetPersons(out var persons, new ICondition[] { new CCondition(new DSSubjects.PersonsDataTable().IdColumn, Convert.ToInt32(r["MainPersonId"])) }));
                c.MainPerson = persons.FirstOrDefault();
            }
            // Bank accounts are read only when the row has a BankingInfoGuid, and only accounts
            // with Active = 1 are included; the banking info gets an identifier made from that
            // Guid alone.
            if (r["BankingInfoGuid"] is Guid bi)
                c.BankingInfo = new CBankingInfo(string.Empty, DALSql.Query("SELECT Id, Guid, AccountNo, BankName FROM SSCommon.STAccounts WHERE BankingInfosGuid = @p0 AND Active = 1", a =>
                    (IAccount)new CAccount(string.Empty, a["BankName"] as string, a["AccountNo"] as string) { Id = new CIdentifier(Convert.ToInt32(a["Id"]), (Guid)a["Guid"]) }, bi).ToArray()) { Id = new CIdentifier(bi) };
            return c;
        }

        /// <summary>
        /// Rebuilds Contact from the two child tables. Addresses are keyed by AddressName and
        /// tele/IT entries by Name, with NULL read as an empty string. When two rows have the same
        /// key, only the one read last remains.
        /// </summary>
        private static void LoadContact(CContractor c)
        {
            var contact = new CContact();
            foreach (var a in DALSql.Query("SELECT " + string.Join(", ", AddressColumns) + " FROM SSCommon.STContractorAddresses WHERE ContractorId = @p0", r => new CPostOfficeAddress
            {
                AddressName = r["AddressName"] as string ?? string.Empty, Street = r["Street"] as string, HouseNo = r["HouseNo"] as string, ApartmentNo = r["ApartmentNo"] as string,
                PostCode = r["PostCode"] as string, Place = r["Place"] as string, PostOffice = r["PostOffice"] as string, PostOfficeBox = r["PostOfficeBox"] as string,
                Province = r["Province"] as string, District = r["District"] as string, Country = r["Country"] as string
            }, c.ContractorId))
                contact.PostOfficeAddresses[a.AddressName] = a;
            foreach (var t in DALSql.Query("SELECT " + string.Join(", ", TeleColumns) + " FROM SSCommon.STContractorTeleIT WHERE ContractorId = @p0", r => new CTeleITContact
            {
                Name = r["Name"] as string ?? string.Empty, Description = r["Description"] as string, Telephone1 = r["Telephone1"] as string, Telephone2 = r["Telephone2"] as string,
                Fax = r["Fax"] as string, Fax2 = r["Fax2"] as string, Email1 = r["Email1"] as string, WWW = r["WWW"] as string
            }, c.ContractorId))
                contact.TeleITContacts[t.Name] = t;
            c.Contact = contact;
        }

        /// <summary>The contractor with its contact data, marks, main person and accounts; null when there is none.</summary>
        public static IResult GetContractor(IIdentifier id, out IContractor contractor)
        {
            CContractor found = null;
            var result = Do(nameof(GetContractor), () =>
            {
                // A non-empty Guid takes precedence over the int id. A null id queries Id = 0,
                // which the IDENTITY key created here (starting at 1) never matches, so the
                // contractor comes out null without an error.
                found = (id != null && id.GuidId != Guid.Empty
                    ? DALSql.Query("SELECT " + Columns + " FROM SSCommon.STContractors WHERE Guid = @p0", Load, id.GuidId)
                    : DALSql.Query("SELECT " + Columns + " FROM SSCommon.STContractors WHERE Id = @p0", Load, id?.IntId ?? 0)).FirstOrDefault();
                if (found == null) return;
                LoadContact(found);
                // The element holding the extended attributes is looked up by the contractor's own
                // Guid, so a row without a Guid gets no Element.
                if (found.Id.GuidId != Guid.Empty)
                {
                    CResult.Verify(FElements.GetElementByGuid(found.Id.GuidId, out IElement element));
                    found.Element = element;
                }
            });
            // found is set inside the action, so if LoadContact or the element lookup fails, the
            // contractor read so far is returned together with the error.
            contractor = found;
            return result;
        }

        /// <summary>A reader over all columns of the contractors that meet the conditions (all when none); the caller disposes it.</summary>
        public static IResult GetContractorsReader(out DALDataReader reader, ICondition[] conditions)
        {
            var table = new DataTable("Contractors");
            // The empty DataTable only names the database table, through its DbName extended
            // property.
            table.ExtendedProperties["DbName"] = "SSCommon.STContractors";
            var result = new CResult("FContractors.GetContractorsReader");
            result.Add(DALDataReader.Open(DALMaker.MakeJoinReadRequest(table, null, null, conditions), out reader));
            return result;
        }

        /// <summary>A reader over the contractors joined as the request says; the caller disposes it.</summary>
        public static IResult GetContractorsReader(out DALDataReader reader, int maxCount, List<IResultColumn> columns, List<IJoinCriteria> joins,
            List<ICondition> conditions, List<IOrderedCol> orderBy, object reserved1, object reserved2)
        {
            reader = null;
            var result = new CResult("FContractors.GetContractorsReader");
            // The source table is taken from the first result column or, failing that, from the
            // left side of the first join; with neither, the call returns an error and reader
            // stays null.
            DataTable table = columns?.FirstOrDefault()?.Column?.Table ?? joins?.FirstOrDefault()?.Left?.Table;
            if (table == null) return result.Add(new ArgumentException("Nie wskazano kolumn odczytu kontrahentów."));
            var request = DALMaker.MakeJoinReadRequest(table, columns?.ToArray(), joins?.ToArray(), conditions?.ToArray(), orderBy?.ToArray(), maxCount);
            result.Add(DALDataReader.Open(request, out reader));
            return result;
        }

        public static IResult NewContractor(out IContractor contractor)
        {
            // An IntId of 0 marks the contractor as new for SaveContractor, while the Guid made
            // here is kept and stored on insert.
            contractor = new CContractor { Id = new CIdentifier(0, Guid.NewGuid()) };
            return new CResult("FContractors.NewContractor");
        }

        /// <summary>An error for each required datum the contractor lacks or gives wrongly (shortcut, name, NIP).</summary>
        public static IResult ValidateContractor(IContractor contractor)
        {
            var result = new CResult("FContractors.ValidateContractor");
            if (string.IsNullOrWhiteSpace(contractor.Shortcut)) result.Add(new ArgumentException("Nie podano kodu kontrahenta."));
            if (string.IsNullOrWhiteSpace(contractor.Name)) result.Add(new ArgumentException("Nie podano nazwy kontrahenta."));
            // A NIP with a foreign country prefix, such as DE123456789, is accepted unchecked. An
            // unprefixed or PL-prefixed NIP must pass FPersons.CheckNIP exactly as given; if
            // CorrectContractor was called first, it has already been reduced to digits.
            if (!string.IsNullOrWhiteSpace(contractor.NIP) && !FContractorsChecks.IsForeign(contractor.NIP))
            {
                FPersons.CheckNIP(contractor.NIP, out bool isNip);
                if (!isNip) result.Add(new ArgumentException("Niepoprawny numer NIP kontrahenta: " + contractor.NIP));
            }
            if (!string.IsNullOrWhiteSpace(contractor.PESEL))
            {
                FPersons.CheckPESEL(contractor.PESEL, out bool pesel);
                if (!pesel) result.Add(new ArgumentException("Niepoprawny numer PESEL kontrahenta: " + contractor.PESEL));
            }
            return result;
        }

        /// <summary>Corrects what can be corrected without the user: trims the texts and the NIP of separators.</summary>
        public static IResult CorrectContractor(IContractor contractor)
        {
            contractor.Shortcut = contractor.Shortcut?.Trim();
            contractor.Name = contractor.Name?.Trim();
            // Keeps only the digits of a domestic NIP, PL prefix included, so "PL 123-456-78-90"
            // becomes "1234567890"; a foreign one such as "DE 123" is left as typed.
            if (contractor.NIP != null && !FContractorsChecks.IsForeign(contractor.NIP)) contractor.NIP = new string(contractor.NIP.Where(char.IsDigit).ToArray());
            return new CResult("FContractors.CorrectContractor");
        }

        /// <summary>
        /// Raises ContractorChanging synchronously with a null sender. If a handler cancelled, the
        /// result carries an OperationCanceledException with its reason, and the callers stop on
        /// that error.
        /// </summary>
        private static IResult Changing(IIdentifier id, DataChangeType type)
        {
            var result = new CResult("FContractors.ContractorChanging");
            var args = new CancelContractorChangingEventArgs(id, type);
            ContractorChanging?.Invoke(null, args);
            if (args.Cancel) result.Add(new OperationCanceledException(args.CancelReason));
            return result;
        }

        /// <summary>Tells the listeners that a contractor changed (also when it was changed elsewhere).</summary>
        public static void InvokeContractorChanged(IIdentifier id, DataChangeType type) => ContractorChanged?.Invoke(null, new ContractorChangedArgs(id, type));

        public static IResult SaveContractor(IContractor c)
        {
            var result = new CResult("FContractors.SaveContractor");
            // A null Id or an IntId of 0 means insert; this also decides the change type passed to
            // both events.
            bool isNew = (c.Id?.IntId ?? 0) == 0;
            if (result.Check(Changing(c.Id, isNew ? DataChangeType.Insert : DataChangeType.Update)).Error) return result;
            if (result.Check(Do(nameof(SaveContractor), () =>
            {
                // The main person is saved before the contractor's values are collected, so its
                // PersonId is read after that save.
                if (c.MainPerson != null) CResult.Verify(FPersons.SavePerson(c.MainPerson));
                // An existing Guid is kept. A new one is made only when the identifier has none,
                // and the Guid is written on insert only.
                Guid guid = c.Id != null && c.Id.GuidId != Guid.Empty ? c.Id.GuidId : Guid.NewGuid();
                object[] v = { c.Shortcut, c.Name, c.NIP, c.REGON, c.PESEL, c.VIES, c.Active, c.VATPayerActive, c.Negotiation, c.Limit, c.LimitAmount,
                               (object)c.RodzajKh?.ElementId, (object)c.KatalogKh?.ElementId, (object)c.ZnacznikKh?.ElementId, (object)c.MainPerson?.PersonId,
                               (object)c.BankingInfo?.Id?.GuidId, c.NIP_UE, c.LinkedUnit, c.NaturalPerson, guid, c.Id?.IntId ?? 0 };
                // Skip(2) drops Id and Guid, leaving 19 columns bound to v[0..18]. v[19] is the
                // Guid, used as @p19 by the insert, and v[20] is the int id, used as @p20 in the
                // WHERE clause of the update.
                string[] cols = Columns.Split(',').Select(x => x.Trim()).Skip(2).ToArray();
                if (isNew)
                {
                    // SCOPE_IDENTITY returns the id generated by this insert; it replaces c.Id so
                    // that the child rows below refer to it.
                    object id = DALSql.Scalar("INSERT INTO SSCommon.STContractors (" + string.Join(", ", cols) + ", Guid) VALUES (" +
                        string.Join(", ", cols.Select((x, i) => "@p" + i)) + ", @p" + cols.Length + "); SELECT CAST(SCOPE_IDENTITY() AS int)", v);
                    c.Id = new CIdentifier(Convert.ToInt32(id), guid);
                }
                else
                    DALSql.Execute("UPDATE SSCommon.STContractors SET " + string.Join(", ", cols.Select((x, i) => x + " = @p" + i)) + " WHERE Id = @p" + (cols.Length + 1), v);
                // Addresses and tele/IT contacts are replaced wholesale: every stored row is
                // deleted and the current Contact entries are inserted, so an entry removed from
                // Contact disappears from the tables. A null Contact leaves no stored contact
                // rows.
                DALSql.Execute("DELETE FROM SSCommon.STContractorAddresses WHERE ContractorId = @p0; DELETE FROM SSCommon.STContractorTeleIT WHERE ContractorId = @p0", c.Id.IntId);
                foreach (var a in c.Contact?.PostOfficeAddresses.Values ?? Enumerable.Empty<IPostOfficeAddress>())
                    DALSql.Execute("INSERT INTO SSCommon.STContractorAddresses (ContractorId, " + string.Join(", ", AddressColumns) + ") VALUES (@p0, " +
                        string.Join(", ", AddressColumns.Select((x, i) => "@p" + (i + 1))) + ")",
                        c.Id.IntId, a.AddressName, a.Street, a.HouseNo, a.ApartmentNo, a.PostCode, a.Place, a.PostOffice, a.PostOfficeBox, a.Province, a.District, a.Country);
                // A null Name is stored as an empty string, matching how LoadContact keys the
                // entries, while AddressName is passed as it stands.
                foreach (var t in c.Contact?.TeleITContacts.Values ?? Enumerable.Empty<ITeleITContact>())
                    DALSql.Execute("INSERT INTO SSCommon.STContractorTeleIT (ContractorId, " + string.Join(", ", TeleColumns) + ") VALUES (@p0, " +
                        string.Join(", ", TeleColumns.Select((x, i) => "@p" + (i + 1))) + ")",
                        c.Id.IntId, t.Name ?? string.Empty, t.Description, t.Telephone1, t.Telephone2, t.Fax, t.Fax2, t.Email1, t.WWW);
                if (c.Element != null) CResult.Verify(FElements.SaveElement(c.Element));
            })).Error) return result;
            // ContractorChanged is raised only when both the cancellation check and the write
            // succeeded.
            InvokeContractorChanged(c.Id, isNew ? DataChangeType.Insert : DataChangeType.Update);
            return result;
        }

        /// <summary>Removes the contractor unless a handler of <see cref="ContractorChanging"/> refuses.</summary>
        public static IResult RemoveContractor(IIdentifier id)
        {
            var result = new CResult("FContractors.RemoveContractor");
            // Listeners are asked beforehand with RemoveWillRollback but told afterwards with
            // Delete. Only the int part of the identifier is used, and the child rows are deleted
            // before the contractor row.
            if (result.Check(Changing(id, DataChangeType.RemoveWillRollback)).Error) return result;
            if (result.Check(Do(nameof(RemoveContractor), () =>
                DALSql.Execute("DELETE FROM SSCommon.STContractorAddresses WHERE ContractorId = @p0; DELETE FROM SSCommon.STContractorTeleIT WHERE ContractorId = @p0;" +
                               "DELETE FROM SSCommon.STContractors WHERE Id = @p0", id.IntId))).Error) return result;
            InvokeContractorChanged(id, DataChangeType.Delete);
            return result;
        }

        /// <summary>
        /// Clears the main person only while it is still the given one; neither ContractorChanging
        /// nor ContractorChanged is raised.
        /// </summary>
        public static IResult RemovePersonFromContractor(int personId, IIdentifier contractorId)
            => Do(nameof(RemovePersonFromContractor), () =>
                DALSql.Execute("UPDATE SSCommon.STContractors SET MainPersonId = NULL WHERE Id = @p0 AND MainPersonId = @p1", contractorId.IntId, personId));

        /// <summary>
        /// Finds the element of that shortcut in the given dictionary. A missing one throws
        /// KeyNotFoundException, which Do turns into an error of the result.
        /// </summary>
        private static IElement Mark(Guid dictionary, string shortcut)
        {
            CResult.Verify(FElements.GetElementByShortcut(shortcut, new CIdentifier(dictionary), false, out IElement e));
            if (e == null) throw new KeyNotFoundException("Nie znaleziono elementu '" + shortcut + "'.");
            return e;
        }

        /// <summary>The dictionaries of contractors' kinds, catalogues and tags.</summary>
        public static class Dictionaries
        {
            public static readonly Guid Kinds = PrilaDex.Handel.Interfaces.Consts.ElementKinds.ContractorKindsDictionaryGuid;
            public static readonly Guid Catalogues = new Guid("{5A1D7E10-0000-4000-8000-000000002002}");
            public static readonly Guid Tags = new Guid("{5A1D7E10-0000-4000-8000-000000002003}");
        }

        /// <summary>Sets the contractor's kind to the element of that shortcut (the contractor is saved by the caller).</summary>
        public static IResult SetRodzajKh(IContractor contractor, string shortcut)
            => Do(nameof(SetRodzajKh), () => contractor.RodzajKh = Mark(Dictionaries.Kinds, shortcut));

        /// <summary>
        /// The property is assigned only after Mark returns, so with an unknown shortcut the
        /// previous catalogue is kept; nothing is written to the database here.
        /// </summary>
        public static IResult SetKatalogKh(IContractor contractor, string shortcut)
            => Do(nameof(SetKatalogKh), () => contractor.KatalogKh = Mark(Dictionaries.Catalogues, shortcut));

        /// <summary>
        /// As above: an unknown shortcut leaves ZnacznikKh unchanged and the error in the result.
        /// </summary>
        public static IResult SetZnacznikKh(IContractor contractor, string shortcut)
            => Do(nameof(SetZnacznikKh), () => contractor.ZnacznikKh = Mark(Dictionaries.Tags, shortcut));

        /// <summary>Moves the stored contractor to the catalogue of that shortcut.</summary>
        public static IResult SetKatalogKh(IIdentifier contractorId, string shortcut)
            => Do(nameof(SetKatalogKh), () =>
                DALSql.Execute("UPDATE SSCommon.STContractors SET KatalogKhId = @p1 WHERE Id = @p0", contractorId.IntId, Mark(Dictionaries.Catalogues, shortcut).ElementId));
    }

    /// <summary>
    /// Both ValidateContractor and CorrectContractor use this check, so they agree on which NIPs
    /// are domestic.
    /// </summary>
    internal static class FContractorsChecks
    {
        /// <summary>A NIP with a country prefix other than PL is foreign and not checked.</summary>
        internal static bool IsForeign(string nip)
        {
            string n = nip.Trim().ToUpperInvariant();
            // After trimming and upper-casing, text longer than two characters that starts with
            // two letters other than PL counts as foreign: "de 123" is foreign, "PL123" and "DE"
            // are not, and a NIP of digits only never is.
            return n.Length > 2 && char.IsLetter(n[0]) && char.IsLetter(n[1]) && !n.StartsWith("PL");
        }
    }
}

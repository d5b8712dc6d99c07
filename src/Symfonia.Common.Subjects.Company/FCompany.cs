/*
 * Stores the company's data by periods in SSCommon.STCompanyData and joins, closes and unlinks the
 * company database. Each query runs through Do, which first creates the schema and table when they
 * are missing and turns any exception into an error of the returned result, so callers check a
 * result instead of catching. Read maps one row into a CCompany whose CContact holds the address
 * and tele/IT columns. JoinCompany can create the database, opens it, initializes the DAL plugins
 * and logs the firm on. UnlinkCompany closes the company when it is the current one and only then
 * removes its kept parameters.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Symfonia.Common.Application;
using Symfonia.Common.DAL;
using Symfonia.Common.Defs;
using Symfonia.Common.Subjects.BankingInfos;
using Symfonia.Common.Subjects.Contacts;
using Symfonia.Common.Users;

namespace Symfonia.Common.Subjects.Company
{
    /// <summary>The data of the company (the firm the database belongs to), valid from <see cref="BeginDate"/>.</summary>
    public interface ICompany : IIdentifiable
    {
        /// <summary>
        /// Hides the Id inherited from IIdentifiable with a settable one.
        /// </summary>
        new IIdentifier Id { get; set; }
        /// <summary>The company's identifier as the company's data (classifications ...) refer to it.</summary>
        IIdentifier CompanyId { get; }
        /// <summary>
        /// GetCompany(day) picks the stored period with the greatest BeginDate not later than the
        /// day.
        /// </summary>
        DateTime BeginDate { get; set; }
        string Name { get; set; }
        string CompanyName { get; }
        string ShortName { get; set; }
        string NIP { get; set; }
        string NIP_UE { get; set; }
        string NIP_EX { get; set; }
        string REGON { get; set; }
        string PESEL { get; set; }
        string KRS { get; set; }
        string BDO { get; set; }
        /// <summary>
        /// Stored as text in the table; Read takes "1" or "true" in any case as true and anything
        /// else, null included, as false.
        /// </summary>
        bool VIES { get; set; }
        /// <summary>Whether the company is a small or medium enterprise.</summary>
        bool SME { get; set; }
        /// <summary>
        /// Like NIP_EX, PESEL, KRS, BDO and SME, this is not among the columns Read maps, so a
        /// company read from the table keeps the default value.
        /// </summary>
        PrilaDex.Company.Interfaces.DTO.CompanyPersonKind CompanyPersonKind { get; set; }
        /// <summary>For a company that is a natural person: the person's names and birth date.</summary>
        string PersonFirstName { get; set; }
        string PersonSurname { get; set; }
        DateTime? PersonBirthDate { get; set; }
        /// <summary>The last day of the period of these data.</summary>
        DateTime EndDate { get; set; }
        string ArchCompanyId { get; set; }
        IContact Contact { get; set; }
        IBankingInfo BankingInfo { get; set; }
    }

    public class CCompany : ICompany
    {
        public IIdentifier Id { get; set; } = CIdentifier.Empty;
        /// <summary>
        /// The same object as Id, not a copy.
        /// </summary>
        public IIdentifier CompanyId => Id;
        /// <summary>
        /// A new company begins at the minimum date and, through EndDate, lasts to the maximum one,
        /// so one period covers every day until the dates are set.
        /// </summary>
        public DateTime BeginDate { get; set; } = SCTDateTime.MinValue;
        public string Name { get; set; }
        public string CompanyName => Name;
        public string ShortName { get; set; }
        public string NIP { get; set; }
        public string NIP_UE { get; set; }
        public string NIP_EX { get; set; }
        public string REGON { get; set; }
        public string PESEL { get; set; }
        public string KRS { get; set; }
        public string BDO { get; set; }
        public bool VIES { get; set; }
        public bool SME { get; set; }
        public PrilaDex.Company.Interfaces.DTO.CompanyPersonKind CompanyPersonKind { get; set; }
        public string PersonFirstName { get; set; }
        public string PersonSurname { get; set; }
        public DateTime? PersonBirthDate { get; set; }
        /// <summary>
        /// Read never sets EndDate, so a company read from the table keeps this maximum.
        /// </summary>
        public DateTime EndDate { get; set; } = SCTDateTime.MaxValue;
        public string ArchCompanyId { get; set; }
        /// <summary>
        /// Seeded so that Contact.MainPostOfficeAddress is present on a new company; Read replaces
        /// it with one built from the row.
        /// </summary>
        public IContact Contact { get; set; } = new CContact();
        public IBankingInfo BankingInfo { get; set; }
    }

    public class CompanyChangedEventArgs : EventArgs
    {
        public CompanyChangedEventArgs(ICompany company) { Company = company; }
        public ICompany Company { get; }
    }

    /// <summary>
    /// The company: its data by periods (SSCommon.STCompanyData), and joining, closing and unlinking
    /// its database.
    /// </summary>
    public static class FCompany
    {
        /// <summary>The right to change the company's data.</summary>
        public static readonly Guid DataChangeOperationGuid = new Guid("{5A1D7E10-0000-4000-8000-00000000C001}");

        /// <summary>
        /// Read asks for every one of these names, so a column dropped from this list makes each
        /// read fail.
        /// </summary>
        private const string Columns = "Id, Guid, BeginDate, Name, ShortName, NIP, NIP_UE, REGON, VIES, ArchCompanyId, Street, HouseNo, ApartmentNo, PostCode, Place, " +
                                       "PostOffice, PostOfficeBox, Province, District, Country, Telephone1, Telephone2, Fax, Fax2, Email1, WWW";

        public static event ResultEventHandler<CompanyChangedEventArgs> CompanyChanged;

        /// <summary>
        /// Each statement checks for the schema or table first, so running the script again changes
        /// nothing.
        /// </summary>
        private static void Ensure() => DALSql.Ensure("Symfonia.Common.Subjects.Company",
            "IF SCHEMA_ID('SSCommon') IS NULL EXEC('CREATE SCHEMA SSCommon');" +
            "IF OBJECT_ID('SSCommon.STCompanyData') IS NULL CREATE TABLE SSCommon.STCompanyData (Id int IDENTITY PRIMARY KEY, Guid uniqueidentifier NOT NULL," +
            " BeginDate datetime NOT NULL, Name nvarchar(400) NULL, ShortName nvarchar(100) NULL, NIP nvarchar(30) NULL, NIP_UE nvarchar(30) NULL, REGON nvarchar(30) NULL, VIES nvarchar(30) NULL," +
            " ArchCompanyId nvarchar(100) NULL, Street nvarchar(200) NULL, HouseNo nvarchar(20) NULL, ApartmentNo nvarchar(20) NULL, PostCode nvarchar(20) NULL," +
            " Place nvarchar(100) NULL, PostOffice nvarchar(100) NULL, PostOfficeBox nvarchar(20) NULL, Province nvarchar(100) NULL, District nvarchar(100) NULL," +
            " Country nvarchar(100) NULL, Telephone1 nvarchar(50) NULL, Telephone2 nvarchar(50) NULL, Fax nvarchar(50) NULL, Fax2 nvarchar(50) NULL," +
            " Email1 nvarchar(200) NULL, WWW nvarchar(200) NULL)");

        /// <summary>
        /// Reads by column name. The Name column feeds both the company name and the main tele/IT
        /// contact's name.
        /// </summary>
        private static ICompany Read(IDataRecord r)
        {
            // "as string" makes a database NULL (DBNull) a null string.
            string S(string c) => r[c] as string;
            return new CCompany
            {
                Id = new CIdentifier(Convert.ToInt32(r["Id"]), (Guid)r["Guid"]),
                BeginDate = (DateTime)r["BeginDate"],
                Name = S("Name"), ShortName = S("ShortName"), NIP = S("NIP"), NIP_UE = S("NIP_UE"), REGON = S("REGON"), VIES = S("VIES") == "1" || string.Equals(S("VIES"), "true", StringComparison.OrdinalIgnoreCase), ArchCompanyId = S("ArchCompanyId"),
                Contact = new CContact
                {
                    MainPostOfficeAddress = new CPostOfficeAddress
                    {
                        Street = S("Street"), HouseNo = S("HouseNo"), ApartmentNo = S("ApartmentNo"), PostCode = S("PostCode"), Place = S("Place"),
                        PostOffice = S("PostOffice"), PostOfficeBox = S("PostOfficeBox"), Province = S("Province"), District = S("District"), Country = S("Country")
                    },
                    MainTeleITContact = new CTeleITContact
                    {
                        Name = S("Name"), Telephone1 = S("Telephone1"), Telephone2 = S("Telephone2"), Fax = S("Fax"), Fax2 = S("Fax2"), Email1 = S("Email1"), WWW = S("WWW")
                    }
                }
            };
        }

        /// <summary>
        /// Ensure runs before the action so a query on a fresh database finds the table; an
        /// exception from either one becomes an error of the result.
        /// </summary>
        private static IResult Do(string name, Action action)
        {
            var result = new CResult("FCompany." + name);
            try { Ensure(); action(); }
            catch (Exception e) { result.Add(e); }
            return result;
        }

        /// <summary>The company's data valid today; null when none is stored.</summary>
        public static IResult GetCompany(out ICompany company) => GetCompany(SCTDateTime.Today, out company);

        /// <summary>The company's data valid on the day.</summary>
        public static IResult GetCompany(DateTime day, out ICompany company)
        {
            // An out parameter cannot be captured by a lambda, so the row goes through this local
            // first.
            ICompany found = null;
            // Example: with periods beginning 2020-01-01 and 2023-07-01, the day 2023-03-15 gives
            // the 2020 row; a day before the earliest period gives no row, and company is then
            // null.
            var result = Do(nameof(GetCompany), () => found = DALSql.Query(
                "SELECT TOP 1 " + Columns + " FROM SSCommon.STCompanyData WHERE BeginDate <= @p0 ORDER BY BeginDate DESC", Read, day).FirstOrDefault());
            company = found;
            return result;
        }

        /// <summary>All periods of the company's data, newest first.</summary>
        public static IResult GetCompany(out List<ICompany> companies) => GetCompany(out companies, -1, null, null, null, null);

        /// <summary>
        /// The query uses only maxCount and the direction of the first orderBy entry from these
        /// arguments; rows are always ordered by BeginDate.
        /// </summary>
        public static IResult GetCompany(out List<ICompany> companies, int maxCount, CResultColumn[] columns, CJoinCriteria[] joins, ICondition[] conditions, IOrderedCol[] orderBy)
        {
            var list = new List<ICompany>();
            var result = Do(nameof(GetCompany), () =>
            {
                // A null or empty orderBy gives descending order, newest first.
                bool ascending = orderBy != null && orderBy.Length > 0 && !orderBy[0].Descending;
                // A negative maxCount puts no TOP in the query; zero gives "TOP 0" and an empty
                // list.
                string top = maxCount >= 0 ? "TOP " + maxCount + " " : string.Empty;
                list.AddRange(DALSql.Query("SELECT " + top + Columns + " FROM SSCommon.STCompanyData ORDER BY BeginDate " + (ascending ? "ASC" : "DESC"), Read));
            });
            // The list is empty when the query failed.
            companies = list;
            return result;
        }

        /// <summary>An error naming each required datum the company lacks (name, NIP, address).</summary>
        public static IResult ValidateCompany(ICompany company)
        {
            var result = new CResult("FCompany.ValidateCompany");
            // A null company gives a single argument error; otherwise every missing datum below
            // adds its own error.
            if (company == null) return result.Add(new ArgumentNullException(nameof(company)));
            if (string.IsNullOrWhiteSpace(company.Name)) result.Add(new ObjectValidationException("Name", "Nie podano nazwy firmy."));
            if (string.IsNullOrWhiteSpace(company.NIP)) result.Add(new ObjectValidationException("NIP", "Nie podano numeru NIP firmy."));
            var a = company.Contact?.MainPostOfficeAddress;
            // The address counts as given only when it exists and has both a place and a post
            // code.
            if (a == null || string.IsNullOrWhiteSpace(a.Place) || string.IsNullOrWhiteSpace(a.PostCode)) result.Add(new ObjectValidationException("Address", "Nie podano adresu firmy."));
            return result;
        }

        /// <summary>Whether the logged user holds the right to change the company's data.</summary>
        public static IResult CanModifyData(out bool value)
        {
            value = false;
            var result = new CResult("FCompany.CanModifyData");
            // If no user id can be found, the method returns here and value stays false.
            if (result.Check(FLoginService.GetCurrentUserIdWithoutLogon(out IIdentifier userId)).Error || userId == null) return result;
            result.Check(FOPermissions.VerifyAccess(userId, out value, new CIdentifier(DataChangeOperationGuid)));
            return result;
        }

        /// <summary>
        /// Joins the company database: checks it with the administrator's parameters (which create it first
        /// when it is missing and they say CreateMisingDB: a new company), then works on it with the user's
        /// parameters and logs the firm on.
        /// </summary>
        public static IResult JoinCompany(DALPluginParameterHolderList adminParameters, DALPluginParameterHolderList userParameters, bool firstJoin)
        {
            var result = new CResult("FCompany.JoinCompany");
            try
            {
                if (adminParameters.GetHoldedBoolValue("CreateMisingDB"))
                {
                    // Connects to master with the administrator's connection string, because the
                    // company database may not exist yet.
                    var master = new System.Data.SqlClient.SqlConnectionStringBuilder(adminParameters.BuildConnectionString(true)) { InitialCatalog = "master" };
                    using (var connection = new System.Data.SqlClient.SqlConnection(master.ConnectionString))
                    using (var command = new System.Data.SqlClient.SqlCommand(
                        "IF DB_ID(@name) IS NULL BEGIN DECLARE @sql nvarchar(max) = N'CREATE DATABASE ' + QUOTENAME(@name); EXEC (@sql) END", connection))
                    {
                        command.Parameters.AddWithValue("@name", adminParameters.GetHoldedStringValue("Database"));
                        connection.Open();
                        command.ExecuteNonQuery();
                    }
                }

                // Opening and closing this connection checks that the administrator can reach the
                // database; a failure throws and ends up as an error of the result.
                using (var connection = new System.Data.SqlClient.SqlConnection(adminParameters.BuildConnectionString(true)))
                    connection.Open();
                // Every later step works through the plugins initialized here with the user's
                // parameters, so their failure stops the join.
                if (result.Check(DALFInitialization.InitializeMainDALPlugins(userParameters)).Error) return result;
                // On the first join the user's parameters are saved under the server and database
                // names; UnlinkCompany later removes them by those names.
                if (firstJoin)
                    result.Check(FDALPluginForteAppsDRUT.SaveMainPluginParameters(
                        new CConfiguredDatabaseInfo(userParameters.GetHoldedStringValue("SQLServer"), userParameters.GetHoldedStringValue("Database"), null),
                        userParameters, FDALPluginForteAppsDRUT.EncryptSymmetric));
                // Opens and closes at once to check the connection through the newly initialized
                // plugins.
                using (DALFInitialization.OpenConnection()) { }
                // Before the application has reached Runned, the firm is not logged on here.
                if (FApplication.State >= ApplicationState.Runned) result.Check(FApplication.FirmLogOn());
            }
            catch (Exception e) { result.Add(e); }
            return result;
        }

        public static IResult CloseCompany()
        {
            var result = new CResult("FCompany.CloseCompany");
            // Both results are added, so the firm log-off runs even when the user log-off failed.
            result.Add(FLoginService.LogOff());
            result.Add(FApplication.FirmLogOff());
            return result;
        }

        /// <summary>
        /// Unlinks the configured company database: when it is the one worked on, the company is closed;
        /// its kept parameters go, so it leaves the company list (the database itself stays).
        /// </summary>
        public static IResult UnlinkCompany(IConfiguredDatabaseInfo database)
        {
            var result = new CResult("FCompany.UnlinkCompany");
            var current = DALFInitialization.Parameters;
            // Server and database names are compared ignoring case, and both must match for the
            // company to count as the one open.
            if (current != null && string.Equals(current.GetHoldedStringValue("Database"), database.DatabaseName, StringComparison.OrdinalIgnoreCase)
                                && string.Equals(current.GetHoldedStringValue("SQLServer"), database.ServerName, StringComparison.OrdinalIgnoreCase))
                result.Add(CloseCompany());
            // When closing failed, the kept parameters stay and the company remains on the list.
            if (result.Success)
                result.Check(FDALPluginForteAppsDRUT.RemoveMainPluginParameters(database));
            return result;
        }
    }
}

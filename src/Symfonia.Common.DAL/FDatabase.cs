/*
 * The contracts for configured company databases sit beside FDatabase, which runs server-level
 * checks and queries over an SA connection. Each public operation goes through Do, which opens
 * DALFInitialization.OpenSAConnection, runs a lambda and disposes the connection. Do maps
 * SqlExceptions to DALPluginParameterIncorrectException naming the parameter to correct, and
 * records other exceptions as they are. Methods with out parameters set them even when Do reports
 * an error, passing on whatever the lambda had gathered by then.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using Symfonia.Common.Defs;

namespace Symfonia.Common.DAL
{
    /// <summary>A company database the application is configured with.</summary>
    public interface IConfiguredDatabaseInfo
    {
        string ServerName { get; }
        string DatabaseName { get; }
        string FirmName { get; }
        Version SystemVersion { get; }
        bool IsDefault { get; }
    }

    /// <summary>The state of a configured company database.</summary>
    public enum DatabaseStatus { OK, New, Archival, Failure }

    /// <summary>A configured database with the details of the company it holds.</summary>
    public interface IConfiguredDatabaseCompanyInfo : IConfiguredDatabaseInfo
    {
        string CompanyName { get; }
        string CompanyFullName { get; }
        string CompanyNIP { get; }
        string ArchCompanyId { get; }
        DatabaseStatus DataBaseStatus { get; }
    }

    /// <summary>
    /// The three-argument constructor sets IsDefault to false; SystemVersion is the only property
    /// that can change after construction.
    /// </summary>
    public class CConfiguredDatabaseInfo : IConfiguredDatabaseInfo
    {
        public CConfiguredDatabaseInfo(string serverName, string databaseName, string firmName) : this(serverName, databaseName, firmName, false) { }

        public CConfiguredDatabaseInfo(string serverName, string databaseName, string firmName, bool isDefault)
        {
            ServerName = serverName;
            DatabaseName = databaseName;
            FirmName = firmName;
            IsDefault = isDefault;
        }

        public string ServerName { get; }
        public string DatabaseName { get; }
        public string FirmName { get; }
        public Version SystemVersion { get; set; }
        public bool IsDefault { get; }
    }

    /// <summary>Properties of the SQL Server instance, by name.</summary>
    public class ServerProperties : Dictionary<string, object> { }

    /// <summary>The SQL Server instance and the company database the core works on.</summary>
    public static class FDatabase
    {
        /// <summary>The oldest SQL Server major version the application supports (2012).</summary>
        public const int MinimalSupportedMajorVersion = 11;

        public class CompanyShortInfo
        {
            public string ServerName { get; set; }
            public string DBName { get; set; }
        }

        /// <summary>
        /// Every operation gets a fresh SA connection that is disposed when the action returns or
        /// throws; the result is named "FDatabase." plus the operation.
        /// </summary>
        private static IResult Do(string name, Action<SqlConnection> action)
        {
            var result = new CResult("FDatabase." + name);
            try
            {
                using (var connection = DALFInitialization.OpenSAConnection()) action(connection);
            }
            catch (SqlException e) when (e.Number == 18456)
            {
                // Error 18456 is a failed login. When the SA login is integrated there is no SA
                // user name to blame, so the server parameter is named instead.
                result.Add(new DALPluginParameterIncorrectException(DALFInitialization.Parameters != null && DALFInitialization.Parameters.GetHoldedBoolValue("SAIntegrated") ? "SQLServer" : "SAUser", e.Message, e));
            }
            catch (SqlException e) when (e.Number == 53 || e.Number == -1 || e.Number == 2 || e.Number == 26)
            {
                // These are the numbers SqlClient reports when the server or instance cannot be
                // reached, so the server name is the parameter to correct.
                result.Add(new DALPluginParameterIncorrectException("SQLServer", e.Message, e));
            }
            catch (Exception e) { result.Add(e); }
            return result;
        }

        private static object Scalar(SqlConnection c, string sql, params object[] args)
        {
            using (var cmd = new SqlCommand(sql, c))
            {
                for (int i = 0; i < args.Length; i++) cmd.Parameters.AddWithValue("@p" + i, args[i] ?? DBNull.Value);
                object v = cmd.ExecuteScalar();
                return v is DBNull ? null : v;
            }
        }

        /// <summary>
        /// "11.0.2100.60" has Major 11, so it passes; "10.50.1600.1" fails, as does a null or
        /// unparseable string.
        /// </summary>
        public static bool CheckIfSqlServerIsSupported(string version)
            => Version.TryParse(version, out Version v) && v.Major >= MinimalSupportedMajorVersion;

        public static IResult GetServerProperties(out ServerProperties properties)
        {
            var p = new ServerProperties();
            var result = Do(nameof(GetServerProperties), c =>
            {
                // A property the server returns as NULL is stored as an empty string, so all eight
                // names are present after a successful call.
                foreach (string name in new[] { "ProductVersion", "ProductLevel", "Edition", "EngineEdition", "Collation", "IsIntegratedSecurityOnly", "IsFullTextInstalled", "MachineName" })
                    p[name] = Scalar(c, "SELECT SERVERPROPERTY(@p0)", name) ?? string.Empty;
            });
            properties = p;
            return result;
        }

        /// <summary>An error when the server is older than supported or its collation is not Polish.</summary>
        public static IResult ValidateServerProperties()
            => Do(nameof(ValidateServerProperties), c =>
            {
                // Convert.ToString turns a null result into an empty string, which fails the
                // version parse and reports the server as unsupported.
                string version = Convert.ToString(Scalar(c, "SELECT SERVERPROPERTY('ProductVersion')"));
                if (!CheckIfSqlServerIsSupported(version))
                    throw new DALNotSupportedServerVersionException("Nieobsługiwana wersja serwera SQL: " + version + ".");
                string collation = Convert.ToString(Scalar(c, "SELECT SERVERPROPERTY('Collation')"));
                // A collation such as "Polish_CI_AS" passes; "SQL_Latin1_General_CP1_CI_AS" is
                // refused.
                if (!collation.StartsWith("Polish", StringComparison.OrdinalIgnoreCase))
                    throw new NotSupportedException("Serwer SQL ma nieobsługiwane sortowanie: " + collation + ".");
            });

        /// <summary>An error unless the login may create and attach databases.</summary>
        public static IResult VerifyUserForAttachDB()
            => Do(nameof(VerifyUserForAttachDB), c =>
            {
                // The value is 1 when the login belongs to either server role.
                bool can = Convert.ToInt32(Scalar(c, "SELECT IS_SRVROLEMEMBER('sysadmin') | IS_SRVROLEMEMBER('dbcreator')")) == 1;
                if (!can) throw new UnauthorizedAccessException("Użytkownik serwera SQL nie ma uprawnień do dołączania baz danych.");
            });

        /// <summary>An error unless the login can use the database the core is set to.</summary>
        public static IResult CheckCanWorkOnSageSystemDatabase()
            => Do(nameof(CheckCanWorkOnSageSystemDatabase), c =>
            {
                string db = DALFInitialization.Parameters?.GetHoldedStringValue("Database");
                // With no database parameter set, nothing is checked and the result is success.
                if (string.IsNullOrEmpty(db)) return;
                // DB_ID yields NULL when no database of that name exists or the login cannot see
                // it.
                if (Scalar(c, "SELECT DB_ID(@p0)", db) == null) throw new InvalidOperationException("Baza danych '" + db + "' nie istnieje.");
                if (Convert.ToInt32(Scalar(c, "SELECT HAS_DBACCESS(@p0)", db)) != 1)
                    throw new UnauthorizedAccessException("Brak dostępu do bazy danych '" + db + "'.");
            });

        /// <summary>The databases on the server that hold the application's tables (the SSCommon schema).</summary>
        public static IResult GetServerDatabasesForApplication(out List<string> databases)
        {
            var list = new List<string>();
            var result = Do(nameof(GetServerDatabasesForApplication), c =>
            {
                var names = new List<string>();
                // Ids 1 to 4 are the system databases, state 0 is ONLINE, and only databases the
                // login can access are listed.
                using (var cmd = new SqlCommand("SELECT name FROM sys.databases WHERE database_id > 4 AND state = 0 AND HAS_DBACCESS(name) = 1", c))
                using (var r = cmd.ExecuteReader())
                    while (r.Read()) names.Add(r.GetString(0));
                // Names are read fully and the reader closed first, because the connection cannot
                // run another command while a reader is open on it.
                foreach (var n in names)
                    if (Scalar(c, "SELECT OBJECT_ID(QUOTENAME(@p0) + '.SSCommon.STElementKinds')", n) != null) list.Add(n);
            });
            databases = list;
            return result;
        }

        public static IResult GetCompanyShortInfo(out CompanyShortInfo info)
        {
            var p = DALFInitialization.Parameters;
            // Only the held parameters are read; no server call is made.
            info = p == null ? null : new CompanyShortInfo { ServerName = p.GetHoldedStringValue("SQLServer"), DBName = p.GetHoldedStringValue("Database") };
            var result = new CResult("FDatabase.GetCompanyShortInfo");
            if (info == null) result.Add(new InvalidOperationException("Nie otwarto żadnej bazy firmy."));
            return result;
        }

        /// <summary>The folder of the database's FILESTREAM file group; empty when it has none.</summary>
        public static IResult GetDatabaseFilestreamPath(out string path)
        {
            string found = string.Empty;
            var result = Do(nameof(GetDatabaseFilestreamPath), c =>
                found = Convert.ToString(Scalar(c, "SELECT TOP 1 physical_name FROM sys.database_files WHERE type = 2")) ?? string.Empty);
            path = found;
            return result;
        }

        /// <summary>Adds a FILESTREAM file group to the database, with its container in the folder.</summary>
        public static IResult EnableFilestreamForDatabase(string directory)
            => Do(nameof(EnableFilestreamForDatabase), c =>
            {
                string db = Convert.ToString(Scalar(c, "SELECT DB_NAME()"));
                // For directory "D:\FS" and database "Firma", the container is "D:\FS\Firma_FS".
                string container = Path.Combine(directory, db + "_FS");
                string quotedDb = "[" + db.Replace("]", "]]") + "]";
                string quotedPath = "'" + container.Replace("'", "''") + "'";
                // The whole block is skipped when the database already has a FILESTREAM filegroup
                // (type 'FD'), so repeated calls add nothing.
                using (var cmd = new SqlCommand(
                    "IF NOT EXISTS (SELECT 1 FROM sys.filegroups WHERE type = 'FD') BEGIN " +
                    "ALTER DATABASE " + quotedDb + " ADD FILEGROUP FileStreamGroup CONTAINS FILESTREAM; " +
                    "ALTER DATABASE " + quotedDb + " ADD FILE (NAME = '" + db.Replace("'", "''") + "_FS', FILENAME = " + quotedPath + ") TO FILEGROUP FileStreamGroup; END", c))
                    cmd.ExecuteNonQuery();
            });
    }
}

/*
 * Keeps the process's connection settings in static state. InitializeMainDALPlugins checks a
 * parameter list, stores it, and builds the working user's and the administrator's connection
 * strings from it. OpenConnection and OpenSAConnection open a new connection from those strings,
 * so they work only after a successful initialization. The parameter list stores named values
 * case-insensitively and builds each connection string. GetCurrentParameters hands out a copy of
 * the current list, or of a plug-in's defaults. Configuration loading and saving go to FConfig
 * with database scope.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using Symfonia.Common.Defs;

namespace Symfonia.Common.DAL
{
    /// <summary>A data-access plug-in: the parameters it connects with by default.</summary>
    public interface IDALPlugin
    {
        DALPluginParameterHolderList DefaultParameters { get; }
    }

    /// <summary>Named parameters of a data-access plug-in (server, database, logins).</summary>
    public class DALPluginParameterHolderList
    {
        /// <summary>
        /// Keys ignore case, so "sqlserver" and "SQLServer" name one entry, and holding a name
        /// again replaces its value.
        /// </summary>
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        public void HoldOnStringValue(string name, string value) => _values[name] = value;
        public void HoldOnBoolValue(string name, bool value) => _values[name] = value;
        /// <summary>
        /// A missing name, or a value that is not a string, gives null. In the same way
        /// GetHoldedBoolValue gives false for a missing or non-bool entry.
        /// </summary>
        public string GetHoldedStringValue(string name) => _values.TryGetValue(name, out object v) ? v as string : null;
        public bool GetHoldedBoolValue(string name) => _values.TryGetValue(name, out object v) && v is bool b && b;

        /// <summary>
        /// Copies the dictionary, so later Hold calls on the copy or on the source leave the other
        /// untouched.
        /// </summary>
        public DALPluginParameterHolderList Clone()
        {
            var copy = new DALPluginParameterHolderList();
            foreach (var kv in _values) copy._values[kv.Key] = kv.Value;
            return copy;
        }

        /// <summary>The connection string of the administrator (sa = true) or of the working user.</summary>
        public string BuildConnectionString(bool sa)
        {
            // A missing server gives an empty DataSource, and Database is set only when given.
            // With the matching integrated flag, user and password are skipped. Otherwise missing
            // ones become empty strings: for sa = true and no SAIntegrated, SAUser and SAPwd are
            // used.
            var b = new SqlConnectionStringBuilder { DataSource = GetHoldedStringValue("SQLServer") ?? string.Empty };
            string db = GetHoldedStringValue("Database");
            if (!string.IsNullOrEmpty(db)) b.InitialCatalog = db;
            if (GetHoldedBoolValue(sa ? "SAIntegrated" : "Integrated")) b.IntegratedSecurity = true;
            else
            {
                b.UserID = GetHoldedStringValue(sa ? "SAUser" : "UserName") ?? string.Empty;
                b.Password = GetHoldedStringValue(sa ? "SAPwd" : "Password") ?? string.Empty;
            }
            return b.ConnectionString;
        }
    }

    /// <summary>
    /// GetCurrentParameters returns a clone, so the caller can change the list without touching the
    /// one the core keeps.
    /// </summary>
    public static class DALPluginUtilities
    {
        /// <summary>The parameters the core works with now, or the plug-in's defaults before any were set.</summary>
        public static DALPluginParameterHolderList GetCurrentParameters(IDALPlugin plugin)
            => (DALFInitialization.Parameters ?? plugin?.DefaultParameters ?? new DALPluginParameterHolderList()).Clone();
    }

    /// <summary>Sets the database the core works on and keeps its configuration entries.</summary>
    public static class DALFInitialization
    {
        /// <summary>
        /// Null until the first successful initialization, then the very list the caller passed.
        /// Later changes to it do not reach the connection strings already built.
        /// </summary>
        public static DALPluginParameterHolderList Parameters { get; private set; }

        /// <summary>The working user's connection string, set by <see cref="InitializeMainDALPlugins"/>.</summary>
        public static string ConnectionString { get; set; }

        /// <summary>The administrator's connection string.</summary>
        public static string SAConnectionString { get; set; }

        /// <summary>
        /// The server is required, and a user name is required unless Integrated is set.
        /// Administrator entries are not checked. Failures come back in the result, not as
        /// exceptions.
        /// </summary>
        public static IResult InitializeMainDALPlugins(DALPluginParameterHolderList parameters)
        {
            var result = new CResult("DALFInitialization.InitializeMainDALPlugins");
            try
            {
                if (parameters == null) throw new ArgumentNullException(nameof(parameters));
                if (string.IsNullOrWhiteSpace(parameters.GetHoldedStringValue("SQLServer")))
                    throw new DALPluginParameterIncorrectException("SQLServer", "Nie podano serwera SQL.");
                if (!parameters.GetHoldedBoolValue("Integrated") && string.IsNullOrWhiteSpace(parameters.GetHoldedStringValue("UserName")))
                    throw new DALPluginParameterIncorrectException("UserName", "Nie podano użytkownika serwera SQL.");
                // Stored only after both checks pass, so a failed call keeps the previous settings
                // and connection strings.
                Parameters = parameters;
                ConnectionString = parameters.BuildConnectionString(false);
                SAConnectionString = parameters.BuildConnectionString(true);
            }
            catch (Exception e) { result.Add(e); }
            return result;
        }

        public static SqlConnection OpenConnection() => Open(ConnectionString);

        /// <summary>
        /// Uses the working user's string when the administrator's is null.
        /// </summary>
        public static SqlConnection OpenSAConnection() => Open(SAConnectionString ?? ConnectionString);

        /// <summary>
        /// Opens a new connection on every call, and the caller disposes it. It throws
        /// InvalidOperationException when the string is null or empty, as it is before
        /// initialization.
        /// </summary>
        private static SqlConnection Open(string connectionString)
        {
            if (string.IsNullOrEmpty(connectionString))
                throw new InvalidOperationException("Nie wskazano bazy danych (DALFInitialization.InitializeMainDALPlugins).");
            var connection = new SqlConnection(connectionString);
            connection.Open();
            return connection;
        }

        /// <summary>Reads the database-scoped configuration entries again.</summary>
        public static IResult LoadDatabaseConfig() => FConfig.Reload(ConfigEntryScope.Database);

        /// <summary>Writes the database-scoped configuration entries.</summary>
        public static IResult SaveDatabaseConfig() => FConfig.SaveConfig(ConfigEntryScope.Database);
    }
}

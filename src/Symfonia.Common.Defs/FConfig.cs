/*
 * Keeps named configuration values per scope. Each scope is read whole into an in-memory
 * dictionary on first use and cached in _stores until Reload drops it, which discards unsaved
 * changes. Database, Company and PERSON scopes are read from and written to a SQL table, with
 * PERSON rows owned by the Windows user name. Other scopes use an XML file under the user's
 * application data. Define, set and get only touch the cache, and nothing reaches the file or
 * table until SaveConfig writes it. Every public call runs through Do, so a thrown exception,
 * including an undefined entity, comes back as an error in the result.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Newtonsoft.Json;
using Symfonia.Common.DAL;

namespace Symfonia.Common.Defs
{
    /// <summary>
    /// Configuration entities: named values defined in a scope. The local scopes are kept in files in
    /// the user's application data; the database scopes in the table SSCommon.STConfigEntries of the
    /// company database. Values are kept as JSON text.
    /// </summary>
    public static class FConfig
    {
        /// <summary>
        /// Only this table name is put into the SQL text itself; every value goes in as a
        /// parameter.
        /// </summary>
        private const string Table = "[SSCommon].[STConfigEntries]";
        /// <summary>
        /// One dictionary for each scope read so far, mapping entity name to serialized text. The
        /// outer lock guards which scopes are loaded, and each inner dictionary is locked on its
        /// own while it is read or changed.
        /// </summary>
        private static readonly Dictionary<ConfigEntryScope, Dictionary<string, string>> _stores =
            new Dictionary<ConfigEntryScope, Dictionary<string, string>>();

        /// <summary>The product line, from the "ConfigurationProductLine" application setting.</summary>
        public static EConfigurationProductLine ConfigurationProductLine =>
            Enum.TryParse(ConfigurationManager.AppSettings["ConfigurationProductLine"], true, out EConfigurationProductLine line)
                ? line : EConfigurationProductLine.Symfonia;

        /// <summary>The business line the local data folders are named after ("ConfigBusinessLine" setting).</summary>
        public static string ConfigBusinessLine =>
            ConfigurationManager.AppSettings["ConfigBusinessLine"] ?? ConfigurationProductLine.ToString();

        /// <summary>
        /// Only these three scopes use the database; any other scope falls to a local file.
        /// </summary>
        private static bool InDatabase(ConfigEntryScope scope)
            => scope == ConfigEntryScope.Database || scope == ConfigEntryScope.Company || scope == ConfigEntryScope.PERSON;

        /// <summary>
        /// PERSON rows are keyed by the Windows user name, so each user reads only their own; all
        /// other scopes share the empty owner.
        /// </summary>
        private static string Owner(ConfigEntryScope scope)
            => scope == ConfigEntryScope.PERSON ? Environment.UserName : string.Empty;

        private static string LocalFile(ConfigEntryScope scope)
        {
            string dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "PrilaDex", "Config");
            // The file is named after the scope's enum name plus ".xml".
            return Path.Combine(dir, scope + ".xml");
        }

        private static Dictionary<string, string> Store(ConfigEntryScope scope)
        {
            lock (_stores)
            {
                if (!_stores.TryGetValue(scope, out var store))
                {
                    // The first use of a scope reads it while holding the _stores lock, so calls
                    // for other scopes wait meanwhile. A failed read caches nothing, and the next
                    // call tries again.
                    store = InDatabase(scope) ? ReadDatabase(scope) : ReadFile(scope);
                    _stores[scope] = store;
                }
                return store;
            }
        }

        private static Dictionary<string, string> ReadFile(ConfigEntryScope scope)
        {
            var store = new Dictionary<string, string>();
            string file = LocalFile(scope);
            // A missing file gives an empty store, so a scope never saved starts with no entities.
            if (File.Exists(file))
                foreach (var e in XDocument.Load(file).Root.Elements("Entity"))
                    store[(string)e.Attribute("Name")] = e.Value;
            return store;
        }

        private static Dictionary<string, string> ReadDatabase(ConfigEntryScope scope)
        {
            var store = new Dictionary<string, string>();
            using (var connection = DALFInitialization.OpenConnection())
            {
                // Creates the schema and table when absent, so a company database needs no
                // separate setup before its first read or write.
                EnsureTable(connection);
                using (var cmd = new SqlCommand("SELECT Name, Value FROM " + Table + " WHERE Scope = @scope AND Owner = @owner", connection))
                {
                    cmd.Parameters.AddWithValue("@scope", scope.ToString());
                    cmd.Parameters.AddWithValue("@owner", Owner(scope));
                    // A NULL Value column is kept as null, which GetEntityValue turns into
                    // default(T).
                    using (var r = cmd.ExecuteReader())
                        while (r.Read()) store[r.GetString(0)] = r.IsDBNull(1) ? null : r.GetString(1);
                }
            }
            return store;
        }

        private static void EnsureTable(SqlConnection connection)
        {
            const string sql =
                "IF SCHEMA_ID('SSCommon') IS NULL EXEC('CREATE SCHEMA SSCommon');" +
                "IF OBJECT_ID('SSCommon.STConfigEntries') IS NULL CREATE TABLE " + Table +
                " (Scope nvarchar(20) NOT NULL, Owner nvarchar(128) NOT NULL, Name nvarchar(400) NOT NULL, Value nvarchar(max) NULL," +
                " CONSTRAINT PK_STConfigEntries PRIMARY KEY (Scope, Owner, Name))";
            using (var cmd = new SqlCommand(sql, connection)) cmd.ExecuteNonQuery();
        }

        /// <summary>
        /// Catches any exception from the action and returns it as an error of a result named
        /// "FConfig." plus the operation, so callers test Error instead of catching.
        /// </summary>
        private static IResult Do(string name, Action action)
        {
            var result = new CResult("FConfig." + name);
            try { action(); }
            catch (Exception e) { result.Add(e); }
            return result;
        }

        public static IResult EntityExists(string name, ConfigEntryScope scope, out bool exists)
        {
            bool found = false;
            var result = Do(nameof(EntityExists), () => { var s = Store(scope); lock (s) found = s.ContainsKey(name); });
            exists = found;
            return result;
        }

        /// <summary>Defines the entity with its default value; an entity already defined keeps its value.</summary>
        public static IResult DefineEntity<T>(string name, T defaultValue, ConfigEntryScope scope)
            => Do(nameof(DefineEntity), () =>
            {
                var s = Store(scope);
                // For example, an empty List<string> default is stored as "[]". An entity already
                // present keeps its value, so defining it again at each start does not reset it.
                lock (s) if (!s.ContainsKey(name)) s[name] = JsonConvert.SerializeObject(defaultValue);
            });

        public static IResult SetEntityValue<T>(string name, T value, ConfigEntryScope scope)
            => Do(nameof(SetEntityValue), () => { var s = Store(scope); lock (s) s[name] = JsonConvert.SerializeObject(value); });

        public static IResult GetEntityValue<T>(string name, ConfigEntryScope scope, out T value)
        {
            T read = default(T);
            var result = Do(nameof(GetEntityValue), () =>
            {
                var s = Store(scope);
                string text;
                lock (s)
                    if (!s.TryGetValue(name, out text))
                        throw new KeyNotFoundException("Nie zdefiniowano parametru konfiguracji '" + name + "' (" + scope + ").");
                // The text is taken out under the lock, so deserializing runs without holding the
                // store.
                read = text == null ? default(T) : JsonConvert.DeserializeObject<T>(text);
            });
            value = read;
            return result;
        }

        /// <summary>Forgets what was read of a scope, so that it is read again on next use.</summary>
        public static IResult Reload(ConfigEntryScope scope) => Do(nameof(Reload), () => { lock (_stores) _stores.Remove(scope); });

        /// <summary>Writes every scope read so far.</summary>
        public static IResult SaveConfig()
        {
            var result = new CResult("FConfig.SaveConfig");
            ConfigEntryScope[] scopes;
            // The keys are copied under the lock so the saves, which may reach the database, run
            // without holding _stores. Each scope's result is added, so one failing scope does not
            // stop the others.
            lock (_stores) scopes = _stores.Keys.ToArray();
            foreach (var scope in scopes) result.Add(SaveConfig(scope));
            return result;
        }

        public static IResult SaveConfig(ConfigEntryScope scope)
            => Do(nameof(SaveConfig), () =>
            {
                Dictionary<string, string> s;
                // A scope never read, or dropped by Reload, has nothing to write and is skipped.
                lock (_stores) if (!_stores.TryGetValue(scope, out s)) return;
                KeyValuePair<string, string>[] entries;
                // Takes a snapshot of the entries so the file or database write runs without
                // holding the store lock.
                lock (s) entries = s.ToArray();
                if (InDatabase(scope)) WriteDatabase(scope, entries);
                else WriteFile(scope, entries);
            });

        private static void WriteFile(ConfigEntryScope scope, KeyValuePair<string, string>[] entries)
        {
            string file = LocalFile(scope);
            // Creates the folder on the first save; the file is then overwritten with all entries
            // of the scope.
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            new XDocument(new XElement("Config", new XAttribute("Scope", scope),
                entries.Select(e => new XElement("Entity", new XAttribute("Name", e.Key), e.Value)))).Save(file);
        }

        private static void WriteDatabase(ConfigEntryScope scope, KeyValuePair<string, string>[] entries)
        {
            using (var connection = DALFInitialization.OpenConnection())
            {
                EnsureTable(connection);
                // All entries of the scope are written in one transaction; if any command throws,
                // Commit is never reached and disposing the transaction rolls the writes back.
                using (var tx = connection.BeginTransaction())
                {
                // Each entry is an upsert: it updates the row keyed by scope, owner and name, and
                // inserts one when the update changed no row. Table rows that are not in the store
                // are left as they are.
                foreach (var e in entries)
                    using (var cmd = new SqlCommand(
                        "UPDATE " + Table + " SET Value = @value WHERE Scope = @scope AND Owner = @owner AND Name = @name;" +
                        "IF @@ROWCOUNT = 0 INSERT INTO " + Table + " (Scope, Owner, Name, Value) VALUES (@scope, @owner, @name, @value)",
                        connection, tx))
                    {
                        cmd.Parameters.AddWithValue("@scope", scope.ToString());
                        cmd.Parameters.AddWithValue("@owner", Owner(scope));
                        cmd.Parameters.AddWithValue("@name", e.Key);
                        // A null value is written as SQL NULL.
                        cmd.Parameters.AddWithValue("@value", (object)e.Value ?? DBNull.Value);
                        cmd.ExecuteNonQuery();
                    }
                tx.Commit();
                }
            }
        }
    }
}

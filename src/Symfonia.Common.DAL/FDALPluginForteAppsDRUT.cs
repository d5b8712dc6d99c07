using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Symfonia.Common.Defs;

namespace Symfonia.Common.DAL
{
    /// <summary>
    /// The main data-access plug-in parameters of each configured company database (its database
    /// administrator and user), kept when the company is joined so that it can be joined again
    /// (after a restore) without asking for them. The store is a JSON file in the user's local
    /// application data ("PluginParametersFile" setting overrides it); passwords are kept encrypted.
    /// </summary>
    public static class FDALPluginForteAppsDRUT
    {
        /// <summary>Encrypts a value to be stored.</summary>
        public delegate IResult EncryptStringDelegate(string toCode, out string coded);

        private static readonly object Sync = new object();
        private static readonly string[] StringKeys = { "SQLServer", "Database", "SAUser", "SAPwd", "UserName", "Password" };
        private static readonly string[] BoolKeys = { "SAIntegrated", "Integrated" };
        private static readonly string[] SecretKeys = { "SAPwd", "Password" };

        public static string StoreFile =>
            System.Configuration.ConfigurationManager.AppSettings["PluginParametersFile"]
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "PrilaDex", "ConfiguredDatabases.json");

        /// <summary>Keeps the parameters of the database; the passwords are encrypted with <paramref name="encrypt"/>.</summary>
        public static IResult SaveMainPluginParameters(IConfiguredDatabaseInfo database, DALPluginParameterHolderList parameters, EncryptStringDelegate encrypt)
        {
            var result = new CResult("FDALPluginForteAppsDRUT.SaveMainPluginParameters");
            try
            {
                var values = new Dictionary<string, object>();
                foreach (string key in StringKeys)
                {
                    string value = parameters.GetHoldedStringValue(key);
                    if (value != null && Array.IndexOf(SecretKeys, key) >= 0 && result.Check(encrypt(value, out value)).Error) return result;
                    values[key] = value;
                }

                foreach (string key in BoolKeys) values[key] = parameters.GetHoldedBoolValue(key);
                lock (Sync)
                {
                    var store = Read();
                    store[Key(database)] = values;
                    Directory.CreateDirectory(Path.GetDirectoryName(StoreFile));
                    File.WriteAllText(StoreFile, JsonConvert.SerializeObject(store, Formatting.Indented));
                }
            }
            catch (Exception e) { result.Add(e); }
            return result;
        }

        /// <summary>
        /// The kept parameters of the database (passwords in plain form), or null when none are kept.
        /// <paramref name="encrypt"/> is the encryption they were stored with (FCrypt.Symmetric, which
        /// this reverses).
        /// </summary>
        public static IResult GetMainPluginParameters(IConfiguredDatabaseInfo database, out DALPluginParameterHolderList parameters, EncryptStringDelegate encrypt)
        {
            parameters = null;
            var result = new CResult("FDALPluginForteAppsDRUT.GetMainPluginParameters");
            try
            {
                Dictionary<string, object> values;
                lock (Sync)
                {
                    if (!Read().TryGetValue(Key(database), out values)) return result;
                }

                var list = new DALPluginParameterHolderList();
                foreach (string key in StringKeys)
                {
                    string value = values.TryGetValue(key, out object v) ? v as string : null;
                    if (value != null && Array.IndexOf(SecretKeys, key) >= 0) FCrypt.Symmetric.DecryptString(ref value);
                    list.HoldOnStringValue(key, value);
                }

                foreach (string key in BoolKeys) list.HoldOnBoolValue(key, values.TryGetValue(key, out object v) && v is bool b && b);
                parameters = list;
            }
            catch (Exception e) { result.Add(e); }
            return result;
        }

        /// <summary>Forgets the kept parameters of the database (the company is unlinked).</summary>
        public static IResult RemoveMainPluginParameters(IConfiguredDatabaseInfo database)
        {
            var result = new CResult("FDALPluginForteAppsDRUT.RemoveMainPluginParameters");
            try
            {
                lock (Sync)
                {
                    var store = Read();
                    if (store.Remove(Key(database)))
                        File.WriteAllText(StoreFile, JsonConvert.SerializeObject(store, Formatting.Indented));
                }
            }
            catch (Exception e) { result.Add(e); }
            return result;
        }

        /// <summary>The configured company databases (those whose parameters are kept).</summary>
        public static IResult GetConfiguredDatabases(out List<IConfiguredDatabaseInfo> databases)
        {
            databases = new List<IConfiguredDatabaseInfo>();
            var result = new CResult("FDALPluginForteAppsDRUT.GetConfiguredDatabases");
            try
            {
                lock (Sync)
                {
                    foreach (var values in Read().Values)
                        databases.Add(new CConfiguredDatabaseInfo(values["SQLServer"] as string, values["Database"] as string, null));
                }
            }
            catch (Exception e) { result.Add(e); }
            return result;
        }

        /// <summary>Encryption with FCrypt.Symmetric, in the form of the delegate.</summary>
        public static IResult EncryptSymmetric(string toCode, out string coded)
        {
            coded = toCode;
            FCrypt.Symmetric.EncryptString(ref coded);
            return CResult.New("EncryptString");
        }

        private static string Key(IConfiguredDatabaseInfo database) => (database.ServerName + "|" + database.DatabaseName).ToUpperInvariant();

        private static Dictionary<string, Dictionary<string, object>> Read()
        {
            return File.Exists(StoreFile)
                ? JsonConvert.DeserializeObject<Dictionary<string, Dictionary<string, object>>>(File.ReadAllText(StoreFile)) ?? new Dictionary<string, Dictionary<string, object>>()
                : new Dictionary<string, Dictionary<string, object>>();
        }
    }
}

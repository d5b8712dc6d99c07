/*
 * Modules are kept in SSCommon.STModulesVersions and arbitrary named values in
 * SSCommon.STConfigData. Each public operation first calls its class's Ensure, which creates the
 * schema and table through DALSql.Ensure once per key and connection string. It then runs
 * parameterised SQL through DALSql, and any exception goes into the returned CResult. Modules are
 * keyed by their Guid: registering updates the row or inserts it when no row matched, a state
 * report updates one column, and the registered system versions are read back as parsed Version
 * values. FConfigDB keeps each value as JSON together with the assembly-qualified name of its
 * type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Symfonia.Common.Defs;

namespace Symfonia.Common.DAL
{
    /// <summary>
    /// The state is stored as its int value in the State column, whose default 0 is Registered.
    /// </summary>
    public enum RegisteredModuleState { Registered, Loaded, Disabled }

    /// <summary>A pair of versions: of the system and of the module that works with it.</summary>
    public interface IRegisteredModuleVersion
    {
        Version SystemVersion { get; }
        Version ModuleVersion { get; }
    }

    public class CRegisteredModuleVersion : IRegisteredModuleVersion
    {
        public CRegisteredModuleVersion(Version systemVersion, Version moduleVersion)
        {
            SystemVersion = systemVersion;
            ModuleVersion = moduleVersion;
        }

        public Version SystemVersion { get; }
        public Version ModuleVersion { get; }
    }

    /// <summary>A module registered in the company database (SSCommon.STModulesVersions).</summary>
    public interface IRegisteredModule
    {
        Guid Id { get; }
        string Code { get; }
        string Name { get; }
        bool CanDisable { get; }
        List<string> LinkedModulesCodes { get; }
        Version Version { get; }
        IRegisteredModuleVersion[] Exceptions { get; }
    }

    public class CRegisteredModule : IRegisteredModule
    {
        public CRegisteredModule(Guid id, string code, string name, bool canDisable, List<string> linkedModulesCodes, Version version, IRegisteredModuleVersion[] exceptions)
        {
            Id = id;
            Code = code;
            Name = name;
            CanDisable = canDisable;
            // Null linked codes and null exceptions become empty collections, so readers never see
            // null here.
            LinkedModulesCodes = linkedModulesCodes ?? new List<string>();
            Version = version;
            Exceptions = exceptions ?? new IRegisteredModuleVersion[0];
        }

        public Guid Id { get; }
        public string Code { get; }
        public string Name { get; }
        public bool CanDisable { get; }
        public List<string> LinkedModulesCodes { get; }
        public Version Version { get; }
        public IRegisteredModuleVersion[] Exceptions { get; }
    }

    /// <summary>The versions of the modules registered in the company database, and of the system.</summary>
    public static class FModulesVersions
    {
        /// <summary>The version of the system (the program).</summary>
        public static Version SystemVersion => Application.FApplication.Info.ApplicationVersion;

        /// <summary>
        /// The table is created with the schema if missing; the key makes DALSql.Ensure run this at
        /// most once per database for the process.
        /// </summary>
        private static void Ensure() => DALSql.Ensure("Symfonia.Common.DAL.FModulesVersions",
            "IF SCHEMA_ID('SSCommon') IS NULL EXEC('CREATE SCHEMA SSCommon');" +
            "IF OBJECT_ID('SSCommon.STModulesVersions') IS NULL CREATE TABLE SSCommon.STModulesVersions (Guid uniqueidentifier PRIMARY KEY, Code nvarchar(50) NOT NULL," +
            " Name nvarchar(200) NULL, CanDisable bit NOT NULL DEFAULT 0, LinkedModules nvarchar(400) NULL, [Version] nvarchar(50) NULL, SystemVersion nvarchar(50) NULL, State int NOT NULL DEFAULT 0)");

        private static IResult Do(string name, Action action)
        {
            var result = new CResult("FModulesVersions." + name);
            // Ensure runs inside the try, so a failure to create the table is reported in the
            // result like any other error.
            try { Ensure(); action(); }
            catch (Exception e) { result.Add(e); }
            return result;
        }

        /// <summary>Records the module with its version, for the system version it runs with.</summary>
        public static IResult RegisterModule(IRegisteredModule module)
            => Do(nameof(RegisterModule), () => DALSql.Execute(
                "UPDATE SSCommon.STModulesVersions SET Code = @p1, Name = @p2, CanDisable = @p3, LinkedModules = @p4, [Version] = @p5, SystemVersion = @p6 WHERE Guid = @p0;" +
                "IF @@ROWCOUNT = 0 INSERT INTO SSCommon.STModulesVersions (Guid, Code, Name, CanDisable, LinkedModules, [Version], SystemVersion) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6)",
                module.Id, module.Code, module.Name, module.CanDisable, string.Join(";", module.LinkedModulesCodes), module.Version?.ToString(), SystemVersion?.ToString()));

        /// <summary>Records the state of the module whose identifier (its Guid as text) is given.</summary>
        public static IResult ReportModuleState(string moduleId, RegisteredModuleState state)
            => Do(nameof(ReportModuleState), () => DALSql.Execute("UPDATE SSCommon.STModulesVersions SET State = @p1 WHERE Guid = @p0", Guid.Parse(moduleId), (int)state));

        /// <summary>The system versions the registered modules were recorded with.</summary>
        public static IResult GetRegisteredSystemVersions(out List<Version> versions)
        {
            var list = new List<Version>();
            // A stored text that does not parse as a Version is dropped rather than failing the
            // call; DISTINCT works on the text, so "1.0" and "1.0.0" come back as two versions.
            var result = Do(nameof(GetRegisteredSystemVersions), () => list.AddRange(DALSql.Query("SELECT DISTINCT SystemVersion FROM SSCommon.STModulesVersions WHERE SystemVersion IS NOT NULL",
                r => Version.TryParse(r.GetString(0), out Version v) ? v : null).Where(v => v != null)));
            // The list is handed out even on error, holding whatever was read.
            versions = list;
            return result;
        }
    }

    /// <summary>Named values of any type stored in the company database (SSCommon.STConfigData), as JSON with their type.</summary>
    public static class FConfigDB
    {
        /// <summary>
        /// The key column is the primary key, so each key holds at most one value.
        /// </summary>
        private static void Ensure() => DALSql.Ensure("Symfonia.Common.DAL.FConfigDB",
            "IF SCHEMA_ID('SSCommon') IS NULL EXEC('CREATE SCHEMA SSCommon');" +
            "IF OBJECT_ID('SSCommon.STConfigData') IS NULL CREATE TABLE SSCommon.STConfigData ([Key] nvarchar(400) PRIMARY KEY, ValueType nvarchar(400) NULL, Value nvarchar(max) NULL)");

        /// <summary>The stored value, or null when none is stored under the key.</summary>
        public static IResult LoadData(string key, out object value)
        {
            object v = null;
            var result = new CResult("FConfigDB.LoadData");
            try
            {
                Ensure();
                // The reader's columns become two strings; a NULL column becomes null through the
                // "as string" cast.
                var row = DALSql.Query("SELECT ValueType, Value FROM SSCommon.STConfigData WHERE [Key] = @p0", r => new[] { r[0] as string, r[1] as string }, key).FirstOrDefault();
                // A missing row, or a row with a NULL type or value, leaves the value null, so a
                // stored null cannot be told from a missing key.
                if (row != null && row[0] != null && row[1] != null)
                    v = Newtonsoft.Json.JsonConvert.DeserializeObject(row[1], Type.GetType(row[0], true));
            }
            catch (Exception e) { result.Add(e); }
            value = v;
            return result;
        }

        /// <summary>Stores the value: inserted when <paramref name="isNew"/>, else updated.</summary>
        public static IResult SaveData(string key, object value, bool isNew)
        {
            var result = new CResult("FConfigDB.SaveData");
            try
            {
                Ensure();
                // The assembly-qualified name lets LoadData resolve the type even when it lives in
                // another assembly.
                string type = value?.GetType().AssemblyQualifiedName;
                // A null value is stored with a NULL type and NULL text, which LoadData reads back
                // as null.
                string text = value == null ? null : Newtonsoft.Json.JsonConvert.SerializeObject(value);
                // With isNew set, an INSERT on an existing key violates the primary key and
                // throws; otherwise an UPDATE on a missing key changes no row.
                int n = DALSql.Execute(isNew
                    ? "INSERT INTO SSCommon.STConfigData ([Key], ValueType, Value) VALUES (@p0, @p1, @p2)"
                    : "UPDATE SSCommon.STConfigData SET ValueType = @p1, Value = @p2 WHERE [Key] = @p0", key, type, text);
                // Only the UPDATE can affect zero rows, since the INSERT either adds one row or
                // throws, so this reports a key that was never stored.
                if (n == 0) throw new KeyNotFoundException("Brak wartości '" + key + "' do zmiany.");
            }
            catch (Exception e) { result.Add(e); }
            return result;
        }
    }
}

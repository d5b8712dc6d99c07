/*
 * Sets up XPO data access to a SQL Server database with one connection string constant. All the
 * methods below use that constant. ConnectionHelper keeps two type lists, persistent and
 * non-persistent, and hands out copies of them. Connect installs a global XpoDefault.DataLayer,
 * which can be thread-safe, and clears the default session. The other methods return a data store
 * or data layer without touching the global one. AdditionalLookupData is a non-persistent ID/Value
 * object registered through the non-persistent list.
 */
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using DevExpress.Xpo.Metadata;
using System;
using PrilaDex.Manufacturing.Core.SystemObjects;

namespace PrilaDex.Manufacturing.Core.SystemObjects
{
    public static class ConnectionHelper
    {
        public const string ConnectionString = @"XpoProvider=MSSqlServer;data source=sqlserver.example\MSSQL2019;user id=sa;password=<password>;initial catalog=demon2;Persist Security Info=true";
        /// <summary>
        /// There are fifteen persistent types; Connect uses this array directly only on its
        /// thread-safe path.
        /// </summary>
        private static Type[] persistentTypes = new Type[] {
                                typeof(ProductionSysPlanningSettings),
                                typeof(ProductionSysList),
                                typeof(ProductionSysListCondition),
                                typeof(ProductionSysListField),
                                typeof(ProductionSysListFilter),
                                typeof(ProductionSysDataLock),
                                typeof(ProductionSysMenu),
                                typeof(ProductionSysPrintouts),
                                typeof(ProductionSysPrintoutsUI),
                                typeof(ProductionSysReportCriteria),
                                typeof(ProductionSysReport),
                                typeof(ProductionSysReportQuery),
                                typeof(ProductionSysSettings),
                                typeof(ProductionSysSystemRights),
                                typeof(ProductionSysUserLock),
                                };
        private static Type[] nonPersistentTypes = new Type[] {
                typeof(AdditionalLookupData)
                                };
        /// <summary>
        /// Returns a new array, so a caller that edits the result leaves the static list unchanged.
        /// </summary>
        public static Type[] GetPersistentTypes() {
            Type[] result = new Type[persistentTypes.Length];
            Array.Copy(persistentTypes, result, persistentTypes.Length);
            return result;
        }
        public static Type[] GetNonPersistentTypes() {
            Type[] result = new Type[nonPersistentTypes.Length];
            Array.Copy(nonPersistentTypes, result, nonPersistentTypes.Length);
            return result;
        }
        /// <summary>
        /// With threadSafe set, the schema is built up front from both type lists and wrapped in a
        /// ThreadSafeDataLayer. Otherwise XpoDefault.GetDataLayer is used, and neither list is
        /// passed to it.
        /// </summary>
        public static void Connect(DevExpress.Xpo.DB.AutoCreateOption autoCreateOption, bool threadSafe = false) {
            if (threadSafe) {
                IDataStore store = XpoDefault.GetConnectionProvider(ConnectionString, autoCreateOption);
                ReflectionDictionary dict = new ReflectionDictionary();
                dict.GetDataStoreSchema(persistentTypes);
                dict.CollectClassInfos(nonPersistentTypes);
                XpoDefault.DataLayer = new ThreadSafeDataLayer(dict, store);
            }
            else {
                XpoDefault.DataLayer = XpoDefault.GetDataLayer(ConnectionString, autoCreateOption);
            }
            // Clearing XpoDefault.Session means no default session bound to an earlier data layer
            // is kept after the layer changes.
            XpoDefault.Session = null;
        }
        public static IDataStore GetConnectionProvider(DevExpress.Xpo.DB.AutoCreateOption autoCreateOption) {
            return XpoDefault.GetConnectionProvider(ConnectionString, autoCreateOption);
        }
        /// <summary>
        /// This overload hands out disposables for the caller to dispose when disconnecting.
        /// </summary>
        public static IDataStore GetConnectionProvider(DevExpress.Xpo.DB.AutoCreateOption autoCreateOption, out IDisposable[] objectsToDisposeOnDisconnect) {
            return XpoDefault.GetConnectionProvider(ConnectionString, autoCreateOption, out objectsToDisposeOnDisconnect);
        }
        public static IDataLayer GetDataLayer(DevExpress.Xpo.DB.AutoCreateOption autoCreateOption) {
            return XpoDefault.GetDataLayer(ConnectionString, autoCreateOption);
        }
    }
}

namespace PrilaDex.Manufacturing.Core.SystemObjects {
    /// <summary>
    /// A non-persistent XPO object: no table is mapped, and its string key is not generated, so ID
    /// must be set by the code that creates it.
    /// </summary>
    [NonPersistent]
    public class AdditionalLookupData : XPLiteObject {
        string fID;
        [Key]
        public string ID {
            get { return fID; }
            set { SetPropertyValue<string>("ID", ref fID, value); }
        }
        string fValue;
        public string Value {
            get { return fValue; }
            set { SetPropertyValue<string>("Value", ref fValue, value); }
        }
        public AdditionalLookupData(Session session) : base(session) { }
        public override void AfterConstruction() {
            base.AfterConstruction();
        }
    }

}

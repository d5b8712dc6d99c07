/*
 * Sets up DevExpress XPO access to one SQL Server database for the business classes listed below.
 * Connect installs a process-wide data layer in XpoDefault. That layer is either a simple one
 * built straight from the connection string, or a thread-safe one whose metadata dictionary is
 * filled in advance from the two type arrays. The other methods hand out fresh providers or layers
 * without touching that global state. Connect has to run before code that relies on
 * XpoDefault.DataLayer, and a later call replaces the layer set by an earlier one.
 */
using System;

namespace PrilaDex.Manufacturing.Core.Business
{
    using DevExpress.Xpo;
    using DevExpress.Xpo.DB;
    using DevExpress.Xpo.Metadata;
    using System;

    public static class ConnectionHelper
    {
        /// <summary>
        /// XPO-style connection string: the XpoProvider key picks XPO's SQL Server provider and the
        /// rest goes to the database driver. Every method here connects through this one constant.
        /// </summary>
        public const string ConnectionString =
            @"XpoProvider=MSSqlServer;data source=dbserver.example\MSSQL2019;user id=<USER_ID>;password=<PASSWORD>;initial catalog=ABC;Persist Security Info=true";

        /// <summary>
        /// Classes passed to GetDataStoreSchema on the thread-safe path of Connect, so their table
        /// metadata is in the dictionary before that layer serves any session.
        /// </summary>
        static Type[] persistentTypes = new[] {
            typeof(ProductionPlanDemand),
            typeof(ProductionPlanDetail),
            typeof(ProductionPlanRelations),
            typeof(ProductionPlan),
            typeof(ProductionSites),
            typeof(ProductionMachineCenter),
            typeof(ProductionReceiptRelation),
            typeof(ProductionInventoryDoc),
            typeof(ProductionOrderBOM),
            typeof(ProductionReceipt),
            typeof(ProductionOrderCost),
            typeof(ProductionOrder),
            typeof(ProductionOperation),
            typeof(ProductionReceiptBOM),
            typeof(ProductionOrderJob),
            typeof(ProductionPlanType),
            typeof(ProductionReceiptTrash),
            typeof(ProductionOrderOperation),
            typeof(ProductionMachineAllocation),
            typeof(ProductionOrderType),
            typeof(ProductionOrderRelations),
            typeof(ProductionMachine),
            typeof(ProductionCosts),
            typeof(ProductionOrderTrash),
            typeof(ProductionReceiptOperation),
            typeof(ProductionReceiptCost),
            typeof(ProductionInventoryItem),
            typeof(ProductionCalendarTypes),
            typeof(ProductionCalendarDetails),
            typeof(ProductionWorker),
            typeof(ProductionDepartment),
            typeof(ProductionUoM),
            typeof(ProductionTool),
            typeof(ProductionCostType),
            typeof(ProductionSchedule),
            typeof(ProductionTimeUoM),
            typeof(ProductionStockDocType),
            typeof(ProductionCalendarExceptions),
            typeof(ProductionInventoryItemGroup),
            typeof(ProductionUserDepartment),
            typeof(ProductionItemAttributes),
            typeof(ProductionReceiptAttachments),
            typeof(STUsers),
            typeof(ProductionOrderAttachments),
            typeof(ProductionOperationAttachments),
            typeof(ProductionOrderPlannedJob),
            typeof(ProductionOrderStartedJob),
            typeof(ProductionSysClassifications),
            typeof(ProductionOrderOperationAttachments),
            typeof(ProductionReceiptOperationAttachments),
            typeof(ProductionAttachmentsGroup),
            typeof(ProductionGroupType),
            typeof(STPersons),
            typeof(ProductionOrderAdditionalFields),
            typeof(ProductionAdditionalFields),
            typeof(ProductionWorkerPermissions),
            typeof(HM_Substitutes),
            typeof(ProductionSubstituteExclusions),
            typeof(HmContractors),
            typeof(HmZO),
            typeof(HmZP),
            typeof(ProductionProductLabel),
            typeof(ProductionNotes),
            typeof(ProductionDeliveryReservation),
            typeof(ProductionDeliveryBom),
            typeof(ProductionDeliveryPwRelation),
            typeof(ProductionDeliveryRwRelation),
            typeof(Script),
            typeof(ProductionReceiptAdditionalFields),
            typeof(HM_MG),
            typeof(HM_MZ),
            typeof(HM_KH),
            typeof(ProductionNotesOperation),
            typeof(ProductionCooperantSettings),
            typeof(ProductionCooperantInventory),
            typeof(ProductionCooperantInventoryPoz),
            typeof(HM_ZZ),
            typeof(HM_INIFILE)
        };

        /// <summary>
        /// Classes added to the thread-safe dictionary through CollectClassInfos only, without
        /// being passed to GetDataStoreSchema.
        /// </summary>
        static Type[] nonPersistentTypes = new[] {
            typeof(ProductionInventoryTransfer),
            typeof(ProductionOrderJobCard),
            typeof(ProductionInventoryDelivery)
        };

        public static Type[] GetPersistentTypes()
        {
            // Copies into a new array so that a caller who overwrites or reorders entries in the
            // result leaves the static list used by Connect unchanged. The Type objects themselves
            // are shared.
            Type[] types = new Type[persistentTypes.Length];
            Array.Copy(persistentTypes, types, persistentTypes.Length);

            return types;
        }

        public static Type[] GetNonPersistentTypes()
        {
            // Same copy rule as GetPersistentTypes, applied to the non-persistent list.
            Type[] types = new Type[nonPersistentTypes.Length];
            Array.Copy(nonPersistentTypes, types, nonPersistentTypes.Length);

            return types;
        }

        public static void Connect(AutoCreateOption autoCreateOption, bool threadSafe = false)
        {
            // With threadSafe set, the layer is assembled by hand so its dictionary holds all
            // listed classes up front. The other branch does not use the two arrays at all.
            if (threadSafe)
            {
                IDataStore provider = XpoDefault.GetConnectionProvider(ConnectionString, autoCreateOption);
                ReflectionDictionary dict = new ReflectionDictionary();
                // Registers the table metadata of each persistent class in the dictionary that the
                // thread-safe layer will use.
                dict.GetDataStoreSchema(persistentTypes);
                dict.CollectClassInfos(nonPersistentTypes);
                // Replaces the process-wide data layer, so sessions created afterwards without an
                // explicit layer go through this one.
                XpoDefault.DataLayer = new ThreadSafeDataLayer(dict, provider);
            }
            else
                XpoDefault.DataLayer = XpoDefault.GetDataLayer(ConnectionString, autoCreateOption);

            // Clears XPO's static default session so that it no longer refers to a session made
            // before this layer was installed.
            XpoDefault.Session = null;
        }

        /// <summary>
        /// Returns a new data store on each call, independent of the global layer set by Connect.
        /// autoCreateOption decides whether the store may create or alter the schema.
        /// </summary>
        public static IDataStore GetConnectionProvider(AutoCreateOption autoCreateOption)
        {
            return XpoDefault.GetConnectionProvider(ConnectionString, autoCreateOption);
        }

        /// <summary>
        /// Same as the overload above, but it also returns, through the out parameter, the objects
        /// the caller has to dispose when it disconnects from this store.
        /// </summary>
        public static IDataStore GetConnectionProvider(AutoCreateOption autoCreateOption, out IDisposable[] objectsToDisposeOnDisconnect)
        {
            return XpoDefault.GetConnectionProvider(ConnectionString, autoCreateOption, out objectsToDisposeOnDisconnect);
        }

        /// <summary>
        /// Builds a separate data layer from the connection string and returns it without assigning
        /// XpoDefault.DataLayer, unlike Connect.
        /// </summary>
        public static IDataLayer GetDataLayer(AutoCreateOption autoCreateOption)
        {
            return XpoDefault.GetDataLayer(ConnectionString, autoCreateOption);
        }
    }
}

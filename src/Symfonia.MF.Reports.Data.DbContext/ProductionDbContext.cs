using System.Data.Entity;
using System.Linq;
using Symfonia.MF.Reports.Models;
using Symfonia.MF.Reports.Models.Site;
using Symfonia.MF.Reports.Entities;
using Symfonia.MF.Reports.Models.Documentation;
using Symfonia.MF.Reports.Models.Documentation.Operations;
using Symfonia.MF.Reports.Models.Notes;
using Symfonia.MF.Reports.Models.Settings;
using PrilaDex.Reports.Model.ErpObjects;

namespace Symfonia.MF.Reports.Data.DbContext
{
    /// <summary>
    /// The production tables (schema MF) of the chosen company database. The tables exist: the context
    /// never creates or migrates them.
    /// </summary>
    public class ProductionDbContext : System.Data.Entity.DbContext
    {
        static ProductionDbContext()
        {
            System.Data.Entity.Database.SetInitializer<ProductionDbContext>(null);
        }

        /// <param name="configureForSaRequirements">Connects with the administrator's connection string
        /// (<see cref="DatabaseConnectionSupplier.SAConnectionString"/>), else with the worker's.</param>
        public ProductionDbContext(bool configureForSaRequirements = true)
            : base(configureForSaRequirements ? DatabaseConnectionSupplier.SAConnectionString : DatabaseConnectionSupplier.ConnectionString)
        {
            FinishedJobs = Set<ProductionOrderJob>();
            ProductionSettings = Set<ProductionSysSetting>();
        }

        public DbSet<ProductionMachine> ProductionMachines { get; set; }

        public DbSet<ProductionMachineCenter> ProductionMachineCenters { get; set; }

        public DbSet<ProductionWorker> ProductionWorkers { get; set; }

        public DbSet<ProductionWorkerPermissions> ProductionWorkerPermissions { get; set; }

        public DbSet<ProductionSysUserLock> ProductionSysUserLocks { get; set; }

        public DbSet<ProductionInventoryItem> ProductionInventoryItems { get; set; }

        public DbSet<ProductionOrder> ProductionOrders { get; set; }

        public DbSet<ProductionReceipt> ProductionReceipts { get; set; }

        public DbSet<ProductionOrderPlannedJob> ProductionOrderPlannedJobs { get; set; }

        public DbSet<ProductionOrderStartedJob> ProductionOrderStartedJobs { get; set; }

        public DbSet<ProductionOrderJob> ProductionOrderJobs { get; set; }

        public DbSet<ProductionOrderOperation> ProductionOrderOperations { get; set; }

        public DbSet<ProductionOrderRelation> ProductionOrderRelations { get; set; }

        public DbSet<ProductionSysSetting> ProductionSysSettings { get; set; }

        public DbSet<ProductionInventory> ProductionInventorys { get; set; }

        public DbSet<ProductionProductLabel> ProductionProductLabels { get; set; }

        public DbSet<ProductionDeliveryReservation> ProductionDeliveryReservations { get; set; }

        public DbSet<ProductionOrderTrash> ProductionOrderTrashes { get; set; }

        public DbSet<ProductionSite> ProductionSites { get; set; }

        public DbSet<ProductionOrderBom> ProductionOrderBoms { get; set; }

        public DbSet<VMFPanelsOrderBom> VMFPanelsOrderBoms { get; set; }

        public DbSet<VExtItemsQTY> VExtItemsQTYs { get; set; }

        public DbSet<DW> DWs { get; set; }

        /// <summary>The links of the ERP's document lines with deliveries (HM.PW).</summary>
        public DbSet<PW> PWs { get; set; }

        public DbSet<ProductsView> Products { get; set; }

        public DbSet<WorkerNote> Notes { get; set; }

        public DbSet<ProductionNotesOperation> ProductionNotesOperations { get; set; }

        public DbSet<Setting> Settings { get; set; }

        public DbSet<ReceiptDocument> ReceiptDocumentation { get; set; }

        public DbSet<OrderDocument> OrderDocumentation { get; set; }

        public DbSet<OperationDocument> OperationDocuments { get; set; }

        public DbSet<OrderOperationDocument> OrderOperationDocuments { get; set; }

        public DbSet<ReceiptOperationDocument> ReceiptOperationDocuments { get; set; }

        /// <summary>
        /// The finished (reported) jobs: <see cref="ProductionOrderJobs"/> under another name, a field, so that
        /// the model does not take it for a second set of the same entity.
        /// </summary>
        public readonly DbSet<ProductionOrderJob> FinishedJobs;

        /// <summary>The production settings: <see cref="ProductionSysSettings"/> under another name (a field, as above).</summary>
        public readonly DbSet<ProductionSysSetting> ProductionSettings;

        /// <summary>The ERP's table HM.KH (warehouses, departments ..., told apart by Type).</summary>
        public DbSet<ErpWarehouse> KH { get; set; }

        /// <summary>The same table as <see cref="KH"/>, under the name the BOM service reads.</summary>
        public IQueryable<ErpWarehouse> KHs => KH;

        public DbSet<ProductionInventoryItemGroup> ProductionInventoryItemGroups { get; set; }

        /// <summary>The production sites as the terminal's sites, with the ERP's warehouse of each.</summary>
        public IQueryable<Site> Sites => ProductionSites.Select(s => new Site { Id = s.Id, Code = s.KH.Code, Name = s.KH.Name ?? s.Description, KH = s.KH, ExtSiteID = s.ExtSiteId });

        /// <summary>The stock of each product in each warehouse (<see cref="VExtItemsQTYs"/>).</summary>
        public IQueryable<InventoryState> InventoryStates => VExtItemsQTYs.Select(e => new InventoryState { InventoryID = e.SiteID, ItemID = e.ItemID, State = e.QTY });

        /// <summary>The users of the programs (SSCommon.STUsers).</summary>
        public DbSet<StUser> StUsers { get; set; }

        /// <summary>The ERP's relationships (HM.ZZ): users' rights and default contexts.</summary>
        public DbSet<HmRelationship> HmRelationships { get; set; }

        public DbSet<UserInvnetoryPermission> UserInvnetoryPermissions { get; set; }

        public DbSet<UserDeparmentPermission> UserDeparmentPermissions { get; set; }

        /// <summary>The ERP's settings (HM.INIFILE), e.g. the last numbers of deliveries.</summary>
        public DbSet<INIFILE> INIFILEs { get; set; }
    }
}

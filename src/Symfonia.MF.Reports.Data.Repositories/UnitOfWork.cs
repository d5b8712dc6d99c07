/*
 * Groups repositories for five production tables over one ProductionDbContext, made with the
 * constructor's default (the administrator's connection string). Every repository shares that
 * context, so Save writes their changes in one SaveChanges call. Dispose closes the context for
 * all of them.
 */
using Symfonia.MF.Reports.Data.DbContext;
using Symfonia.MF.Reports.Entities;
using Symfonia.MF.Reports.Interface.IData;
using Symfonia.MF.Reports.Interface.IRepository;
using Symfonia.MF.Reports.Interface.IRepository.Base;

namespace Symfonia.MF.Reports.Data.Repositories
{
    /// <summary>The production tables of one context (of the chosen company database).</summary>
    public class UnitOfWork : IUnitOfWork
    {
        private readonly ProductionDbContext _context;

        public UnitOfWork()
        {
            // The context takes the connection string when created, so a UnitOfWork made before a
            // company starts keeps the earlier catalog.
            var context = _context = new ProductionDbContext();
            ProductionOrders = new ProductionOrderRepository(context);
            ProductionOrderOperations = new Repository<ProductionOrderOperation>(context);
            ProductionOrderTrashes = new Repository<ProductionOrderTrash>(context);
            ProductionInventories = new Repository<ProductionInventory>(context);
            ProductionReceipts = new Repository<ProductionReceipt>(context);
        }

        /// <summary>
        /// The same database and connection the repositories use.
        /// </summary>
        public System.Data.Entity.Database Database => _context.Database;

        public IProductionOrderRepository ProductionOrders { get; }

        public IRepository<ProductionOrderOperation> ProductionOrderOperations { get; }

        public IRepository<ProductionOrderTrash> ProductionOrderTrashes { get; }

        public IRepository<ProductionInventory> ProductionInventories { get; }

        public IRepository<ProductionReceipt> ProductionReceipts { get; }

        /// <summary>
        /// Returns the number of entries written.
        /// </summary>
        public int Save() => _context.SaveChanges();

        /// <summary>
        /// The repositories cannot be used after this.
        /// </summary>
        public void Dispose() => _context.Dispose();
    }
}

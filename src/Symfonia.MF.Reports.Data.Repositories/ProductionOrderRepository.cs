/*
 * Reads production orders: either one order with the related rows its screens use, loaded in a
 * single query, or only its status.
 */
using System.Data.Entity;
using System.Linq;
using Symfonia.MF.Reports.Entities;
using Symfonia.MF.Reports.Interface.IRepository;

namespace Symfonia.MF.Reports.Data.Repositories
{
    public class ProductionOrderRepository : Repository<ProductionOrder>, IProductionOrderRepository
    {
        public ProductionOrderRepository(System.Data.Entity.DbContext context) : base(context)
        {
        }

        /// <summary>
        /// Eager-loads the operations with their operations, the order type, the demands of the
        /// plan, plan detail and master product, the receipt, the product's item group, and the
        /// additional fields with their definitions. Gives null when no order has the id.
        /// </summary>
        public ProductionOrder GetOrderWithAllDependencies(int orderId) =>
            Set.Include(x => x.ProductionOrderOperations.Select(o => o.ProductionOperation))
                .Include(x => x.ProductionOrderType)
                .Include(x => x.ProductionPlan.Demands)
                .Include(x => x.PlanDetail.Demands)
                .Include(x => x.PlanDetail.MasterProduct.Demands)
                .Include(x => x.Receipt)
                .Include(x => x.ProductView.ItemGroup)
                .Include(x => x.AdditionalFields.Select(f => f.AdditionalField))
                .FirstOrDefault(x => x.Id == orderId);

        /// <summary>
        /// Selects the status column alone; the cast to int? gives null for a missing order instead
        /// of 0.
        /// </summary>
        public int? GetOrderStatus(int orderId) =>
            Set.Where(x => x.Id == orderId).Select(x => (int?)x.OrderStatus).FirstOrDefault();
    }
}

using Symfonia.MF.Reports.Entities;
using Symfonia.MF.Reports.Interface.IRepository.Base;

namespace Symfonia.MF.Reports.Interface.IRepository
{
    public interface IProductionOrderRepository : IRepository<ProductionOrder>
    {
        /// <summary>The order with its operations, type, plan, product and additional fields; null when there is none.</summary>
        ProductionOrder GetOrderWithAllDependencies(int orderId);

        /// <summary>The order's status; null when there is no such order.</summary>
        int? GetOrderStatus(int orderId);
    }
}

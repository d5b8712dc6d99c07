using DevExpress.Data.Filtering;
using DevExpress.Xpo;

namespace PrilaDex.Manufacturing.Core.Business
{
    public partial class ProductionPlanDetail
    {
        /// <summary>
        /// The production order generated for this plan position: the order whose PlanDetail is this
        /// position (ProductionPlan.GenerateOrders sets it); null while no order has been generated.
        /// </summary>
        [NonPersistent]
        public ProductionOrder Order =>
            Session.FindObject<ProductionOrder>(new BinaryOperator(nameof(ProductionOrder.PlanDetail), this));
    }
}

/*
 * Defines a cost entry with quantity, unit price, factor, fixed-price flag and two GL account
 * codes, tied to a cost type; its receipt and order cost lists are get-only, so links are added to
 * them.
 */
using System.Collections.Generic;

namespace PrilaDex.Manufacturing.Core.Business
{
    public interface IProductionCosts
    {
        int ID { get; set; }
        string Code { get; set; }
        string Name { get; set; }
        decimal QTY { get; set; }
        string UoM { get; set; }
        decimal UnitPrice { get; set; }
        decimal Factor { get; set; }
        IProductionCostType CostType { get; set; }
        string GLAccountMA { get; set; }
        string GLAccountWN { get; set; }
        bool FixedPrice { get; set; }
        IList<IProductionReceiptCost> ProductionReceiptCosts { get; }
        IList<IProductionOrderCost> ProductionOrderCosts { get; }
    }
}

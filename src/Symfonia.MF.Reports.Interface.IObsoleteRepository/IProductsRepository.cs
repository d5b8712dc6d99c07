using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using Symfonia.MF.Reports.Entities;

namespace Symfonia.MF.Reports.Interface.IObsoleteRepository
{
    /// <summary>The products of the production module and the units they are counted in.</summary>
    public interface IProductsRepository
    {
        ICollection<ProductionInventoryItem> GetProductsQueryable(Expression<Func<ProductionInventoryItem, bool>> predicate);

        ProductionInventoryItem GetProduct(int id);

        /// <summary>The converter of the chosen unit to the register unit (1 when none is chosen).</summary>
        decimal GetSelectedUoMConverter(int? _UoMDefaultSelected, ProductsView productsView);

        string GetSelectedUoM(int? _UoMDefaultSelected, ProductsView productsView);

        /// <summary>The unit price of the product that the order's recipe makes.</summary>
        decimal GetUnitItemPriceWGForRecipt(int orderId);
    }
}

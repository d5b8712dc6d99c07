/*
 * Declares product lookups over the ProductsView entity, either by id or by an expression-tree
 * predicate that returns a collection.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using Symfonia.MF.Reports.Models.Operation;
using Symfonia.MF.Reports.Entities;

namespace PrilaDex.Reports.Services.Interfaces.ProductsRepository
{
    public interface IProductsRepository
    {
        ICollection<ProductsView> GetProductsQueryable(Expression<Func<ProductsView, bool>> predicate);
        ProductsView GetProduct(int id);
    }
}

/*
 * Reads product rows from the ProductsView set, opening a new ProductionDbContext for each call
 * and disposing it before returning.
 */
using Symfonia.MF.Reports.Data.DbContext;
using Symfonia.MF.Reports.Models.Operation;
using PrilaDex.Reports.Services.Interfaces.ProductsRepository;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using Symfonia.MF.Reports.Entities;

namespace PrilaDex.Reports.Services.Services.Products
{
    public class ProductsRepository : IProductsRepository
    {
        /// <summary>
        /// The predicate is an expression, so Entity Framework turns it into SQL. ToList loads the
        /// rows before the context is disposed, so the returned collection is usable afterwards.
        /// </summary>
        public ICollection<ProductsView> GetProductsQueryable(Expression<Func<ProductsView, bool>> predicate)
        {
            using ProductionDbContext context = new();

            return context.Products.Where(predicate).Select(x => x).ToList();
        }

        /// <summary>
        /// Matches on HMID, not on the entity key, and returns the first match without tracking, or
        /// null when none exists.
        /// </summary>
        public ProductsView GetProduct(int id)
        {
            using ProductionDbContext context = new();

            var task = context.Products.Where(c => c.HMID == id).AsNoTracking().FirstOrDefault();
            return task;
        }
    }
}

using PrilaDex.Common.Application;
using PrilaDex.HandelBusinessLayer.Entities.Products;
using PrilaDex.HandelBusinessLayer.Interfaces.Navigators;
using System.Linq;

namespace PrilaDex.Handel.Core.Interfaces.Repositories.Products
{
    public interface IProductKindsRepository: IProductKindsNavigator
    {
        /// <summary>
        /// Adds a queryable form that needs a WorkingContext to the navigator contract.
        /// </summary>
        IQueryable<ProductKind> GetIQueryable(WorkingContext wc);
    }
}

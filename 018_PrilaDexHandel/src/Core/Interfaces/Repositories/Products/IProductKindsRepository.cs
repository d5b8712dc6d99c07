/*
 * Extends the product kinds navigator with an IQueryable of product kinds built for a given
 * WorkingContext.
 */
using PrilaDex.Common.Application;
using PrilaDex.Handel.BusinessLayer.Entities.Products;
using PrilaDex.Handel.BusinessLayer.Interfaces.Navigators;
using System.Linq;

namespace PrilaDex.Handel.Core.Interfaces.Repositories.Products
{
    public interface IProductKindsRepository: IProductKindsNavigator
    {
        IQueryable<ProductKind> GetIQueryable(WorkingContext wc);
    }
}

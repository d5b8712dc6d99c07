/*
 * Exposes short product information as a non-generic IQueryable, so its element type is known only
 * at run time.
 */
using System.Linq;

namespace PrilaDex.Handel.Core.Interfaces.Repositories.Products
{
    public interface IDynamicProductRepository
    {
        IQueryable GetProductsShortInfoQueryable();
    }
}

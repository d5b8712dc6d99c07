/*
 * Declares persistence for product catalogs: a queryable scoped by a working context, a full list,
 * saving one catalog and deleting by integer id.
 */
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Common.Application;
using PrilaDex.Handel.BusinessLayer.Entities;

namespace PrilaDex.Handel.Core.Interfaces.Repositories.Products
{
  public interface IProductCatalogsRepository
  {
    IQueryable<ProductCatalog> GetQueryable(WorkingContext ctx);
    List<ProductCatalog> GetAll();
    void Save(ProductCatalog catalog);
    void Delete(int id);
  }
}

/*
 * Lists contractor catalogs and gives the default catalog id, which is nullable, so callers must
 * handle there being no default.
 */
using System.Collections.Generic;
using PrilaDex.Handel.BusinessLayer.Entities;

namespace PrilaDex.Handel.Core.Interfaces.Repositories.Contractors
{
    public interface IContractorCatalogsRepository
    {
        List<ContractorCatalog> GetAll();

        int? GetDefaultCatalogId();
    }
}

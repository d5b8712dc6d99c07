/*
 * Manages contractor card-index catalogs across two back ends. Reads use a short-lived trade
 * database context from the factory, and saves and deletes go to the HMF navigator. The generic
 * card-index catalog interface reuses the same GetAll result, so both views list the same rows.
 */
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Interfaces.Entities;
using PrilaDex.Handel.Core.Interfaces.Repositories.Contractors;
using PrilaDex.Handel.Interfaces.HmfInterop;
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Subjects.Interfaces.Contractors.DTO;

namespace PrilaDex.Handel.Dal.Repositories
{
    public class ContractorCatalogsRepository : IContractorCatalogsRepository, ICardIndexCatalogRepository<ContractorsCardIndexDTO>
    {
        private readonly ITradeDbContextFactory tradeDbContextFactory;
        private readonly IHmfNavigator hmfNavigator;

        public ContractorCatalogsRepository(ITradeDbContextFactory tradeDbContextFactory, IHmfNavigator hmfNavigator)
        {
            this.tradeDbContextFactory = tradeDbContextFactory;
            this.hmfNavigator = hmfNavigator;
        }

        public void Delete(int catalogId)
        {
            hmfNavigator.DeleteContractorCatalog(catalogId);
        }

        public List<ContractorCatalog> GetAll()
        {
            using (ITradeDbContext context = this.tradeDbContextFactory.Create())
            {
                return context.ContractorCatalogs.ToList();
            }
        }
        
        public int? GetDefaultCatalogId()
        {
            using (ITradeDbContext context = this.tradeDbContextFactory.Create())
            {
                // The first catalog the query returns is treated as the default. With no catalogs,
                // the null-conditional gives null instead of throwing.
                return context.ContractorCatalogs.FirstOrDefault()?.Id;
            }
        }

        public void Save(CardIndexCatalog catalog)
        {
            // A missing parent is passed as 0. The navigator returns the id of the stored catalog.
            int id = this.hmfNavigator.SaveContractorCatalog(catalog.Name, catalog.ParentId ?? 0, catalog.Id);

            // Only ids of 0 or below are replaced. An existing catalog keeps its id, and a new one
            // with Id 0 takes the returned id, so 0 becomes 17 when the navigator returns 17.
            if (catalog.Id <= 0)
            {
                catalog.Id = id;
            }
        }

        /// <summary>
        /// This explicit implementation returns the List&lt;ContractorCatalog&gt; as
        /// IEnumerable&lt;CardIndexCatalog&gt;, which needs ContractorCatalog to be a
        /// CardIndexCatalog.
        /// </summary>
        IEnumerable<CardIndexCatalog> ICardIndexCatalogRepository<ContractorsCardIndexDTO>.GetAll() => this.GetAll(); 
    }
}

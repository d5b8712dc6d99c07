using PrilaDex.Common.Application;
using PrilaDex.Handel.BusinessLayer.Entities.Pricing;
using System.Collections.Generic;
using System.Linq;

namespace PrilaDex.Handel.Interfaces.Repositories.Pricing
{
    /// <summary>
    /// Repozytorium rodzajów ceny - komponentów definicji cen sprzedaży
    /// </summary>
    public interface ISellingPriceTypesRepository
    {
        /// <summary>
        /// Pobiera rodzaj ceny
        /// </summary>
        /// <param name="id">Id</param>
        /// <returns><see cref="SellingPriceType"/></returns>
        SellingPriceType GetById(int id);

        /// <summary>
        /// Pobiera rodzaj ceny na podstawie symbolu
        /// </summary>
        /// <param name="symbol">Symbol</param>
        /// <returns><see cref="SellingPriceType"/></returns>
        SellingPriceType GetBySymbol(string symbol);

        /// <summary>
        /// Pobiera wszystkie aktywne rodzaje ceny
        /// </summary>
        /// <returns>Kolekcja rodzajów ceny</returns>
        List<SellingPriceType> GetActiveSelingPriceTypes();

        /// <summary>
        /// Pobiera wszystkie aktywne i pasujące do kartotek, rodzaje ceny
        /// </summary>
        /// <returns></returns>
        List<SellingPriceType> GetCardIndexSelingPriceTypes();

        /// <summary>
        /// Returns a query that is not yet run, bound to the given context.
        /// </summary>
        IQueryable<SellingPriceType> GetQueryable(WorkingContext workingContext);

        /// <summary>
        /// Checks whether an individual selling price is active for this contractor and product
        /// pair.
        /// </summary>
        bool IsIndividualSelingPriceForContractorActive(int ContractorId, int ProductId);
    }
}

using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.Interfaces.Enums;
using System.Collections.Generic;
using PrilaDex.Handel.BusinessLayer.Enums;

namespace PrilaDex.Handel.Interfaces.Repositories.Pricing
{
    /// <summary>
    /// Repository for dated price history of products and price lists.
    /// </summary>
    public interface IPriceHistoryRepository
    {
        /// <summary>
        /// Starts the price history for the given price list and price type, and records changedBy
        /// as the one who made the change.
        /// </summary>
        void PriceHistoryInitializing(int changedBy, int priceList, int priceType);

        /// <summary>
        /// Pobranie wszystkich historii cen datotwanych produktu
        /// </summary>
        /// <param name="productId">Id produktu</param>
        /// <returns>Lista PriceHistiryEntity, wszystkich historii cena danotwanej produktu</returns>
        List<PriceHistoryEntity> GetProductPriceHistories(int productId);

        /// <summary>
        /// Pobranie wszyskich historii cen datotwanych cennika
        /// </summary>
        /// <param name="priceListId">Id cennika</param>
        /// <returns>Lista PriceHistiryEntity, wszystkich historii cena danotwanej cennika</returns>
        List<PriceHistoryEntity> GetPriceListPriceHistories(int priceListId);
    }
}

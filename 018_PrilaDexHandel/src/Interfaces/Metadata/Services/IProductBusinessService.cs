using PrilaDex.Handel.Interfaces.Metadata.DTO;

namespace PrilaDex.Handel.Interfaces.Metadata.Services
{
    /// <summary>
    /// Recalculates product sale prices after an edit.
    /// </summary>
    public interface IProductBusinessService
    {
        void RecalculateSalePrices(Product product, string changedField);

        /// <summary>
        /// trackedFields is optional and defaults to null.
        /// </summary>
        void RecalculateSalePrices(ProductCalculationDTO product, string changedField, string[] trackedFields = null);

        /// <summary>
        /// Recalculates sale price in a given price type accordingly to a new price.
        /// </summary>
        /// <param name="type">Price type to be updated.</param>
        /// <param name="changedField">Field which was changed.</param>
        void RecalculatePriceType(Product product, PriceType type, string changedField);

        /// <summary>
        /// Recalculates sale price in a given price type accordingly to a new price.
        /// </summary>
        /// <param name="type">Price type to be updated.</param>
        /// <param name="changedField">Field which was changed.</param>
        void RecalculatePriceType(ProductCalculationDTO product, PriceType type, string changedField);
    }
}

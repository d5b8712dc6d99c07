/*
 * Flat row form of the product filter with its two fields.
 */
using PrilaDex.Common.Metadata.API.Services;

namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
    public class ProductFilterLight : LightDataRow
    {
        protected static readonly string[] LocalProps = new string[]
        {
            nameof(ShowProductsWithEmptyState),
            nameof(InventoryId)
        };

        public bool ShowProductsWithEmptyState { get; set; }
        public int InventoryId { get; set; }

        /// <summary>
        /// Returns LocalProps directly and merges nothing from the base.
        /// </summary>
        public static string[] Props => LocalProps;
    }
}

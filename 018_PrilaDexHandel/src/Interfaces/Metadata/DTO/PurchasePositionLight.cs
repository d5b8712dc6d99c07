/*
 * Flat counterpart of PurchasePosition that holds plain values for the fields it adds and
 * publishes its property names merged with the base class list.
 */
using PrilaDex.Common.Metadata.API.Services;

namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
    public class PurchasePositionLight : PurchaseBasePositionLight
    {
        public string ForeignCode { get; set; }

        public decimal CostPLN { get; set; }

        public bool Vat50 { get; set; }

        public int? DueRegister { get; set; }

        public decimal InventoryValueSum { get; set; }

        public decimal InventoryQuantity { get; set; }

        public decimal ExchangeRate { get; set; }

        /// <summary>
        /// Rebuilt on every read by merging LocalProps with PurchaseBasePositionLight.Props through
        /// LightDataRow.MergeProps.
        /// </summary>
        public static string[] Props
        {
            get { return LightDataRow.MergeProps(LocalProps, PurchaseBasePositionLight.Props); }
        }

        /// <summary>
        /// nameof keeps each entry in step with a renamed property. All seven properties declared
        /// in this class are listed.
        /// </summary>
        protected static readonly string[] LocalProps =
        {
            nameof(ForeignCode), nameof(CostPLN), nameof(Vat50), nameof(DueRegister),
            nameof(InventoryValueSum), nameof(InventoryQuantity), nameof(ExchangeRate)
        };
    }
}

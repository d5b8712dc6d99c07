/*
 * Plain-value form of ModifiedPositionVatValue. It inherits PurchasePositionLight's properties and
 * adds the three original amounts and two names.
 */
using PrilaDex.Common.Metadata.API.Services;

namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
    public class ModifiedPositionVatValueLight : PurchasePositionLight
    {
        /// <summary>
        /// Unlike the flat rows, Props hands this type's LocalProps and PurchasePositionLight.Props
        /// to LightDataRow.MergeProps. MergeProps is called on every read of Props, not stored.
        /// </summary>
        public new static string[] Props
        { get { return LightDataRow.MergeProps(LocalProps, PurchasePositionLight.Props); } }

        protected new static readonly string [] LocalProps = new string[] {nameof(OriginalValue),
                                                                           nameof(OriginalValueVat),
                                                                           nameof(OriginalValueGross),
                                                                           nameof(VatRateName),
                                                                           nameof(ProductCodeName)
        };
        
        public decimal OriginalValue { get; set; }
        public decimal OriginalValueVat { get; set; }
        public decimal OriginalValueGross { get; set; }
        public string VatRateName { get; set; }
        public string ProductCodeName { get; set; }
    }
}

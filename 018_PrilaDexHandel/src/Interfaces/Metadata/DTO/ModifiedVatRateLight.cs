/*
 * Plain-value form of ModifiedVatRate. It adds three decimal amounts, each defaulting to 0, to
 * VatRateLight's properties.
 */
using PrilaDex.Common.Metadata.API.Services;

namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
    public class ModifiedVatRateLight : VatRateLight
    {
        /// <summary>
        /// Passes these three names and VatRateLight.Props to LightDataRow.MergeProps on every
        /// read, instead of returning LocalProps alone as the flat rows do.
        /// </summary>
        public new static string[] Props
        { get { return LightDataRow.MergeProps(LocalProps, VatRateLight.Props); } }

        protected new static readonly string [] LocalProps = new string[] {nameof(OriginalValue),
                                                                           nameof(OriginalValueVat),
                                                                           nameof(OriginalValueGross)
        };
        
        public decimal OriginalValue { get; set; }
        public decimal OriginalValueVat { get; set; }
        public decimal OriginalValueGross { get; set; }
    }
}

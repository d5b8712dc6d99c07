/*
 * Flat row of position data that extends BasePositionLight with a VAT rate and tax category, gross
 * and PLN-converted prices and values, and stock and VAT flags. Props gives its column name list
 * by merging this class's LocalProps with the list from BasePositionLight.
 */
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using PrilaDex.Common.Metadata.API.Services;

namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
	public class TradeBasePositionLight : BasePositionLight
	{
		public int VatRateId { get; set; }
		public int? TaxCategoryId { get; set; }
		public decimal PricePLN { get; set; }
		public decimal PriceGross { get; set; }
		public decimal PriceGrossPLN { get; set; }
		public decimal ValueVat { get; set; }
		public decimal ValueGross { get; set; }
		public decimal ValuePLN { get; set; }
		public decimal ValueVatPLN { get; set; }
		public decimal ValueGrossPLN { get; set; }
		public bool IsGroupCorrection { get; set; }
		public string StockStatus { get; set; }
		public bool NoEditStockElementOfSet { get; set; }
		public int VatRegister { get; set; }
		public bool OO { get; set; }
		public bool IsVatModifiedManually { get; set; }
		public bool ProcedureVat { get; set; }
		/// <summary>
		/// Recomputed on every read by passing both arrays to LightDataRow.MergeProps. LocalProps
		/// is a static readonly field, so it is already set whenever Props is read.
		/// </summary>
		public static string[] Props => Common.Metadata.API.Services.LightDataRow.MergeProps(LocalProps, BasePositionLight.Props);
		/// <summary>
		/// Plain string literals, unlike the nameof lists in the sibling rows, so a renamed
		/// property needs its entry here changed by hand.
		/// </summary>
		protected static readonly string[] LocalProps = new[] { "VatRateId", "TaxCategoryId", "PricePLN", "PriceGross", "PriceGrossPLN", "ValueVat", "ValueGross", "ValuePLN", "ValueVatPLN", "ValueGrossPLN",
			"IsGroupCorrection", "StockStatus", "NoEditStockElementOfSet", "VatRegister", "OO", "IsVatModifiedManually" };
	}
}

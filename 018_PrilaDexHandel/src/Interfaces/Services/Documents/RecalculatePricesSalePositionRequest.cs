/*
 * Parameters for recalculating prices of one sale position in its document: the variant, whether
 * to reload the VAT rate from the product, and a nullable price-source flag.
 */
using PrilaDex.Handel.BusinessLayer.Enums;
using PrilaDex.Handel.Interfaces.Metadata.DTO;

namespace PrilaDex.Handel.Interfaces.Services.Documents
{
	public class RecalculatePricesSalePositionRequest
	{
		public SaleBaseDocument Document { get; set; }
		public SaleBasePositionLight Position { get; set; }
		public RecalculateVariant Calculation { get; set; }
		public bool ReloadVatRateFromProduct { get; set; }
		public bool? PriceFromPosition { get; set; }
	}
}

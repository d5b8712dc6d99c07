/*
 * Parameters for recalculating a sale document's positions: the variant to run, an optional new
 * discount, the previous price type id, and flags for reloading VAT rates and for reacting to an
 * exchange rate change, together with the old rate.
 */
using PrilaDex.Handel.BusinessLayer.Enums;
using PrilaDex.Handel.Interfaces.DTO.Currency;
using PrilaDex.Handel.Interfaces.Metadata.DTO;

namespace PrilaDex.Handel.Interfaces.Services.Documents
{
	public class PositionsRecalculateRequest
	{
		public string FieldPath { get; set; }
		public SaleBaseDocument Document { get; set; }
		public RecalculateVariant Calculation { get; set; }
		public decimal? NewDiscount { get; set; }
		public int? DocumentPriceTypeIdOld { get; set; }
		public bool ReloadVatRateFromProduct { get; set; }
		public bool RecalculatePriceAfterExchangeRateChanged { get; set; }
		public CurrencyRate OldExchangeRate { get; set; }
		public bool? PriceFromPosition { get; set; }
		public bool RecalculateOnceVatAfterExchangeRateChanged { get; set; }
	}
}

/*
 * Inputs for a product price calculation: a net base price in its currency with an optional
 * exchange rate, a rounding setting, a VAT value and the price types to compute.
 */
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using System.Collections.Generic;

namespace PrilaDex.Handel.Interfaces.Metadata.Services
{
	public class ProductCalculationDTO
	{
		public double? BasePriceExchange { get; set; }
		public string BasePriceCurrency { get; set; }
		public double BasePriceNetto { get; set; }
		public int PriceRounding { get; set; }
		public int ValueVAT { get; set; }
		public IList<PriceType> PriceTypes { get; set; }
	}
}

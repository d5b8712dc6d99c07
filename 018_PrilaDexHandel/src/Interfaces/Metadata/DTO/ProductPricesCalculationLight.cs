/*
 * Holds one product's price-calculation data as a flat row: its identity, VAT rate, suggested and
 * actual buy prices, net base prices with currency, exchange rate and rounding, and two lists of
 * price types. Callers read the static Props to get the names of the row's scalar properties.
 * Those names come from LocalProps alone, which covers 23 of the 25 properties and leaves out both
 * price-type lists.
 */
using System;
using System.Collections.Generic;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;

namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
	public class ProductPricesCalculationLight : LightDataRow
	{
		/// <summary>
		/// The new modifier hides the Props of LightDataRow. LocalProps is returned directly
		/// without MergeProps, so no base-class property names are added.
		/// </summary>
		public static new string[] Props => LocalProps;

		public int ProductId { get; set; }

		public string Shortcut { get; set; }

		public string Name { get; set; }

		public string UnitOfMeasurment { get; set; }

		public int VatRateId { get; set; }

		public string VatRate { get; set; }

		public double SuggestedBuyPrice { get; set; }

		public DateTime SuggestedBuyDate { get; set; }

		public DateTime CreationDate { get; set; }

		public double SuggestedBasePriceNetto { get; set; }

		public string SuggestedBasePriceCurrency { get; set; }

		public double? SuggestedBasePriceExchange { get; set; }

		public int SuggestedPriceRounding { get; set; }

		public int SuggestedSalePriceTranslation { get; set; }

		/// <summary>
		/// This list has no entry in LocalProps, so Props does not report it.
		/// </summary>
		public List<PriceTypeLight> SuggestedPriceTypes { get; set; }

		public double BuyPrice { get; set; }

		public DateTime PurchaseDate { get; set; }

		public double BasePriceNetto { get; set; }

		public string BasePriceCurrency { get; set; }

		public double? BasePriceExchange { get; set; }

		public string PriceRounding { get; set; }

		public short BaseType { get; set; }

		public string DocumentTypeShortcut { get; set; }

		public DateTime? OperationDate { get; set; }

		/// <summary>
		/// Like SuggestedPriceTypes, this list is absent from Props.
		/// </summary>
		public List<PriceTypeLight> PriceTypes { get; set; }

		/// <summary>
		/// The declared size of 23 must equal the number of names in the initializer, or the code
		/// does not compile. Each name must match a property spelled exactly as declared, including
		/// UnitOfMeasurment.
		/// </summary>
		protected static readonly string[] LocalProps = new string[23]
		{
			"ProductId", "Shortcut", "Name", "UnitOfMeasurment", "VatRateId", "VatRate", "SuggestedBuyPrice", "SuggestedBuyDate", "CreationDate", "SuggestedBasePriceNetto",
			"SuggestedBasePriceCurrency", "SuggestedBasePriceExchange", "SuggestedPriceRounding", "SuggestedSalePriceTranslation", "BuyPrice", "PurchaseDate", "BasePriceNetto", "BasePriceCurrency", "BasePriceExchange", "PriceRounding",
			"BaseType", "DocumentTypeShortcut", "OperationDate"
		};
	}
}

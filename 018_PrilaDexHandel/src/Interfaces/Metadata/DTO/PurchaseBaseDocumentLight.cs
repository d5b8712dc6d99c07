/*
 * Flat counterpart of PurchaseBaseDocument. Props merges the nine purchase-specific names with
 * TradeBaseDocumentLight.Props.
 */
using System;
using System.Collections.Generic;
using PrilaDex.Common.Metadata.API.Services;

namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
	public class PurchaseBaseDocumentLight : TradeBaseDocumentLight
	{
		public static new string[] Props => MergeProps(LocalProps, TradeBaseDocumentLight.Props);

		public DateTime? ReceivedDate { get; set; }

		public string ForeignDocumentNumber { get; set; }

		public DateTime? ForeignDocumentDate { get; set; }

		public bool VoluntarySplitPayment { get; set; }

		public bool TaxpayerRegistry { get; set; }

		public int BankAccountId { get; set; }

		/// <summary>
		/// Hides the base list with purchase-position items. The name is missing from LocalProps,
		/// so Props reports it only if the base names include it.
		/// </summary>
		public new List<PurchaseBasePositionLight> DocumentPositions { get; set; }

		public bool IsIssuedByBuyer { get; set; }

		public bool SelfTaxation { get; set; }

		public int DueRegisterId { get; set; }

		/// <summary>
		/// The size of 9 must match the initializer's count.
		/// </summary>
		protected static readonly string[] LocalProps = new string[9] { "ReceivedDate", "ForeignDocumentNumber", "ForeignDocumentDate", "VoluntarySplitPayment", "TaxpayerRegistry", "BankAccountId", "IsIssuedByBuyer", "SelfTaxation", "DueRegisterId" };
	}
}

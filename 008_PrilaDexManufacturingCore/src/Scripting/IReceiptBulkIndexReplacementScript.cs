/*
 * Declares script hooks around bulk replacement of receipt indexes, both per receipt and for the
 * whole list.
 */
using PrilaDex.Common.Platform.Scripting.Base.Interfaces.Script;
using PrilaDex.Manufacturing.Core.Models;
using System.Collections.Generic;

namespace PrilaDex.Manufacturing.Core.Scripting
{
	public interface IReceiptBulkIndexReplacementScript : IScript
	{
		void FormLoaded(object form);
		void FormClosed(object form);
		/// <summary>
		/// Only the Before hooks return bool, giving the script an answer before a replacement; the
		/// After hooks return nothing.
		/// </summary>
		bool BeforeIndexReplacement(ProductionReceiptToReplaceDetails receiptToReplaceDetails);
		void AfterSuccessfulIndexReplacement(ProductionReceiptToReplaceDetails receiptToReplaceDetails);
		bool BeforeAllIndexesReplacement(List<ProductionReceiptToReplaceDetails> receiptsDetailsToReplaceList);
		void AfterAllIndexesReplacement(List<ProductionReceiptToReplaceDetails> receiptsDetailsToReplaceList);
	}
}

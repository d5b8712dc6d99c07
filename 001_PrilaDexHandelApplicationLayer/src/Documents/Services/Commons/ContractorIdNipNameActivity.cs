/*
 * Controls which contractor and receiver fields of a document are read-only during UI operations.
 * ManageActivity reacts only to a fixed set of operation names. For a sale document with a related
 * receipt, it passes control to InvoiceFromReceiptActivity, which loads that receipt through the
 * repository and locks the parties the receipt already sets. Otherwise name and NIP are editable
 * only when no contractor is chosen on a non-advance document.
 */
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using PrilaDex.Handel.Interfaces.DBO.Documents;
using PrilaDex.Handel.Interfaces.Metadata.Services;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Repositories;
using PrilaDex.Handel.Interfaces.Repositories.Books;
using PrilaDex.Handel.Interfaces.Repositories.Sales;
using PrilaDex.Handel.Interfaces.Services.Documents;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services.Commons
{
	public class ContractorIdNipNameActivity : IContractorIdNipNameActivity
	{
		private readonly ISaleDocumentRepository saleDocumentRepository;

		public ContractorIdNipNameActivity(ISaleDocumentRepository saleDocumentRepository)
		{
			this.saleDocumentRepository = saleDocumentRepository;
		}

		public void ManageActivity(ExecuteUIOperationArgs args, BaseDocument doc)
		{
			// Other operation names leave every attribute as it was.
			if (args.OperationName == "Read" 		    ||
				args.OperationName == "New" 		    ||
				args.OperationName == "ValueChanged"	||
				args.OperationName == "Edit" 		    ||
				args.OperationName == "UpdateWithoutValidation" ||
				args.OperationName == "LeaveInBuffer" ||
				args.OperationName == "ClearContractorId")
			{
				var relatedReceipt = doc.GetRelatedReceipt();
				if (relatedReceipt != null && doc is SaleBaseDocument)
				{
					InvoiceFromReceiptActivity((SaleBaseDocument)doc, relatedReceipt);
					// Returning here skips the name/NIP rule below, so in the receipt case NIP
					// read-only state is not set by this method.
					return;
				}

				// ContractorId null or 0 on an ordinary document keeps name and NIP editable; an
				// advance invoice always gets them read-only.
				if (!doc.IsAdvanceInvoice() && (doc.ContractorId.Value == null || doc.ContractorId.Value == 0))
				{
					doc.ContractorData.Name.SetAttribute("IsReadOnly",false);
					doc.ContractorData.NIP.SetAttribute("IsReadOnly",false);
					return;
				}
				doc.ContractorData.Name.SetAttribute("IsReadOnly", true);
				doc.ContractorData.NIP.SetAttribute("IsReadOnly", true);
			}
		}

		private void InvoiceFromReceiptActivity(SaleBaseDocument doc, Handel.Interfaces.Metadata.DTO.RelatedDocument relatedReceipt)
		{
			// The receipt is loaded by the related document's id to see which parties it filled.
			var receipt = saleDocumentRepository.Get(relatedReceipt.Id.Value);
			if (receipt.ContractorId.HasValue)
			{
				doc.ContractorId.IsReadOnly = true;
				doc.ContractorId.SetAttribute("DisplayDropDownList", false);
				doc.ContractorData.Name.IsReadOnly = true;
			}

			// Receiver locking is separate from contractor locking; this method only locks fields
			// and never unlocks them.
			if (receipt.ReceiverId.HasValue)
			{
				doc.ReceiverId.IsReadOnly = true;
				doc.ReceiverId.SetAttribute("DisplayDropDownList", false);
				((MetadataDTOWrapper)doc.ReceiverData).IsReadOnly = true;
			}
		}
	}
}

/*
 * Checks whether one sale or purchase document may be exported to KSeF, and returns the first
 * reason it may not or null when it may. ValidateDocument reads the document by id through the
 * metadata DTO factory, then tests it in a fixed order: read failure, existing KSeF number,
 * cancellation, purchase not issued by the buyer, KSeF status, and purchase still in the buffer. A
 * read failure yields an Error message; every later check yields a Warning that says why the
 * document was skipped. Because the checks stop at the first match, their order decides which
 * message a document gets.
 */
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using Symfonia.PL.Common.eArchive.DTO;
using System;
using System.Linq;
using PrilaDex.Handel.BusinessLayer.Enums;

namespace PrilaDex.Handel.ApplicationLayer.Services.EArchive
{
	internal class SmallDoc
	{
		public int Id { get; set; }
		public Guid Guid { get; set; }
		public bool IsNotIssued { get; set; }
		public short Canceled { get; set; }
		public short BaseType { get; set; }
		public string DocumentNumber { get; set; }
	}

	/// <inheritdoc />
	public class KsefInvoiceExportValidationService : IKsefInvoiceExportValidationService
	{
		private readonly IMetadataDTOFactory metadataDTOFactory;

		public KsefInvoiceExportValidationService(IMetadataDTOFactory metadataDTOFactory)
		{
			this.metadataDTOFactory = metadataDTOFactory;
		}

		/// <inheritdoc />
		public DataFieldMessage ValidateDocument(int documentId, DocumentBaseTypeEnum documentBaseType)
		{
			TradeBaseDocument document = null;
			OperationResult operationResult = null;
			// Sale loads a SaleDocument and Purchase loads a PurchaseDocument, both through the
			// TradeBaseDocument API, so the later checks share code except for the purchase-only
			// flags.
			if (documentBaseType == DocumentBaseTypeEnum.Sale)
			{
				document = metadataDTOFactory.Empty<SaleDocument>();
				operationResult = document.Read(documentId);
			}
			if (documentBaseType == DocumentBaseTypeEnum.Purchase)
			{
				document = metadataDTOFactory.Empty<PurchaseDocument>();
				operationResult = document.Read(documentId);
			}

			// The message is the fixed prefix plus the read's Error-severity messages joined by
			// newlines; for example, two errors give prefix + "e1" + NewLine + "e2". If the result
			// is not flagged IsError, only the prefix is returned.
			if (!document.IsValid())
			{
				var message = $"Nie udało się odczytać dokumentu o identyfikatorze '{documentId}'. ";
				if (operationResult.IsError)
				{
					message += string.Join(Environment.NewLine, operationResult.Messages.Where(x => x.Severity == MessageSeverity.Error).Select(x => x.Message));
				}
				return new DataFieldMessage { Message = message, Severity = MessageSeverity.Error, XPath = "/" };
			}

			// A document that already has a KSeF number is skipped before cancellation or status
			// is looked at.
			if (!string.IsNullOrEmpty(document.NumberKsef.Value))
			{
				return new DataFieldMessage { Message = $"Dokument '{document.DocumentNumber.Value}' posiada już numer KSeF i został pominięty podczas eksportu", Severity = MessageSeverity.Warning, XPath = "/" };
			}

			if (document.Canceled.Value)
			{
				return new DataFieldMessage { Message = $"Anulowany dokument '{document.DocumentNumber.Value}' został pominięty podczas eksportu", Severity = MessageSeverity.Warning, XPath = "/" };
			}

			// The cast yields null for a sale, so purchaseDocument is dereferenced only behind the
			// Purchase test, where it holds the PurchaseDocument created above.
			var purchaseDocument = document as PurchaseDocument;
			if (documentBaseType == DocumentBaseTypeEnum.Purchase && !purchaseDocument.IsIssuedByBuyer.Value)
			{
				return new DataFieldMessage { Message = $"Dokument '{document.DocumentNumber.Value}' nie został wystawiony przez nabywcę i został pominięty podczas eksportu", Severity = MessageSeverity.Warning, XPath = "/" };
			}

			// StatusKsef's inner value is cast to KSeFInvoiceState. None rejects only sales, so a
			// purchase with None falls through. The four listed warning and error states are all
			// reported as already sent to KSeF, and any other state continues.
			switch ((KSeFInvoiceState)document.StatusKsef.Value.Value)
			{
				case KSeFInvoiceState.None:
					if (documentBaseType == DocumentBaseTypeEnum.Sale)
					{
						return new DataFieldMessage { Message = $"Dokument '{document.DocumentNumber.Value}' nie został wystawiony jako faktura ustrukturyzowana i został pominięty podczas eksportu", Severity = MessageSeverity.Warning, XPath = "/" };
					}
					break;
				case KSeFInvoiceState.RectifyPreconditionsWarningOccured:
				case KSeFInvoiceState.SendingPreconditionsWarningOccured:
				case KSeFInvoiceState.OccuredErrorKSeF:
				case KSeFInvoiceState.CancellingPreconditionsWarningOccured:
					return new DataFieldMessage { Message = $"Dokument '{document.DocumentNumber.Value}' został już wysłany do KSeF", Severity = MessageSeverity.Warning, XPath = "/" };
			}

			// This buffer check runs after the status switch, so a purchase in one of the four
			// listed states gets the "already sent" message rather than this one.
			if (documentBaseType == DocumentBaseTypeEnum.Purchase && !purchaseDocument.IsIssued.Value)
			{
				return new DataFieldMessage { Message = $"Dokument '{document.DocumentNumber.Value}' znajduje się w buforze i został pominięty podczas eksportu", Severity = MessageSeverity.Warning, XPath = "/" };
			}

			// Null means no objection, and the document can be exported.
			return null;
		}
	}
}

/*
 * Extends trade document cancellation with guards specific to sale documents. After the inherited
 * cancellation steps succeed, the document is checked for fiscalization, then for being the base
 * of a recurring invoice template, then for its KSeF status. Each guard either passes the document
 * on, returns an error, or breaks the operation when the user declines a question. The
 * fiscalization guard is public and words its message for edit as well as cancel.
 */
using PrilaDex.Users.Interfaces.Services;
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Handel.ApplicationLayer.Documents.Consts;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Repositories.InvoiceTemplate;
using PrilaDex.Handel.Interfaces.Repositories.WorkParameters;
using PrilaDex.Handel.Interfaces.Services;
using PrilaDex.Handel.Interfaces.Services.Documents;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services.Commons
{
    public class CancelSaleDocumentService : CancelTradeDocumentService, IFiscalizedDocumentHelperService
    {
        private readonly IShowMessage showMessage;
        private readonly IKsefOperationValidationService ksefOperationValidationService;
        private readonly IInvoiceTemplateRepository invoiceTemplateRepository;

        public CancelSaleDocumentService(IOperationsPermissionsService operationsPermissionsService, IMetadataDTOFactory metadataDTOFactory,
            ILoginService loginService, IWorkParametersRepository parametersRepository, IShowMessage showMessage, IDocumentTypeService documentTypeService,
            IKsefOperationValidationService ksefOperationValidationService, IInvoiceTemplateRepository invoiceTemplateRepository) :
            base(operationsPermissionsService, metadataDTOFactory, loginService, parametersRepository, documentTypeService)
        {
            this.showMessage = showMessage;
            this.ksefOperationValidationService = ksefOperationValidationService;
            this.invoiceTemplateRepository = invoiceTemplateRepository;
        }

        public override OperationResult CancelDoc(ExecuteOperationArgs args)
        {
            // The sale DTO is created before the base call, and the guards below work on this
            // instance.
            SaleDocument saleDoc = metadataDTOFactory.Create<SaleDocument>(args, true);
            // An error from the inherited steps ends the operation here, before any question is
            // asked.
            OperationResult result = base.CancelDoc(args);
            if (result.IsError)
                return result;
            // Each Then passes the document from the previous guard into the next. The KSeF status
            // check therefore runs last and its result is returned.
            return Result.Then(Result.Then(ShouldProtectFiscalizedDocuments(args, saleDoc), (d) => ShouldProtectRecurringInvoice(args, d)), (d) => CheckKsefStatus(args, d));
        }

        public OperationResult<SaleDocument> ShouldProtectFiscalizedDocuments(ExecuteOperationArgs args, SaleDocument doc)
        {
            // States of 1 or less pass at once, and the guard applies only from 2 upward.
            if (doc.FiscalizationState.Value <= 1)
                return Result.Ok(args, doc);
            // With protection switched on the action is refused outright. Without it the user may
            // confirm and continue.
            if (parametersRepository.ShouldProtectFiscalizedDocuments())
            {
                // An OperationName of "Edit" switches the verb, so the same guard serves edit
                // operations; any other name reads as cancel.
                string action = args.OperationName == "Edit" ? "edytować" : "anulować";
                string message = $"Nie można {action} dokumentu '{doc.DocumentNumber.Value}'. Dokument ten został zafiskalizowany.";
                return Result.Error<SaleDocument>(args, message);
            }
            else
            {
                string message = $"Dokument '{doc.DocumentNumber.Value}' został zafiskalizowany. Kontynuować?";
                MessageResult result = showMessage.ShowQuestion(message);
                // Only No or Cancel stops the operation; any other answer falls through to Ok.
                if (result == MessageResult.No || result == MessageResult.Cancel)
                    return Result.BreakOperations<SaleDocument>(args);
            }

            return Result.Ok(args, doc);
        }

        /// <summary>
        /// Delegates entirely to the KSeF validation service, whose result is the final result of
        /// CancelDoc.
        /// </summary>
        private OperationResult CheckKsefStatus(ExecuteOperationArgs args, SaleDocument doc)
        {
            return ksefOperationValidationService.ValidateKsefStatus(args, doc);
        }

        /// <summary>
        /// No question is asked unless the repository reports the document as a recurring invoice
        /// base. Then, as with fiscalization, only No or Cancel break the operation.
        /// </summary>
        private OperationResult<SaleDocument> ShouldProtectRecurringInvoice(ExecuteOperationArgs args, SaleDocument doc)
        {
            if (invoiceTemplateRepository.IsDocumentReccuringInvoice(doc.Id.Value))
            {
                var action = args.OperationName == "Edit" ? "Edycja" : "Anulowanie";
                string message = $"Na podstawie dokumentu '{doc.DocumentNumber.Value}' został zdefiniowany wzorzec dla faktur cyklicznych. " +
                    $"{action} dokumentu spowoduje usunięcie wzorca oraz wygenerowanych szablonów faktur cyklicznych. Kontynuować?";
                MessageResult result = showMessage.ShowQuestion(message);
                if (result == MessageResult.No || result == MessageResult.Cancel)
                    return Result.BreakOperations<SaleDocument>(args);
            }
            return Result.Ok(args, doc);
        }
    }
}

/*
 * Decides whether a trade document may be cancelled, and runs the checks that guard a real
 * cancellation. CanCancel works only on document flags plus the posted-document permission, so it
 * can enable a command without side effects. CancelDoc builds a SaleDocument from the operation
 * arguments and passes it through a chain of steps: cancel permission, fiscalization protection,
 * correction check, recurring-invoice warning and KSeF validation. Two of those steps ask the user
 * a question, and a No or Cancel answer breaks the operation instead of reporting an error.
 * SetCanCancelToolbarMenuToolTip keeps the cancel command's description in line with the
 * posted-document rule.
 */
using PrilaDex.Users.Interfaces.Services;
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Repositories.InvoiceTemplate;
using PrilaDex.Handel.Interfaces.Repositories.WorkParameters;
using PrilaDex.Handel.Interfaces.Services;
using PrilaDex.Handel.Interfaces.Services.Documents;
using System.Linq;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services.Commons
{
    /// <summary>
    /// Serwis obsługujący anulowanie dokumentów zakupowo_sprzedażowych.
    /// </summary>
    public class CancelDocWithGuiService : ICancelDocWithGuiService
    {
        private readonly IOperationsPermissionsService operationsPermissionsService;
        private readonly IMetadataDTOFactory metadataDTOFactory;
        private readonly ILoginService loginService;
        private readonly IWorkParametersRepository parametersRepository;
        private readonly IShowMessage showMessage;
        private readonly IDocumentTypeService documentTypeService;
        private readonly IKsefOperationValidationService ksefOperationValidationService;
        private readonly IInvoiceTemplateRepository invoiceTemplateRepository;

        /// <summary>
        /// Konstruktor
        /// </summary>
        public CancelDocWithGuiService(IOperationsPermissionsService operationsPermissionsService,
            IMetadataDTOFactory metadataDTOFactory,
            ILoginService loginService,
            IWorkParametersRepository parametersRepository,
            IShowMessage showMessage,
            IDocumentTypeService documentTypeService,
            IKsefOperationValidationService ksefOperationValidationService,
            IInvoiceTemplateRepository invoiceTemplateRepository)
        {
            this.operationsPermissionsService = operationsPermissionsService;
            this.metadataDTOFactory = metadataDTOFactory;
            this.loginService = loginService;
            this.parametersRepository = parametersRepository;
            this.showMessage = showMessage;
            this.documentTypeService = documentTypeService;
            this.ksefOperationValidationService = ksefOperationValidationService;
            this.invoiceTemplateRepository = invoiceTemplateRepository;
        }

        /// <inheritdoc />
        public bool CanCancel(BaseDocument doc, bool isInEditMode)
        {
            // Unwraps the document's metadata values into the flag overload, so both overloads
            // share one rule; every flag is read through .Value.
            return this.CanCancel(isInEditMode, doc.IsIssued.Value, doc.Canceled.Value, doc.FkExported.Value, doc.BaseType.Value, doc.HmImported.Value);
        }

        /// <inheritdoc />
        public bool CanCancel(bool isInEditMode, bool isIssued, bool isCanceled, bool fkExported, short baseType, bool hmImported)
        {
            //Nie można anulować jeżeli dokument jest w trybie edycji, 
            //lub nie jest wystawiony, jest już anulowana, 
            //zaksięgowany i użytkownik nie ma przydzielonego uprawnienia do anulowania zaksięgowanych dokumentów,
            //jest dokumentem korygującym
            if ((!isInEditMode && isIssued && !isCanceled) &&
                (!fkExported || (fkExported && this.HasPostedDocPermissions)) &&
                !this.documentTypeService.IsCorrectionDocType(baseType) &&
                !hmImported)
            {
                // Reached only when all four conditions hold. HasPostedDocPermissions is queried
                // only for exported documents, because of short-circuit evaluation. Example:
                // issued, not cancelled, exported with access granted, not a correction type and
                // not imported gives true.
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Metoda wykonuje operację anulowania dokumentu.
        /// Result ma błąd gdy:
        ///  - brak uprawnień do anulowania doukmentu
        ///  - dokument jest zafiskalizowany a nie ma uprawnień do anulowania zafiskalizowanych dok
        ///  - dokument ma powiązania z innymi dokumentami na podstawie których nie można anulować.
        /// </summary>
        public OperationResult CancelDoc(ExecuteOperationArgs args)
        {
            // Each step receives the SaleDocument passed on by the previous one, so the document
            // is created once in CheckCancelDocPermissions; the KSeF validation comes last and
            // gives the untyped final result.
            return this.CheckCancelDocPermissions(args)
                .Then(d => this.ProtectConfiscatedDocuments(args, d))
                .Then(d => this.CheckCorrectionDoc(args, d))
                .Then(d => this.ShouldProtectRecurringInvoice(args, d))
                .Then(d => this.CheckKsefStatus(args, d));
        }

        private bool HasPostedDocPermissions
        {
            get
            {
                // Asks the permission service on every read, with no caching; it is true when any
                // returned entry grants access.
                return this.operationsPermissionsService.GetPermissionsData(new[] { "HMF2011" }).Any(p => p.Access);
            }
        }

        private OperationResult<SaleDocument> CheckCancelDocPermissions(ExecuteOperationArgs args)
        {
            var doc = this.metadataDTOFactory.Create<SaleDocument>(args, true);

            // Any entry with Access is enough; otherwise the error names the current user's login.
            if (this.operationsPermissionsService.GetPermissionsData(new[] { "HMF2010" }).Any(p => p.Access))
            {
                return args.Ok(doc);
            }
            else
            {
                return args.Error<SaleDocument>("Użytkownik '" + this.loginService.CurrentUser.Login + "' nie ma prawa do anulowania dokumentów handlowych.");
            }
        }

        private OperationResult<SaleDocument> ProtectConfiscatedDocuments(ExecuteOperationArgs args, SaleDocument doc)
        {
            // Fiscalization states of 1 or lower pass straight through.
            if (doc.FiscalizationState.Value <= 1)
            {
                return args.Ok(doc);
            }

            // Work parameter 1112 chooses between a hard block (NumericValue 1) and a confirmation
            // question (any other value).
            var fiscalizationProtection = this.parametersRepository.GetParameterById(1112);
            if (fiscalizationProtection.NumericValue == 1)
            {
                // The wording depends on OperationName, so the same check serves an "Edit"
                // operation.
                var operationName = args.OperationName == "Edit" ? "edytować" : "anulować";
                var message = string.Concat("Nie można ", operationName, " dokumentu '", doc.DocumentNumber.Value, "'. Dokument ten został zafiskalizowany.");
                return args.Error<SaleDocument>(message);
            }
            else
            {
                var message = string.Concat("Dokument '", doc.DocumentNumber.Value, "' został zafiskalizowany. Kontynuować?");
                var questionResult = this.showMessage.ShowQuestion(message);
                // No or Cancel breaks the operation rather than returning an error; any other
                // answer continues as success.
                if (questionResult == MessageResult.No || questionResult == MessageResult.Cancel)
                {
                    return args.BreakOperations<SaleDocument>();
                }
            }

            return args.Ok(doc);
        }

        private OperationResult<SaleDocument> CheckCorrectionDoc(ExecuteOperationArgs args, SaleDocument doc)
        {
            var relatedDocs = doc.RelatedDocuments.GetItems<PrilaDex.Handel.Interfaces.Metadata.DTO.RelatedDocument>();
            // A document counts as corrected when any related document has exactly the type text
            // "Dokumenty korygujące".
            var isCorrected = relatedDocs.Any(d => d.DocumentType.Value == "Dokumenty korygujące");
            if (isCorrected)
            {
                return args.Error<SaleDocument>($"Nie można anulować dokumentu '{doc.Name.Value} {doc.DocumentNumber.Value}'. Dokument ten został skorygowany.");
            }

            return args.Ok(doc);
        }
        
        private OperationResult CheckKsefStatus(ExecuteOperationArgs args, SaleDocument doc)
        {
            return this.ksefOperationValidationService.ValidateKsefStatus(args, doc);
        }

        private OperationResult<SaleDocument> ShouldProtectRecurringInvoice(ExecuteOperationArgs args, SaleDocument doc)
        {
            // Only documents used as a recurring-invoice template trigger the question; other
            // documents pass unchanged.
            if (this.invoiceTemplateRepository.IsDocumentReccuringInvoice(doc.Id.Value))
            {
                var action = args.OperationName == "Edit" ? "Edycja" : "Anulowanie";
                var message = $"Na podstawie dokumentu '{doc.DocumentNumber.Value}' został zdefiniowany wzorzec dla faktur cyklicznych. {action} dokumentu spowoduje usunięcie wzorca oraz wygenerowanych szablonów faktur cyklicznych. Kontynuować?";
                var questionResult = this.showMessage.ShowQuestion(message);

                if (questionResult == MessageResult.No || questionResult == MessageResult.Cancel)
                {
                    return args.BreakOperations<SaleDocument>();
                }
            }

            return args.Ok(doc);
        }

        public void SetCanCancelToolbarMenuToolTip(SaleDocument doc)
        {
            // Shows a reason on the cancel command when the document is posted and the user lacks
            // HMF2011; the else branch clears the text so an earlier reason does not stay.
            if (doc.FkExported.Value && !this.HasPostedDocPermissions)
            {
                (doc.CancelDoc as IMetadataDTOWrapper).SetAttribute("DescriptionValue", "Użytkownik " + this.loginService.CurrentUser.Login + " nie ma prawa do anulowania dokumentów zaksięgowanych");
            }
            else
            {
                (doc.CancelDoc as IMetadataDTOWrapper).SetAttribute("DescriptionValue", string.Empty);
            }
        }
    }
}

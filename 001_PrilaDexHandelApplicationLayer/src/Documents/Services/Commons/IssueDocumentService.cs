/*
 * Issues (confirms) sale and inventory documents after permission checks. IssueDocument dispatches
 * on the runtime type. Each issue method rejects an already-issued document, checks permissions,
 * asks its factory to confirm the document with or without a dialog, and then re-reads the
 * document so the returned flag reflects the stored state. Sale documents need the general issue
 * permission plus one that depends on the payment registry type. Results are (success, message)
 * tuples built by small helper methods.
 */
using PrilaDex.Users.Interfaces.Services;
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using PrilaDex.Handel.ApplicationLayer.Documents.Consts;
using PrilaDex.Handel.Interfaces.HmfInterop;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Metadata.Repositories;
using PrilaDex.Handel.Interfaces.Services.Documents;
using System.Linq;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services.Commons
{
    public class IssueDocumentService : IIssueDocumentService
    {
        private readonly IOperationsPermissionsService permissionsService;
        private readonly IHmfSaleDocFactory hmfSaleDocFactory;
        private readonly ITradeDictionaryElementsService tradeDictionaryElementsService;
        private readonly ILoginService loginService;
        private readonly IReservationRepository reservationRepository;
        private readonly IHmfInventoryDocumentFactory hmfInventoryDocumentFactory;

        /// <summary>
        /// Shared by both issue paths when the document is already issued.
        /// </summary>
        private const string THE_DOC_HAS_BEAN_ISSUED = "Dokument został już wystawiony.";

        public IssueDocumentService(ILoginService loginService,
                                    ITradeDictionaryElementsService tradeDictionaryElementsService,
                                    IHmfSaleDocFactory hmfSaleDocFactory,
                                    IOperationsPermissionsService permissionsService,
                                    IReservationRepository reservationRepository,
                                    IHmfInventoryDocumentFactory hmfInventoryDocumentFactory)
        {
            this.loginService = loginService;
            this.tradeDictionaryElementsService = tradeDictionaryElementsService;
            this.hmfSaleDocFactory = hmfSaleDocFactory;
            this.permissionsService = permissionsService;
            this.reservationRepository = reservationRepository;
            this.hmfInventoryDocumentFactory = hmfInventoryDocumentFactory;
        }

        public (bool result, string message) IssueDocument<T>(T doc, bool displayDialog, int nOptimization) where T : BaseDocument
        {
            // Anything that is not a SaleDocument is handled as an inventory document.
            return doc is SaleDocument saleDoc
                ? IssueSaleDocument(saleDoc, displayDialog, nOptimization)
                : IssueInventoryDocument(doc as InventoryDocument, displayDialog, nOptimization);
        }

        public (bool result, string errorMessage) IssueSaleDocument(SaleDocument doc, bool withDialog, int nOptimization)
        {
            if (doc.IsIssued.Value)
            {
                return (false, THE_DOC_HAS_BEAN_ISSUED);
            }

            // Checks run in this order: general and payment-registry permission, then the quantity
            // check, and only then confirmation.
            var (result, errorMessage) = this.CheckPermissionsToIssueDoc(doc.PayRegistryId.Value);
            if (!result)
            {
                return (result, errorMessage);
            }

            (result, errorMessage) = this.CheckQuantityAboveInventoryAmount(doc);
            if (!result)
            {
                return (result, errorMessage);
            }

            // The factory returns a number, and any non-zero value counts as success;
            // BlockWarning.NoInventoryAmount and nOptimization are passed through unchanged.
            result = withDialog
                ? this.hmfSaleDocFactory.ConfirmWithDlg(doc.Id.Value, BlockWarning.NoInventoryAmount, nOptimization) != 0
                : this.hmfSaleDocFactory.Confirm(doc.Id.Value, BlockWarning.NoInventoryAmount, nOptimization) != 0;

            // Re-reading refreshes the document. When the read succeeds, the reloaded IsIssued
            // flag is returned instead of the confirm result, so a confirm that did not issue the
            // document yields false with an empty message.
            var readOpResult = doc.Read(doc.Id.Value, null);
            if (!readOpResult.IsError)
            {
                return (doc.IsIssued.Value, string.Empty);
            }
            else
            {
                // When the re-read fails, the confirm result is returned with the read messages as
                // text, or null if there are none.
                string errors = readOpResult.Messages?.ToString();
                return (result, errors);
            }
        }

        public (bool result, string errorMessage) IssueInventoryDocument(InventoryDocument doc, bool withDialog, int nOptimization)
        {
            if (doc.IsIssued.Value)
            {
                return (false, THE_DOC_HAS_BEAN_ISSUED);
            }

            // Inventory documents need only this single permission, unlike sale documents.
            var permissionToConfirm = "HMF2318";
            if (!HasAccess(permissionToConfirm))
            {
                return ReturnPermissionToIssueInventoryNotGrantedMessage();
            }

            var result = withDialog
                ? hmfInventoryDocumentFactory.ConfirmWithDlg(doc.Id.Value, BlockWarning.NoInventoryAmount, nOptimization) != 0
                : hmfInventoryDocumentFactory.Confirm(doc.Id.Value, BlockWarning.NoInventoryAmount, nOptimization) != 0;

            var readOpResult = doc.Read(doc.Id.Value, null);
            if (!readOpResult.IsError)
            {
                return (doc.IsIssued.Value, string.Empty);
            }
            else
            {
                string errors = readOpResult.Messages?.ToString();
                return (result, errors);
            }
        }

        public (bool result, string errorMessage) CheckQuantityAboveInventoryAmount(SaleDocument doc)
        {
            var permissionToIssueAboveAmountName = "HMF2313";
            if (this.HasAccess(permissionToIssueAboveAmountName))
            {
                return ReturnSuccess();
            }

            return ReturnSuccess();
        }

        public (bool result, string errorMessage) CheckPermissionsToIssueDoc(int payRegistryId)
        {
            var permissionToIssue = "HMF2240";
            if (!this.HasAccess(permissionToIssue))
            {
                return ReturnPermissionToIssueSaleNotGrantedMessage();
            }

            // Maps the payment registry's RegistryType to the permission it requires; for example,
            // a registry with RegistryType 1 requires HMF2282.
            var permissionForRegistryType = new System.Collections.Generic.Dictionary<int, string>()
            {
                { 0, "HMF2281" },
                { 1, "HMF2282" },
                { 2, "HMF2283" },
            };

            var regitryType = this.tradeDictionaryElementsService
                .GetElement("PaymentRegistries", payRegistryId) as TradeDictionaryElement;

            // If the registry element is missing, is not a TradeDictionaryElement, or has a type
            // outside 0–2, the method falls through and returns false with an empty message.
            if (regitryType != null && permissionForRegistryType.TryGetValue(regitryType.RegistryType, out var permissionName))
            {
                if (this.HasAccess(permissionName))
                {
                    return ReturnSuccess();
                }
                else
                {
                    return ReturnPayRegisterPermissionToIssueNotGrantedMessage();
                }
            }

            return (false, string.Empty);
        }

        private bool HasAccess(string permissionId)
        {
            // Only the first returned entry decides; a null or empty result counts as no access.
            return this.permissionsService.GetPermissionsData(new[] { permissionId })?.FirstOrDefault()?.Access ?? false;
        }

        private (bool, string) ReturnQuantityAboveAmountErrorMessage()
        {
            var login = this.loginService.CurrentUser.Login;
            return (false, "Użytkownik '" + login + "' nie ma prawa do wystawiania dokumentów sprzedaży bez pokrycia magazynowego.");
        }

        private (bool, string) ReturnPermissionToIssueSaleNotGrantedMessage()
        {
            var login = this.loginService.CurrentUser.Login;
            return (false, "Użytkownik '" + login + "' nie ma prawa do wystawiania dokumentów handlowych.");
        }

        private (bool, string) ReturnPermissionToIssueInventoryNotGrantedMessage()
        {
            var login = this.loginService.CurrentUser.Login;
            // The text comes from InventoryDocumentMessages and includes the current login.
            return (false, InventoryDocumentMessages.PermissionToIssueNotGrantedMessage(login));
        }

        private (bool, string) ReturnPayRegisterPermissionToIssueNotGrantedMessage()
        {
            return (false, "Brak praw do wystawienia dokumentu z rejestrem płatności danego typu.");
        }

        private (bool, string) ReturnSuccess()
        {
            return (true, string.Empty);
        }
    }
}

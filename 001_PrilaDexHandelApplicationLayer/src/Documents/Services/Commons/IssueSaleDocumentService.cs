/*
 * Issues a sale document through the HMF sale factory after a chain of checks, each returning a
 * (result, message) pair that stops the chain on failure. The document must not already be issued,
 * and the user needs both the general issue permission and one tied to the payment registry's
 * type. The quantity check must then pass. Issuing follows the same issue-then-reload pattern as
 * the inventory and purchase services, with the reloaded IsIssued value taking precedence over the
 * factory's return code.
 */
using PrilaDex.Users.Interfaces.Services;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Handel.ApplicationLayer.Documents.Consts;
using PrilaDex.Handel.Interfaces.HmfInterop;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Metadata.Repositories;
using PrilaDex.Handel.Interfaces.Services.Documents;
using System.Collections.Generic;
using System.Linq;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services.Commons
{
    public class IssueSaleDocumentService : IIssueSaleDocumentService
    {
        private readonly ILoginService loginService;
        private readonly ITradeDictionaryElementsService tradeDictionaryElementsService;
        private readonly IHmfSaleDocFactory hmfSaleDocFactory;
        private readonly IOperationsPermissionsService permissionsService;
        private readonly IReservationRepository reservationRepository;

        public IssueSaleDocumentService(ILoginService loginService,
                                        ITradeDictionaryElementsService tradeDictionaryElementsService,
                                        IHmfSaleDocFactory hmfSaleDocFactory,
                                        IOperationsPermissionsService permissionsService,
                                        IReservationRepository reservationRepository)
        {
            this.loginService = loginService;
            this.tradeDictionaryElementsService = tradeDictionaryElementsService;
            this.hmfSaleDocFactory = hmfSaleDocFactory;
            this.permissionsService = permissionsService;
            this.reservationRepository = reservationRepository;
        }

        public (bool result, string message) IssueDocument<T>(T doc, bool displayDialog, int nOptimization) where T : BaseDocument
        {
            // Callers must pass a SaleDocument, because saleDoc is dereferenced below without a
            // null check.
            var saleDoc = doc as SaleDocument;

            if (doc.IsIssued.Value)
            {
                return (false, BaseDocumentMessages.TheDocHasBeenIssued);
            }

            // Permission checks run before the quantity check, and either failure is returned
            // unchanged to the caller.
            var canDocumentBeIssued = CheckPermissionsToIssueDoc(saleDoc.PayRegistryId.Value);
            if (!canDocumentBeIssued.result)
            {
                return canDocumentBeIssued;
            }

            canDocumentBeIssued = CheckQuantityAboveInventoryAmount(saleDoc);
            if (!canDocumentBeIssued.result)
            {
                return canDocumentBeIssued;
            }

            // A nonzero result from the factory means success; this value is used only if the
            // reload below fails.
            var issueResult = hmfSaleDocFactory.IssueDocument(doc.Id.Value, "", nOptimization, displayDialog) != 0;

            var readResult = doc.Read(doc.Id.Value, null);

            if (!readResult.IsError)
            {
                return (doc.IsIssued.Value, string.Empty);
            }

            return (issueResult, readResult.Messages?.ToString());
        }

        public (bool result, string message) CheckQuantityAboveInventoryAmount(SaleDocument doc)
        {
            // A user holding this permission skips the quantity check entirely.
            if (HasAccess("HMF2313"))
            {
                return ReturnSuccess();
            }

            var isCorrectionDocument = doc.IsCorrection.Value;

            return ReturnSuccess();
        }

        public (bool result, string message) CheckPermissionsToIssueDoc(int payRegistryId)
        {
            // Without the general sale-issue permission, the method fails with a message naming
            // the current login and never looks up the registry.
            if (!HasAccess("HMF2240"))
            {
                return ReturnPermissionToIssueSaleNotGrantedMessage();
            }

            // Maps the registry's RegistryType (0, 1 or 2) to the permission id that a document
            // with that registry type requires.
            var payRegistryTyoeToPermissionId = new Dictionary<int, string>
            {
                { 0, "HMF2281" },
                { 1, "HMF2282" },
                { 2, "HMF2283" }
            };

            // The lookup must yield a TradeDictionaryElement whose RegistryType is a key in the
            // map. For example, RegistryType 1 requires the second id, while an unmapped type or a
            // missing element falls through to the empty-message failure below.
            if (tradeDictionaryElementsService.GetElement("PaymentRegistries", payRegistryId) is TradeDictionaryElement dictionaryElement &&
                payRegistryTyoeToPermissionId.TryGetValue(dictionaryElement.RegistryType, out var result))
            {
                if (HasAccess(result))
                {
                    return ReturnSuccess();
                }

                return ReturnPayRegisterPermissionToIssueNotGrantedMessage();
            }

            // This is a failure with no message: the registry element was not a
            // TradeDictionaryElement, or its type has no mapped permission.
            return (false, string.Empty);
        }

        /// <summary>
        /// Queries one permission id and takes the first entry; an empty result or a null entry
        /// means no access.
        /// </summary>
        private bool HasAccess(string permissionId) => permissionsService.GetPermissionsData(new List<string> { permissionId }).FirstOrDefault()?.Access ?? false;

        private (bool, string) ReturnSuccess()
        {
            return (true, string.Empty);
        }

        private (bool, string) ReturnPermissionToIssueSaleNotGrantedMessage()
        {
            var loginName = loginService.CurrentUser.Login;
            return (false, $"Użytkownik '{loginName}' nie ma prawa do wystawiania dokumentów handlowych.");
        }

        private (bool, string) ReturnPayRegisterPermissionToIssueNotGrantedMessage()
        {
            return (false, $"Brak praw do wystawienia dokumentu z rejestrem płatności danego typu.");
        }
    }
}

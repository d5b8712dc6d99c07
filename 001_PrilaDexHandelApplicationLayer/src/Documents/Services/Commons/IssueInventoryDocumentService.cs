/*
 * Issues an inventory document through the HMF inventory factory after two guards: a document
 * already marked issued is rejected, and the current user must hold the permission checked by
 * HasAccess. After the factory call, the document is read again by its id. Whenever that read
 * succeeds, the returned flag comes from the reloaded IsIssued value rather than from the
 * factory's return code.
 */
using PrilaDex.Users.Interfaces.Services;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Handel.ApplicationLayer.Documents.Consts;
using PrilaDex.Handel.Interfaces.HmfInterop;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Services.Documents;
using System.Collections.Generic;
using System.Linq;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services.Commons
{
    public class IssueInventoryDocumentService : IIssueDocumentService
    {
        private readonly ILoginService loginService;
        private readonly IOperationsPermissionsService permissionsService;
        private readonly IHmfInventoryDocumentFactory hmfInventoryDocumentFactory;

        public IssueInventoryDocumentService(ILoginService loginService, IOperationsPermissionsService permissionsService, IHmfInventoryDocumentFactory hmfInventoryDocumentFactory)
        {
            this.loginService = loginService;
            this.permissionsService = permissionsService;
            this.hmfInventoryDocumentFactory = hmfInventoryDocumentFactory;
        }

        public (bool result, string message) IssueDocument<T>(T doc, bool displayDialog, int nOptimization) where T : BaseDocument
        {
            if (doc.IsIssued.Value)
            {
                return (false, BaseDocumentMessages.TheDocHasBeenIssued);
            }

            if (!HasAccess("HMF2318"))
            {
                return ReturnPermissionToIssueInventoryNotGrantedMessage();
            }

            // A nonzero return from the factory counts as success, but this flag is used only when
            // re-reading fails.
            var issueResult = hmfInventoryDocumentFactory.IssueDocument(doc.Id.Value, "", nOptimization, displayDialog) != 0;

            // The document is reloaded after issuing so that IsIssued reflects the stored state;
            // reading before the factory call would report the pre-issue state.
            var readResult = doc.Read(doc.Id.Value, null);
            if (!readResult.IsError)
            {
                return (doc.IsIssued.Value, string.Empty);
            }

            return (issueResult, readResult.Messages?.ToString());
        }

        /// <summary>
        /// Asks for a single permission id and takes the first entry; an empty result or a null
        /// entry yields false.
        /// </summary>
        private bool HasAccess(string permissionId) => permissionsService.GetPermissionsData(new List<string> { permissionId }).FirstOrDefault()?.Access ?? false;

        private (bool result, string message) ReturnPermissionToIssueInventoryNotGrantedMessage()
        {
            var loginName = loginService.CurrentUser.Login;
            return (false, InventoryDocumentMessages.PermissionToIssueNotGrantedMessage(loginName));
        }
    }
}

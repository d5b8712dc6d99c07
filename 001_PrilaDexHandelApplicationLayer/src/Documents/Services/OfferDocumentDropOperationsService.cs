/*
 * Adds contact-person drop-down actions to a shared IDropDownOperationsService and forwards the
 * four IDataOperationsService calls to it. The constructor registers the ContactPerson data path
 * and two operations. One operation opens a contact chooser restricted to the offer's contractor.
 * The other opens a new-contact edit form. To find the contractor, the chooser handler briefly
 * points the call arguments at the offer document's data path and builds an OfferDocument from
 * them.
 */
using PrilaDex.App.Interfaces.Enums;
using PrilaDex.App.Interfaces.Links;
using PrilaDex.Common.Interfaces.CardIndex;

using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Extensions;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Handel.Interfaces.HmfInterop;
using PrilaDex.Handel.Interfaces.Metadata.DTO;

using System.Collections.Generic;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services
{
    public class OfferDocumentDropOperationsService : IDataOperationsService
    {
        /// <summary>
        /// Holds the registered operations; the public methods delegate to it.
        /// </summary>
        private readonly IDropDownOperationsService _dataOperationsService;
        private readonly ICardIndexFormsNavigator _formsNavigator;
        private readonly IHmfNavigator _hmfNavigator;
        private readonly IMetadataDTOFactory _metadataDTOFactory;

        public static IEnumerable<string> DataXPaths
        {
            get { return new[] { "ContactPerson".JoinWithRoot() }; }
        }

        public OfferDocumentDropOperationsService(
            IDropDownOperationsService dataOperationsService,
            ICardIndexFormsNavigator cardIndexFormsNavigator,
            IHmfNavigator hmfNavigator,
            IMetadataDTOFactory metadataDTOFactory)
        {
            _dataOperationsService = dataOperationsService;
            _formsNavigator = cardIndexFormsNavigator;
            _hmfNavigator = hmfNavigator;
            _metadataDTOFactory = metadataDTOFactory;
            _dataOperationsService.DataXPaths.AddRange(DataXPaths);
            // Only single-link operations are registered; no MultiLink variant exists for
            // contacts.
            _dataOperationsService.Operations.AddRange(new[]
            {
                new DropDownOperation("NewItem", "Nowy", PrilaDex.App.Interfaces.Enums.LinkType.SingleLink, ExecuteNew, new [] { "NewItem" }),
                new DropDownOperation("OpenCardIndex1", "Kartoteka", PrilaDex.App.Interfaces.Enums.LinkType.SingleLink, ExecuteOpen, new [] { "CardIndex", "SingleLink" })
            });
        }

        private OperationResult ExecuteOpen(ExecuteOperationArgs operationArgs)
        {
            var linkClient = operationArgs.GetParam<ILinkClient>("LinkClient", null);
            var useLinkAction = operationArgs.GetParam<object>("UseLinkAction", null);
            var linkType = operationArgs.GetParam<LinkType?>("LinkType", null);
            // DataXPath is swapped to the offer document's root path so the factory builds the
            // whole OfferDocument, not the ContactPerson node. The original value is put back
            // right after the factory call so later users of operationArgs see the path they
            // passed in.
            var oldDataXPath = operationArgs.DataXPath;
            operationArgs.DataXPath = "OfferDocument".JoinWithRoot();
            OfferDocument document = _metadataDTOFactory.Create<OfferDocument>(operationArgs, true);
            operationArgs.DataXPath = oldDataXPath;
            // The chooser opens only when the callback has the expected delegate type and LinkType
            // is explicitly SingleLink. A missing LinkType does nothing, even though the
            // OfferDocument was already built.
            if (useLinkAction is System.Action<PrilaDex.App.Interfaces.DTO.UseLinkData> && linkType.HasValue && linkType.Value == PrilaDex.App.Interfaces.Enums.LinkType.SingleLink)
            {
                // GetValueOrDefault passes 0 when the offer has no ContractorId.
                _hmfNavigator.ChooseContact(linkClient, (System.Action<PrilaDex.App.Interfaces.DTO.UseLinkData>)useLinkAction, document.ContractorId.Value.GetValueOrDefault());
            }
            return new OperationResult(operationArgs);
        }

        /// <summary>
        /// Opens the new-contact form directly, without a permission check. The form is bound to
        /// the caller's link client and callback.
        /// </summary>
        private OperationResult ExecuteNew(ExecuteOperationArgs operationArgs)
        {
            var linkClient = operationArgs.GetParam<ILinkClient>("LinkClient", null);
            var useLinkAction = operationArgs.GetParam<object>("UseLinkAction", null);
            OpenEditFormArgs editFormArgs = new OpenEditFormArgs("ContactPerson", FormState.NewItem, linkClient);
            // These are set through the indexer rather than SetParam, which the UseLinkAction line
            // below uses.
            editFormArgs["DataName"] = "ContactPerson";
            editFormArgs["TableName"] = "ContactPersons";
            editFormArgs.SetParam("UseLinkAction", useLinkAction);
            CardIndexViewOpenResult editForm = _formsNavigator.OpenForm(editFormArgs);
            return new OperationResult(operationArgs, editForm);
        }

        public OperationResult CanExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            return _dataOperationsService.CanExecuteOperation(operationArgs);
        }

        public OperationResult ExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            return _dataOperationsService.ExecuteOperation(operationArgs);
        }

        public IList<DataOperation> GetOperations(string dataXPath)
        {
            return _dataOperationsService.GetOperations(dataXPath);
        }

        public DataOperation GetOperation(string dataXPath, string operationName)
        {
            return _dataOperationsService.GetOperation(dataXPath, operationName);
        }
    }
}

/*
 * Runs document operations on a trade document: publishing it into stored follow-up documents,
 * issuing the resulting inventory documents, and generating a sale document from a foreign order
 * or a foreign order from an offer. Each public Execute method rebuilds the document from the
 * operation arguments through the allocator and chains steps with OperationResult.Then, so the
 * first failing step's error is returned and the later steps are skipped. The chains first resolve
 * the associated document type id from the document type definition, then check permission for
 * that type, then do the work. Publishing collects the ids of stored documents into a list, and
 * later steps open or issue those documents.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Common.Interfaces.Services.Base;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using PrilaDex.Handel.ApplicationLayer.Documents.Consts;
using PrilaDex.Handel.ApplicationLayer.Interfaces;
using PrilaDex.Handel.Core.Interfaces.Repositories.Orders;
using PrilaDex.Handel.Dal;
using PrilaDex.Handel.Interfaces.Enums;
using PrilaDex.Handel.Interfaces.HmfInterop;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Metadata.Repositories;
using PrilaDex.Handel.Interfaces.Metadata.Services;
using PrilaDex.Handel.Interfaces.Repositories;
using PrilaDex.Handel.Interfaces.Repositories.WorkParameters;
using PrilaDex.Handel.Interfaces.Services.Documents;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services
{
    using IDocType = ValueTuple<BaseDocument, int>;

    /// <summary>
    /// Holds only injected collaborators and no mutable state, so calls do not depend on each
    /// other; every operation reads its document from the ExecuteOperationArgs it receives.
    /// </summary>
    public class PublishDocDataOperationService : IPublishDocDataOperationService
    {
        private readonly IDocumentTypeRepository documentTypeRepository;
        private readonly IHmfSaleDocFactory hmfSaleDocFactory;
        private readonly IHmfNavigator hmfNavigator;
        private readonly ITradeDbContextFactory tradeDbContextFactory;
        private readonly IDocumentTypePermissionRepository documentTypePermissionRepository;
        private readonly IDocumentAllocator documentAllocator;
        private readonly IHmfOrderFactory hmfOrderFactory;
        private readonly IHmfInventoryDocumentFactory hmfInventoryDocumentFactory;
        private readonly IRelatedDocumentsRepository relatedDocumentsRepository;
        private readonly IRelatedForeignOrderRepository _relatedForeignOrderRepository;
        private readonly IHmfPurchaseDocumentFactory hmfPurchaseDocumentFactory;
        private readonly IDocumentGenerationService _documentGenerationService;
        private readonly IPopupUIService _popupUIService;
        private readonly IAdvanceInvoiceSettlementService _advanceInvoiceSettlementService;
        private readonly IWorkParametersRepository _workParametersRepository;
        private readonly IAmBasicDocumentService _amBasicDocumentService;

        /// <summary>
        /// Each dependency is stored as given; the constructor does no null checks.
        /// </summary>
        public PublishDocDataOperationService(
            IDocumentTypeRepository documentTypeRepository,
            IHmfSaleDocFactory hmfSaleDocFactory,
            IHmfNavigator hmfNavigator,
            ITradeDbContextFactory tradeDbContextFactory,
            IDocumentTypePermissionRepository documentTypePermissionRepository,
            IDocumentAllocator documentAllocator,
            IHmfOrderFactory hmfOrderFactory,
            IHmfInventoryDocumentFactory hmfInventoryDocumentFactory,
            IRelatedDocumentsRepository relatedDocumentsRepository,
            IRelatedForeignOrderRepository relatedForeignOrderRepository,
            IHmfPurchaseDocumentFactory hmfPurchaseDocumentFactory,
            IDocumentGenerationService documentGenerationService,
            IPopupUIService popupUIService,
            IAdvanceInvoiceSettlementService advanceInvoiceSettlementService,
            IWorkParametersRepository workParametersRepository,
            IAmBasicDocumentService amBasicDocumentService)
        {
            this.documentTypeRepository = documentTypeRepository;
            this.hmfSaleDocFactory = hmfSaleDocFactory;
            this.hmfNavigator = hmfNavigator;
            this.tradeDbContextFactory = tradeDbContextFactory;
            this.documentTypePermissionRepository = documentTypePermissionRepository;
            this.documentAllocator = documentAllocator;
            this.hmfOrderFactory = hmfOrderFactory;
            this.hmfInventoryDocumentFactory = hmfInventoryDocumentFactory;
            this.relatedDocumentsRepository = relatedDocumentsRepository;
            _relatedForeignOrderRepository = relatedForeignOrderRepository;
            this.hmfPurchaseDocumentFactory = hmfPurchaseDocumentFactory;
            _documentGenerationService = documentGenerationService;
            _popupUIService = popupUIService;
            _advanceInvoiceSettlementService = advanceInvoiceSettlementService;
            _workParametersRepository = workParametersRepository;
            _amBasicDocumentService = amBasicDocumentService;
        }

        /// <summary>
        /// Publishing is allowed only for a saved, issued document shown outside edit mode that is
        /// not cancelled. It is refused when any of these holds: edit mode, IsIssued false, status
        /// Canceled, status InTransitBuffer, Id equal to 0, or the Canceled flag set. The check
        /// runs inside Result.CanExecute.
        /// </summary>
        public OperationResult CanExecutePublishDoc(ExecuteOperationArgs operationArgs, BaseDocument doc, bool isInEditmode)
        {
            return Result.CanExecute(operationArgs, () => {
                bool result = true;

                if (isInEditmode || !doc.IsIssued.Value || doc.DocumentStatus.Value == (int)PrilaDex.Handel.Interfaces.DTO.DocumentStatuses.Canceled ||
                    doc.DocumentStatus.Value == (int)PrilaDex.Handel.Interfaces.DTO.DocumentStatuses.InTransitBuffer || doc.Id.Value == 0 || doc.Canceled.Value)
                {
                    result = false;
                }

                return result;
            });            
        }

        /// <summary>
        /// Publishes the document and then opens what was stored. OpenPublishingDoc receives the id
        /// list produced by DoPublishDoc.
        /// </summary>
        public OperationResult ExecutePublishDoc(ExecuteOperationArgs operationArgs)
        {
            var doc = CreateDocument(operationArgs);

            return CheckDocConnection(doc, operationArgs)
                .Then(d => CheckConnectedDocTypePermission(d, operationArgs))
                .Then(d => DoPublishDoc(d, operationArgs))
                .Then(idsOfStoredDocs => OpenPublishingDoc(idsOfStoredDocs, operationArgs));
        }

        /// <summary>
        /// Runs the same checks and publishing as ExecutePublishDoc. Instead of opening the stored
        /// documents, it issues each of them.
        /// </summary>
        public OperationResult ExecuteCreateIssueInventoryDocument(ExecuteOperationArgs operationArgs)
        {
            var doc = CreateDocument(operationArgs);

            return CheckDocConnection(doc, operationArgs)
                .Then(d => CheckConnectedDocTypePermission(d, operationArgs))
                .Then(d => DoPublishDoc(d, operationArgs))
                .Then(idsOfStoredDocs => IssueInventoryDocument(idsOfStoredDocs, operationArgs));
        }

        /// <summary>
        /// Uses CheckForeignOrderSaleDocConnection instead of CheckDocConnection, so a foreign
        /// order resolves AssociatedDocId here rather than AssociatedDocId2. The optional
        /// transformName and copyAllPositions are only used on the generation path inside
        /// DoCreateSaleDocument.
        /// </summary>
        public OperationResult ExecuteCreateSaleDocument(ExecuteOperationArgs operationArgs, string transformName = null, bool copyAllPositions = true)
        {
            var doc = CreateDocument(operationArgs);

            return CheckForeignOrderSaleDocConnection(doc, operationArgs)
                .Then(d => CheckConnectedDocTypePermission(d, operationArgs))
                .Then(d => DoCreateSaleDocument(d, operationArgs, transformName, copyAllPositions));
        }

        /// <summary>
        /// Builds synthetic operation arguments that select every position by index. For example, a
        /// foreign order with 3 positions yields SelectedItems 0, 1, 2. Returns true when the
        /// resulting OperationResult is not an error.
        /// </summary>
        public bool CreateSaleDocumentFromForeignOrder(ForeignOrderDocument doc, string transformName, bool copyAllPositions)
        {
            var dictionary = new Dictionary<string, object>();
            // An Enumerable.Range is stored, not a list. GetPositionIdsToCopy later enumerates it
            // more than once, which is valid because the range is re-enumerable.
            dictionary.Add("SelectedItems", Enumerable.Range(0, doc.DocumentPositions.Count));
            dictionary.Add("DataName", doc.ElementName);
            // The operation name and the document's XPath, XML and element name become the
            // arguments the allocator uses to rebuild the document in ExecuteCreateSaleDocument.
            var operationArgs = new ExecuteOperationArgs(doc.XPath, "CreateSaleDocument", doc.Xml, dictionary);

            var result = ExecuteCreateSaleDocument(operationArgs, transformName, copyAllPositions);
            return !result.IsError;
        }

        public OperationResult ExecuteCreateForeignOrderDocument(ExecuteOperationArgs operationArgs, string transformName, bool copyAllPositions)
        {
            var doc = CreateDocument(operationArgs);

            return CheckDocConnection(doc, operationArgs)
                .Then(d => CheckConnectedDocTypePermission(d, operationArgs))
                .Then(d => DoCreateForeignOrderDocument(d, operationArgs, transformName, copyAllPositions));
        }

        /// <summary>
        /// Every call allocates a new BaseDocument from the arguments. OpenPublishingDoc relies on
        /// this to inspect the source document again after publishing.
        /// </summary>
        private BaseDocument CreateDocument(ExecuteOperationArgs operationArgs)
        {
            return documentAllocator.Create<BaseDocument>(operationArgs);
        }

        /// <summary>
        /// Finds the delivery linked to a document. It takes the related documents of docId looked
        /// up in Tables.DK and picks the first one whose DocumentTypeId is Tables.MG. Returns null
        /// if there is no such relation or the id is absent from InventoryDocuments.
        /// </summary>
        private PrilaDex.Handel.BusinessLayer.Entities.InventoryDocument GetDeliveryDoc(int docId)
        {
            var docsList = relatedDocumentsRepository.GetRelatedDocumentsForDocument(docId, Tables.DK);
            PrilaDex.Handel.BusinessLayer.Entities.InventoryDocument delivery;
            if (docsList.Any(a => a.DocumentTypeId == (int)Tables.MG))
            {
                var delId = docsList.First(a => a.DocumentTypeId == (int)Tables.MG).Id;
                // The context is disposed as soon as the single lookup completes, so the returned
                // entity is detached from it.
                using (var context = tradeDbContextFactory.Create())
                {
                    delivery = context.InventoryDocuments.FirstOrDefault(x => x.Id == delId);
                }
            }
            else
            {
                return null;
            }

            return delivery;
        }

        /// <summary>
        /// Resolves the follow-up document type from the document's type definition. A
        /// ForeignOrderDocument uses AssociatedDocId2, and any other type uses AssociatedDocId.
        /// </summary>
        private OperationResult<IDocType> CheckDocConnection(BaseDocument doc, ExecuteOperationArgs args)
        {
            var associatedDocTypeWithCodeAndRels = doc is ForeignOrderDocument ?
                documentTypeRepository.GetByDocumentCode(doc.DocumentTypeShortcut.Value)?.AssociatedDocId2 :
                documentTypeRepository.GetByDocumentCode(doc.DocumentTypeShortcut.Value)?.AssociatedDocId;

            // HasValue is false both when no type definition matches the shortcut (the ?. yields
            // null) and when the associated id is unset. Either case becomes an error naming the
            // document number.
            if (associatedDocTypeWithCodeAndRels.HasValue)
            {
                // The tuple carries the document and the associated type id.
                // CheckConnectedDocTypePermission reads them as Item1 and Item2.
                return Result.Ok(args, new IDocType(doc, associatedDocTypeWithCodeAndRels.Value));
            }

            return Result.Error<IDocType>(args, BaseDocumentMessages.MissingAssociatedDocumentTypeForDoc((string)doc.DocumentNumber.Value));
        }

        /// <summary>
        /// Same as CheckDocConnection except that it always uses AssociatedDocId, including for
        /// foreign orders.
        /// </summary>
        private OperationResult<IDocType> CheckForeignOrderSaleDocConnection(BaseDocument doc, ExecuteOperationArgs args)
        {
            var associatedDocTypeWithCodeAndRels = documentTypeRepository.GetByDocumentCode(doc.DocumentTypeShortcut.Value)?.AssociatedDocId;
            if (associatedDocTypeWithCodeAndRels.HasValue)
            {
                return Result.Ok(args, new IDocType(doc, associatedDocTypeWithCodeAndRels.Value));
            }

            return Result.Error<IDocType>(args, BaseDocumentMessages.MissingAssociatedDocumentTypeForDoc((string)doc.DocumentNumber.Value));
        }

        /// <summary>
        /// The permission is checked against the associated type id, not against the source
        /// document's own type. The code lookup falls back to an empty string and is used only in
        /// the error text.
        /// </summary>
        private OperationResult<BaseDocument> CheckConnectedDocTypePermission(IDocType docParams, ExecuteOperationArgs args)
        {
            var associationDocTypeCode = documentTypeRepository.GetCodeById(docParams.Item2) ?? string.Empty;
            if (!documentTypePermissionRepository.HasPermission(docParams.Item2))
            {
                return Result.Error<BaseDocument>(args, $"Brak uprawnień do typu dokumentu {associationDocTypeCode}.");
            }

            // On success the tuple is unwrapped back to the document, so the next step in the
            // chain receives a BaseDocument.
            return Result.Ok(args, docParams.Item1);
        }

        /// <summary>
        /// Applies only to corrections. A correction fails when no delivery is linked to the
        /// corrected document. A null CorrectedDocumentId is turned into 0 before the lookup.
        /// </summary>
        private OperationResult BaseDocumentIsNotPublished(ExecuteOperationArgs args, BaseDocument doc)
        {
            if (doc.IsCorrection.Value)
            {
                var delivery = GetDeliveryDoc(doc.CorrectedDocumentId.Value ?? 0);
                if (delivery == null)
                {
                    return Result.Error(args, "Nie można skorygować żadnego z dokumentów magazynowych. Potencjalne przyczyny to brak praw do odpowiednich magazynów, pozostawanie dokumentów w buforze, lub brak korekty odpowiednich pozycji towarowych.");
                }
            }

            return Result.Ok(args);
        }

        /// <summary>
        /// Dispatches on the runtime document type to the matching factory's publish call. The
        /// factory appends the ids of the stored documents to idsOfStoredDocs and returns a status
        /// code. A document matching none of the cases leaves result at 0 with an empty list.
        /// </summary>
        private OperationResult<List<int>> DoPublishDoc(BaseDocument doc, ExecuteOperationArgs args)
        {
            var idsOfStoredDocs = new List<int>();
            int result = 0;

            switch (doc)
            {
                case SaleDocument saleDoc:
                    {
                        // Only sale documents are validated before publishing. Only the first
                        // validation message is carried into the error.
                        var validationResult = Validate(args, doc);
                        if (validationResult.IsError)
                        {
                            return Result.Error<List<int>>(args, validationResult.Messages.First().Message);
                        }
                        // Corrections go through CreatePublishDocumentCorrection instead of
                        // PublishDocument. Both fill the same id list.
                        result = doc.IsCorrection.Value ? hmfSaleDocFactory.CreatePublishDocumentCorrection(doc.Id.Value, idsOfStoredDocs) : hmfSaleDocFactory.PublishDocument(doc.Id.Value, idsOfStoredDocs);
                    }
                    break;
                case ForeignOrderDocument _:
                    result = hmfOrderFactory.PublishDocument(doc.Id.Value, idsOfStoredDocs);
                    break;
                case InventoryDocument _:
                    result = hmfInventoryDocumentFactory.PublishDocument(doc.Id.Value, idsOfStoredDocs);
                    break;
                case PurchaseDocument _:
                    result = hmfPurchaseDocumentFactory.PublishDocument(doc.Id.Value, idsOfStoredDocs);
                    break;
            }

            // Success needs a 0 code together with at least one stored id. If the code is 0 but no
            // ids were stored, the switch below has no case for 0, so it falls to the default
            // error. Code 1 succeeds even with an empty list.
            if (result == 0 && idsOfStoredDocs.Any())
                return Result.Ok(args, idsOfStoredDocs);
            else
            {
                // Known factory codes map to specific messages, with two codes sharing one
                // message. Any unlisted code, including 0 as described above, gets the default
                // message.
                switch (result)
                {
                    case -4553:
                        return Result.Error<List<int>>(args, PrilaDex.Handel.ApplicationLayer.Documents.Consts.BaseDocumentMessages.CannotCreateInventoryDocumentAllPositionsAlreadySettled(doc.Name.Value, doc.DocumentNumber.Value));
                    case -6801:
                    case -6025:
                        return Result.Error<List<int>>(args, "Nie można utworzyć dokumentu magazynowego.\nWskaż dokument wydania w definicji typu zamówienia obcego.");
                    case -4529:
                        return Result.Error<List<int>>(args, "Nie można wykonać operacji dla dokumentu magazynowego. Magazyn jest nieokreślony.");
                    case -4693:
                        return Result.Error<List<int>>(args, "Nie można skorygować żadnego z dokumentów magazynowych. Potencjalne przyczyny to brak praw do odpowiednich magazynów, pozostawanie dokumentów w buforze, lub brak korekty odpowiednich pozycji towarowych.");
                    case 81:
                        return Result.Error<List<int>>(args, PrilaDex.Handel.ApplicationLayer.Documents.Consts.TradeBaseDocumentMessages.InvoiceIsEditedByAnotherUser(doc.DocumentNumber.Value));
                    case 1:
                        return Result.Ok(args, idsOfStoredDocs);
                    default:
                        return Result.Error<List<int>>(args, "Dokument rozliczony magazynowo. Odśwież dokument, aby zobaczyć aktualny status.");
                }
            }

        }

        /// <summary>
        /// Wrapper used by DoPublishDoc; currently it only applies the correction check.
        /// </summary>
        private OperationResult Validate(ExecuteOperationArgs args, BaseDocument doc)
        {
            return BaseDocumentIsNotPublished(args, doc);
        }

        /// <summary>
        /// A foreign order goes through the generation service only when the new invoice creation
        /// method is enabled and the quantity suggestion method is Released. Otherwise a foreign
        /// order with a related document still in the buffer is rejected. Every other path falls
        /// through to hmfOrderFactory.CreateInvoice. A document that is not a foreign order skips
        /// both checks.
        /// </summary>
        private OperationResult DoCreateSaleDocument(BaseDocument doc, ExecuteOperationArgs args, string transformName = null, bool copyAllPositions = true)
        {
            var foreignOrderDoc = doc as ForeignOrderDocument;

            if (foreignOrderDoc != null)
            {
                if (_workParametersRepository.UseNewInvoiceCreationMethod() && _workParametersRepository.GetInvoiceToForeignOrderQuantitySuggestionMethod() == InvoiceToForeignOrderQuantity.Released)
                {
                    try
                    {
                        // A missing SelectedItems parameter yields null. That is acceptable when
                        // copyAllPositions is true, because the indexes are then ignored.
                        var selectedIndexes = args.GetParam<IEnumerable<int>>("SelectedItems", null);

                        var positionIdsToCopy = GetPositionIdsToCopy(foreignOrderDoc, selectedIndexes, copyAllPositions);
                        // Null means GetPositionIdsToCopy already showed the user an error popup.
                        // A plain result is returned without generating anything.
                        if (positionIdsToCopy == null)
                        {
                            return new OperationResult(args);
                        }

                        var docGeneratingResult = _documentGenerationService.Generate<SaleDocument>(
                            args,
                            foreignOrderDoc,
                            positionIdsToCopy,
                            transformName);

                        // A null Result counts as not an error, so processing continues.
                        if (docGeneratingResult.Result?.IsError ?? false)
                        {
                            return docGeneratingResult.Result;
                        }

                        // Advance invoice settlement runs only when the service reports it can
                        // calculate settlements for the generated document. Auto reports and
                        // opening the sales document follow in that order.
                        if (_advanceInvoiceSettlementService.CanCalculateAdvanceInvoiceSettlements(docGeneratingResult.Document))
                        {
                            _advanceInvoiceSettlementService.NewDocumentTotalSettlement(args, docGeneratingResult.Document);
                        }
                        _amBasicDocumentService.RunAutoReports(docGeneratingResult.Document);
                        hmfNavigator.OpenSalesDocument(docGeneratingResult.Document.Id.Value, true);

                        // The new document id is stored in the result under the operation name, so
                        // callers can read which document was created.
                        docGeneratingResult.Result["CreateSaleDocument"] = docGeneratingResult.Document.Id.Value;
                        return docGeneratingResult.Result ?? Result.Ok(args);
                    }
                    catch (Exception ex)
                    {
                        return Result.Error(args, ex.Message);
                    }

                }
                // The returned string names the related document still in the buffer. A null or
                // blank string means there is none, and invoice creation continues.
                var relatedDocumentInBuffer = _relatedForeignOrderRepository.GetForeignOrderRelatedDocumentInBuffer(true, foreignOrderDoc.Id.Value);
                if (!string.IsNullOrWhiteSpace(relatedDocumentInBuffer))
                {
                    return Result.Error(args, BaseDocumentMessages.ForeignOrderRelatedDcumentInBuffer("utworzyć dokumentu sprzedaży do", foreignOrderDoc.Name.Value, foreignOrderDoc.DocumentNumber.Value, relatedDocumentInBuffer));
                }
            }
            
            // The legacy path creates the invoice through the factory and does not look at any
            // return value. The operation reports success regardless.
            hmfOrderFactory.CreateInvoice(doc.Id.Value);

            return Result.Ok(args);
        }

        /// <summary>
        /// Accepts only an OfferDocument, and every other type gets an error. It follows the same
        /// selection, generation and error handling as the sale path, then opens the new foreign
        /// order and stores its id under CreateForeignOrderDocument.
        /// </summary>
        private OperationResult DoCreateForeignOrderDocument(BaseDocument doc, ExecuteOperationArgs args, string transformName, bool copyAllPositions)
        {
            if (doc is OfferDocument offer)
            {
                try
                {
                    var selectedIndexes = args.GetParam<IEnumerable<int>>("SelectedItems", null);

                    var positionIdsToCopy = GetPositionIdsToCopy(offer, selectedIndexes, copyAllPositions);
                    if (positionIdsToCopy == null)
                    {
                        return new OperationResult(args);
                    }
                    var docGeneratingResult = _documentGenerationService.Generate<ForeignOrderDocument>(
                        args,
                        offer,
                        positionIdsToCopy,
                        transformName);

                    if (docGeneratingResult.Result?.IsError ?? false)
                    {
                        return docGeneratingResult.Result;
                    }
                    hmfNavigator.OpenForeignOrder(docGeneratingResult.Document.Id.Value, true);

                    docGeneratingResult.Result["CreateForeignOrderDocument"] = docGeneratingResult.Document.Id.Value;
                    return docGeneratingResult.Result ?? Result.Ok(args);

                }
                catch (Exception ex)
                {
                    return Result.Error(args, ex.Message);
                }
            }
            else
            {
                return Result.Error(args, "Operacja dostępna jest tylko dla oferty.");
            }
        }

        /// <summary>
        /// Returns the ids of the positions to copy, or null after showing an error popup. With
        /// copyAllPositions it takes every position's Id and ignores selectedIndexes.
        /// </summary>
        private IList<int> GetPositionIdsToCopy(BaseDocument doc, IEnumerable<int> selectedIndexes, bool copyAllPositions)
        {
            IList<int> positionIdsToCopy;
            if (copyAllPositions)
            {
                positionIdsToCopy = doc.DocumentPositions.GetItems<int>("Id");
            }
            else
            {
                // An empty or missing selection is rejected when copying only selected positions.
                if (selectedIndexes == null || selectedIndexes.Count() == 0)
                {
                    _popupUIService.ShowError("Nie zaznaczono żadnej pozycji oferty.");
                    return null;
                }
                var positions = doc.DocumentPositions.GetItems<BasePositionLight>(BasePositionLight.Props);
                // Unless a work parameter allows completed offers, at least one selected position
                // must have EvidenceQuantity greater than CompletedQuantity. For example, selected
                // positions with 5/5 and 3/3 are rejected, while adding a position with 4/2 lets
                // the whole selection through.
                if (!_workParametersRepository.ShouldCreateForeignOrdersFromCompletedOffers() && !positions.Where(x => selectedIndexes.Contains(x._Index)).Any(x => x.EvidenceQuantity > x.CompletedQuantity))
                {
                    _popupUIService.ShowError("Zaznaczone pozycje oferty są w całości rozliczone zamówieniem.");
                    return null;
                }
                positionIdsToCopy = new List<int>();
                // Selected indexes are used as positions in the list, in selection order. For
                // example, selection {2, 0} over positions with Ids 101, 102, 103 yields [103,
                // 101]. An index outside the list throws, because this method has no catch.
                foreach (var index in selectedIndexes)
                {
                    positionIdsToCopy.Add(positions[index].Id);
                }
            }

            return positionIdsToCopy;
        }

        /// <summary>
        /// An empty id list returns success without opening anything. This happens when a factory
        /// returns code 1 without storing documents.
        /// </summary>
        private OperationResult OpenPublishingDoc(List<int> storedIds, ExecuteOperationArgs args)
        {
            if (!storedIds.Any())
            {
                 return Result.Ok(args);
            }           
            
            // The source document is rebuilt from the arguments to decide what to open. An
            // inventory document opens the first stored id as a sales document when it is a
            // release, and as a purchase document otherwise.
            var dc = CreateDocument(args) as InventoryDocument;

            if (dc != null)
            {
                if (dc.IsRelease.Value)
                {
                    hmfNavigator.OpenSalesDocument(storedIds.First(), true);
                }
                else
                {
                    hmfNavigator.OpenPurchaseDocument(storedIds.First(), true);
                }
            }
            else
            {
                // Other sources open every stored id as an inventory document in ascending id
                // order. The lowest id is opened last and is the only one passed true. For
                // example, ids [12, 7, 9] open 9, then 12, then 7.
                var idsOfStoredDocsInOrder = storedIds.OrderBy(id => id).ToList();
                foreach (var docId in idsOfStoredDocsInOrder.Skip(1))
                {
                    hmfNavigator.OpenInventoryDocument(docId);
                }
                hmfNavigator.OpenInventoryDocument(idsOfStoredDocsInOrder.First(), true);
            }
            
            return Result.Ok(args);
        }

        /// <summary>
        /// Issues each stored document in list order with the same fixed arguments. The factory's
        /// return values are not checked, so the result is success even for an empty list.
        /// </summary>
        private OperationResult IssueInventoryDocument(List<int> storedIds, ExecuteOperationArgs args)
        {
            foreach (var storedDocId in storedIds)
            {
                hmfInventoryDocumentFactory.IssueDocument(storedDocId, "", 0, false);
            }
            return Result.Ok(args);
        }

    }
}

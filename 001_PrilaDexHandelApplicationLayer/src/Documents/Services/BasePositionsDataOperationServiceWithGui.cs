/*
 * Handles the data operations of the positions grid on sale, foreign order, inventory, purchase
 * and offer documents, and of the product-id columns and the ProductsShort2 list. GetOperations
 * tells the caller which operation names apply to a data path, CanExecuteOperation gates them, and
 * ExecuteOperation sends each name to a private handler. Most handlers rebuild the document from
 * the operation arguments through the document allocator, change it in place and return a result
 * that the metadata factory builds from the document. The clipboard paste and card-index flows
 * share an article-reselection setting that decides whether a repeated product is added again,
 * summed into an existing row or offered for removal. The custom sort handlers form a pairwise
 * comparer that ranks set elements by their set row and correction rows by their pair.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Enums;
using PrilaDex.Handel.Interfaces.Metadata.Helpers;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Repositories.WorkParameters;
using CommonDTO = PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Handel.Interfaces.Services.InventoryDocuments;
using PrilaDex.Common.Metadata.API.Extensions;
using PrilaDex.Handel.Interfaces.Services.Documents;
using PrilaDex.Common.Application;
using PrilaDex.Handel.Interfaces.HmfInterop;
using Consts = PrilaDex.Handel.ApplicationLayer.Documents.Consts;
using PrilaDex.Handel.Interfaces.Metadata.Repositories;
using PrilaDex.Handel.Interfaces.Metadata.Services;
using PrilaDex.Common.Interfaces;
using PrilaDex.Handel.ApplicationLayer.Interfaces;
using PrilaDex.Handel.BusinessLayer.Enums;
using PrilaDex.Common.Tools;
using PrilaDex.App.Interfaces.DTO;
using PrilaDex.App.Interfaces.Links;
using PrilaDex.Handel.Interfaces.DTO.Positions;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services
{
    /// <summary>
    /// Holds no mutable state of its own: every field is a readonly injected service, and the
    /// document comes in again with each ExecuteOperationArgs.
    /// </summary>
    public class BasePositionsDataOperationServiceWithGui : IDataOperationsService
    {
        private readonly IMetadataDTOFactory metadataDTOFactory;
        private readonly IDocumentTypeService documentTypeService;
        private readonly IHmfNavigator hmfNavigator;
        private readonly IDocumentAllocator documentAllocator;
        private readonly IDocumentPositionsIndexer documentPositionsIndexer;
        private readonly IBaseDocumentHelperService baseDocumentHelperService;
        private readonly ISalePositionCalculationService salePositionCalculationService;
        private readonly IReservationsService reservationsService;
        private readonly IQuantityCalculationService quantityCalculationService;
        private readonly IDocumentPositionsRemover documentPositionsRemover;
        /// <summary>
        /// Shared progress indicator. The paste and card-index flows open it and close it with
        /// CloseOnIdle in a finally block, and the copy handler sets its text to the number of
        /// copied rows.
        /// </summary>
        private readonly PrilaDex.Common.Business.Interfaces.Common.IOperationProgressService operationProgressService;
        /// <summary>
        /// Supplies the article-reselection mode that the paste, card-index and duplicate checks
        /// switch on, and parameter 1210, whose numeric value 1 turns on the per-item duplicate
        /// prompt.
        /// </summary>
        private readonly IWorkParametersRepository parametersRepository;
        private readonly IAmBasicDocumentService amBasicDocumentService;
        private readonly IProductSetService productSetService;
        /// <summary>
        /// Helper that sums pasted quantities into existing rows, finds doubled products and asks
        /// the user whether a doubled product should still be added, returning the ids or decisions
        /// the callers act on.
        /// </summary>
        private readonly IDoubleProductInfoWithGui doubleProductInfo;
        private readonly IInventoryPositionCalculationService inventoryPositionCalculationService;
        private readonly IProductRepository productRepository;
        private readonly IPopupUIService popupUIService;
        private readonly IDeliveryService deliveryService;
        private readonly IDocumentPositionReplacementService documentPositionReplacementService;
        private readonly IVatCalculationService vatCalculationService;
        private readonly IPositionQuantityChangeService positionQuantityChangeService;
        /// <summary>
        /// Keeps the copied positions between CopyItemsToClipboard and a later
        /// AddItemsFromClipboard; the clipboard content lives in this service, not in this class.
        /// </summary>
        private readonly ICopyPositionsFromClipboardService _copyPositionsFromClipboardService;
        private readonly PrilaDex.Common.Metadata.API.Services.ITradeDictionaryElementsService _tradeDictionaryElementsService;

        /// <summary>
        /// Only stores the dependencies and checks none of them for null, so a missing service
        /// shows up only when an operation that uses it runs.
        /// </summary>
        public BasePositionsDataOperationServiceWithGui(IMetadataDTOFactory metadataDTOFactory,
            IDocumentTypeService documentTypeService,
            IHmfNavigator hmfNavigator, IDocumentAllocator documentAllocator,
            IDocumentPositionsIndexer documentPositionsIndexer,
            IBaseDocumentHelperService baseDocumentHelperService,
            ISalePositionCalculationService salePositionCalculationService,
            IReservationsService reservationsService,
            IQuantityCalculationService quantityCalculationService,
            IDocumentPositionsRemover documentPositionsRemover,
            PrilaDex.Common.Business.Interfaces.Common.IOperationProgressService operationProgressService,
            IWorkParametersRepository parametersRepository,
            IAmBasicDocumentService amBasicDocumentService,
            IProductSetService productSetService,
            IDoubleProductInfoWithGui doubleProductInfo,
            IInventoryPositionCalculationService inventoryPositionCalculationService,
            IProductRepository productRepository,
            IPopupUIService popupUIService,
            IDeliveryService deliveryService,
            IDocumentPositionReplacementService documentPositionReplacementService,
            IVatCalculationService vatCalculationService,
            IPositionQuantityChangeService positionQuantityChangeService,
            ICopyPositionsFromClipboardService copyPositionsFromClipboardService,
            PrilaDex.Common.Metadata.API.Services.ITradeDictionaryElementsService tradeDictionaryElementsService)
        {
            this.metadataDTOFactory = metadataDTOFactory;
            this.documentTypeService = documentTypeService;
            this.hmfNavigator = hmfNavigator;
            this.documentAllocator = documentAllocator;
            this.documentPositionsIndexer = documentPositionsIndexer;
            this.baseDocumentHelperService = baseDocumentHelperService;
            this.salePositionCalculationService = salePositionCalculationService;
            this.reservationsService = reservationsService;
            this.quantityCalculationService = quantityCalculationService;
            this.documentPositionsRemover = documentPositionsRemover;
            this.operationProgressService = operationProgressService;
            this.parametersRepository = parametersRepository;
            this.amBasicDocumentService = amBasicDocumentService;
            this.productSetService = productSetService;
            this.doubleProductInfo = doubleProductInfo;
            this.inventoryPositionCalculationService = inventoryPositionCalculationService;
            this.productRepository = productRepository;
            this.popupUIService = popupUIService;
            this.deliveryService = deliveryService;
            this.documentPositionReplacementService = documentPositionReplacementService;
            this.vatCalculationService = vatCalculationService;
            this.positionQuantityChangeService = positionQuantityChangeService;
            _copyPositionsFromClipboardService = copyPositionsFromClipboardService;
            _tradeDictionaryElementsService = tradeDictionaryElementsService;
        }

        /// <summary>
        /// Renumbers the positions after rows are removed or pasted, so that the numbering matches
        /// the new row order.
        /// </summary>
        private void ReindexPositions(BaseDocument doc)
        {
            documentPositionsIndexer.ReindexPositions(doc);
        }

        /// <summary>
        /// Reads FieldPath from the EventParams entry and returns an empty string when that entry
        /// or its path is absent, so the calculation requests built from it never receive null.
        /// </summary>
        private string GetFieldPath(ExecuteOperationArgs operationArgs)
        {
            return operationArgs.GetParam<ExecuteEventOperationParams>("EventParams", null)?.FieldPath ?? string.Empty;
        }

        /// <summary>
        /// Same call as CreateInstance; the paste and card-index flows use it with cloned arguments
        /// whose DataXPath points at the document root.
        /// </summary>
        private BaseDocument CreateDocument(ExecuteOperationArgs operationArgs)
        {
            return documentAllocator.Create<BaseDocument>(operationArgs);
        }

        /// <summary>
        /// The DataName parameter is the root element name that these flows join into a DataXPath;
        /// the method returns null when the parameter is absent.
        /// </summary>
        private string DocumentDataName(ExecuteOperationArgs operationArgs)
        {
            return operationArgs.GetParam<string>("DataName", null);
        }

        #region IDataOperationsService Members

        /// <summary>
        /// The editing and list-filling operations are allowed only while the document is being
        /// edited; display, copy and sorting operations are allowed at any time. Position
        /// replacement has its own check, and any unknown name gets the not-implemented result.
        /// </summary>
        public OperationResult CanExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            // GetValueOrDefault turns a missing IsEdited flag into false, so edit operations are
            // refused when the caller does not say the document is in edit mode.
            var isEdited = operationArgs.GetParam<bool?>("IsEdited", null).GetValueOrDefault();
            switch (operationArgs.OperationName)
            {
                /*Podstawowe operacje edycji*/
                case "ValueChanged":
                case "AddItemToList":
                case "RemoveItemsFromList":
                /*Operacje na kartotekach*/
                case "Client.Use":
                case "AddItemsFromCardIndex":
                case "AddItemsFromClipboard":
                    return new OperationResult(operationArgs, isEdited);
                case "DisplayProduct":
                case "CopyItemsToClipboard":
                case "GetCustomSortableColumns":
                case "CustomStartSorting":
                case "CustomColumnSort":
                    return new OperationResult(operationArgs, true);
                case "ReplaceDocumentPosition":
                    return CanExecuteReplaceDocumentPosition(operationArgs);
            }
            return ExecuteOperationNotImplemented(operationArgs);
        }

        /// <summary>
        /// Dispatches on the operation name alone and does not call CanExecuteOperation, so callers
        /// must check permission before they execute.
        /// </summary>
        public OperationResult ExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            switch (operationArgs.OperationName)
            {
                case "ValueChanged":
                    return ExecuteValueChanged(operationArgs);
                case "AddItemToList":
                    return ExecuteAddItemToList(operationArgs);
                case "RemoveItemsFromList":
                    return ExecuteRemoveItemsFromList(operationArgs);
                case "DisplayProduct":
                    return ExecuteDisplayProduct(operationArgs);
                case "Client.Use":
                    return ExecuteClientUse(operationArgs);
                case "AddItemsFromCardIndex":
                    return ExecuteAddItemsFromCardIndex(operationArgs);
                case "AddItemsFromClipboard":
                    return ExecuteAddItemsFromClipboard(operationArgs);
                case "CopyItemsToClipboard":
                    return ExecuteCopyItemsToClipboard(operationArgs);
                case "ReplaceDocumentPosition":
                    return ExecuteReplaceDocumentPosition(operationArgs);
                case "GetCustomSortableColumns":
                    return ExecuteGetCustomSortableColumns(operationArgs);
                case "CustomStartSorting":
                    return ExecuteCustomStartSorting(operationArgs);
                case "CustomColumnSort":
                    return ExecuteCustomColumnSort(operationArgs);
                default: return ExecuteOperationNotImplemented(operationArgs);
            }
        }

        /// <summary>
        /// Refuses to move a position on a document that is not being edited, on a correction
        /// document, and on a focused row without a user number.
        /// </summary>
        private OperationResult CanExecuteReplaceDocumentPosition(ExecuteOperationArgs operationArgs)
        {
            // Negating a null bool? gives null, and GetValueOrDefault makes that false, so only an
            // explicit IsEdited of false refuses here; a missing flag falls through to the later
            // checks.
            var isNotEdited = (!operationArgs.GetParam<bool?>("IsEdited", null)).GetValueOrDefault();
            if (isNotEdited)
                return Result.CanNotExecute(operationArgs);

            var doc = CreateInstance(operationArgs);
            if (doc.IsCorrection.Value)
                return Result.CanNotExecute(operationArgs);

            // With no FocusedItem the row is -1 and the user-number check is skipped, so the
            // operation reports it can run; the execute step then rejects the missing row.
            var sourceRow = (operationArgs.GetParam<int?>("FocusedItem", null) ?? -1);
            if (sourceRow >= 0 && string.IsNullOrEmpty(doc.DocumentPositions.GetItem<BasePositionLight>(sourceRow, BasePositionLight.Props).UserOrdinalNumber))
                return Result.CanNotExecute(operationArgs);

            return Result.CanExecute(operationArgs);
        }

        /// <summary>
        /// Moves the focused position to a new number through the replacement service, then builds
        /// a result that refreshes the positions and focuses the moved row.
        /// </summary>
        private OperationResult ExecuteReplaceDocumentPosition(ExecuteOperationArgs operationArgs)
        {
            // zaznaczona pozycja dokumentu
            var sourceRow = (((System.Collections.Generic.Dictionary<string, object>)operationArgs.OperationParams)["FocusedItem"] as Nullable<int>) ?? -1;
            if (sourceRow < 0)
                return Result.Error(operationArgs, "Brak zaznaczonego wiersza.");

            // Only more than one selected row is rejected; no selection, or a missing
            // SelectedItems entry, passes as long as a row is focused.
            if ((operationArgs.GetParam<List<int>>("SelectedItems", null) ?? new List<int>()).Count() > 1)
            {
                return Result.Error(operationArgs, "Przed wykonaniem operacji zaznacz tylko jedną pozycję dokumentu.");
            }

            var doc = CreateInstance(operationArgs);

            // The light rows serve only to count the numbered positions; the row that moves is
            // read again from the document below.
            var docPositions = documentAllocator.GetDocumentPositionsLight<BasePositionLight>(doc).ToList();

            var isEdited = ((System.Collections.Generic.Dictionary<string, object>)operationArgs.OperationParams)?["IsEdited"] as System.Nullable<bool> ?? false;
            // Counts the positions that have a user number rather than taking the highest number,
            // so rows with an empty number, such as "1", "2", "", "3", give 3.
            var maxPositionNumber = docPositions.Count(p => !String.IsNullOrEmpty(p.UserOrdinalNumber));
            var position = doc.DocumentPositions.GetItem<BasePositionLight>(sourceRow, BasePositionLight.Props);
            // A focused row without a user number leaves the document unchanged and returns Ok
            // instead of an error.
            if (String.IsNullOrEmpty(position?.UserOrdinalNumber))
                return Result.Ok(operationArgs);

            // Convert.ToInt32 needs the user number to be numeric text; a value such as "1a"
            // raises FormatException here.
            var newPositionNumber = Convert.ToInt32(position.UserOrdinalNumber);

            //wypełnij atrybuty operacji
            var destinationOperation = metadataDTOFactory.Create<ReplaceDocumentPosition>("ReplaceDocumentPosition", true);
            destinationOperation.NewPositionNumber.Value = newPositionNumber;
            destinationOperation.MaxPositionNumber.Value = maxPositionNumber;


            // The service's own precheck sees the document, the row, the edit flag and the count,
            // and a refusal gives a False result without an error message.
            if (!documentPositionReplacementService.CanExecute(doc, position, isEdited, maxPositionNumber))
                return Result.False(operationArgs);

            // poprzez Move zostanie wykonana sprawdzenie dopuszczalności operacji - czy ogóle możliwa jest zmiana.
            // zwróci -1 jeżeli nie, 0 jeżeli nie wykonana operacja, lub numer miejsca docelowego, jeżeli była wykonana
            var destinationNumber = documentPositionReplacementService.Move(doc, destinationOperation, position, sourceRow);
            if (destinationNumber == -1)
                return Result.Error(operationArgs, 
                    "Skład i ilość poszczególnych elementów wybranego kompletu nie podlegają edycji w oknie dokumentu.");

            // Having handled -1 above, this test catches only 0, the case where Move ran but
            // changed nothing.
            if (destinationNumber <= 0)
                return Result.False(operationArgs);

            //symulacja stuktury operacji zwracającej zmiany dokumentu (na podstawie OperationResult stworzonego w BaseDocumentDetailsViewModel.OperationExecuted(...))
            var res = metadataDTOFactory.GetResult(doc, operationArgs);
            //ustalenie zaznaczenia nowego wiersza
            int destinationRow = System.Linq.Enumerable.FirstOrDefault(documentAllocator.GetDocumentPositionsLight<PrilaDex.Handel.Interfaces.Metadata.DTO.BasePositionLight>(doc).ToList(), p => p.UserOrdinalNumber == destinationNumber.ToString())?._Index ?? -1;
            // UpdateWithoutValidation refreshes only the positions, and CurrentRowIndex moves the
            // focus to the row that was just moved.
            res["UpdateWithoutValidation"] = true;
            res["CurrentRowIndex"] = destinationRow;

            return res;
        }

        /// <summary>
        /// Runs after the grid has appended an empty row, which is read as the last position, and
        /// fills in its numbering, ids and correction fields from the document.
        /// </summary>
        private OperationResult ExecuteAddItemToList(ExecuteOperationArgs operationArgs)
        {
            var doc = CreateInstance(operationArgs);
            var documentPositionsBefore = doc.DocumentPositions.Count;
            var number = 0;
            var userNumber = 0;

            // With no rows there is nothing to set up, so the unchanged document is returned.
            if (documentPositionsBefore == 0)
            {
                return metadataDTOFactory.GetResult(doc, operationArgs);
            }

            // The row read here is the row just appended, so documentPositionsBefore already
            // includes it despite its name.
            var position = doc.DocumentPositions.Get<PrilaDex.Handel.Interfaces.Metadata.DTO.BasePosition>(documentPositionsBefore - 1);

            // A lone row gets number 1; userNumber stays 0, so the user number also becomes "1".
            if (1 == documentPositionsBefore)
            {
                number = documentPositionsBefore;
            }

            // With more rows, the user number follows the previous row: "7" gives "8". An empty or
            // non-numeric previous number leaves userNumber at 0, because TryParse sets 0 on
            // failure.
            if (1 < documentPositionsBefore)
            {
                var previousPosition =
                    doc.DocumentPositions.Get<PrilaDex.Handel.Interfaces.Metadata.DTO.BasePosition>(
                        documentPositionsBefore - 2);
                if (!String.IsNullOrEmpty(previousPosition.UserOrdinalNumber.Value)
                    && Int32.TryParse(previousPosition.UserOrdinalNumber.Value, out userNumber))
                {
                    userNumber = userNumber + 1;
                }

                // As a fallback, takes the last non-empty user number in the whole list and adds
                // one. Last throws when no row has a number.
                if (userNumber == 0)
                {
                    if (Int32.TryParse(
                        doc.DocumentPositions.GetItems<BasePositionLight>(BasePositionLightPropertyHelper.ReindexProperties)
                            .Where(pos => !String.IsNullOrEmpty(pos.UserOrdinalNumber)).Last().UserOrdinalNumber,
                        out userNumber))
                    {
                        userNumber++;
                    }
                }

                // The technical OrdinalNumber always follows the previous row's number; if that
                // row has none, an error message goes to DataXPath, or to "/", and the new row
                // stays unset.
                if (previousPosition.OrdinalNumber.Value.HasValue)
                {
                    number = previousPosition.OrdinalNumber.Value.Value + 1;
                }
                else
                {
                    var result = metadataDTOFactory.GetResult(doc, operationArgs);
                    result.Messages.Add(new DataFieldMessage
                    {
                        Message = "Nie można ustalić numeru pozycji",
                        Severity = MessageSeverity.Error,
                        XPath = operationArgs.DataXPath ?? "/"
                    });

                    return result;
                }
            }

            // Id and ParentId are cleared, and NodeId becomes the row count, so the third row gets
            // NodeId 3. AddNotExistingElement relies on this when it reads row NodeId - 1.
            position.Id.Value = 0;
            // Prefers the number derived from the user numbering and uses the technical number as
            // text only when that numbering gave 0.
            position.UserOrdinalNumber.Value = userNumber == 0 ? number.ToString() : userNumber.ToString();
            position.OrdinalNumber.Value = number;

            position.OriginalDocumentId.Value = baseDocumentHelperService.GetOriginalDocumentId(doc);
            position.CorrectedDocumentId.Value = baseDocumentHelperService.GetCorrectedDocumentId(doc);

            position.ParentId.Value = 0;
            position.NodeId.Value = documentPositionsBefore;
            position.IsDocumentPosition.Value = true;

            // Rows added to a correction document are flagged as new correction positions, and
            // IsEmptyRow in the sort checks this flag.
            position.IsNewCorrectPosition.Value = documentTypeService.IsCorrectionDocType((int)doc.BaseType.Value);

            position.DocumentId.Value = doc.Id.Value;
            position.AccountingPattern.Value = "";
            position.Compensation.Value = 0;

            // Marks the collection changed after its fields were set one by one on the row.
            doc.DocumentPositions.SetModified();

            return metadataDTOFactory.GetResult(doc, operationArgs);
        }

        /// <summary>
        /// Does not remove rows itself. After rows are gone it renumbers, marks the list modified
        /// and brings the totals up to date for the document kind.
        /// </summary>
        private OperationResult ExecuteRemoveItemsFromList(ExecuteOperationArgs operationArgs)
        {
            var doc = CreateInstance(operationArgs);

            ReindexPositions(doc);

            doc.DocumentPositions.SetModified();

            // On trade documents the set rows of sale documents are recalculated from their chosen
            // elements first, and then net, VAT and gross values are recalculated over the
            // document.
            if (doc is TradeBaseDocument tradeBaseDocument)
            {
                var saleDoc = doc as SaleBaseDocument;
                if (saleDoc != null)
                {
                    RecalculateSelectedProductSetPositionBasedOfElements(operationArgs, saleDoc);
                }
                
                vatCalculationService.CalculateNetVatGrossValues(tradeBaseDocument, -1);
            }
            else if (doc is InventoryDocument invDoc)
            {
                // Zapewnienie aktualności podsumowań
                inventoryPositionCalculationService.UpdateInventoryDocumentFooter(invDoc);
            }
            //Ustawienie ForceRefreshGrid powoduje odświeżenie GridControl w momencie zmiany danych w Documents
            if (operationArgs.OperationParams.ContainsKey("ForceRefreshGrid"))
            {
                // The flag is written into the incoming parameters before the result is built, so
                // it ends up set whether or not the key was there already.
                operationArgs.OperationParams["ForceRefreshGrid"] = true;
            }
            else {
                operationArgs.OperationParams.Add("ForceRefreshGrid", true);
            }

            var result = metadataDTOFactory.GetResult(doc, operationArgs);
            // Refreshes only the positions and skips validation of the whole document.
            result["UpdateWithoutValidation"] = true;
            return result;
        }

        /// <summary>
        /// Nothing happens when ItemsForCalculate is absent; when it is present it must be a
        /// List&lt;int&gt; of row indexes, or the cast fails.
        /// </summary>
        private void RecalculateSelectedProductSetPositionBasedOfElements(ExecuteOperationArgs operationArgs, SaleBaseDocument sbDoc)
        {
            if (operationArgs.OperationParams.ContainsKey("ItemsForCalculate"))
            {
                var selectedElements = (List<int>)operationArgs.OperationParams["ItemsForCalculate"];
                salePositionCalculationService.RecalculateSelectedProductSetPositionBasedOfElements(sbDoc, selectedElements);
            }
        }

        /// <summary>
        /// Opens the product of the focused row. In edit mode with a link client and callback, and
        /// on an unissued document, the product window can pick a replacement; otherwise the
        /// product opens for viewing.
        /// </summary>
        private OperationResult ExecuteDisplayProduct(ExecuteOperationArgs operationArgs)
        {
            bool isEdited = operationArgs.GetParam("IsEdited", false);
            ILinkClient client = operationArgs.GetParam("LinkClient", (ILinkClient)null);
            object useLinkAction = operationArgs.GetParam("UseLinkAction", (object)null);

            BaseDocument doc = (BaseDocument)null;
            PrilaDex.Handel.Interfaces.Metadata.DTO.BasePosition position = null;
            // Indexing the dictionary directly needs a FocusedItem key, unlike GetParam; a null or
            // negative value gives a message result.
            int? sourceRow = ((System.Collections.Generic.Dictionary<string, object>)operationArgs.OperationParams)["FocusedItem"] as Nullable<int>;
            if (!sourceRow.HasValue || sourceRow.Value < 0)
                return new OperationResult(operationArgs, "Brak aktywnego wiersza");

            doc = CreateInstance(operationArgs);

            if (doc != null)
            {
                position = doc.DocumentPositions.Get<PrilaDex.Handel.Interfaces.Metadata.DTO.BasePosition>(sourceRow.Value);
            }

            // A row without a product, or a product id of 0, returns an empty result without
            // opening anything.
            var productId = position?.ProductId?.Value ?? 0;
            if (productId == 0)
            {
                return new OperationResult(operationArgs);
            }

            // doc is known to be non-null here, because a non-zero productId can only come from a
            // row read from it.
            if (isEdited && client != null && useLinkAction != null && !doc.IsIssued.Value)
            {
                var action = useLinkAction as Action<OperationResult>;
                if (action != null)
                {
                    // The proxy turns the chosen link data into a one-entry parameter map keyed by
                    // the row's ProductId XPath, so the caller's action writes the new id into
                    // that cell; a null choice does nothing.
                    Action<UseLinkData> useLinkActionProxy = (Action<UseLinkData>)(data =>
                    {
                        if (data == null)
                            return;
                        var operationParams = new Dictionary<string, object>();
                        operationParams.Add((position.ProductId.XPath), data.Id);
                        OperationResult opResult = new OperationResult(operationArgs, operationParams);
                        action(opResult);
                    });
                    hmfNavigator.OpenProduct(productId, client, useLinkActionProxy, false);
                }
            }
            else
            {
                hmfNavigator.OpenProduct(productId, false);
            }
            return new OperationResult(operationArgs);
        }

        /// <summary>
        /// Wykonuje akcję ValueChnaged dla dokumentu
        /// </summary>
        /// <param name="operationArgs">parametry akcji</param>
        /// <returns>wynik wykonania akcji</returns>
        private OperationResult ExecuteValueChanged(ExecuteOperationArgs operationArgs)
        {
            // Reacts to one field edit inside the positions list. Its steps for quantity and unit,
            // product, description and accounting pattern each check whether the event's FieldPath
            // targets their field, and when nothing applies the plain result is returned.
            var doc = documentAllocator.Create<BaseDocument>(operationArgs);
            var result = new OperationResult(operationArgs);

            object objEventParams;
            if (operationArgs.OperationParams.TryGetValue("EventParams", out objEventParams))
            {
                var eventParams = objEventParams as ExecuteEventOperationParams;

                if (eventParams != null)
                {
                    // Events from fields outside the positions element return the plain result and
                    // change nothing.
                    if (!string.Equals(eventParams.FieldName, doc.DocumentPositions.ElementName))
                    {
                        return result;
                    }

                    // Resolves the edited row from the event's field path within the document; if
                    // no row matches, nothing changes.
                    PrilaDex.Handel.Interfaces.Metadata.DTO.BasePosition position = this.documentAllocator.GetDocumentPositionByPath<PrilaDex.Handel.Interfaces.Metadata.DTO.BasePosition>(doc.DocumentPositions, eventParams.FieldPath, doc.XPath);
                    if (position == null)
                        return result;

                    // After a quantity edit the evidence quantity is recalculated first. If the
                    // quantity-change service then refuses the change, the method returns at once,
                    // skipping the reservation update and leaving the document's changes out of
                    // the result.
                    if (position.Quantity.IsField(eventParams.FieldPath, true))
                    {
                        quantityCalculationService.RecalculateEvidenceQuantity(position);
                        
                        decimal adjustedQuantity;
                        if (!positionQuantityChangeService.CanChangePositionQuantity(doc, position, out adjustedQuantity))
                            return result;

                    }

                    // Quantity, unit and reservation-type edits update reservations or deliveries,
                    // but only on rows that have a product.
                    if (position.Quantity.IsField(eventParams.FieldPath, true)
                        || position.UnitOfMeasurement.IsField(eventParams.FieldPath, true)
                        || position.ReservationType.IsField(eventParams.FieldPath, true))
                    {
                        if (position.ProductId.Value != 0)
                        {
                            // A unit change on an inventory position returns before any conversion
                            // or reservation work. On other rows the factor from the new unit to
                            // the evidence unit is fetched from the product, and the evidence
                            // quantity is derived again.
                            if (position.UnitOfMeasurement.IsField(eventParams.FieldPath, true))
                            {
                                if (position is InventoryPosition)
                                {
                                    return result;
                                }

                                decimal conversionFactor = quantityCalculationService.GetConversionFactorUoM(
                                    position.ProductId.Value, position.UnitOfMeasurement.Value,
                                    position.EvidenceUnitOfMeasurement.Value, 0);

                                position.ConversionFactorUoM.Value = conversionFactor;

                                quantityCalculationService.RecalculateEvidenceQuantity(position);
                            }

                            // Inventory rows on a release document recalculate inventory
                            // reservations, inventory rows on other documents update deliveries,
                            // and all other rows use the general reservation recalculation.
                            if (position is InventoryPosition invPos && doc is InventoryDocument invDoc)
                            {
                                if (invDoc.IsRelease.Value)
                                {
                                    reservationsService.RecalculateInventoryReservations(invDoc, invPos, operationArgs);
                                }
                                else
                                {
                                    deliveryService.UpdateDeliveries(invDoc, invPos);
                                }
                                // Ponieważ Rezerwacja z Towary (Magazyn Skumulowany) używa metody z Rezerwacji,
                                // wiec nie musimy jej dodawać.
                            }
                            else
                            {
                                reservationsService.RecalculateReservations(doc, position, operationArgs);
                            }
                        }
                    }

                    // When a non-zero product is chosen over a previous non-zero product, the old
                    // reservation XML on the row is cleared. An unknown product resets the id to
                    // 0; an inactive one only shows a warning and stays.
                    if (position.ProductId.IsField(eventParams.FieldPath, true)
                        && position.ProductId.Value != 0)
                    {
                        var oldProductId = eventParams.OldValue;
                        if (oldProductId is int && (int)oldProductId != 0)
                        {
                            position.Reservations.Xml = "";
                            position.ReservationsDelivery.Xml = "";
                        }

                        PrilaDex.Handel.BusinessLayer.Metadata.Entities.Products.Product product = this.productRepository.GetProduct(position.ProductId.Value);
                        if (product == null)
                        {
                            position.ProductId.Value = 0;
                        }
                        else if (!product.IsActive)
                        {
                            this.popupUIService.ShowMessage(PrilaDex.Handel.ApplicationLayer.Documents.Consts.BaseDocumentMessages.ProductNotActive(product.Shortcut), PrilaDex.Common.Interfaces.PossibleResults.OK, PrilaDex.Common.Interfaces.MessageType.Warning, null, false);
                        }
                    }

                    // Typing a description on a row without product or unit gives it the first
                    // unit of measure by dictionary Position. The unit is set with change
                    // notification so dependent handlers run, and an empty dictionary leaves the
                    // unit empty.
                    if (
                        position.Description.IsField(eventParams.FieldPath, true)
                        && position.ProductId.Value == 0
                        && string.IsNullOrEmpty(position.UnitOfMeasurement.Value))
                    {
                        var units = this._tradeDictionaryElementsService.GetElements("UnitsOfMeasure", null).ToList().OrderBy(u => u.Position);
                        var unit = units.FirstOrDefault();
                        if (unit != null)
                            position.UnitOfMeasurement.SetValueWithValueChanged(unit.Shortcut, operationArgs, null);
                    }

                    // Zapamietywanie wartości AccountingPattern dla wyróżnionych pozycji korekty
                    if (position.AccountingPattern.IsField(eventParams.FieldPath, true)
                        && position.IsCorrectionPosition.Value
                        && !position.IsNewCorrectPosition.Value)
                    {
                        // The row before the edited one, which the first row lacks, takes the same
                        // accounting pattern when it is the corrected row of the same
                        // OrdinalNumber.
                        var positionIndex = doc.DocumentPositions.GetRowIndexByPath(eventParams.FieldPath);
                        if (positionIndex > 0)
                        {
                            dynamic previousPosition = doc.DocumentPositions.Get<SalePosition>((int)positionIndex - 1);
                            if (((PrilaDex.Handel.Interfaces.Metadata.DTO.BasePosition)previousPosition).IsCorrectedPosition.Value 
                                && ((PrilaDex.Handel.Interfaces.Metadata.DTO.BasePosition)previousPosition).OrdinalNumber.Value == position.OrdinalNumber.Value)
                            {
                                ((PrilaDex.Handel.Interfaces.Metadata.DTO.BasePosition)previousPosition).AccountingPattern.Value = position.AccountingPattern.Value;
                                result = metadataDTOFactory.GetResult(doc, operationArgs);
                            }
                        }
                    }

                    // Any event that reached a row returns a result built from the whole document,
                    // so every change made above goes back to the caller.
                    return metadataDTOFactory.GetResult(doc, operationArgs);
                }
            }
            return result;
        }

        private BaseDocument CreateInstance(ExecuteOperationArgs operationArgs)
        {
            return documentAllocator.Create<BaseDocument>(operationArgs);
        }

        /// <summary>
        /// Turns the selected rows into clipboard DTOs that keep each row's set role, parent set
        /// product and description, then hands them to the clipboard service and reports whether
        /// paste is now possible.
        /// </summary>
        private OperationResult ExecuteCopyItemsToClipboard(ExecuteOperationArgs operationArgs)
        {
            var selectedIndexes = operationArgs.GetParam<IEnumerable<int>>("SelectedItems", null) ?? new List<int>();
            if (selectedIndexes.Count() == 0)
            {
                return Result.Error(operationArgs, "Przed wykonaniem operacji zaznacz pozycje do skopiowania.");
            }

            var doc = CreateInstance(operationArgs);

            var docPositions = documentAllocator.GetDocumentPositionsLight<BasePositionLight>(doc).ToList();
            var positions = docPositions.Where(p => selectedIndexes.Contains(p._Index)).ToList();
            IList<IClipboardPositionDTO> elementsToClipboard = new List<IClipboardPositionDTO>();

            /*DTO niezbędne do poprawnego rozpoznania rodzaju elementu*/
            foreach (var p in positions)
            {
                // A row that is neither set nor element is Default; a set row is Set even if it is
                // also flagged as an element; anything else is ElementOfSet.
                var posType = ((!p.IsElementOfSet && !p.IsSet) ? PositionType.Default :
                              (p.IsSet ? PositionType.Set :
                              PositionType.ElementOfSet));
                var parent = p.ParentId;
                // The type test inside the lambda makes the lookup return null for non-elements,
                // so only elements get a parent set product and description, taken from the set
                // row whose NodeId equals their ParentId.
                var parentSet = docPositions.FirstOrDefault(x => x.IsSet && x.NodeId == parent && posType == PositionType.ElementOfSet);
                /*Dodaj pozycje do schowka*/
                elementsToClipboard.Add(new ClipboardPositionDTO(p.ProductId, parent, parentSet?.ProductId, parentSet?.Description, p.NodeId, SetElementStatus.None, p.Description,
                    p.Quantity, p.UnitOfMeasurement, posType, p.NoEditOfSet));
            }

            /*Ewentualne usuwanie niepotrzebnych*/
            var emptyElementsOfSet = elementsToClipboard.Where(x => x.PositionType == PositionType.ElementOfSet && x.ProductId != 0 && !(x.ParentId == x.NodeId));

            // Each copied catalogue set gets a status: AtLeastOneElementHasEmptyProduct when a
            // selected element with a product points at its NodeId, otherwise
            // AllElementsHasEqualQuantity. For example, set node 4 with selected element ParentId
            // 4 and product 17 takes the first status.
            foreach (var setDb in elementsToClipboard.Where(x => x.ProductId != 0 && x.PositionType == PositionType.Set))
            {
                if (!emptyElementsOfSet.Any())
                {
                    setDb.SetElementStatus = SetElementStatus.AllElementsHasEqualQuantity;
                    continue;
                }
                var emptyElem = emptyElementsOfSet.FirstOrDefault(x => x.ParentId == setDb.NodeId);
                setDb.SetElementStatus = emptyElem == null ? SetElementStatus.AllElementsHasEqualQuantity : SetElementStatus.AtLeastOneElementHasEmptyProduct;
            }

            // Przekaż schowek do dokumentu
            _copyPositionsFromClipboardService.AddAndReplace(elementsToClipboard);

            var operationResult = new OperationResult(operationArgs);
            // Paste availability comes from the service after the hand-over, so the UI can enable
            // or disable paste from this flag.
            operationResult["IsClipboardEmpty"] = !_copyPositionsFromClipboardService.CanPaste();

            // Only the text and the in-progress flag are set here.
            operationProgressService.IsOperationInProgress = true;
            operationProgressService.Text = $"Ilość pozycji skopiowanych do schowka:  {elementsToClipboard.Count}";
           
            return operationResult;
        }

        /// <summary>
        /// Pastes one catalogue set from the clipboard. It returns the ids of catalogue elements
        /// whose pasted element rows must then be skipped, and the caller keeps collecting these
        /// ids across the whole paste.
        /// </summary>
        private IList<int> AddSetFromDb(ExecuteOperationArgs operationArgs, BaseDocument doc, IClipboardPositionDTO set, ref bool applyToAll, ref bool remove, bool visibleApplyToAll, Action setProgress)
        {
            
            var singleSet = new List<IClipboardPositionDTO>() { set };
            var elementsOfSetFromClipboard =
                _copyPositionsFromClipboardService.GetElementsOfSetsWithQuantityAndProductId(set.ProductId, set.NodeId);
            // Starts with the set's own product id, so under AlwaysAdd or any unhandled mode the
            // set is always added.
            IList<int> setsFromDb = singleSet.Select(x => x.ProductId).ToList();
            IList<int> elementsOfSetFromDbToOmit = new List<int>();

            // For sets not marked AllElementsHasEqualQuantity, every catalogue element of the set
            // that is absent from the clipboard elements is recorded as an element to skip.
            if (set.SetElementStatus != SetElementStatus.AllElementsHasEqualQuantity)
            {
                if (elementsOfSetFromClipboard.Any())
                {
                    var elements = productRepository.GetProductElements(set.ProductId);
                    foreach (var element in elements)
                    {
                        var elementOfSetFromClipboard = elementsOfSetFromClipboard.FirstOrDefault(x => x.ProductId == element.ElementId);
                        if (elementOfSetFromClipboard == null)
                        {
                            elementsOfSetFromDbToOmit.Add(element.ElementId);
                        }
                    }
                }
            }

            // Summing returns the ids still to add after quantities are merged into existing rows.
            // Checking may drop the set after asking the user and updates the shared applyToAll
            // and remove flags.
            var articleReselected = parametersRepository.GetArticleReselected();
            switch (articleReselected)
            {
                case ArticleReselected.SumQuantitiesExistingPositions:
                    setsFromDb = doubleProductInfo.SumQuantitiesExistingPositions(doc, singleSet.ToList(),
                        GetFieldPath(operationArgs), operationArgs, setProgress);
                    break;
                case ArticleReselected.CheckAndRemoveDoubledProducts:
                    setsFromDb = CheckAndRemoveDoubledProducts(doc, setsFromDb, ref applyToAll, ref remove,
                        visibleApplyToAll);
                    break;
                default:
                    break;
            }

            // A set that is still wanted is added with the clipboard's element rows and
            // quantities, so its elements come from the clipboard rather than from the catalogue
            // alone.
            if (setsFromDb.Any())
            {
                //wyodrębnij pozycje, które zostaly faktycznie dodane
                var setsForAdd =
                    singleSet.Where(x => setsFromDb.Any(y => y == x.ProductId)).ToList();
                
                productSetService.AddNewPositions(setsForAdd, doc, false, true, operationArgs, setProgress, elementsOfSetFromClipboard);

            }
            else if (articleReselected == ArticleReselected.CheckAndRemoveDoubledProducts
                     && remove && set.SetElementStatus == SetElementStatus.AtLeastOneElementHasEmptyProduct
                     && elementsOfSetFromClipboard.Any())
            {
                var elements = productRepository.GetProductElements(set.ProductId);
                foreach (var element in elements)
                {
                    if (!elementsOfSetFromDbToOmit.Any(x => x == element.ElementId))
                    {
                        elementsOfSetFromDbToOmit.Add(element.ElementId);
                    }
                }
            }
            return elementsOfSetFromDbToOmit;
        }

        /// <summary>
        /// Adds one clipboard item as a new row. A sale document with a plain catalogue product, or
        /// an inventory document with a catalogue element that has a parent, goes through the
        /// product-set service. Anything else gets an empty row filled field by field.
        /// </summary>
        private void AddNotExistingElement(ExecuteOperationArgs operationArgs, BaseDocument doc, IClipboardPositionDTO product, Action setProgress, bool docNotTradeBaseDocument = true)
        {
            if (doc is SaleBaseDocument && product.ProductId != 0 && product.PositionType == PositionType.Default)
            {
                
                var products = new List<IClipboardPositionDTO>() {product};
                productSetService.AddNewPositions(products, doc, false, true, operationArgs, setProgress);
                return;
            }

            if (doc is InventoryDocument && product.PositionType == PositionType.ElementOfSet && product.ParentProductId != null && product.ProductId != 0)
            {
                var products = new List<IClipboardPositionDTO>() {product};
                productSetService.AddNewPositions(products, doc, false, true, operationArgs, setProgress);
                return;
            }

            // SessionWithoutGUI marks this as a row creation without user interaction.
            Dictionary<string, object> operationParams = new Dictionary<string, object> { { "SessionWithoutGUI", true } };
            var newPosition = doc.AddNewPosition(operationArgs, null, product.Quantity, operationParams);

            // An element keeps its set role only if its clipboard parent is already on the
            // document; elements whose parent is missing are pasted as ordinary rows without
            // element or no-edit flags.
            var cp = product.PositionType == PositionType.ElementOfSet && product.NodeId != product.ParentId && productSetService.IsPastedFromClipboardElementOfSetHaveParentOnDocument(doc, product);
            // The parent id comes from the clipboard only for such elements and only when
            // docNotTradeBaseDocument is true; otherwise the row's own clipboard NodeId is used.
            var parentdId = cp && docNotTradeBaseDocument ? product.ParentId : product.NodeId;
            var isSet = product.PositionType == PositionType.Set;
            var isElementOfSet = product.PositionType == PositionType.ElementOfSet && cp;
            var noEditOfSet = product.NoEditOfSet && cp;

            // Relies on NodeId being the 1-based row position, as set in AddItemToList, to find
            // the row just added.
            var newPos = doc.DocumentPositions.Get<BasePosition>(newPosition.NodeId.Value - 1);

            newPos.ParentId.SetValue(parentdId);
            // Rows without a catalogue product keep ProductId unset, so only their description,
            // unit and quantity identify them.
            if (product.ProductId != 0)
            {
                newPos.ProductId.SetValueWithValueChanged(product.ProductId, operationArgs, null);
            }
            // Description and unit are set after ProductId, so the clipboard's text and unit are
            // the final values even if the product change fills them in.
            newPos.Description.SetValueWithValueChanged(product.Description, operationArgs, null);
            newPos.UnitOfMeasurement.SetValueWithValueChanged(product.UnitOfMeasurement, operationArgs, null);
            newPos.IsSet.SetValueWithValueChanged(isSet, operationArgs, null);
            newPos.IsElementOfSet.SetValueWithValueChanged(isElementOfSet, operationArgs, null);
            newPos.NoEditOfSet.SetValueWithValueChanged(noEditOfSet, operationArgs, null);
            newPos.ParentId.SetValueWithValueChanged(parentdId, operationArgs, null);
            newPos.Quantity.SetValueWithValueChanged(product.Quantity, operationArgs, null);

            newPos.SetModified();
        }

        /// <summary>
        /// Funkcja do dodania pozycji ze schowka, będącej kompletem, którego nie znaleziono w bazie danych (nie istnieje jako pozycja danego dokumentu)
        /// Dodaje komplet oraz jego elementy.
        /// </summary>
        /// <param name="operationArgs"></param>
        /// <param name="doc"></param>
        /// <param name="set"></param>
        /// <param name="applyToAll"></param>
        /// <param name="remove"></param>
        /// <param name="visibleApplyToAll"></param>
        /// <param name="setProgress"></param>
        /// <returns></returns>
        private IList<IClipboardPositionDTO> AddSetWithoutProductId(ExecuteOperationArgs operationArgs, BaseDocument doc,
            IClipboardPositionDTO set, ref bool applyToAll, ref bool remove, bool visibleApplyToAll, Action setProgress)
        {
            // Only trade documents add non-catalogue sets; other documents just advance the
            // progress. The list returned holds the clipboard elements of a declined set, and the
            // caller later uses it to skip them by description and parent description.
            var singleSet = new List<IClipboardPositionDTO>() { set };
            var elementsOfSetFromClipboard =
                _copyPositionsFromClipboardService.GetElementsOfSetsWithQuantityAndWitoutProductId(set.Description, set.NodeId);

            List<IClipboardPositionDTO> doubledProducts = new List<IClipboardPositionDTO>();

            if (doc is TradeBaseDocument tradeBaseDocument)
            {
                foreach(var product in singleSet)
                {
                    // Purchase documents skip non-catalogue set heads, which matches the notice
                    // ShowNonCatalogPasteInfo gives for them.
                    if ((doc is PurchaseBaseDocument) && product.ProductId == 0 && product.PositionType == PositionType.Set)
                    {
                        continue;
                    }
                    var articleReselection = parametersRepository.GetArticleReselected();
                    switch (articleReselection)
                    {
                        // usuwanie istniejących towarów z listy nie dotyczy usług nieindeksowanych (towary bez elementów kartotek)
                        case ArticleReselected.AlwaysAdd:
                            AddNotExistingElement(operationArgs, doc, product, null, true);
                            break;
                        case ArticleReselected.SumQuantitiesExistingPositions:
                            // Summing merges into an existing non-catalogue set row with the same
                            // description and unit, so 2 on the document plus 3 pasted gives 5 on
                            // that row, which is then recalculated in place with prices.
                            var existingPosition = doc.DocumentPositions.GetItems<SaleBasePositionLight>(SaleBasePositionLight.Props)?.FirstOrDefault(
                                p =>
                                    p.ProductId == 0 &&
                                    p.Description == product.Description 
                                    && p.UnitOfMeasurement == product.UnitOfMeasurement 
                                    && p.IsSet

                            );
                            if (existingPosition != null)
                            {
                                existingPosition.Quantity += product.Quantity;
                                doc.DocumentPositions.SetItem(existingPosition, SaleBasePositionLight.Props);

                                var efficientCalculationRequest = new EfficientCalculationRequest
                                {
                                    Document = (SaleBaseDocument)tradeBaseDocument,
                                    Position = existingPosition.GetXSourceRow<SaleBasePosition>(),
                                    Calculation = RecalculateVariant.CalculateInRow,
                                    FieldPath = this.GetFieldPath(operationArgs),
                                    Prices = true,
                                    PositionLight = existingPosition
                                };

                                salePositionCalculationService.EfficientCalculation(efficientCalculationRequest);
                            }
                            else
                            {
                                AddNotExistingElement(operationArgs, doc, product, null, true);
                            }
                            break;
                        case ArticleReselected.CheckAndRemoveDoubledProducts:
                            // The prompt appears only when the document has rows and parameter
                            // 1210 is 1; when it does not appear, the set is added. Once
                            // applyToAll is true, the last answer is reused without asking.
                            var docPos = doc.DocumentPositions.GetItems<BasePositionLight>(BasePositionLight.Props);
                            // Pytaj o każdy towar z osobna (dlatego nie ma na wejście całego schowka)
                            if (docPos != null && parametersRepository.GetParameterById(1210).NumericValue == 1)
                            {
                                if (!applyToAll)
                                {
                                    var result = doubleProductInfo.AskIfShouldAddDoubledProduct(docPos,
                                        product.Description, product.UnitOfMeasurement,
                                        product.PositionType == PositionType.Set,
                                        product.PositionType == PositionType.ElementOfSet, product.ProductId, visibleApplyToAll);
                                    // remove is the negation of the first value of the answer, and
                                    // the caller's shared flag carries it on to later items.
                                    remove = !result.Item1;
                                    applyToAll = result.Item2;
                                }

                                if (remove)
                                {
                                    if (elementsOfSetFromClipboard.Any())
                                    {
                                        doubledProducts.AddRange(elementsOfSetFromClipboard);
                                    }
                                    continue;
                                }
                            }
                            // standardowe wykonanie gdy (productReselectItem == 1)  || (productReselectItem != 1 && !remove)
                            AddNotExistingElement(operationArgs, doc, product, null, true);
                            break;
                        default:
                            break;
                    }

                    // Progress advances once per pasted item, and items skipped with continue do
                    // not advance it.
                    setProgress?.Invoke();
                }
            }
            else 
            {
                setProgress?.Invoke();
            }
            return doubledProducts;
        }

        /// <summary>
        /// Pastes one catalogue product. Summing merges it into matching rows, checking may drop it
        /// after the prompt, and whatever is left goes through the product-set service.
        /// </summary>
        private void AddDefaultElementWithProductId(ExecuteOperationArgs operationArgs, BaseDocument doc, IClipboardPositionDTO pos, ref bool applyToAll, ref bool remove, bool visibleApplyToAll, Action setProgress)
        {
            var singleProduct = new List<IClipboardPositionDTO>() { pos };
            IList<int> productsFromDb = singleProduct.Select(x => x.ProductId).ToList();

            var articleReselected = parametersRepository.GetArticleReselected();

            switch (articleReselected)
            {
                // nie stosuj do pozycji, która nie ma sumy już na dokumencie
                case ArticleReselected.SumQuantitiesExistingPositions:
                    productsFromDb = doubleProductInfo.SumQuantitiesExistingPositions(doc, singleProduct.ToList(),
                        GetFieldPath(operationArgs), operationArgs, setProgress);
                    break;
                case ArticleReselected.CheckAndRemoveDoubledProducts:
                    productsFromDb = CheckAndRemoveDoubledProducts(doc, productsFromDb, ref applyToAll, ref remove, visibleApplyToAll);
                    break;
                default:
                    break;
            }
            
            // Under AlwaysAdd or any other mode the single product id stays in the list, so the
            // product is added.
            if(productsFromDb.Any())
            {
                var productsToAdd = singleProduct.Where(x => productsFromDb.Any(y => y == x.ProductId)).ToList();

                if (productsToAdd.Any())
                    productSetService.AddNewPositions(productsToAdd, doc, false, true, operationArgs, setProgress);

            }
        }

        /// <summary>
        /// Skips an element whose set was cut down, and otherwise pastes it either as a catalogue
        /// product or through the general row path.
        /// </summary>
        private void AddElementOfSet(ExecuteOperationArgs operationArgs, BaseDocument doc, IClipboardPositionDTO pos, IList<int> elementsOfSetFromDbToOmit, IList<IClipboardPositionDTO> elementsOfSetNotFromDbToOmit, ref bool applyToAll, ref bool remove, bool visibleApplyToAll, Action setProgress)
        {

            // dodaj normalnie, jeżeli niekompletny - nie dodawaj
            if (pos.PositionType == PositionType.ElementOfSet)
            {
                // An element is skipped when its product is in the catalogue skip list with a
                // parent product set, or when a declined non-catalogue set listed it by
                // description and parent description. For example, with skip list [17], element
                // product 17 under parent product 5 is skipped.
                if (elementsOfSetFromDbToOmit != null && (   
                    elementsOfSetFromDbToOmit.Any(x => x == pos.ProductId && pos.ProductId != 0 && pos.ParentProductId != 0) ||
                    elementsOfSetNotFromDbToOmit != null && elementsOfSetNotFromDbToOmit.Any(
                        x => x.Description == pos.Description && x.ParentDescription == pos.ParentDescription)))
                {
                    setProgress?.Invoke();
                    return;
                }
            }
            // teraz możemy dodać

            // w dokumentach z rejestrem VAT na wejśćie mogą zostać wprowadzone elementy kompletów bez głowicy kompletu.
            // elementy te trzeba wylapać
            if (doc is TradeBaseDocument 
                && pos.PositionType == PositionType.ElementOfSet 
                && pos.ProductId != 0 
                && pos.ParentProductId != null)
            {
                AddDefaultElementWithProductId(operationArgs, doc, pos, ref applyToAll, ref remove, visibleApplyToAll, setProgress);
            }
            else
                AddDefaultElementProductId(operationArgs, doc, pos, ref applyToAll, ref remove, visibleApplyToAll, setProgress);
        }

        /// <summary>
        /// Passes the item on with effectivePositionType as its type. A copy is built when the
        /// types differ, so pos itself keeps its original type.
        /// </summary>
        private void AddElementOfSet(ExecuteOperationArgs operationArgs, BaseDocument doc, IClipboardPositionDTO pos, PositionType effectivePositionType,
               IList<int> elementsOfSetFromDbToOmit, IList<IClipboardPositionDTO> elementsOfSetNotFromDbToOmit, ref bool applyToAll, ref bool remove, bool visibleApplyToAll, Action setProgress)
        {
            if (pos.PositionType == effectivePositionType)
            {
                AddElementOfSet(operationArgs, doc, pos, elementsOfSetFromDbToOmit, elementsOfSetNotFromDbToOmit, ref applyToAll, ref remove, visibleApplyToAll, setProgress);
            }
            else
            {
                // Retyped as Default, the element escapes the skip check and the trade-document
                // branch and is added through AddDefaultElementProductId as a plain row.
                var elementOfSet = new ClipboardPositionDTO(pos.ProductId, pos.ParentId, pos.ParentProductId, pos.ParentDescription, pos.NodeId, pos.SetElementStatus,
                  pos.Description, pos.Quantity, pos.UnitOfMeasurement, effectivePositionType, pos.NoEditOfSet);
                AddElementOfSet(operationArgs, doc, elementOfSet, elementsOfSetFromDbToOmit, elementsOfSetNotFromDbToOmit, ref applyToAll, ref remove, visibleApplyToAll, setProgress);
            }
        }

        /// <summary>
        /// Handles items without a catalogue product and all remaining fallbacks. For summing it
        /// matches existing rows per document kind: light rows for sale documents, full rows for
        /// inventory documents, and full rows for the rest.
        /// </summary>
        private void AddDefaultElementProductId(ExecuteOperationArgs operationArgs, BaseDocument doc, IClipboardPositionDTO pos, ref bool applyToAll, ref bool remove, bool visibleApplyToAll, Action setProgress)
        {
            var singleProduct = new List<IClipboardPositionDTO>() { pos };
            var productsFromClipboard = new List<IClipboardPositionDTO>();
            productsFromClipboard.AddRange(singleProduct);

            // The sale-document rows are read once before the loop, and each match below is made
            // against this list.
            IList<SaleBasePositionLight> documentPositions = doc.DocumentPositions.GetItems<SaleBasePositionLight>(SaleBasePositionLight.Props);

            // noProductsAllowed is true for non-trade documents and is passed on as
            // AddNotExistingElement's docNotTradeBaseDocument flag.
            var noProductsAllowed = !(doc is TradeBaseDocument);
            var addDeliveryService = doc is InventoryDocument;
            var addPurchasePosition = doc is PurchaseDocument;

            foreach (var product in productsFromClipboard)
            {
                // Non-catalogue items cannot be pasted into non-trade documents and are skipped
                // with a progress step.
                if ((product.ProductId == 0) && !(doc is TradeBaseDocument))
                {
                    setProgress?.Invoke();
                    continue;
                }
                var productReselectItem = parametersRepository.GetArticleReselected();
                switch (productReselectItem)
                {
                    // usunięcie istniejących towarów z listy nie dotyczy usług nieindeksowanych (towary bez elementów kartotek)
                    case ArticleReselected.AlwaysAdd:
                        AddNotExistingElement(operationArgs, doc, product, null, noProductsAllowed);
                        break;
                    case ArticleReselected.SumQuantitiesExistingPositions:

                        bool isElementOfSet = product.PositionType == PositionType.ElementOfSet;

                        //Komplety
                        if (doc is SaleBaseDocument saleDocument)
                        {
                            SaleBasePositionLight existingPosition = null;
                            // An element first looks for a non-set element row under the same
                            // ParentId with the same unit, matching on description when neither
                            // has a product and on product id otherwise. A null unit on the row
                            // counts as empty text.
                            if (isElementOfSet)
                            {
                                existingPosition =
                                    documentPositions.FirstOrDefault(
                                        p => 
                                        {
                                            if(!(p.IsSet) && (p.UnitOfMeasurement ?? "") == product.UnitOfMeasurement 
                                                && p.IsElementOfSet 
                                                && p.ParentId == product.ParentId)
                                            {
                                                return (p.ProductId == 0 &&
                                                        p.Description == product.Description) ||
                                                        (p.ProductId != 0 && p.ProductId == product.ProductId);
                                            }
                                            return false;
                                        });
                            }

                            // Failing that, it looks for a row with the same product, unit,
                            // description and set and element flags.
                            existingPosition = existingPosition ?? documentPositions.FirstOrDefault(
                                p =>
                                {
                                    if (p.ProductId == product.ProductId && (p.UnitOfMeasurement ?? "") == product.UnitOfMeasurement && p.IsElementOfSet == (product.PositionType == PositionType.ElementOfSet) && p.IsSet == (product.PositionType == PositionType.Set))
                                    {
                                        return p.Description == product.Description;
                                    }
                                    return false;
                                });


                            if (existingPosition != null)
                            {
                                // The matched row gets the pasted quantity added and is
                                // recalculated in place with prices, as in AddSetWithoutProductId.
                                existingPosition.Quantity += product.Quantity;
                                doc.DocumentPositions.SetItem<SaleBasePositionLight>(existingPosition, SaleBasePositionLight.Props);

                                var efficientCalculationRequest = new EfficientCalculationRequest
                                {
                                    Document = saleDocument,
                                    Position = existingPosition.GetXSourceRow<SaleBasePosition>(),
                                    Calculation = RecalculateVariant.CalculateInRow,
                                    FieldPath = this.GetFieldPath(operationArgs),
                                    Prices = true,
                                    PositionLight = existingPosition
                                };

                                salePositionCalculationService.EfficientCalculation(efficientCalculationRequest);
                            }
                            else
                            {
                                AddNotExistingElement(operationArgs, doc, product, null, noProductsAllowed);
                            }
                        }
                        //Dokumenty magazynowe
                        else if (addDeliveryService)
                        {
                            // Inventory documents match the same way on full rows, but an element
                            // is expected only when the pasted item also has a non-zero parent
                            // product.
                            var positions = doc.DocumentPositions.GetItems<InventoryPosition>();
                            InventoryPosition existingPosition = null;
                            if (isElementOfSet)
                            {
                                existingPosition =
                                    positions.FirstOrDefault(
                                        p => 
                                        {
                                            if(!p.IsSet.Value && (p.UnitOfMeasurement.Value ?? "") == product.UnitOfMeasurement 
                                                && p.IsElementOfSet.Value 
                                                && p.ParentId.Value == product.ParentId)
                                            {
                                                return (p.ProductId.Value == 0 &&
                                                        p.Description.Value == product.Description) ||
                                                       (p.ProductId.Value != 0 && p.ProductId.Value == product.ProductId);
                                            }
                                            return false;
                                        });
                            }

                            existingPosition = existingPosition ?? positions.FirstOrDefault(
                                p =>
                                {
                                    if (p.ProductId.Value == product.ProductId && (p.UnitOfMeasurement.Value ?? "") == product.UnitOfMeasurement)
                                    {
                                        return p.IsElementOfSet.Value == (product.ParentProductId != 0 && product.PositionType == PositionType.ElementOfSet) && p.IsSet.Value == (product.PositionType == PositionType.Set)
                                          && p.Description.Value == product.Description;
                                    }
                                    return false;
                                });

                            if (existingPosition != null)
                            {
                                // Setting the quantity with change notification lets the row's
                                // dependent calculations run before the row is marked modified.
                                existingPosition.Quantity.SetValueWithValueChanged(existingPosition.Quantity.Value + product.Quantity, operationArgs, null);
                                existingPosition.SetModified();
                            }
                            else
                            {
                                AddNotExistingElement(operationArgs, doc, product, null, noProductsAllowed);
                            }
                        }
                        //Dokumenty niemagazynowe - Zamówienie i oferta
                        else
                        {
                            var positions = doc.DocumentPositions.GetItems<PrilaDex.Handel.Interfaces.Metadata.DTO.BasePosition>();
                            PrilaDex.Handel.Interfaces.Metadata.DTO.BasePosition existingPosition = null;
                            if (isElementOfSet)
                            {
                                existingPosition = positions.FirstOrDefault(
                                        p =>
                                        {
                                            if(!p.IsSet.Value)
                                            {
                                                if((p.UnitOfMeasurement.Value ?? "") == product.UnitOfMeasurement && p.IsElementOfSet.Value && p.ParentId.Value == product.ParentId)
                                                {
                                                    return (p.ProductId.Value == 0 && p.Description.Value == product.Description) || 
                                                    (p.ProductId.Value != 0 && p.ProductId.Value == product.ProductId);
                                                }
                                            }
                                            return false;
                                        });
                            }

                            existingPosition = existingPosition ?? positions.FirstOrDefault(
                                p =>
                                {
                                    if (p.ProductId.Value == product.ProductId && (p.UnitOfMeasurement.Value ?? "") == product.UnitOfMeasurement)
                                    {
                                        return p.IsElementOfSet.Value == (product.PositionType == PositionType.ElementOfSet) && p.IsSet.Value == (product.PositionType == PositionType.Set) && 
                                            p.Description.Value == product.Description;
                                    }
                                    return false;
                                });

                            // On purchase documents, if no strict match was found, the same
                            // product, unit and description match whatever the set flags.
                            if (existingPosition == null && addPurchasePosition)
                            {
                                existingPosition = positions.FirstOrDefault(
                                    p =>
                                    {
                                        if (p.ProductId.Value == product.ProductId && (p.UnitOfMeasurement.Value ?? "") == product.UnitOfMeasurement)
                                        {
                                            return p.Description.Value == product.Description;
                                        }
                                        return false;
                                    });
                            }

                            // A quantity is merged only into a purchase row of a purchase
                            // document; for other documents, orders and offers alike, a new row is
                            // added even when a match was found.
                            if (existingPosition is PurchasePosition && doc is PurchaseDocument)
                            {

                                existingPosition.Quantity.SetValueWithValueChanged(existingPosition.Quantity.Value + product.Quantity, operationArgs, null);
                                existingPosition.SetModified();
                            }
                            else
                            {
                                AddNotExistingElement(operationArgs, doc, product, null, noProductsAllowed);
                            }
                        }
                        break;
                    case ArticleReselected.CheckAndRemoveDoubledProducts:
                        var docPos = doc.DocumentPositions.GetItems<BasePositionLight>(BasePositionLight.Props);
                        if (docPos != null && parametersRepository.GetParameterById(1210).NumericValue == 1)
                        {

                            if (!applyToAll)
                            {
                                // The element flag shown in the prompt is false on purchase
                                // documents. On other non-inventory documents it is true for any
                                // element, and on inventory documents only for elements without a
                                // parent description.
                                var isInventoryItem = !addPurchasePosition && ((product.PositionType == PositionType.ElementOfSet
                                                                                   && !addDeliveryService) ||
                                                                                  (addDeliveryService &&
                                                                                   product.PositionType ==
                                                                                   PositionType.ElementOfSet &&
                                                                                   string.IsNullOrEmpty(product.ParentDescription)));
                                var result = doubleProductInfo.AskIfShouldAddDoubledProduct(docPos,
                                    product.Description, product.UnitOfMeasurement,
                                    product.PositionType == PositionType.Set,
                                    isInventoryItem, product.ProductId, visibleApplyToAll);
                                remove = !result.Item1;
                                applyToAll = result.Item2;
                            }

                            if (remove)
                            {
                                continue;
                            }
                        }

                        // With no prompt, or an answer to keep the item, the item is added; any
                        // mode not handled by this switch adds nothing.
                        AddNotExistingElement(operationArgs, doc, product, null, noProductsAllowed);
                        break;
                }

                if (setProgress != null)
                    setProgress();
            }
        }

        #region Wklejanie z schowka

        /// <summary>
        /// Wklejanie elementów ze schowka (portable dictionary)
        /// </summary>
        /// <param name="operationArgs"></param>
        /// <returns></returns>
        private OperationResult ExecuteAddItemsFromClipboard(ExecuteOperationArgs operationArgs)
        {
            // Pastes every clipboard item into the document in clipboard order, then renumbers,
            // updates the VAT register for the new rows and focuses the first pasted row.
            if (!_copyPositionsFromClipboardService.CanPaste())
            {
                return Result.Error(operationArgs, "Brak pozycji w schowku do wklejenia, schowek jest pusty");
            }

            using (var context = new OperationContext())
            {
                var dataName = DocumentDataName(operationArgs);
                // Works on a clone whose DataXPath is the document root, so the whole document is
                // loaded while the original arguments stay untouched for the result.
                var opArgs = operationArgs.Clone();
                opArgs.DataXPath = new[] {dataName}.JoinWithRoot();
                var doc = CreateDocument(opArgs);

                // Empty rows are removed before counting, so documentPositionsBefore is the index
                // of the first pasted row.
                documentPositionsRemover.RemoveEmptyPositions(doc);
                int documentPositionsBefore = doc.DocumentPositions.Count;

                try
                {
                    operationProgressService.IsOperationInProgress = true;
                    operationProgressService.Text = "Trwa dodawanie pozycji ...";

                    Action<int> setProgressMaximum =
                        cnt =>
                        {
                            operationProgressService.Minimum = 0;
                            operationProgressService.Maximum = cnt;
                        };

                    Action setProgress = () =>
                    {
                        operationProgressService.SetProgress();
                    };

                    // applyToAll and remove are shared across all items, so one "apply to all"
                    // answer covers the rest of the paste; the option is offered only when more
                    // than one item is pasted.
                    bool applyToAll = false;
                    bool remove = true;

                    bool visibleApplyToAll = _copyPositionsFromClipboardService.GetAll().Count() > 1;
                    var elementsOfSetToOmit = new List<int>();

                    // lista elementów do dodania
                    var elementsToAdd = new List<IClipboardPositionDTO>();

                    // wszystkie elementy
                    var clipboardPositions = _copyPositionsFromClipboardService.GetAll();

                    var saleDocument = doc as SaleDocument;
                    // Shows at most one notice about non-catalogue items before any row is added.
                    ShowNonCatalogPasteInfo(doc, saleDocument, clipboardPositions);

                    setProgressMaximum(clipboardPositions.Count());

                    // Position changes are bracketed by Begin and End calls on the document.
                    doc.BeginPositionOperations();

                    // The skip lists built from sets only affect elements met after their set in
                    // the clipboard sequence.
                    foreach (var elementToAdd in clipboardPositions)
                    {
                        switch (elementToAdd.PositionType)
                        {
                            case PositionType.Set:
                                // Non-catalogue set heads are not pasted into correction
                                // documents, since their branch runs only on non-correction
                                // documents.
                                if(elementToAdd.ProductId != 0)
                                {
                                    var elements = AddSetFromDb(operationArgs, doc, elementToAdd, ref applyToAll,
                                        ref remove, visibleApplyToAll, setProgress);
                                    if (elements.Any())
                                    {
                                        elementsOfSetToOmit.AddRange(elements);
                                    }
                                }
                                else if(!doc.IsCorrection.Value)
                                {
                                    var products = AddSetWithoutProductId(operationArgs, doc, elementToAdd, ref applyToAll, ref remove, visibleApplyToAll, setProgress);
                                    if (products.Any())
                                    {
                                        elementsToAdd.AddRange(products);
                                    }
                                    
                                }
                            break;
                            case PositionType.ElementOfSet:
                                // On correction documents an element whose clipboard parent is a
                                // non-catalogue set is pasted as a Default row, because that set
                                // head was not pasted.
                                if(doc.IsCorrection.Value && clipboardPositions.Any(x => x.NodeId == elementToAdd.ParentId && x.ProductId == 0))
                                {
                                    AddElementOfSet(operationArgs, doc, elementToAdd, PositionType.Default, elementsOfSetToOmit, elementsToAdd, ref applyToAll, ref remove, visibleApplyToAll, setProgress);
                                }
                                else
                                {
                                    AddElementOfSet(operationArgs, doc, elementToAdd, elementsOfSetToOmit, elementsToAdd, ref applyToAll, ref remove, visibleApplyToAll, setProgress);
                                }
                                break;
                            // Wklejanie pozycji produktu
                            case PositionType.Default:
                            default:
                                if (elementToAdd.ProductId != 0)
                                {
                                    AddDefaultElementWithProductId(operationArgs, doc, elementToAdd, ref applyToAll, ref remove, visibleApplyToAll, setProgress);
                                }
                                else
                                {
                                    AddDefaultElementProductId(operationArgs, doc, elementToAdd, ref applyToAll, ref remove, visibleApplyToAll, setProgress);
                                }
                                break;
                        }
                    }

                    // Renumbering comes before the VAT pass; the pass covers rows from
                    // documentPositionsBefore to the end, so with 3 rows before and 2 pasted it
                    // visits rows 3 and 4.
                    ReindexPositions(doc);

                    // lista pozycji do recalculate VAT
                    if (doc is TradeBaseDocument tradeDoc)
                    {
                        var count = doc.DocumentPositions.Count;
                        for (var i = documentPositionsBefore; i < count; i++)
                        {
                            var documentPosition = doc.DocumentPositions.Get<TradeBasePosition>(i);
                            vatCalculationService.UpdateVatRegister(documentPosition, tradeDoc);
                        }
                    }

                    doc.EndPositionOperations();
                }
                finally
                {
                    // The progress window closes even when a paste step throws.
                    operationProgressService.CloseOnIdle("Trwa generowanie dokumentu ...");
                }

                var result = metadataDTOFactory.GetResult(doc, operationArgs);

                result["UpdateWithoutValidation"] = true; //Ustawienie UpdateWithoutValidation żeby nie odświeżać całego documentu a tylko DocumentPositions
                // GridPath, CurrentRowIndex and CurrentColumn focus the quantity cell of the first
                // pasted row.
                result["GridPath"] = doc.DocumentPositions.XPath;
                result["CurrentRowIndex"] = documentPositionsBefore;
                result["CurrentColumn"] = "Quantity";

                return result;
            }
        }

        /// <summary>
        /// The checks run in order and stop at the first notice: non-catalogue items on a non-trade
        /// document, then non-catalogue items on a sale correction, then non-catalogue set heads on
        /// a purchase document.
        /// </summary>
        private void ShowNonCatalogPasteInfo(PrilaDex.Handel.Interfaces.Metadata.DTO.BaseDocument doc, SaleDocument saleDoc, IEnumerable<IClipboardPositionDTO> elementsToAdd)
        {
            if (elementsToAdd == null)
            {
                return;
            }

            var containsNonCatalogItems = elementsToAdd.Any(x => x.ProductId == 0);
            var containsNonCatalogSetItems = elementsToAdd.Any(p => p.ProductId == 0 && p.PositionType == PositionType.Set);

            if (!(doc is TradeBaseDocument) && containsNonCatalogItems)
            {
                popupUIService.ShowMessage("Elementy niekartotekowe zostaną pominięte dla tego typu dokumentu", PossibleResults.OK, MessageType.Information);
                return;
            }

            // saleDoc is the document cast to SaleDocument, so this notice applies only to sale
            // correction documents.
            if ((saleDoc?.IsCorrection?.Value == true) && containsNonCatalogItems)
            {
                popupUIService.ShowMessage("Nagłówki kompletów niekartotekowych zostaną pominięte dla tego typu dokumentu", PossibleResults.OK, MessageType.Information);
                return;
            }

            if ((doc is PurchaseBaseDocument) && containsNonCatalogSetItems)
            {
                popupUIService.ShowMessage("Nagłówki kompletów niekartotekowych zostaną pominięte dla tego typu dokumentu", PossibleResults.OK, MessageType.Information);
            }

        }

        #endregion

        #region Wklejanie z kartotek

        /// <summary>
        /// Opens the product chooser, with multiple selection for a Multi link type, and returns at
        /// once. The positions are added later, in the callback, once the user has picked products.
        /// </summary>
        private OperationResult ExecuteAddItemsFromCardIndex(ExecuteOperationArgs operationArgs)
        {
            var client = operationArgs.GetParam<ILinkClient>("LinkClient", null);
            var useLinkAction = operationArgs.GetParam<object>("UseLinkAction", null);
            var linkType = operationArgs.GetParam<PrilaDex.App.Interfaces.Enums.LinkType?>("LinkType", null);
            // Without a callback from the caller there is no way to deliver the result, so the
            // operation returns false.
            Action<OperationResult> operationAction = useLinkAction as Action<OperationResult>;
            if (operationAction != null)
            {
                // The callback ignores an empty choice. Otherwise it runs ExecuteClientUse on
                // cloned arguments that carry the chosen data, under a wait cursor, and passes
                // that result to the caller's action.
                Action<UseLinkData> action = data =>
                {
                    if (data != null && data.Items?.Count() > 0)
                    {
                        var clientUseArgs = operationArgs.Clone();
                        clientUseArgs.OperationParams.Add("UseLinkData", data);
                        using (new WaitCursor())
                        {
                            var clientUseResult = ExecuteClientUse(clientUseArgs);
                            operationAction(clientUseResult);
                        }
                    }
                };
                if (linkType != null && linkType == PrilaDex.App.Interfaces.Enums.LinkType.Multi)
                {
                    hmfNavigator.ChooseProducts(client, action);
                }
                else
                {
                    hmfNavigator.ChooseProduct(client, action);
                }
                return new OperationResult(operationArgs);
            }

            return new OperationResult(operationArgs, false);
        }

        /// <summary>
        /// </summary>
        /// <param name="operationArgs"></param>
        /// <returns></returns>
        private OperationResult ExecuteClientUse(ExecuteOperationArgs operationArgs)
        {
            // Adds the products chosen from the card index, applies the article-reselection rules,
            // runs the report procedure for the new rows and focuses the first added row.
            using (var context = new OperationContext())
            {
                OperationResult result = new OperationResult(operationArgs);
                var dataName = DocumentDataName(operationArgs);
                var opArgs = operationArgs.Clone();
                opArgs.DataXPath = new[] { dataName }.JoinWithRoot();
                var doc = CreateDocument(opArgs);

                // Empty rows are removed before counting, so documentPositionsBefore is the index
                // of the first added row.
                documentPositionsRemover.RemoveEmptyPositions(doc);
                int documentPositionsBefore = doc.DocumentPositions.Count;

                object value;
                if (operationArgs.OperationParams.TryGetValue("UseLinkData", out value))
                {
                    var linkData = value as UseLinkData;
                    if (linkData != null)
                    {
                        try
                        {
                            operationProgressService.IsOperationInProgress = true;
                            operationProgressService.Text = "Trwa dodawanie pozycji ...";
                            IList<int> items = linkData.Items.ToList();
                            // An amount of 0 is treated as 1, so each chosen product gets at least
                            // one unit.
                            var amount = linkData.Amount == 0 ? 1 : linkData.Amount;
                            var articleReselection = parametersRepository.GetArticleReselected();
                            switch (articleReselection)
                            {
                                // The guarded case is tested first: under summing, a set that
                                // cannot be pasted gives an error, and the finally block still
                                // closes the progress window.
                                case ArticleReselected.SumQuantitiesExistingPositions when !productSetService.CanPasteSetFromCardIndex(doc, items, articleReselection):
                                    return Result.Error(operationArgs, "Nie można zmieniać ilości kompletu rozliczonego w całości ilościowo.");
                                case ArticleReselected.SumQuantitiesExistingPositions:
                                    items = doubleProductInfo.SumQuantitiesExistingPositions(doc, items, amount,
                                        GetFieldPath(operationArgs));
                                    break;
                                case ArticleReselected.CheckAndRemoveDoubledProducts:
                                    // The version without a prompt is used here, so doubled
                                    // products are removed without asking.
                                    items = CheckAndRemoveDoubledProducts(doc, items);
                                    break;
                                default:
                                    break;
                            }

                            IList<INewPosition> newPositions = null;
                            if (items != null && items.Any())
                            {
                                Action<int> setProgressMaximum =
                                    cnt =>
                                    {
                                        operationProgressService.Minimum = 0;
                                        operationProgressService.Maximum = cnt;
                                    };

                                Action setProgress = () =>
                                {
                                    operationProgressService.SetProgress();
                                };

                                doc.BeginPositionOperations();

                                // Single-mode selection is passed as a flag, and the two progress
                                // delegates let the service set the maximum and advance the bar.
                                newPositions = productSetService.AddNewPositions(items, doc, amount, (linkData.Mode == PrilaDex.App.Interfaces.DTO.UseLinkMode.Single),
                                   true, operationArgs, setProgressMaximum, setProgress);


                                doc.EndPositionOperations();
                            }

                            result = metadataDTOFactory.GetResult(doc, operationArgs);

                            if (newPositions != null && newPositions.Any())
                            {
                                // If the report procedure returns data, its result replaces the
                                // document result; otherwise the document result refreshes only
                                // the positions.
                                var reportResult = RunReportProc(operationArgs, doc, newPositions);
                                if (reportResult.ResultData == null)
                                {
                                    //Ustawienie UpdateWithoutValidation żeby nie odświeżać całego documentu a tylko DocumentPositions
                                    result["UpdateWithoutValidation"] = true;
                                }
                                else
                                {
                                    result = reportResult;
                                }

                            }

                            // The focus keys are written on whichever result is returned,
                            // including one from the report procedure.
                            result["GridPath"] = doc.DocumentPositions.XPath;
                            result["CurrentRowIndex"] = documentPositionsBefore;
                            result["CurrentColumn"] = "Quantity";
                        }
                        finally
                        {
                            operationProgressService.CloseOnIdle("Trwa generowanie dokumentu ...");
                        }
                    }
                }

                return result;
            }
        }

        #endregion

        #region Podmiana czynności istniejących komponentów

        /// <summary>
        /// Changes the caller's list in place and returns that same list; List.Remove takes out one
        /// occurrence for each id reported as doubled.
        /// </summary>
        private IList<int> CheckAndRemoveDoubledProducts(BaseDocument doc, IList<int> productIdList)
        {
            var productsToRemove = doubleProductInfo.GetDoubledProductsToRemove(doc, productIdList);
            foreach (var product in productsToRemove)
            {
                productIdList.Remove(product);
            }
            return productIdList;
        }

        /// <summary>
        /// The version with a prompt shares the caller's applyToAll and remove flags, so decisions
        /// carry over between the items of one paste.
        /// </summary>
        private IList<int> CheckAndRemoveDoubledProducts(BaseDocument doc, IList<int> productIdList,
             ref bool applyToAll, ref bool remove, bool visibleApplyToAll)
        {
            var productsToRemove = doubleProductInfo.GetDoubledProductsToRemove(doc, productIdList, ref applyToAll, ref remove, visibleApplyToAll);

            foreach (var product in productsToRemove)
            {
                productIdList.Remove(product);
            }

            return productIdList;
        }

        #endregion

        #region Report

        /// <summary>
        /// Runs the report procedure for new rows that are not set elements and have an ordinal
        /// number; with no such rows it returns Ok, so the caller keeps its own result.
        /// </summary>
        private OperationResult RunReportProc(ExecuteOperationArgs operationArgs, BaseDocument doc, IList<INewPosition> positions)
        {
            var indexList = positions.Where(x => !x.Position.IsElementOfSet && x.Position.OrdinalNumber.HasValue).Select(x => x.Position._Index).ToArray();

            if (indexList.Any())
            {
                return amBasicDocumentService.RunReportProc("OnTwChanged", operationArgs, doc, indexList);
            }
            return Result.Ok(operationArgs);
        }

        #endregion

        #region Sortowanie

        /// <summary>
        /// Returns the property list that the custom sort handles.
        /// </summary>
        private OperationResult ExecuteGetCustomSortableColumns(ExecuteOperationArgs operationArgs)
        {
            return new OperationResult(operationArgs, BasePositionLightPropertyHelper.SortPositionProperties);
        }

        /// <summary>
        /// Returns the rows with the sort properties; CustomColumnSort later reads rows of the same
        /// type from CustomSortData.
        /// </summary>
        private OperationResult ExecuteCustomStartSorting(ExecuteOperationArgs operationArgs)
        {
            // metadata
            IList<BasePositionLight> source = CreateInstance(operationArgs).DocumentPositions.GetItems<BasePositionLight>(BasePositionLightPropertyHelper.SortPositionProperties);
            return new OperationResult(operationArgs, source);
        }

        /// <summary>
        /// Searches backwards from the row for the one whose NodeId equals its ParentId; top-level
        /// rows, and rows whose parent is not found, use their own index. For example, an element
        /// at 3 under set row 2 gives 2, which is then adjusted for corrections.
        /// </summary>
        private int GetParentIndex(int index, IList<BasePositionLight> items)
        {
            var position = items[index];
            var parentIndex = index;
            if (position.ParentId != 0)
            {
                for (var i = index - 1; i >= 0; i--)
                {
                    if (items[i].NodeId == position.ParentId)
                    {
                        parentIndex = i;
                        break;
                    }
                }
            }
            return GetCompensationIndex(parentIndex, items);
        }

        /// <summary>
        /// A correction row with a corrected position and zero Compensation maps to the row just
        /// before it, so both rows of a correction pair rank by the same index.
        /// </summary>
        private int GetCompensationIndex(int index, IList<BasePositionLight> items)
        {
            var position = items[index];
            if (position.CorrectedPositionId != 0 && position.Compensation == 0)
            {
                index--;
            }
            return index;
        }

        /// <summary>
        /// Emptiness is judged on the parent row. On correction documents, rows whose parent is not
        /// a new correction position never count as empty; otherwise a row is empty when its parent
        /// has no product and no description, or a zero quantity.
        /// </summary>
        private bool IsEmptyRow(int rowIndex, IList<BasePositionLight> items, bool isCorrection)
        {
            var parent = items[GetParentIndex(rowIndex, items)];
            if (isCorrection && !parent.IsNewCorrectPosition)
            {
                return false;
            }
            return (parent.ProductId == 0 && string.IsNullOrEmpty(parent.Description)) || parent.Quantity == 0;
        }

        /// <summary>
        /// Descending order is done by swapping the arguments to Comparer.Default.
        /// </summary>
        private int Compare(object val1, object val2, bool ascendingOrder)
        {
            if (ascendingOrder)
            {
                return Comparer.Default.Compare(val1, val2);
            }
            return Comparer.Default.Compare(val2, val1);
        }

        /// <summary>
        /// DBNull is treated as null, and nulls rank before any value whatever the sort direction,
        /// which this method does not take into account.
        /// </summary>
        private int Compare(int rowIndex1, int rowIndex2, IList<object> values)
        {
            object val1 = values[rowIndex1];
            object val2 = values[rowIndex2];
            if (val1 == DBNull.Value)
            {
                val1 = null;
            }
            if (val2 == DBNull.Value)
            {
                val2 = null;
            }
            if ((val1 == null) && (val2 == null))
            {
                return 0;
            }
            if (val1 == null)
            {
                return -1;
            }
            if (val2 == null)
            {
                return 1;
            }
            return Comparer.Default.Compare(val1, val2);
        }

        /// <summary>
        /// Empty rows are kept apart from the rest and ordered among themselves by row index, with
        /// the sign depending on the direction. A correction pair is ordered by Compensation in
        /// reverse direction, rows with the same parent by their own values, and rows under
        /// different parents by their parents' values. It returns null when an index lies past the
        /// values list.
        /// </summary>
        private int? Compare(int rowIndex1, int rowIndex2, bool ascendingOrder, IList<object> values, IList<BasePositionLight> items, bool isCorrection)
        {
            if (rowIndex1 == rowIndex2)
            {
                return 0;
            }
            if (rowIndex1 >= values.Count || rowIndex2 >= values.Count)
            {
                return null;
            }
            var position1 = items[rowIndex1];
            var position2 = items[rowIndex2];
            var isEmptyRow1 = IsEmptyRow(rowIndex1, items, isCorrection);
            var isEmptyRow2 = IsEmptyRow(rowIndex2, items, isCorrection);
            if (!isEmptyRow1 && isEmptyRow2)
            {
                return ascendingOrder ? -1 : 1;
            }
            if (isEmptyRow1 && !isEmptyRow2)
            {
                return ascendingOrder ? 1 : -1;
            }
            if (isEmptyRow1 && isEmptyRow2)
            {
                return ascendingOrder ? (rowIndex1 > rowIndex2 ? 1 : -1) : (rowIndex1 < rowIndex2 ? 1 : -1);
            }
            if ((position1.CorrectedPositionId != 0) && (position1.CorrectedPositionId == position2.CorrectedPositionId))
            {
                // Within a correction pair, Compensation is compared against the sort direction.
                return Compare(position1.Compensation, position2.Compensation, !ascendingOrder);
            }
            if (position1.ParentId == position2.ParentId)
            {
                return Compare(GetCompensationIndex(rowIndex1, items), GetCompensationIndex(rowIndex2, items), values);
            }
            // Rows under different parents compare their parents' values, so a set element at row
            // 3 under set row 2 with value "B" ranks against row 5 with value "A" as "B" against
            // "A" and follows its set.
            var parentIndex1 = GetParentIndex(rowIndex1, items);
            var parentIndex2 = GetParentIndex(rowIndex2, items);
            if (parentIndex1 != parentIndex2)
            {
                return Compare(parentIndex1, parentIndex2, values);
            }
            // This case covers a parent against its own element, which ranks by row index in the
            // sort direction.
            return Compare(rowIndex1, rowIndex2, ascendingOrder);
        }

        /// <summary>
        /// Answers one pairwise comparison for the grid, using the values and rows it passes in and
        /// the document's correction flag.
        /// </summary>
        private OperationResult ExecuteCustomColumnSort(ExecuteOperationArgs operationArgs)
        {
            var doc = CreateInstance(operationArgs);
            var customSortRowIndex1 = operationArgs.GetParam<int>("CustomSortRowIndex1");
            var customSortRowIndex2 = operationArgs.GetParam<int>("CustomSortRowIndex2");
            var customSortAscendingOrder = operationArgs.GetParam<bool>("CustomSortAscendingOrder");
            var customSortColumnName = operationArgs.GetParam<string>("CustomSortColumnName");
            var values = operationArgs.GetParam("CustomSortValues") as IList<object>;
            var items = operationArgs.GetParam("CustomSortData") as IList<BasePositionLight>;

            // numeracja może zawierać litery więc trzeba przyjąć za wartość pozycję każdego wiersza
            if (customSortColumnName == "UserOrdinalNumber" && values.Count() > 0)
            {
                if (values[0]?.GetType() == typeof(string))
                {
                    for (var i = values.Count() - 1; i >= 0; i--)
                        values[i] = i;
                }
            }
            var result = Compare(customSortRowIndex1, customSortRowIndex2, customSortAscendingOrder, values, items, doc.IsCorrection.Value);

            return new OperationResult(operationArgs, result);
        }

        #endregion

        /// <summary>
        /// The product-id column paths offer DisplayProduct, ProductsShort2 offers only the hidden
        /// Client.Use, and the five positions paths offer the full set; any other path gets an
        /// empty list.
        /// </summary>
        public IList<DataOperation> GetOperations(string dataXPath)
        {
            var operations = new List<DataOperation>();
            if (dataXPath == new[] { "ProductsShort2" }.JoinWithRoot())
            {
                operations.Add(new DataOperation(dataXPath, "Client.Use", "Hidden"));
            }
            else if (dataXPath == SD_PRODUCT_XPATH || dataXPath == FOD_PRODUCT_XPATH
                     || dataXPath == ID_PRODUCT_XPATH || dataXPath == PD_PRODUCT_XPATH || dataXPath == OD_PRODUCT_XPATH)
            {
                operations.Add(new DataOperation(dataXPath, "DisplayProduct", new[] { "BuildIn", "WithUI" }));
            }
            else if (dataXPath == new[] { "SaleDocument", "DocumentPositions" }.JoinWithRoot()
                     || dataXPath == new[] { "ForeignOrderDocument", "DocumentPositions" }.JoinWithRoot()
                     || dataXPath == new[] { "InventoryDocument", "DocumentPositions" }.JoinWithRoot()
                     || dataXPath == new[] { "PurchaseDocument", "DocumentPositions" }.JoinWithRoot()
                     || dataXPath == new[] { "OfferDocument", "DocumentPositions" }.JoinWithRoot())
            {
                // AddItemToList and RemoveItemsFromList carry their own execution priorities, -100
                // and -90.
                operations.AddRange(new List<DataOperation>
                {
                    new DataOperation(dataXPath, "ValueChanged", "BuildIn"),
                    new DataOperation(dataXPath, "AddItemToList", "BuildIn") { ExecutionPriority = -100 },
                    new DataOperation(dataXPath, "RemoveItemsFromList", "BuildIn") { ExecutionPriority = -90 },

                    new DataOperation(dataXPath, "Client.Use", "Hidden"),
                    new DataOperation(dataXPath, "AddItemsFromCardIndex"),
                    new DataOperation(dataXPath, "AddItemsFromClipboard"),
                    new DataOperation(dataXPath, "CopyItemsToClipboard"),
                    new DataOperation(dataXPath, "ReplaceDocumentPosition"),
                    new DataOperation(dataXPath, "GetCustomSortableColumns"),
                    new DataOperation(dataXPath, "CustomStartSorting"),
                    new DataOperation(dataXPath, "CustomColumnSort"),
                });
            }
            return operations;
        }

        /// <summary>
        /// CRUD operation names get no operation from this service; other names are looked up in
        /// the list for the path.
        /// </summary>
        public DataOperation GetOperation(string dataXPath, string operationName)
        {
            if (CRUDOperations.IsCRUD(operationName))
            {
                return null;
            }

            return GetOperations(dataXPath).GetOperationByName(operationName);
        }

        /// <summary>
        /// Public because CanExecuteOperation and ExecuteOperation both return it for names they do
        /// not know.
        /// </summary>
        public OperationResult ExecuteOperationNotImplemented(ExecuteOperationArgs operationArgs)
        {
            return new OperationResult(operationArgs, $"Operacja '{operationArgs.OperationName}' dla danych '{operationArgs.DataXPath}' nie jest zaimplementowana");
        }

        #endregion


        /// <summary>
        /// Lists every data path GetOperations answers for and must be kept in step with it; each
        /// read builds a new array.
        /// </summary>
        public static IList<string> DataXPaths
        {
            get
            {
                return new[]
                {
                    new[] {"SaleDocument", "DocumentPositions"}.JoinWithRoot(),
                    new[] {"ForeignOrderDocument", "DocumentPositions"}.JoinWithRoot(),
                    new[] {"InventoryDocument", "DocumentPositions"}.JoinWithRoot(),
                    new[] {"PurchaseDocument", "DocumentPositions"}.JoinWithRoot(),
                    new[] {"OfferDocument", "DocumentPositions"}.JoinWithRoot(),
                    
                    SD_PRODUCT_XPATH,
                    FOD_PRODUCT_XPATH,
                    ID_PRODUCT_XPATH,
                    PD_PRODUCT_XPATH,
                    OD_PRODUCT_XPATH,
                    new[] {"ProductsShort2"}.JoinWithRoot()
                };
            }
        }

        /// <summary>
        /// Zbiór potrzebnych ścieżek XML do danych z elementami grida w dokumentach. SD oznacza Sale Doc itd.
        /// </summary>
        private static readonly string SD_PRODUCT_XPATH = new[] {"SaleDocument", "DocumentPositions", "SalePosition", "ProductId"}.JoinWithRoot();
        /// <summary>
        /// The product-id paths of the other document kinds follow the same document, positions,
        /// row element and ProductId pattern as the sale path.
        /// </summary>
        private static readonly string FOD_PRODUCT_XPATH = new[] { "ForeignOrderDocument", "DocumentPositions", "ForeignOrderPosition", "ProductId" }.JoinWithRoot();
        private static readonly string ID_PRODUCT_XPATH = new[] { "InventoryDocument", "DocumentPositions", "InventoryPosition", "ProductId" }.JoinWithRoot();
        private static readonly string PD_PRODUCT_XPATH = new[] {"PurchaseDocument", "DocumentPositions", "PurchasePosition", "ProductId"}.JoinWithRoot();
        private static readonly string OD_PRODUCT_XPATH = new[] {"OfferDocument", "DocumentPositions", "OfferPosition", "ProductId"}.JoinWithRoot();

    }
}

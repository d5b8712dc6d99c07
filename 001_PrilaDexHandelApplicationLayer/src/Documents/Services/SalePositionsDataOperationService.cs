/*
 * Serves the operations offered on a sale document's position grid and VAT rate table. These
 * include adding and removing rows, correcting single positions or groups, total and partial
 * returns, resetting discounts, and reacting to cell edits. CanExecuteOperation decides
 * availability, mostly from the caller's IsEdited flag. ExecuteOperation builds a SaleDocument
 * view from the arguments and dispatches on the operation name. Position correction, group
 * correction and both return kinds share ExecutePositionCorrectionBODY, which asks the correction
 * service for one correction row per chosen position and keeps row indexes in step. Every branch
 * then recalculates the affected values and returns a result built from the modified document.
 */
using PrilaDex.Common.Application;
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Enums;
using PrilaDex.Common.Metadata.API.Extensions;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Forte.Handel.DAL;
using PrilaDex.Handel.BusinessLayer.Enums;
using PrilaDex.Handel.BusinessLayer.Metadata;
using PrilaDex.Handel.BusinessLayer.Metadata.Entities.Products;
using PrilaDex.Handel.Dal;
using PrilaDex.Handel.Interfaces.DTO.Positions;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Metadata.Helpers;
using PrilaDex.Handel.Interfaces.Metadata.Repositories;
using PrilaDex.Handel.Interfaces.Services.Documents;
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.BusinessLayer.Enums;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Xml;
using SaleDocument = PrilaDex.Handel.Interfaces.Metadata.DTO.SaleDocument;
using Product = PrilaDex.Handel.BusinessLayer.Metadata.Entities.Products.Product;
using VatRate = PrilaDex.Handel.BusinessLayer.Entities.VatRate;
using SalePositionReservationType = PrilaDex.Handel.BusinessLayer.Enums.ReservationType;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services
{
    /// <summary>
    /// Each dependency is held in a read-only field set once by the constructor, so the service
    /// keeps no per-call state of its own; all changes go into the SaleDocument passed to each
    /// operation.
    /// </summary>
    public class SalePositionsDataOperationService : IDataOperationsService
    {
        /// <summary>
        /// Renumbers document rows after insertions or deletions; used through ReindexPositions.
        /// </summary>
        private readonly IDocumentPositionsIndexer documentPositionsIndexer;
        private readonly IDocumentTypeService documentTypeService;
        private readonly IGridItemsService gridItemsService;
        private readonly IMetadataDTOFactory metadataDTOFactory;
        private readonly IPopupUIService popupUIService;
        private readonly IPositionVatUeService positionVatUeService;
        private readonly IPositionsGroupCorrectionService positionsGroupCorrectionService;
        private readonly IProductRepository productRepository;
        /// <summary>
        /// Supplies the default VAT rate and domestic VAT rate for newly added positions.
        /// </summary>
        private readonly ISaleBasePositionUpdateService saleBasePositionUpdateService;
        /// <summary>
        /// Recalculates position values, VAT registers, discounts and advance invoice settlements.
        /// </summary>
        private readonly ISalePositionCalculationService salePositionCalculationService;
        private readonly IShowMessage showMessageService;
        /// <summary>
        /// Creates the correction row for a given position; the position correction and return
        /// flows rely on the _Index it assigns.
        /// </summary>
        private readonly ISaleDocumentCorrectionService correctionDocService;
        private readonly IAdvanceInvoicePositionsService advanceInvoicePositionsService;
        private readonly IQuantityCalculationService quantityCalculationService;
        private readonly IVatCalculationService vatCalculationService;
        /// <summary>
        /// Creates the database context used to run the partial return quantity procedure.
        /// </summary>
        private readonly ITradeDbContextFactory _tradeDbContextFactory;
        private readonly IPositionCalculatorService _positionCalculatorService;
        private readonly ITaxCategoryService _taxCategoryService;

        /// <summary>
        /// Stores the injected services unchanged; no argument is checked here, so a missing
        /// service only surfaces when an operation first uses it.
        /// </summary>
        public SalePositionsDataOperationService(IDocumentPositionsIndexer documentPositionsIndexer, IDocumentTypeService documentTypeService, IGridItemsService gridItemsService, IMetadataDTOFactory metadataDTOFactory, IPopupUIService popupUIService, IPositionVatUeService positionVatUeService, IPositionsGroupCorrectionService positionsGroupCorrectionService, IProductRepository productRepository, ISaleBasePositionUpdateService saleBasePositionUpdateService, ISalePositionCalculationService salePositionCalculationService, IShowMessage showMessageService, ISaleDocumentCorrectionService correctionDocService, IAdvanceInvoicePositionsService advanceInvoicePositionsService, IQuantityCalculationService quantityCalculationService, IVatCalculationService vatCalculationService, ITradeDbContextFactory tradeDbContextFactory, IPositionCalculatorService positionCalculatorService, ITaxCategoryService taxCategoryService)
        {
            this.documentPositionsIndexer = documentPositionsIndexer;
            this.documentTypeService = documentTypeService;
            this.gridItemsService = gridItemsService;
            this.metadataDTOFactory = metadataDTOFactory;
            this.popupUIService = popupUIService;
            this.positionVatUeService = positionVatUeService;
            this.positionsGroupCorrectionService = positionsGroupCorrectionService;
            this.productRepository = productRepository;
            this.saleBasePositionUpdateService = saleBasePositionUpdateService;
            this.salePositionCalculationService = salePositionCalculationService;
            this.showMessageService = showMessageService;
            this.correctionDocService = correctionDocService;
            this.advanceInvoicePositionsService = advanceInvoicePositionsService;
            this.quantityCalculationService = quantityCalculationService;
            this.vatCalculationService = vatCalculationService;
            _tradeDbContextFactory = tradeDbContextFactory;
            _positionCalculatorService = positionCalculatorService;
            _taxCategoryService = taxCategoryService;
        }


        /// <summary>
        /// Returns the edited field's path from the "EventParams" parameter, or an empty string
        /// when that parameter or its path is absent.
        /// </summary>
        private string GetFieldPath(ExecuteOperationArgs operationArgs)
        {
            return operationArgs.GetParam<ExecuteEventOperationParams>("EventParams")?.FieldPath ?? string.Empty;
        }

        #region IDataOperationService
        /// <summary>
        /// Decides whether an operation may run. A missing OperationParams or a missing "IsEdited"
        /// entry counts as false, so almost every operation is blocked unless the document is open
        /// for editing. Names not listed fall through to the not-implemented error result.
        /// </summary>
        public OperationResult CanExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            // The stored value is cast straight to bool, so the "IsEdited" entry must hold a
            // boolean when present.
            bool isEdited = (bool)(operationArgs.OperationParams?["IsEdited"] ?? false);
            switch (operationArgs.OperationName)
            {
                case CRUDOperations.AddItemToList:
                    return new OperationResult(operationArgs, isEdited);
                case CRUDOperations.RemoveItemsFromList:
                    return new OperationResult(operationArgs, isEdited);
                case "PartialReturn":
                case "TotalReturn":
                {
                    // Returns need the document itself: it must be edited, not yet issued, and of
                    // a correction document type, all three together.
                    var doc = metadataDTOFactory.Create<SaleDocument>(operationArgs);
                    return new OperationResult(operationArgs,
                        isEdited && !doc.IsIssued.Value && documentTypeService.IsCorrectionDocType(doc.BaseType.Value));
                }
                case "PositionCorrection":
                    return new OperationResult(operationArgs, isEdited);
                case "GroupCorrection":
                    return new OperationResult(operationArgs, isEdited);
                case "PositionsGroupCorrection":
                    return new OperationResult(operationArgs, isEdited);
                case "ResetAssignedDiscounts":
                    return new OperationResult(operationArgs, isEdited);
                case "AddNotSavedSetToolbarButton":
                    return new OperationResult(operationArgs, isEdited);
                case CRUDOperations.ValueChanged:
                    return new OperationResult(operationArgs, isEdited);
                default:
                    return ExecuteOperationNotImplemented(operationArgs);
            }
        }

        /// <summary>
        /// Runs an operation inside an OperationContext scope that is disposed on every return
        /// path. The document view is created once and passed to the handler chosen by name.
        /// "GroupCorrection" only reports success and changes nothing; its work is done through
        /// "PositionsGroupCorrection".
        /// </summary>
        public OperationResult ExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            using (new OperationContext())
            {
                var doc = metadataDTOFactory.Create<SaleDocument>(operationArgs);
                switch (operationArgs.OperationName)
                {
                    case "PositionCorrection":
                        return ExecutePositionCorrection(operationArgs, doc);
                    case "TotalReturn":
                        return ExecuteTotalReturn(operationArgs, doc);
                    case "PartialReturn":
                        return ExecutePartialReturn(operationArgs, doc);
                    case "PositionsGroupCorrection":
                        return ExecutePositionsGroupCorrection(operationArgs, doc);
                    case CRUDOperations.AddItemToList:
                        return AddItemToList(operationArgs, doc);
                    case CRUDOperations.RemoveItemsFromList:
                        return RemoveItemsFromList(operationArgs, doc);
                    case "ResetAssignedDiscounts":
                        return ResetAssignedDiscounts(operationArgs, doc);
                    case "GroupCorrection":
                        return Result.Ok(operationArgs);
                    case "AddNotSavedSetToolbarButton":
                        return AddNotSavedSet(operationArgs, doc);
                    case CRUDOperations.ValueChanged:
                        return ExecuteValueChanged(operationArgs, doc);
                    default:
                        return ExecuteOperationNotImplemented(operationArgs);
                }
            }
        }

        /// <summary>
        /// Handles a cell edit inside the position grid. Edits to any other field, or to a path
        /// that resolves to no position, return an empty result. Two cases act. A change of the
        /// related foreign order position dropdown refills the advance invoice position. A change
        /// of VAT register on an existing correction row is mirrored onto its corrected row.
        /// </summary>
        private OperationResult ExecuteValueChanged(ExecuteOperationArgs operationArgs, SaleDocument doc)
        {
            var result = new OperationResult(operationArgs);
            if (operationArgs.OperationParams.TryGetValue("EventParams", out var eventParams))
            {
                if (eventParams is ExecuteEventOperationParams evParams)
                {
                    if (!string.Equals(evParams.FieldName, doc.DocumentPositions.ElementName))
                    {
                        return result;
                    }
                    // Resolves the edited row from the field path; the path carries the row, so no
                    // index lookup is needed here.
                    var pos = doc.DocumentPositions.GetRowByPath<SalePosition>(evParams.FieldPath);
                    if (pos is null)
                    {
                        return result;
                    }
                    if (pos.RelatedPositionIdForDropdown.IsField(evParams.FieldPath, true))
                    {
                        // The dropdown value is copied into the stored foreign order position id
                        // before the position is filled from that order position.
                        pos.RelatedForeignOrderPositionId.Value = pos.RelatedPositionIdForDropdown.Value;
                        // The amount left for this row is the document's advance invoice amount
                        // minus the gross of all other non-set-element rows; excluding the edited
                        // row by NodeId keeps its old value out of the subtraction.
                        decimal advAmount = doc.AdvanceInvoiceAmount.Value - SumOfGross(doc, pos);
                        // PLN side: the document amount times the exchange rate, 1 when there is
                        // none, rounded to 2 places away from zero, minus the other rows' PLN
                        // gross. Example: 1000 at rate 4.3215 gives 4321.50; with 1200.00 on other
                        // rows, 3121.50 remains.
                        decimal advAmountPLN = Math.Round(doc.AdvanceInvoiceAmount.Value * (doc.ExchangeRate?.Value ?? 1), 2, MidpointRounding.AwayFromZero) - SumOfGrossPLN(doc, pos);
                        advanceInvoicePositionsService.FillAdvanceInvoicePositionWithForeignOrderPositionData(
                            doc.RelatedForeignOrderDocumentId.Value,
                            pos,
                            advAmount,
                            advAmountPLN);
                        // Recalculation starts from the gross value, so net and VAT are derived
                        // from the gross just filled in.
                        salePositionCalculationService.EfficientCalculation(doc, pos, RecalculateVariant.Edited, pos.ValueGross.XPath);
                        salePositionCalculationService.UpdateVatRegisterIncludingSets(pos, doc);
                        doc.DocumentPositions.SetModified();

                        // The dropdown list is rebuilt after the change and returned as a
                        // queryable source so the grid offers the current choices.
                        var relatedForeignOrderPositions = advanceInvoicePositionsService.GetRelatedForeignOrderPositionsForDropdown(doc);
                        result = metadataDTOFactory.GetResult(doc, operationArgs);
                        result["QueryableSources"] = new Dictionary<string, object>
                        {
                            { "RelatedForeignOrderPositions", relatedForeignOrderPositions }
                        };
                    }
                    else if (pos.VatRegister.IsField(evParams.FieldPath, true) && pos.IsCorrectionPosition.Value && !pos.IsNewCorrectPosition.Value)
                    {
                        // The corrected row is expected directly above its correction row, so
                        // index 0 has no partner and is skipped.
                        var rowIndex = doc.DocumentPositions.GetRowIndexByPath(evParams.FieldPath);
                        if (rowIndex.GetValueOrDefault() > 0)
                        {
                            var corrected = doc.DocumentPositions.Get<SalePosition>(rowIndex.Value - 1);
                            // The row above is only treated as the partner when it is flagged as
                            // corrected and shares the ordinal number; otherwise nothing is copied
                            // and the empty result is returned.
                            if (corrected.IsCorrectedPosition.Value && corrected.OrdinalNumber.Value == pos.OrdinalNumber.Value)
                            {
                                corrected.VatRegister.Value = pos.VatRegister.Value;
                                result = metadataDTOFactory.GetResult(doc, operationArgs);
                            }
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Sums ValueGross over all rows except set elements and the row given as without. A null
        /// without excludes nothing, because no NodeId equals null. Only the named properties are
        /// loaded into the light items.
        /// </summary>
        private decimal SumOfGross(SaleDocument doc, SalePosition without)
        {
            return doc.DocumentPositions.GetItems<SalePositionLight>(new[] { nameof(SalePositionLight.ValueGross), nameof(SalePositionLight.Id), nameof(SalePositionLight.NodeId), nameof(SalePositionLight.IsElementOfSet) })
                .Where(p => !p.IsElementOfSet)
                .Where(p => p.NodeId != without?.NodeId.Value)
                .Sum(p => p.ValueGross);
        }

        /// <summary>
        /// Sums ValueGrossPLN over all rows except the one given as without. Unlike SumOfGross, set
        /// elements are not filtered out here.
        /// </summary>
        private decimal SumOfGrossPLN(SaleDocument doc, SalePosition without)
        {
            return doc.DocumentPositions.GetItems<SalePositionLight>(new[] { nameof(SalePositionLight.ValueGrossPLN), nameof(SalePositionLight.Id), nameof(SalePositionLight.NodeId) })
                .Where(p => p.NodeId != without?.NodeId.Value)
                .Sum(p => p.ValueGrossPLN);
        }

        /// <summary>
        /// After the user confirms with OK, removes every correction row and recalculates VAT sums.
        /// Cancel leaves the document unchanged, but a result is still returned.
        /// </summary>
        private OperationResult ResetAssignedDiscounts(ExecuteOperationArgs operationArgs, SaleDocument doc)
        {
            var message = "Czy na pewno chcesz wyzerować wszystkie wprowadzone rabaty?";
            var result = popupUIService.ShowMessage(message, PossibleResults.OKCancel, MessageType.Question);
            if (result == MessageResult.OK)
            {
                // The query collects the _Index of every correction row. It is stored as
                // "SelectedItems" so the grid service removes exactly those rows.
                var selectedItems = doc.DocumentPositions.GetItems<SalePositionLight>(SalePositionLightPropertyHelper.FlagCorrectionProperties)
                    .Where(pos => pos.IsCorrectionPosition).Select(i => i._Index);
                operationArgs.OperationParams["SelectedItems"] = selectedItems;
                gridItemsService.RemoveSelectedItems(operationArgs);
                // The list is read back from the parameters after the grid service ran, so
                // whatever that service left in "SelectedItems" is what gets deleted from the
                // document.
                var positionsToUpdate = operationArgs.GetParam<IEnumerable<int>>("SelectedItems").ToList();
                RemoveSelectedPositions(doc, positionsToUpdate);
                doc.DocumentPositions.SetModified();
                // VAT sums are recalculated after deletion because the removed corrections no
                // longer contribute to any rate.
                vatCalculationService.RecalculateVatRatesSum(doc);
            }

            return metadataDTOFactory.GetResult(doc, operationArgs);
        }

        /// <summary>
        /// Opens the group correction window for the selected rows, sorted ascending; a null
        /// selection is passed on as null. After OK, it creates correction rows for affected
        /// positions not yet corrected, finds the correction rows that belong to the chosen
        /// positions, and applies the group discount to them. Finally it recalculates the whole
        /// document and shows the discount override message.
        /// </summary>
        private OperationResult ExecutePositionsGroupCorrection(ExecuteOperationArgs operationArgs, SaleDocument doc)
        {
            List<int> selectedPositions = operationArgs.GetParam<IEnumerable<int>>("SelectedItems")?.OrderBy(x => x).ToList();
            PopupServiceResult result = positionsGroupCorrectionService.ShowGroupCorrectionWindow(doc, selectedPositions);
            if (result.OperationResult == MessageResult.OK)
            {
                var groupCorrection = metadataDTOFactory.CreateFromData<GroupCorrection>(result.ResultData);
                var header = positionsGroupCorrectionService.GetPositionsToChange(doc, groupCorrection);
                // Positions already flagged as corrected get no second correction row; only the
                // rest are passed on for correction.
                var positions = header.Where(x => !x.IsCorrectedPosition).Select(c => new { _Index = c._Index, c.Id }).ToList();
                string fieldPath = operationArgs.GetParam<ExecuteEventOperationParams>("EventParams")?.FieldPath ?? string.Empty;
                ExecutePositionCorrectionBODY(doc, positions.Select(c => c._Index).ToList());
                // A row with Id 0 is identified by the id of the position it corrects, so both
                // existing and new corrections map to an original position id.
                var correctedPositions = header.Select(c => c.Id != 0 ? c.Id : c.CorrectedPositionId).ToList();
                // Indexes are looked up after the corrections were inserted, because the
                // insertions shift the rows.
                var correctedIndexes = GetCorrectedIndexes(doc, correctedPositions);

                SetDiscountRequest request = new SetDiscountRequest
                {
                    DiscountKind = (DiscountKind)(short)groupCorrection.DiscountKind.Value,
                    Document = doc,
                    DiscountValue = groupCorrection.Discount.Value,
                    FieldPath = fieldPath,
                    SelectedPositions = correctedIndexes,
                    SelectedPositionsValueSum = salePositionCalculationService.GetSelectedPositionsValueSumFromValue(correctedIndexes, doc),
                    IsGroupCorrection = true
                };
                salePositionCalculationService.SetSelectedPositionsDiscount(request);
                // The whole document is recalculated after the discount, so totals reflect every
                // changed correction row.
                _positionCalculatorService.RecalculateDocument(doc);
                positionsGroupCorrectionService.ShowOverrideDiscountMessage(doc, header);

            }
            return metadataDTOFactory.GetResult(doc, operationArgs);
        }

        /// <summary>
        /// Returns the _Index of every correction row that belongs to one of the given original
        /// position ids. A row qualifies directly when its CorrectedPositionId is in the list.
        /// Otherwise it qualifies through a corrected row with the same ordinal number and original
        /// document whose CorrectedPositionId is in the list. Each correction row is added at most
        /// once, in document order.
        /// </summary>
        private List<int> GetCorrectedIndexes(SaleDocument doc, List<int> correctedPositions)
        {
            var headers = doc.DocumentPositions.GetItems<SaleBasePositionLight>(SaleBasePositionLight.Props);
            var result = new List<int>();
            foreach (var correction in headers.Where(x => x.IsCorrectionPosition))
            {
                if (correctedPositions.Contains(correction.CorrectedPositionId))
                {
                    result.Add(correction._Index);
                }
                else if (headers.FirstOrDefault(x => x.IsCorrectedPosition && x.OrdinalNumber == correction.OrdinalNumber && x.OriginalDocumentId == correction.OriginalDocumentId && correctedPositions.Contains(x.CorrectedPositionId)) is not null)
                {
                    result.Add(correction._Index);
                }
            }
            return result;
        }

        /// <summary>
        /// Handles an unsaved set added from the toolbar. Correction documents reject it with an
        /// error result. Otherwise the last position, taken to be the new one, inherits the
        /// document's base type and gets its default VAT rate, register and VAT UE data.
        /// </summary>
        private OperationResult AddNotSavedSet(ExecuteOperationArgs operationArgs, SaleDocument doc)
        {
            if (doc.IsCorrection.Value)
            {
                return Result.Error(operationArgs, "Do korekt nie można dodawać elementów kompletu.");
            }
            var newPosition = doc.GetLastPosition<SalePosition>();
            if (newPosition is not null)
            {
                newPosition.BaseType.Value = doc.BaseType.Value;
                SetVatRateAndRegisterForNewPosition(doc, newPosition);
                positionVatUeService.UpdateVatUeInPosition(doc, newPosition);
            }
            return metadataDTOFactory.GetResult(doc, operationArgs);
        }
        
        /// <summary>
        /// Prepares the row just appended to the grid. It copies the document's base type and sets
        /// VAT data. On currency documents it may also mark the reservation as by deliveries. With
        /// no position at all, an empty result is returned instead of the document.
        /// </summary>
        private OperationResult AddItemToList(ExecuteOperationArgs operationArgs, SaleDocument doc)
        {
            var newPosition = doc.GetLastPosition<SalePosition>();
            if (newPosition is not null)
            {
                newPosition.BaseType.Value = doc.BaseType.Value;
                SetVatRateAndRegisterForNewPosition(doc, newPosition);
                positionVatUeService.UpdateVatUeInPosition(doc, newPosition);
                if (doc.IsCurrencyDocument())
                {
                    SetReservationTypeForNewPosition(doc, newPosition);
                }
                return metadataDTOFactory.GetResult(doc, operationArgs);
            }

            return new OperationResult(operationArgs);
        }
        
        /// <summary>
        /// After rows are removed, an advance invoice only needs its foreign order dropdown
        /// refreshed. Other documents go through the set settlement recalculation.
        /// </summary>
        private OperationResult RemoveItemsFromList(ExecuteOperationArgs operationArgs, SaleDocument doc)
        {
            if (doc.IsAdvanceInvoice())
            {
                var relatedForeignOrderPositions = advanceInvoicePositionsService.GetRelatedForeignOrderPositionsForDropdown(doc);
                var result = metadataDTOFactory.GetResult(doc, operationArgs);
                result["QueryableSources"] = new Dictionary<string, object>
                {
                    { "RelatedForeignOrderPositions", relatedForeignOrderPositions }
                };
                return result;
            }

            return RecalculateAdvanceInvoiceSettlementPosition(operationArgs, doc);
        }

        /// <summary>
        /// Recomputes the advance invoice settlement totals of sets from their elements. Nothing
        /// changes when the document has no foreign order with an advance invoice, or has sets
        /// without elements. With no selection, every set header carrying settlements is processed.
        /// With a selection, only the parents of selected set elements that carry settlements are
        /// processed.
        /// </summary>
        public OperationResult RecalculateAdvanceInvoiceSettlementPosition(ExecuteOperationArgs operationArgs, SaleDocument doc)
        {
            var result = metadataDTOFactory.GetResult(doc, operationArgs);
            if (!doc.ForeignOrderWithAdvanceInvoiceExists.Value)
                return result;
            if (doc.HasSetsWithoutElements())
                return result;
            var selectedItems = operationArgs.GetParam<List<int>>("SelectedItems") ?? new List<int>();
            IList<SalePosition> setElements;
            if (selectedItems.Count() == 0)
            {
                setElements = doc.DocumentPositions.GetItems<SalePosition>().Where(a => a.IsSet.Value && (a.AdvanceInvoiceSettlementPositions?.Count ?? 0) > 0).ToList();
            }
            else
            {
                // Selected values are matched against NodeId minus one, so a selected value 4
                // picks the row with NodeId 5.
                var setNodeIds = doc.DocumentPositions.GetItems<SalePosition>().Where(a => selectedItems.Contains(a.NodeId.Value - 1) && a.IsElementOfSet.Value &&
                    (a.AdvanceInvoiceSettlementPositions?.Count ?? 0) > 0).Select(a => a.ParentId.Value).Distinct().ToList();
                setElements = doc.DocumentPositions.GetItems<SalePosition>().Where(a => setNodeIds.Contains(a.NodeId.Value)).ToList();
            }
            if (setElements.Count() == 0)
            {
                return result;
            }
            foreach (var set in setElements)
            {

                // Settlements of all elements of this set are pooled before being matched to the
                // header's settlements.
                var elements = doc.DocumentPositions.GetItems<SalePosition>().Where(a => a.ParentId.Value == set.NodeId.Value).ToList();
                var settlements = new List<AdvanceInvoiceSettlementPosition>();
                foreach (var element in elements)
                {
                    settlements.AddRange(element.AdvanceInvoiceSettlementPositions.GetItems<AdvanceInvoiceSettlementPosition>().ToList());
                }
                var setSettlements = set.AdvanceInvoiceSettlementPositions.GetItems<AdvanceInvoiceSettlementPosition>().ToList();
                foreach (var settlement in setSettlements)
                {
                    // Header and element settlements are paired by DkzId. Example: elements
                    // holding 30 and 20 for DkzId 10 give the header's DkzId 10 settlement an
                    // amount of 50. A header settlement with no matching element settlement is set
                    // to 0.
                    var documentsForSettlement = settlements.Where(a => a.DkzId.Value == settlement.DkzId.Value).ToList();
                    settlement.AdvanceInvoiceAmount.Value = documentsForSettlement.Sum(a => a.AdvanceInvoiceAmount.Value);
                    settlement.ForSettlementAmount.Value = documentsForSettlement.Sum(a => a.ForSettlementAmount.Value);
                    settlement.SettlementAmount.Value = documentsForSettlement.Sum(a => a.SettlementAmount.Value);
                }
                // The set's advance invoice gross is the sum of its header settlement amounts
                // after they were refreshed above.
                set.AdvanceInvoiceValueGross.Value = setSettlements.Sum(a => a.AdvanceInvoiceAmount.Value);
            }
            doc.DocumentPositions.SetModified();
            return metadataDTOFactory.GetResult(doc, operationArgs);
        }

        /// <summary>
        /// Sets VAT data only when a default rate exists for the document. Otherwise the new row
        /// keeps whatever VAT values it was created with. The domestic rate is looked up without a
        /// position.
        /// </summary>
        private void SetVatRateAndRegisterForNewPosition(SaleDocument doc, SalePosition position)
        {
            VatRate vatRate = saleBasePositionUpdateService.GetVatRateForNewPosition(doc);
            if ((vatRate != null))
            {
                position.VatRateId.Value = vatRate.Id;
                position.DomesticVatRateId.Value = saleBasePositionUpdateService.GetDomesticVatRateId(doc, null);
                salePositionCalculationService.UpdateVatRegisterIncludingSets(position, doc);
            }
        }

        /// <summary>
        /// Marks the new row's reservation as by deliveries when the document requires that
        /// indication. Otherwise the reservation type is left as is.
        /// </summary>
        private void SetReservationTypeForNewPosition(SaleDocument doc, SalePosition position)
        {
            if (doc.MustHaveReservationWithDeliveriesIndication())
            {
                position.ReservationType.Value = (int)SalePositionReservationType.Deliveries;
            }
        }

        /// <summary>
        /// Creates corrections for the rows in "SelectedItems" and tells the grid to focus the
        /// first new correction row. The parameter must hold a List&lt;int&gt;, since it is cast
        /// directly. When nothing was eligible, a plain OK result is returned and the document is
        /// not sent back.
        /// </summary>
        private OperationResult ExecutePositionCorrection(ExecuteOperationArgs operationArgs, SaleDocument doc)
        {
            List<int> selectedItems = (List<int>)operationArgs.OperationParams["SelectedItems"];
            var focusedRowIndex = ExecutePositionCorrectionBODY(doc, selectedItems);
            if (focusedRowIndex < 0)
            {
                return Result.Ok(operationArgs);
            }
            var result = metadataDTOFactory.GetResult(doc, operationArgs);
            result["FocusedRowIndex"] = focusedRowIndex;
            return result;
        }

        /// <summary>
        /// Expands the selection into the list of rows to correct, keeping document order. Rows
        /// sharing an ordinal number and original document are taken once. Existing document and
        /// new correction rows are skipped. A selected set header brings all its elements, and a
        /// selected element brings its header and siblings. setNodeId remembers the last set added,
        /// so a header followed by its own elements adds that set once.
        /// </summary>
        private List<SalePositionLight> AddSelectedPositionsForSet(SaleDocument doc, List<int> selectedItems, IList<SalePositionLight> documentPositions)
        {
            List<SalePositionLight> result = new List<SalePositionLight>();
            if (selectedItems.Count < 1)
                return result;
            var selectedPositions = documentPositions.Where(pos => selectedItems.Contains(pos._Index));
            Dictionary<int, HashSet<int>> rowsWithIds = new Dictionary<int, HashSet<int>>();
            int setNodeId = 0;
            foreach (var pos in selectedPositions)
            {
                // The dictionary keys on ordinal number and holds the original document ids
                // already taken for it, so a pair is processed only on its first occurrence.
                if (rowsWithIds.ContainsKey(pos.OrdinalNumber.Value))
                {
                    if (rowsWithIds[pos.OrdinalNumber.Value].Contains(pos.OriginalDocumentId))
                    {
                        continue; //we show only first instance of grouped row
                    }
                    else
                    {
                        rowsWithIds[pos.OrdinalNumber.Value].Add(pos.OriginalDocumentId);
                    }
                }
                else
                {
                    rowsWithIds.Add(pos.OrdinalNumber.Value, new HashSet<int>() { pos.OriginalDocumentId });
                }

                if (pos.IsDocumentPosition || pos.IsNewCorrectPosition)
                {
                    continue;
                }
                else if (pos.IsSet)
                {
                    result.Add(pos);
                    // Elements are appended right after their header so the correction rows are
                    // created in header-then-elements order.
                    result.AddRange(documentPositions.Where(x => x.ParentId == pos.NodeId));
                    setNodeId = pos.NodeId;
                }
                else if (pos.IsElementOfSet)
                {
                    if (pos.ParentId != setNodeId)
                    {
                        // The parent is looked up with First, so an element whose parent row is
                        // missing from the list throws here.
                        result.Add(documentPositions.Where(x => x.NodeId == pos.ParentId).First());
                        result.AddRange(documentPositions.Where(x => x.ParentId == pos.ParentId));
                        setNodeId = pos.ParentId;
                    }
                }
                else
                {
                    result.Add(pos);
                    // A plain row ends any set run, so a later element of the same set would add
                    // its set again.
                    setNodeId = 0;
                }
            }

            return result;
        }

        /// <summary>
        /// Creates a correction row for each position chosen by AddSelectedPositionsForSet and
        /// returns the _Index of the first one, or -1 when there was nothing to correct. Because
        /// the chosen items are the same objects as in documentPositions, shifting that list also
        /// updates the positions still waiting in newList.
        /// </summary>
        private int ExecutePositionCorrectionBODY(SaleDocument doc, List<int> selectedItems)
        {
            var documentPositions = doc.DocumentPositions.GetItems<SalePositionLight>(SalePositionLightPropertyHelper.CorrectionProperties);
            var newList = AddSelectedPositionsForSet(doc, selectedItems, documentPositions);
            if (newList.Count == 0)
            {
                return -1;
            }
            int? firstIndex = null;
            for (var i = 0; i < newList.Count; i++)
            {
                // The service decides where the correction row goes; its returned _Index is used
                // for the local insertion below.
                SalePositionLight addedPosition = correctionDocService.CreateCorrectionPosition(doc, newList[i]);

                if (firstIndex == null)
                {
                    firstIndex = addedPosition._Index;
                }

                // Every later row moves down by one in both _Index and NodeId. Example: if a
                // correction lands at index 3, a selected row at 5 is at 6 when its own correction
                // is created.
                documentPositions.Insert(addedPosition._Index, addedPosition);
                for (int indexer = addedPosition._Index + 1; indexer < documentPositions.Count; indexer++)
                {
                    documentPositions[indexer]._Index++;
                    documentPositions[indexer].NodeId++;
                    documentPositions[indexer]._Modified = true;
                }
            }
            // The document's own row numbering is rebuilt after all insertions, then the positions
            // are marked modified so the grid is refreshed.
            ReindexPositions(doc);
            doc.DocumentPositions.SetModified();
            return (int)firstIndex;
        }

        /// <summary>
        /// Asks the database how much of each position has been settled in the warehouse. Input is
        /// a Positions element with one Position child per row, whose Id attribute is the corrected
        /// position id when non-zero, else the row's own Id. The procedure's XML output parameter
        /// is loaded into the returned document. If the output cannot be loaded as XML, the
        /// document holds a single error element, so callers find no Positions node.
        /// </summary>
        private XmlDocument GetPartialReturnQuantitiesAsXML(IEnumerable<SaleBasePositionLight> positions)
        {
            XmlDocument stxml = new XmlDocument();
            XmlDocument xml = new XmlDocument();
            XmlElement root = xml.CreateElement("Positions");
            xml.AppendChild(root);

            foreach (var position in positions)
            {
                XmlElement row = xml.CreateElement("Position");
                root.AppendChild(row);

                XmlAttribute pid = xml.CreateAttribute("Id");
                pid.Value = ((position.CorrectedPositionId != 0) ? position.CorrectedPositionId : position.Id).ToString();
                row.Attributes.Append(pid);
            }
            using (var context = _tradeDbContextFactory.Create())
            {
                var outQuantitiesParam = new SqlParameter
                {
                    ParameterName = "@quantities",
                    DbType = DbType.Xml,
                    Direction = ParameterDirection.Output
                };

                var inIds = new SqlParameter
                {
                    ParameterName = "@ids",
                    DbType = DbType.Xml,
                    Direction = ParameterDirection.Input,
                    Value = xml.InnerXml.ToString()
                };

                // The procedure fills the output parameter; its value is read only after the
                // command has run.
                context.Database.ExecuteSqlCommand("exec HM.GetPartialReturnQuantities @ids, @quantities OUTPUT", inIds, outQuantitiesParam);
                try
                {
                    stxml.InnerXml = outQuantitiesParam.Value.ToString();
                }
                catch (Exception)
                {
                    stxml.InnerXml = "<error/>";
                }
            }
            return stxml;
        }

        /// <summary>
        /// Sets each given correction row's quantity from the database result, matching result
        /// nodes to rows by position in the sequence. A row is updated only when the node's Id
        /// equals its corrected position id, or its own Id when that is 0. Negative database
        /// quantities are clamped to 0. Nothing happens when the result has no Positions node.
        /// </summary>
        private void SetPartialReturnQuantities(IEnumerable<SaleBasePositionLight> positions)
        {
            XmlNode quantities = GetPartialReturnQuantitiesAsXML(positions).SelectSingleNode("Positions");
            if (quantities is null) return;

            int row = 0;
            foreach (XmlNode element in quantities)
            {
                int id = int.Parse(element.SelectSingleNode("Id").InnerText);
                // A dot in the returned quantity is turned into a comma before parsing with the
                // current culture's rules.
                decimal quantityInDatabase = decimal.Parse(element.SelectSingleNode("Quantity").InnerText.Replace('.', ','));
                var currentPosition = (SalePositionLight)positions.ElementAt(row++);
                if (((currentPosition.CorrectedPositionId != 0) ? currentPosition.CorrectedPositionId : currentPosition.Id) == id)
                {
                    SetQuantity(currentPosition, Math.Max(quantityInDatabase, decimal.Zero));
                }
            }
        }

        /// <summary>
        /// Recalculates a correction row after its quantity changed and pushes the change onto its
        /// set header when it is a set element. The header receives the differences in net, gross
        /// and VAT, and its unit prices are rederived. Example: an element dropping from 100 to 60
        /// net moves a header at 300 to 260; with quantity 2, the price becomes 130.0000.
        /// </summary>
        private void SetPartialReturnValues(SaleDocument document, SalePositionLight position, SalePositionLight setHeader)
        {
            // The values before recalculation are kept so only the difference is applied to the
            // set header.
            decimal lastValuePLN = position.Value, lastValueGrossPLN = position.ValueGross;
            salePositionCalculationService.EfficientCalculation(document, position.GetXSourceRow<SalePosition>(),
                RecalculateVariant.Edited, nameof(SalePositionLight.Quantity), true, false, null, false, 0, position);
            if (position.IsElementOfSet && (setHeader != null))
            {
                decimal diffValuePLN = position.Value - lastValuePLN;
                decimal diffValueGrossPLN = position.ValueGross - lastValueGrossPLN;
                decimal diffValueVatPLN = diffValueGrossPLN - diffValuePLN;
                setHeader.Value = setHeader.ValuePLN = setHeader.ValuePLN + diffValuePLN;
                setHeader.ValueGross = setHeader.ValueGrossPLN = setHeader.ValueGrossPLN + diffValueGrossPLN;
                setHeader.ValueVat = setHeader.ValueVatPLN = setHeader.ValueVatPLN + diffValueVatPLN;
                // A header with quantity 0 keeps its prices, avoiding a division by zero.
                if (setHeader.Quantity != 0)
                {
                    setHeader.Price = Math.Round(setHeader.Value / setHeader.Quantity, 4, MidpointRounding.AwayFromZero);
                    setHeader.PriceGross = Math.Round(setHeader.ValueGross / setHeader.Quantity, 4, MidpointRounding.AwayFromZero);
                }
                setHeader._Modified = true;
            }
            // The row's PLN values are set equal to the recalculated values, and VAT is taken as
            // gross minus net.
            position.ValuePLN = position.Value;
            position.ValueGrossPLN = position.ValueGross;
            position.ValueVat = position.ValueVatPLN = position.ValueGrossPLN - position.ValuePLN;
            position._Modified = true;
        }

        /// <summary>
        /// Adjusts the selection for a total return. Zero-quantity rows, set headers and set
        /// elements are first dropped. Any set touched by the selection is then added back whole,
        /// header and every element, if at least one element has a non-zero quantity. So a set is
        /// returned entirely or not at all. The same list instance passed in is modified and
        /// returned.
        /// </summary>
        private List<int> TotalReturnVerifySelected(IEnumerable<SalePositionLight> documentPositions, IEnumerable<SalePositionLight> selectedPositions, List<int> selectedItems)
        {
            List<int> setHeads = new List<int>();
            foreach(var pos in selectedPositions)
            {
                if (pos.IsSet && !setHeads.Contains(pos.NodeId))
                {
                    setHeads.Add(pos.NodeId);
                }
                if (pos.IsElementOfSet && !setHeads.Contains(pos.ParentId))
                {
                    setHeads.Add(pos.ParentId);
                }
                if (pos.Quantity == 0 || pos.IsSet || pos.IsElementOfSet)
                {
                    selectedItems.Remove(pos._Index);
                }
            }

            for (int i = 0; i < setHeads.Count; i++)
            {
                // Set headers are looked up with First, so a recorded parent NodeId with no
                // matching row throws here.
                var setHeader = documentPositions.First(pos => pos.NodeId == setHeads[i]);
                var elements = documentPositions.Where(pos => pos.ParentId == setHeader.NodeId && pos.Quantity != 0);
                if (elements.Count() > 0)
                {
                    if (!selectedItems.Contains(setHeader._Index))
                    {
                        selectedItems.Add(setHeader._Index);
                    }
                    foreach (var pos in documentPositions.Where(pos => pos.ParentId == setHeader.NodeId))
                    {
                        if (!selectedItems.Contains(pos._Index))
                        {
                            selectedItems.Add(pos._Index);
                        }
                    }
                }
            }
            return selectedItems;
        }

        /// <summary>
        /// Adjusts the selection for a partial return against warehouse-settled quantities from the
        /// database. Plain rows whose product cannot hold reservations are dropped. Touched sets
        /// are checked whole: if any element's quantity differs from the database, the header and
        /// all elements are selected. Plain rows already equal to the database quantity are
        /// dropped. The selection list is modified in place and returned, sorted when a set was
        /// involved.
        /// </summary>
        private List<int> PartialReturnVerifySelected(IEnumerable<SalePositionLight> documentPositions, IEnumerable<SalePositionLight> selectedPositions, List<int> selectedItems)
        {
            List<int> quantitiesToChange = new List<int>();
            List<int> setHeads = new List<int>();
            foreach (var pos in selectedPositions)
            {
                if (pos.IsSet && !setHeads.Contains(pos.NodeId))
                {
                    setHeads.Add(pos.NodeId);
                    // Set rows first leave the selection and are remembered in quantitiesToChange,
                    // so they can be restored if the database gives no usable answer.
                    quantitiesToChange.Add(pos._Index);
                    selectedItems.Remove(pos._Index);
                }
                if (pos.IsElementOfSet && !setHeads.Contains(pos.ParentId))
                {
                    setHeads.Add(pos.ParentId);
                    quantitiesToChange.Add(pos._Index);
                    selectedItems.Remove(pos._Index);
                }
                if (!pos.IsSet && !pos.IsElementOfSet)
                {
                    Product product = productRepository.GetProduct(pos.ProductId);
                    if (product is not null)
                    {
                        // A product that is not found leaves the row selected; only a found
                        // product without reservation support removes it.
                        if (!product.CanHasReservation)
                        {
                            selectedItems.Remove(pos._Index);
                            continue;
                        }
                    }
                }
            }

            // Node id 0 stands for the group of plain rows, so plain positions are checked in one
            // database call after the real sets.
            int fakeSetNodeId = 0;
            setHeads.Add(fakeSetNodeId);
            for (int i = 0; i < setHeads.Count; i++)
            {
                bool realSet = setHeads[i] != fakeSetNodeId;
                var setHeader = documentPositions.FirstOrDefault(pos => pos.NodeId == setHeads[i]);
                // For a real set the group is its elements; for the 0 group it is every non-set
                // row whose ParentId is 0, selected or not.
                var selectedPositionSet = documentPositions.Where(pos =>
                     realSet && pos.ParentId == setHeader.NodeId ||
                     !realSet && !pos.IsSet && pos.ParentId == fakeSetNodeId)
                    .ToList();
                if (!realSet && selectedPositionSet.Count == 0)
                {
                    continue;
                }
                XmlNode quantities = GetPartialReturnQuantitiesAsXML(selectedPositionSet).SelectSingleNode("Positions");
                // When the database result has no Positions node, the remembered set rows are put
                // back and the method returns at once, skipping any groups not yet checked.
                if (quantities is null)
                {
                    foreach (int quantityStopper in quantitiesToChange)
                    {
                        selectedItems.Add(quantityStopper);
                    }
                    if (quantitiesToChange.Count > 0)
                    {
                        selectedItems.Sort();
                    }
                    return selectedItems;
                }
                bool wrongQuantities = false;
                int row = 0;
                foreach (XmlNode element in quantities)
                {
                    int id = int.Parse(element.SelectSingleNode("Id").InnerText);
                    XmlNode quantityNode = element.SelectSingleNode("Quantity");
                    // Result nodes are paired with rows by position, so the procedure's output
                    // order must follow the input order.
                    var currentPosition = (SalePositionLight)selectedPositionSet.ElementAt(row++);
                    // A node without a Quantity element drops its row from the selection.
                    if (quantityNode is null)
                    {
                        selectedItems.Remove(currentPosition._Index);
                        continue;
                    }
                    decimal quantity = decimal.Parse(quantityNode.InnerText.Replace('.', ','));
                    if (((currentPosition.CorrectedPositionId != 0) ? currentPosition.CorrectedPositionId : currentPosition.Id) == id)
                    {
                        // For a set, a single quantity mismatch is enough to correct the whole
                        // set, so the remaining nodes are not read.
                        if (realSet && currentPosition.Quantity != quantity)
                        {
                            wrongQuantities = true;
                            break;
                        }
                        else if (!realSet && currentPosition.Quantity == quantity)
                        {
                            selectedItems.Remove(currentPosition._Index);
                        }
                    }
                }

                if (wrongQuantities)
                {
                    if (!selectedItems.Contains(setHeader._Index))
                    {
                        selectedItems.Add(setHeader._Index);
                    }
                    foreach (var pos in selectedPositionSet)
                    {
                        if (!selectedItems.Contains(pos._Index))
                        {
                            selectedItems.Add(pos._Index);
                        }
                    }
                }
            }
            if (quantitiesToChange.Count > 0)
            {
                selectedItems.Sort();
            }
            return selectedItems;
        }

        /// <summary>
        /// Shared body of total and partial return. It narrows the selection, creates correction
        /// rows, then sets their quantities and values. A total return sets quantity 0, or 1 on
        /// advance invoice corrections, and zeroes all values. A partial return takes the
        /// warehouse-settled quantity and recalculates. VAT sums and, when needed, advance invoice
        /// settlements are recalculated afterwards. The result is marked to update without
        /// validation.
        /// </summary>
        private OperationResult ExecuteReturn(ExecuteOperationArgs operationArgs, SaleDocument doc, bool totalReturn)
        {
            List<int> selectedItems = (List<int>)operationArgs.OperationParams["SelectedItems"];
            // Duplicates are removed first so each row is corrected at most once.
            selectedItems = selectedItems.Distinct().ToList();
            var documentPositions = doc.DocumentPositions.GetItems<SalePositionLight>(SalePositionLightPropertyHelper.CorrectionProperties);
            var selectedPositions = documentPositions.Where(pos => selectedItems.Contains(pos._Index));
            selectedItems = totalReturn ?
                    doc.IsAdvanceInvoice() && doc.HasSetsWithoutElements() ? selectedItems : TotalReturnVerifySelected(documentPositions, selectedPositions, selectedItems) :
                    PartialReturnVerifySelected(documentPositions, selectedPositions, selectedItems);
            if (selectedItems.Count > 0)
            {
                selectedPositions = documentPositions.Where(pos => selectedItems.Contains(pos._Index)); //update

                // Ordinal numbers are recorded before the corrections exist, because the new
                // correction rows are found afterwards by these numbers.
                HashSet<int> selectedOrdinalNumbers = new HashSet<int>();
                foreach (var pos in selectedPositions)
                {
                    selectedOrdinalNumbers.Add(pos.OrdinalNumber.Value);
                }

                ExecutePositionCorrectionBODY(doc, selectedItems);

                // Positions are reread because ExecutePositionCorrectionBODY inserted rows and
                // rebuilt the document's indexes.
                documentPositions = doc.DocumentPositions.GetItems<SalePositionLight>(SalePositionLightPropertyHelper.CorrectionProperties);
                // The new correction rows are the rows flagged as corrections whose ordinal number
                // was selected. Older corrections of the same ordinal numbers also match.
                var selectedCorrections = documentPositions.Where(pos => selectedOrdinalNumbers.Contains(pos.OrdinalNumber.Value) && pos.IsCorrectionPosition);

                if (!totalReturn)
                {
                    SetPartialReturnQuantities(selectedCorrections);
                }
                foreach (var pos in selectedCorrections)
                {
                    if (totalReturn)
                    {
                        if (documentTypeService.IsAdvanceInvoiceCorrectionDocType(doc.BaseType.Value))
                        {
                            pos.Quantity = 1;
                        }
                        else
                        {
                            SetQuantity(pos, 0);
                        }
                        pos.ValuePLN = pos.Value = 0;
                        pos.ValueVatPLN = pos.ValueVat = 0;
                        pos.ValueGrossPLN = pos.ValueGross = 0;
                    }
                    else
                    {
                        // A set element passes the correction row of its set header, so the
                        // header's totals follow the element's recalculation.
                        SetPartialReturnValues(doc, pos, pos.IsElementOfSet ? selectedCorrections.First(x => x.NodeId == pos.ParentId && x.IsCorrectionPosition) : null);
                    }
                    pos._Modified = true;
                }
                // The changed light rows are written back into the document using the same
                // property set they were read with.
                doc.DocumentPositions.SetItems(selectedCorrections.ToList(), SalePositionLightPropertyHelper.CorrectionProperties);
                vatCalculationService.RecalculateVatRatesSum(doc, documentPositions as IList<TradeBasePositionLight>);
                if (doc.ShouldReCalculateSettlementOfAdvanceInvoices())
                {
                    salePositionCalculationService.ReCalculateSettlementOfAdvanceInvoices(doc);
                }
                doc.DocumentPositions.SetModified();
            }

            var result = metadataDTOFactory.GetResult(doc, operationArgs);
            result["UpdateWithoutValidation"] = true;
            return result;
        }

        /// <summary>
        /// Runs the shared return logic in total mode, without asking the user.
        /// </summary>
        private OperationResult ExecuteTotalReturn(ExecuteOperationArgs operationArgs, SaleDocument doc)
        {
            return ExecuteReturn(operationArgs, doc, true);
        }

        /// <summary>
        /// Asks the user to confirm a partial return. Any answer other than Yes returns the
        /// document unchanged.
        /// </summary>
        private OperationResult ExecutePartialReturn(ExecuteOperationArgs operationArgs, SaleDocument doc)
        {
            var message = "Program skoryguje wszystkie zaznaczone pozycje dokumentu do ilości rozliczonej magazynowo.\nProszę o potwierdzenie operacji.";
            var result = showMessageService.ShowQuestion(message);
            if (result != MessageResult.Yes)
            {
                return metadataDTOFactory.GetResult(doc, operationArgs);
            }

            return ExecuteReturn(operationArgs, doc, false);
        }

        #endregion IDataOperationService

        #region Operations

        /// <summary>
        /// Converts a quantity into the evidence unit by multiplying with the conversion factor
        /// from the quantity service. Example: 3 units with factor 0.5 give 1.5.
        /// </summary>
        private decimal GetRecalculateEvidenceQuantity(decimal quantity, int productId, string unitOfMeasurement, string evidenceUnitOfMeasurement, decimal conversionFactorUoM)
        {
            return quantity * quantityCalculationService.GetConversionFactorUoM(productId,
                unitOfMeasurement, evidenceUnitOfMeasurement, conversionFactorUoM);
        }

        /// <summary>
        /// Delegates row renumbering to the indexer; called after rows are inserted or deleted.
        /// </summary>
        private void ReindexPositions(SaleDocument doc)
        {
            documentPositionsIndexer.ReindexPositions(doc);
        }

        /// <summary>
        /// Sets the quantity of a light row and recomputes its evidence quantity from it, so the
        /// two stay consistent.
        /// </summary>
        public void SetQuantity(SalePositionLight position, decimal quantity)
        {
            position.Quantity = quantity;
            position.EvidenceQuantity = GetRecalculateEvidenceQuantity(position.Quantity, position.ProductId,
                position.UnitOfMeasurement, position.EvidenceUnitOfMeasurement, position.ConversionFactorUoM);
        }

        /// <summary>
        /// Same as the light overload, for a full position whose values are held in fields.
        /// </summary>
        public void SetQuantity(SalePosition position, decimal quantity)
        {
            position.Quantity.Value = quantity;
            position.EvidenceQuantity.Value = GetRecalculateEvidenceQuantity(position.Quantity.Value, position.ProductId.Value,
                position.UnitOfMeasurement.Value, position.EvidenceUnitOfMeasurement.Value, position.ConversionFactorUoM.Value);
        }

        /// <summary>
        /// Deletes the given rows from the highest value down, so if each deletion shifts later
        /// rows, the remaining lower values still point at the intended rows. Reindexing happens
        /// once after all deletions, and not at all for an empty list.
        /// </summary>
        private void RemoveSelectedPositions(SaleDocument doc, IList<int> selectedPositions)
        {
            if (selectedPositions.Any())
            {
                foreach (int nodeId in selectedPositions.OrderByDescending(x => x))
                {
                    doc.DocumentPositions.Delete(nodeId);
                }
                ReindexPositions(doc);
            }
        }
        #endregion Operations
        #region Data and operations
        /// <summary>
        /// Lists the operations offered for a data path. Adding rows, removing rows and adding an
        /// unsaved set get execution priority -100. The others are marked "BuildIn". A new list is
        /// built on each call.
        /// </summary>
        public IList<DataOperation> GetOperations(string dataXPath)
        {
            List<DataOperation> operations = new List<DataOperation>();
            operations.AddRange(new List<DataOperation>
            {
                new DataOperation(dataXPath, CRUDOperations.ValueChanged, "BuildIn"),
                new DataOperation(dataXPath, "PositionCorrection", "BuildIn"),
                new DataOperation(dataXPath, "ReturnOptions", "BuildIn"),
                new DataOperation(dataXPath, "TotalReturn", "BuildIn"),
                new DataOperation(dataXPath, "PartialReturn", "BuildIn"),
                new DataOperation(dataXPath, CRUDOperations.AddItemToList)
                {
                    ExecutionPriority = -100
                },
                new DataOperation(dataXPath, CRUDOperations.RemoveItemsFromList)
                {
                    ExecutionPriority = -100
                },
                new DataOperation(dataXPath, "GroupCorrection", "BuildIn"),
                new DataOperation(dataXPath, "PositionsGroupCorrection", "BuildIn"),
                new DataOperation(dataXPath, "ResetAssignedDiscounts", "BuildIn"),
                new DataOperation(dataXPath, "AddNotSavedSetToolbarButton", "BuildIn")
                {
                    ExecutionPriority = -100
                }
            });
            return operations;
        }

        /// <summary>
        /// The service covers the document positions path and the VAT rates path of a SaleDocument;
        /// a new array is returned on every read.
        /// </summary>
        public static IList<string> DataXPaths { get => new string[] { XPathExtensions.JoinWithRoot("SaleDocument", "DocumentPositions"), XPathExtensions.JoinWithRoot("SaleDocument", "VatRates") }; }

        /// <summary>
        /// CRUD operation names yield null here; other names are looked up in the list from
        /// GetOperations.
        /// </summary>
        public DataOperation GetOperation(string dataXPath, string operationName)
        {
            if (CRUDOperations.IsCRUD(operationName))
                return null;
            return GetOperations(dataXPath).GetOperationByName(operationName);
        }

        /// <summary>
        /// Builds an error result that names the operation and data path that have no handler.
        /// </summary>
        public OperationResult ExecuteOperationNotImplemented(ExecuteOperationArgs operationArgs)
        {
            return new OperationResult(operationArgs, $"Operacja '{operationArgs.OperationName}' dla danych '{operationArgs.DataXPath}' nie jest zaimplementowana", MessageSeverity.Error);
        }
        #endregion Data
    }
}

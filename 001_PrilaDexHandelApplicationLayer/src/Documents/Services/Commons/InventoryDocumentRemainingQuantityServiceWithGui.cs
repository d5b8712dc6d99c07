/*
 * Adds positions to an inventory document from the sale or purchase document linked to it, letting
 * the user pick which ones in a popup. AddRelatedTradePositions finds the linked trade document
 * and loads its positions with their remaining quantities. It keeps only those not yet used by
 * this inventory document and not fully covered. SelectTradePositionsToAdd builds the popup data,
 * shows it and, on OK, loads the edited XML back into the same DTO. UpdateDoument then adds one
 * inventory position per selected row and recalculates its reservations. The caller gets a result
 * flagged for update without validation only when positions were actually added.
 */
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using PrilaDex.Handel.Interfaces.DTO.Positions;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Repositories;
using PrilaDex.Handel.Interfaces.Services.Documents;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Handel.ApplicationLayer.Documents.Consts;
using PrilaDex.Common.Metadata.API.Enums;
using PrilaDex.Common.Metadata.API.Services;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services.Commons
{
    public class InventoryDocumentRemainingQuantityServiceWithGui : IInventoryDocumentRemainingQuantityService
    {
        private readonly IPopupUIService popupUIService;
        private readonly IMetadataDTOFactory metadataDTOFactory;
        private readonly ITradePositionsRepository tradePositionsRepository;
        private readonly IReservationsService reservationsService;
        private readonly PositionsRemainingQuantityDataOperations positionsRemainingQuantityDataOperations;

        public InventoryDocumentRemainingQuantityServiceWithGui(IPopupUIService popupUIService,
            IMetadataDTOFactory metadataDTOFactory,
            ITradePositionsRepository tradePositionsRepository,
            PositionsRemainingQuantityDataOperations positionsRemainingQuantityDataOperations,
            IReservationsService reservationsService)
        {
            this.popupUIService = popupUIService;
            this.metadataDTOFactory = metadataDTOFactory;
            this.tradePositionsRepository = tradePositionsRepository;
            this.positionsRemainingQuantityDataOperations = positionsRemainingQuantityDataOperations;
            this.reservationsService = reservationsService;
        }


        /// <summary>
        /// Keeps trade positions whose TradePositionId is not already on this inventory document
        /// and whose trade quantity still differs from the inventoried quantity. Because Where is
        /// deferred, the predicate runs again on every enumeration: once for Any and once when the
        /// popup rows are built.
        /// </summary>
        private IEnumerable<TradePositionRemainingQuantityDTO> GetTradePositionsToAdd(InventoryDocument inventoryDocument,
            IEnumerable<TradePositionRemainingQuantityDTO> tradePositions)
        {
            var usedTradePositionsInCurrentInventoryDocument = inventoryDocument.DocumentPositions.GetItems<int>(nameof(InventoryPosition.TradePositionId));

            return tradePositions.Where(x => !usedTradePositionsInCurrentInventoryDocument.Contains(x.TradePositionId)
            && x.TradeQuantity != x.InventoryQuantity);
        }

        /// <summary>
        /// Builds one popup row per candidate in OrdinalNumber order, all initially unselected, so
        /// the user has to tick what to add.
        /// </summary>
        private PositionsRemainingQuantity CreateInitialData(IEnumerable<TradePositionRemainingQuantityDTO> tradePositions,  bool isRelease)
        {
            var data = metadataDTOFactory.Create<PositionsRemainingQuantity>(nameof(PositionsRemainingQuantity), true);
            data.IsRelease.Value = isRelease;
            
            foreach (var tradePosition in tradePositions.OrderBy(x => x.OrdinalNumber))
            {
                var pos = data.Positions.AddNew<PositionRemainingQuantity>();
                // The outstanding amount is the absolute gap, so it comes out positive whichever
                // of the two quantities is larger.
                var quantity = Math.Abs(tradePosition.TradeQuantity - tradePosition.InventoryQuantity);

                pos.IsSelected.Value = false;
                pos.TradePositionId.Value = tradePosition.TradePositionId;
                pos.OrdinalNumber.Value = tradePosition.OrdinalNumber;
                pos.UserOrdinalNumber.Value = tradePosition.UserOrdinalNumber;
                pos.ProductId.Value = tradePosition.ProductId;
                pos.ProductCode.Value = tradePosition.ProductCode;
                pos.Description.Value = tradePosition.Description;
                pos.UnitOfMeasurement.Value = tradePosition.UnitOfMeasurement;
                pos.ConversionFactorUoM.Value = tradePosition.ConversionFactorUoM;
                // Converted to the row's unit by dividing by the conversion factor and rounded to
                // four decimals away from zero. For example, a gap of 10 with factor 3 gives
                // 3.3333. Quantity and RemainingQuantity start equal.
                pos.Quantity.Value = pos.RemainingQuantity.Value = Math.Round(quantity / pos.ConversionFactorUoM.Value, 4, MidpointRounding.AwayFromZero);
            }

            return data;
        }

        /// <summary>
        /// Adds one inventory position per selected row with a non-zero quantity, and returns
        /// whether the document actually gained positions.
        /// </summary>
        private bool UpdateDoument(ExecuteOperationArgs operationArgs, InventoryDocument inventoryDocument, PositionsRemainingQuantity data)
        {
            // The same parameter set, with SessionWithoutGUI on, goes to both AddNewPosition and
            // the quantity change.
            var executeOperationParameters = new Dictionary<string, object>()
            {
                { nameof(ExecutableMetadataDataOperationBase.SessionWithoutGUI) , true }
            };

            var selectedPositions = data.Positions.GetItems<PositionRemainingQuantity>();

            int documentPositionsCount = inventoryDocument.DocumentPositions.Count;

            foreach (var pos in selectedPositions)
            {
                if (pos.IsSelected.Value && pos.Quantity.Value != 0)
                {
                    var newPosition = inventoryDocument.AddNewPosition(operationArgs, pos.ProductId.Value, parameters: executeOperationParameters) as InventoryPosition;

                    // When AddNewPosition yields nothing usable as an InventoryPosition, the row
                    // is skipped.
                    if (newPosition != null)
                    {
                        // The link and unit fields are set first. The quantity goes last through
                        // SetValueWithValueChanged, which, unlike a plain assignment, passes the
                        // operation arguments and parameters along.
                        newPosition.TradePositionId.SetValue(pos.TradePositionId.Value);
                        newPosition.UnitOfMeasurement.DisplayValue = pos.UnitOfMeasurement.Value;
                        newPosition.ConversionFactorUoM.Value = pos.ConversionFactorUoM.Value;
                        newPosition.Quantity.SetValueWithValueChanged(pos.Quantity.Value, operationArgs, executeOperationParameters);

                        // w tym momencie jest już wykonane AddNewPosition, które m.in. automatycznie rezerwuje, więc teraz trzeba wyrezerwować pozycję powiązaną handlowym ja jest wymagane
                        reservationsService.CalculateInventoryReservationsBasedOnRelatedTradePosition(newPosition, inventoryDocument.InventoryId.Value);
                    }
                }
            }

            // w tej sytuacji formatka się zamknie bez dodawania danych, więc po prostu wróć z metody.
            if (documentPositionsCount == inventoryDocument.DocumentPositions.Count)
            {
                return false;
            }

            // Reached only when something was added: the document is flagged as having related
            // trade documents, and its position collection is marked modified.
            inventoryDocument.HasRelatedTradeDocuments.Value = true;
            inventoryDocument.DocumentPositions.SetModified();
            return true;
        }

        /// <summary>
        /// Shows the selection popup and applies the choice on OK. Any other outcome, or OK with
        /// nothing added, returns a result built only from the arguments.
        /// </summary>
        private OperationResult SelectTradePositionsToAdd(ExecuteOperationArgs operationArgs, InventoryDocument inventoryDocument,
            IEnumerable<TradePositionRemainingQuantityDTO> tradePositions)
        {
            var initialData = CreateInitialData(tradePositions, inventoryDocument.IsRelease.Value);

            var presentationArgs = new PopupServicePresentationArgs
            {
                Title = "Wybór pozycji z dokumentu handlowego",
                Width = 720,
                Height = 400,
                WindowType = WindowType.View
            };

            var popupData = popupUIService.Show(nameof(PositionsRemainingQuantity),
                Common.Interfaces.PossibleResults.OKCancel,
                presentationArgs,
                initialData.Xml,
                positionsRemainingQuantityDataOperations);

            if (popupData.OperationResult == Common.Interfaces.MessageResult.OK)
            {
                
                // Writes the edited XML back into the same DTO, so the rows UpdateDoument reads
                // carry the user's ticks and quantities.
                initialData.MetadataService.SetXmlData(popupData.ResultData);

                var isChanged = UpdateDoument(operationArgs, inventoryDocument, initialData);

                if (isChanged)
                {
                    var operationResult = metadataDTOFactory.GetResult(inventoryDocument, operationArgs);
                    operationResult["UpdateWithoutValidation"] = true;
                    return operationResult;
                }
            }

            return new OperationResult(operationArgs);
        }

        /// <summary>
        /// For release documents, looks for the first linked document whose type matches the first
        /// literal and reads sale positions. Other documents use the second literal and purchase
        /// positions.
        /// </summary>
        public OperationResult AddRelatedTradePositions(ExecuteOperationArgs operationArgs, InventoryDocument inventoryDocument)
        {
            var isRelease = inventoryDocument.IsRelease.Value;

            var tradeDocumentId = isRelease
                ? inventoryDocument.RelatedDocuments.GetItems<PrilaDex.Handel.Interfaces.Metadata.DTO.RelatedDocument>().FirstOrDefault(x => x.DocumentType.Value == "Dokumenty sprzedaży")?.Id.Value
                : inventoryDocument.RelatedDocuments.GetItems<PrilaDex.Handel.Interfaces.Metadata.DTO.RelatedDocument>().FirstOrDefault(x => x.DocumentType.Value == "Dokumenty zakupu")?.Id.Value;

            // Having no linked trade document of the matching type is an exception, not an empty
            // result.
            if (!tradeDocumentId.HasValue)
            {
                throw new Exception($"Brak dokumentu handlowego powiązanego z dokumentem magazynowym.");
            }

            var positions = isRelease
                ? tradePositionsRepository.GetSalePositionsRemainingQuantityForInventoryDocument(tradeDocumentId.Value, inventoryDocument.Id.Value)
                : tradePositionsRepository.GetPurchasePositionsRemainingQuantityForInventoryDocument(tradeDocumentId.Value, inventoryDocument.Id.Value);

            var tradePositionsToAdd = GetTradePositionsToAdd(inventoryDocument, positions);

            // When nothing is left to add, returns an informational message instead of showing an
            // empty popup.
            if (!tradePositionsToAdd.Any())
            {
                return new OperationResult(operationArgs, InventoryDocumentMessages.CannotAddRelatedTradePositions, MessageSeverity.Info);
            }

            return SelectTradePositionsToAdd(operationArgs, inventoryDocument, tradePositionsToAdd);
        }
    }
}

/*
 * Handles the operations a user can run on the position grid of an inventory document: adding and
 * removing rows, reacting to an edited cell, showing the too-much-released message and adding a
 * foreign code. CanExecuteOperation gates each operation by name, mostly on the IsEdited flag.
 * ExecuteOperation then builds an InventoryDocument from the arguments and sends it to one handler
 * per operation name. Handlers change the document and usually return it through
 * metadataDTOFactory.GetResult. A changed cell fans out to calculation, delivery and reservation
 * services, chosen by which field changed and whether the document is a release. Names not handled
 * here yield an error result.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Enums;
using PrilaDex.Common.Metadata.API.Extensions;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Handel.Interfaces.Services.Documents;
using PrilaDex.Handel.Interfaces.Services.InventoryDocuments;
using PrilaDex.Handel.Interfaces.Metadata.Services;
using PrilaDex.Handel.ApplicationLayer.Documents.Consts;
using PrilaDex.Common.Application;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Services;
using PrilaDex.Common.Interfaces;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services
{
    public class InventoryPositionsDataOperationService : IDataOperationsService
    {
        /// <summary>
        /// Collaborators set once in the constructor; the handlers below share them and keep no
        /// other state between calls.
        /// </summary>
        private readonly IMetadataDTOFactory metadataDTOFactory;
        private readonly IInventoryPositionCalculationService inventoryPositionCalculationService;
        private readonly IQuantityCalculationService quantityCalculationService;
        private readonly IInventoryPositionProductIdService inventoryPositionProductIdService;
        private readonly IDeliveryService deliveryService;
        private readonly IInventoryPositionsBusinessService inventoryPositionsBusinessService;
        private readonly IPopupUIService popupUIService;
        private readonly ITooMuchQuantityReleasedServiceWithGui tooMuchQuantityReleasedService;
        private readonly IGridItemsService gridItemsService;
        private readonly IReservationsService reservationsService;
        private readonly IPositionCalculatorService _positionCalculatorService;
        private readonly IForeignCodeService _foreignCodeService;

        /// <summary>
        /// Path of the Quantity field of a single inventory position, exposed through DataXPaths.
        /// </summary>
        private static readonly string INVENTORY_DOCUMENT_XPATH_DOCUMENTPOSITIONS_QUANTITY = XPathExtensions.JoinWithRoot("InventoryDocument", "DocumentPositions", "InventoryPosition", "Quantity");

        /// <summary>
        /// Path of the ForeignCode field of a position, also exposed through DataXPaths.
        /// </summary>
        private static readonly string XPATH_FOREIGNCODE = XPathExtensions.JoinWithRoot("InventoryDocument", "DocumentPositions", "InventoryPosition", "ForeignCode");

        public InventoryPositionsDataOperationService(
            IMetadataDTOFactory metadataDTOFactory,
            IInventoryPositionCalculationService inventoryPositionCalculationService,
            IInventoryPositionProductIdService inventoryPositionProductIdService,
            IQuantityCalculationService quantityCalculationService,
            IDeliveryService deliveryService,
            IInventoryPositionsBusinessService inventoryPositionsBusinessService,
            IPopupUIService popupUIService,
            ITooMuchQuantityReleasedServiceWithGui tooMuchQuantityReleasedService,
            IGridItemsService gridItemsService,
            IReservationsService reservationsService,
            IPositionCalculatorService positionCalculatorService,
            IForeignCodeService foreignCodeService)
        {
            this.metadataDTOFactory = metadataDTOFactory;
            this.inventoryPositionCalculationService = inventoryPositionCalculationService;
            this.inventoryPositionProductIdService = inventoryPositionProductIdService;
            this.quantityCalculationService = quantityCalculationService;
            this.deliveryService = deliveryService;
            this.inventoryPositionsBusinessService = inventoryPositionsBusinessService;
            this.popupUIService = popupUIService;
            this.tooMuchQuantityReleasedService = tooMuchQuantityReleasedService;
            this.gridItemsService = gridItemsService;
            this.reservationsService = reservationsService;
            _positionCalculatorService = positionCalculatorService;
            _foreignCodeService = foreignCodeService;
        }


        /// <summary>
        /// Builds a new array on every read, holding the position collection itself plus the
        /// Quantity and ForeignCode paths of its rows.
        /// </summary>
        public static System.Collections.Generic.IList<string> DataXPaths => new string[]
        {
            XPathExtensions.JoinWithRoot("InventoryDocument", "DocumentPositions"),
            INVENTORY_DOCUMENT_XPATH_DOCUMENTPOSITIONS_QUANTITY,
            XPATH_FOREIGNCODE
        };

        public OperationResult CanExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            // A null OperationParams gives false. A non-null dictionary must contain the IsEdited
            // key, because the Dictionary indexer throws when the key is missing.
            bool IsEdited = ((bool?)((Dictionary<string, object>)operationArgs.OperationParams)?["IsEdited"]).GetValueOrDefault();

            switch (operationArgs.OperationName)
            {
                case "AddItemToList":
                case "RemoveItemsFromList":
                case "ValueChanged":
                    // Row edits and cell-change reactions are allowed only while the document is
                    // being edited.
                    return new OperationResult(operationArgs, IsEdited);
                case "TooMuchReleasedQuantity":
                    // Showing the too-much-released message is always allowed, even outside edit
                    // mode.
                    return new OperationResult(operationArgs, true);
                case "AddNewForeignCode":
                    return CanExecuteAddNewForeignCode(operationArgs);
                default:
                    return ExecuteOperationNotImplemented(operationArgs);
            }
        }

        public OperationResult ExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            // The context is disposed when the switch returns, whichever branch is taken.
            using (var opContext = new OperationContext())
            {
                // One document instance is built per call and handed to the handlers.
                // ShowTooMuchReleasedQuantity builds its own instead.
                InventoryDocument inventoryDocument = metadataDTOFactory.Create<InventoryDocument>(operationArgs, true);

                switch (operationArgs.OperationName)
                {
                    case "AddItemToList":
                        return AddItemToList(operationArgs, inventoryDocument);
                    case "ValueChanged":
                        return ExecuteValueChanged(operationArgs, inventoryDocument);
                    case "TooMuchReleasedQuantity":
                        return ShowTooMuchReleasedQuantity(operationArgs);
                    case "RemoveItemsFromList":
                        return ExecuteRemoveItemsFromList(operationArgs, inventoryDocument);
                    case "AddNewForeignCode":
                        return ExecuteAddNewForeignCode(inventoryDocument, operationArgs);
                    default:
                        return ExecuteOperationNotImplemented(operationArgs);
                }
            }
        }

        private OperationResult ExecuteRemoveItemsFromList(ExecuteOperationArgs operationArgs, InventoryDocument doc)
        {
            // Reads only the IsCorrectedPosition flag of the rows whose _Index is among the
            // selected indexes.
            var selectedIndexes = operationArgs.GetParam<IEnumerable<int>>("SelectedItems");
            var correctedPositions = doc.DocumentPositions
                .GetItems<InventoryPositionLight>("IsCorrectedPosition")
                .Where(x => selectedIndexes.Contains(x._Index))
                .ToList();
            // If any selected row is a corrected position, the whole removal is refused with an
            // error and no row is removed.
            if (correctedPositions.Any(x => x.IsCorrectedPosition))
            {
                return Result.Error(operationArgs, "Nie można usunąć skorygowanej pozycji.");
            }

            // Once no selected row is corrected, the actual removal is left to the shared grid
            // service.
            return gridItemsService.RemoveSelectedItems(operationArgs);
        }

        private OperationResult ExecuteValueChanged(ExecuteOperationArgs operationArgs, InventoryDocument doc)
        {
            // The default result is returned unchanged when the event does not concern a known
            // position field.
            var result = new OperationResult(operationArgs);
            if (operationArgs.OperationParams.TryGetValue("EventParams", out var p1))
            {
                if (p1 is ExecuteEventOperationParams p2)
                {
                    // Only events raised on the position collection are handled; changes to header
                    // fields fall through untouched.
                    if (!string.Equals(p2.FieldName, doc.DocumentPositions.ElementName))
                    {
                        return result;
                    }

                    var p2FieldPath = p2.FieldPath;
                    // Resolves the edited row from the field path. A path that does not point to a
                    // row ends the handler without marking anything modified.
                    var p2InventoryPosition = doc.DocumentPositions.GetRowByPath<InventoryPosition>(p2FieldPath);

                    if (p2InventoryPosition is null)
                    {
                        return result;
                    }

                    // The branches are checked in order, and only the first field that matches the
                    // path is handled.
                    if (p2InventoryPosition.ProductId.IsField(p2FieldPath))
                    {
                        // After a product change, the product service may stop the sequence or
                        // report an error; in either case the delivery data is left alone.
                        result = inventoryPositionProductIdService.ExecuteProductIdValueChanged(operationArgs, p2, doc, p2InventoryPosition);
                        if (!result.BreakOperationsSequence && !result.IsError)
                        {
                            // Both delivery lists are reset to an empty element, so nothing from
                            // the previous product survives into the delivery that is recreated
                            // next.
                            p2InventoryPosition.Deliveries.Xml = $"<{p2InventoryPosition.Deliveries.ElementName} />";
                            p2InventoryPosition.ReleasesDelivery.Xml = $"<{p2InventoryPosition.ReleasesDelivery.ElementName} />";
                            CreateNewDelivery(operationArgs, doc, p2InventoryPosition);
                            // The current EvidenceQuantity is passed as the old quantity, so the
                            // recalculation starts from the value the row already holds.
                            _positionCalculatorService.RecalculateAfterQuantityChange(doc, p2InventoryPosition, p2InventoryPosition.EvidenceQuantity.Value, operationArgs);
                        }
                    }
                    else if (p2InventoryPosition.ForeignCode.IsField(p2FieldPath))
                    {
                        result = inventoryPositionProductIdService.ExecuteForeignCodeValueChanged(operationArgs, p2, doc, p2InventoryPosition);
                    }
                    else if (p2InventoryPosition.Quantity.IsField(p2FieldPath))
                    {
                        // OldValue must be a boxed decimal for this cast to succeed.
                        _positionCalculatorService.RecalculateAfterQuantityChange(doc, p2InventoryPosition, (decimal)p2.OldValue, operationArgs);
                    }
                    else if (p2InventoryPosition.UnitOfMeasurement.IsField(p2FieldPath))
                    {
                        // OldValue is the unit that was set before the edit; it is needed to roll
                        // the change back if it is rejected.
                        RecalculateAfterUnitOfMeasurementChanged(doc, p2InventoryPosition, (string)p2.OldValue, operationArgs);
                    }
                    else if (p2InventoryPosition.Price.IsField(p2FieldPath))
                    {
                        // The value is recomputed from the new price before the deliveries are
                        // updated, so the deliveries see the new value.
                        inventoryPositionCalculationService.RecalculateValue(doc, p2InventoryPosition);
                        deliveryService.UpdateDeliveries(doc, p2InventoryPosition);

                        // On a receipt, a row that opens a new delivery is marked approved once
                        // its price has been set by hand.
                        if (!doc.IsRelease.Value && p2InventoryPosition.IsNewDelivery.Value)
                        {
                            p2InventoryPosition.IsApprovedProductValue.Value = true;
                        }
                    }
                    else if (p2InventoryPosition.Value.IsField(p2FieldPath))
                    {
                        // An invalid value is first replaced by the purchase cost, so the price
                        // and delivery updates below always start from the corrected value.
                        CheckValue(doc, p2InventoryPosition);
                        inventoryPositionCalculationService.RecalculatePrice(doc, p2InventoryPosition);
                        deliveryService.UpdateBasicDeliveryInformation(doc, p2InventoryPosition);
                        // After the basic delivery data is updated, the entered value is split
                        // across the row's deliveries.
                        deliveryService.SplitDeliveredValue(doc, p2InventoryPosition);
                        if (!doc.IsRelease.Value && p2InventoryPosition.IsNewDelivery.Value)
                        {
                            p2InventoryPosition.IsApprovedProductValue.Value = true;
                        }
                    }
                    else if (p2InventoryPosition.DeliveryName.IsField(p2FieldPath))
                    {
                        // Copies the typed name to the row's delivery, but only when the row has
                        // exactly one delivery.
                        SetDeliveryName(p2InventoryPosition);
                    }
                    else
                    {
                        // Any other field returns without marking the collection modified or
                        // rebuilding the result.
                        return result;
                    }

                    // Unless the product service asked to stop, the collection is marked modified
                    // and a full document result is rebuilt. Any ResultValues already gathered are
                    // carried over into it.
                    if (!result.BreakOperationsSequence)
                    {
                        doc.DocumentPositions.SetModified();
                        result = metadataDTOFactory.GetResult(doc, result.OperationArgs, (Dictionary<string, object>)result.ResultValues);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Converts a row after its unit was edited: it applies the new conversion factor and
        /// recomputes the evidence quantity first, because the trade-document check works on that
        /// quantity.
        /// </summary>
        private void RecalculateAfterUnitOfMeasurementChanged(InventoryDocument doc, InventoryPosition position, string oldValue, ExecuteOperationArgs args)
        {
            var newConversionFactor = quantityCalculationService.GetConversionFactorUoM(position.ProductId.Value,
                    position.UnitOfMeasurement.Value, position.EvidenceUnitOfMeasurement.Value);
            // The previous factor is kept so the price can be converted from the old unit to the
            // new one.
            var oldConversionFactor = position.ConversionFactorUoM.Value;

            position.ConversionFactorUoM.Value = newConversionFactor;
            quantityCalculationService.RecalculateEvidenceQuantity(position);

            // When the check fails it has already restored the previous unit and factor, so the
            // price and value are left as they were.
            if (CheckPositionUnitOfMeasurment(doc, position, oldValue, args))
            {
                // The price is converted with both factors before the value is recomputed from it.
                inventoryPositionCalculationService.CalculatePriceAfterUnitOfMeasurementChanged(position, newConversionFactor, oldConversionFactor);
                inventoryPositionCalculationService.RecalculateValue(doc, position);

                if (doc.IsRelease.Value)
                {
                    // Releases recalculate their reservations, while receipts update their
                    // deliveries instead.
                    reservationsService.RecalculateInventoryReservations(doc, position, args);
                }
                else if (!doc.IsRelease.Value)
                {
                    deliveryService.UpdateDeliveries(doc, position);
                }
            }
        }

        /// <summary>
        /// Leaves a valid value untouched. Otherwise it overwrites Value with PurchaseCost and
        /// shows an error popup built from the row's ordinal number and that cost.
        /// </summary>
        private void CheckValue(InventoryDocument doc, InventoryPosition position)
        {
            if (inventoryPositionsBusinessService.IsPositionValueValid(doc, position)) return;

            position.Value.Value = position.PurchaseCost.Value.Value;

            popupUIService.ShowMessage(InventoryDocumentMessages.PositionValueGreaterThanCost(position.UserOrdinalNumber.Value, position.PurchaseCost.Value.Value), PossibleResults.OK, MessageType.Error);
        }

        private bool CheckPositionUnitOfMeasurment(InventoryDocument doc, InventoryPosition position, string oldValue, ExecuteOperationArgs operationArgs)
        {
            // A document with no related trade documents accepts any unit change.
            if (!doc.HasRelatedTradeDocuments.Value)
                return true;

            // On refusal, maxQuantity carries the largest quantity the trade documents allow; it
            // is used to build the message.
            if (!inventoryPositionsBusinessService.TryChangePositionQuantity(doc, position, out decimal maxQuantity))
            {
                // oldUnit and oldConversionFactor hold the unit and factor that were just
                // rejected, captured before the previous unit from oldValue is put back.
                var oldUnit = position.UnitOfMeasurement.Value;
                var oldConversionFactor = position.ConversionFactorUoM.Value;

                position.UnitOfMeasurement.Value = oldValue;
                // The factor is looked up again for the restored unit instead of reusing an
                // earlier stored value.
                position.ConversionFactorUoM.Value = quantityCalculationService.GetConversionFactorUoM(position.ProductId.Value,
                    position.UnitOfMeasurement.Value, position.EvidenceUnitOfMeasurement.Value);

                // The rejected unit and factor are passed along so the message can also state the
                // limit in the unit the user tried to set.
                ReverseChangesAndShowQuantityErrorMessage(doc, position, operationArgs, maxQuantity, true, oldUnit, oldConversionFactor);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Recomputes quantities after a rollback and explains the limit in a popup.
        /// newConversionFactor is read only when unitOfMeasurementChanged is true, so its default
        /// of 1 does not affect the other path.
        /// </summary>
        private void ReverseChangesAndShowQuantityErrorMessage(InventoryDocument doc, InventoryPosition position,
            ExecuteOperationArgs operationArgs, decimal maxAllowedQuantity,
            bool unitOfMeasurementChanged, string newUnit = null, decimal newConversionFactor = 1)
        {
            // The evidence quantity is recomputed from the restored unit and factor before the
            // dependent data is refreshed.
            quantityCalculationService.RecalculateEvidenceQuantity(position);

            // Only a release that is not yet issued has its reservations recalculated. A receipt
            // refreshes delivered quantities, and an issued release does neither.
            if (doc.IsRelease.Value && !doc.IsIssued.Value)
            {
                reservationsService.RecalculateInventoryReservations(doc, position, operationArgs);
            }
            else if (!doc.IsRelease.Value)
            {
                deliveryService.UpdateDeliveredQuantities(doc, position);
            }

            decimal? maxQuantityInNewUnit = null;
            if (unitOfMeasurementChanged)
            {
                // The limit is divided by the rejected factor: with a limit of 12 and a factor of
                // 6, the message offers 2 in the rejected unit.
                maxQuantityInNewUnit = maxAllowedQuantity / newConversionFactor;
            }
            else if (position.UnitOfMeasurement.Value != position.EvidenceUnitOfMeasurement.Value)
            {
                // When the unit was not changed but differs from the evidence unit, the factor is
                // looked up for the current unit, with the stored factor passed as an extra
                // argument.
                maxQuantityInNewUnit = maxAllowedQuantity / quantityCalculationService.GetConversionFactorUoM(position.ProductId.Value,
                    position.UnitOfMeasurement.Value, position.EvidenceUnitOfMeasurement.Value, position.ConversionFactorUoM.Value);
            }

            // With no explicit unit, the message names the row's current unit. When the unit
            // equals the evidence unit, maxQuantityInNewUnit stays null.
            newUnit ??= position.UnitOfMeasurement.Value;
            var message = QuantityChangeMessages.MaxQuantityPositionRelatedToTrade(maxAllowedQuantity, position.EvidenceUnitOfMeasurement.Value,
                maxQuantityInNewUnit, newUnit, unitOfMeasurementChanged);

            popupUIService.ShowMessage(message, PossibleResults.OK, MessageType.Error);
        }

        private void SetDeliveryName(InventoryPosition position)
        {
            // With zero deliveries or with several, the name is not copied anywhere.
            if (position.Deliveries.Count == 1)
            {
                var delivery = position.Deliveries.Get<Delivery>(0);
                delivery.Name.Value = position.DeliveryName.Value;
            }
        }

        private void CreateNewDelivery(ExecuteOperationArgs operationArgs, InventoryDocument inventoryDocument, InventoryPosition inventoryPosition)
        {
            // Releases have no deliveries to create, so nothing happens for them.
            if (inventoryDocument.IsRelease.Value)
            {
                return;
            }

            // When the parameter holds a non-empty list of row paths, the deliveries for all those
            // rows are recreated together. A missing key, an empty list or a value of another type
            // falls back to the single edited row.
            if (operationArgs.OperationParams.ContainsKey("ProductSetIdValueChangedKey"))
            {
                var pathList = operationArgs.OperationParams["ProductSetIdValueChangedKey"] as List<string>;
                if (pathList != null && pathList.Any())
                {
                    deliveryService.ReCreateDelivery(
                        inventoryDocument,
                        pathList.Select(x => inventoryDocument.DocumentPositions.GetRowByPath<InventoryPosition>(x)).ToList());
                    return;
                }
            }

            deliveryService.ReCreateDelivery(inventoryDocument, inventoryPosition);
        }

        /// <summary>
        /// Finishes a row that is already appended as the document's last position, filling the
        /// defaults it needs before the result is rebuilt.
        /// </summary>
        private OperationResult AddItemToList(
            ExecuteOperationArgs operationArgs,
            InventoryDocument doc)
        {
            OperationResult operationResult = new OperationResult(operationArgs);
            var newPosition = doc.GetLastPosition<InventoryPosition>();

            if (newPosition is not null)
            {
                // The row takes the document's base type, stored as an int.
                newPosition.BaseType.Value = (int)doc.BaseType.Value;

                // A new row always starts a new delivery. Its approval flag follows the document's
                // own rule.
                newPosition.IsNewDelivery.Value = true;
                newPosition.IsApprovedProductValue.Value = doc.ShouldProductValueBeApproved();

                // Trade and order position links start at 0, so a new row is linked to neither.
                newPosition.TradePositionId.Value = 0;
                newPosition.RelatedOrderPositionId.Value = 0;

                // Without a last position, a bare result without document data is returned.
                operationResult = metadataDTOFactory.GetResult(doc, operationArgs, null);
            }

            return operationResult;
        }

        private OperationResult ShowTooMuchReleasedQuantity(ExecuteOperationArgs operationArgs)
        {
            // Builds its own document copy and reads the rows as light items with
            // InventoryPositionLight.Props.
            var inventoryDocument = metadataDTOFactory.Create<InventoryDocument>(operationArgs, true);
            var positions = inventoryDocument.DocumentPositions.GetItems<InventoryPositionLight>(InventoryPositionLight.Props);

            var selectedIndexes = operationArgs.GetParam<IEnumerable<int>>("SelectedItems");
            // Refuses with the "no position selected" error when the selection is null, empty, or
            // its first index is at or past the row count. Only the first selected index is used.
            if (selectedIndexes == null || selectedIndexes.Count() == 0 || selectedIndexes.ElementAt(0) >= positions.Count)
                return Result.Error(operationArgs, "Nie wybrano pozycji.");

            var selectedPosition = positions[selectedIndexes.ElementAt(0)];

            // The message service receives all rows as well as the chosen one.
            tooMuchQuantityReleasedService.ShowTooMuchQuantityReleasedMessage(positions, selectedPosition);
            return metadataDTOFactory.GetResult(inventoryDocument, operationArgs, null);
        }

        private OperationResult CanExecuteAddNewForeignCode(ExecuteOperationArgs operationArgs)
        {
            // Both keys must be present in OperationParams, because the dictionary indexer throws
            // when a key is missing. A FocusedItem that is not an int becomes null and is then
            // treated as -1.
            bool IsEdited = ((bool?)((Dictionary<string, object>)operationArgs.OperationParams)?["IsEdited"]).GetValueOrDefault();
            var focusedItem = ((Dictionary<string, object>)operationArgs.OperationParams)["FocusedItem"] as int?;

            // The document is built only when editing with a focused row, so in every other state
            // this check stays cheap.
            if (IsEdited && focusedItem.GetValueOrDefault(-1) != -1)
            {
                var doc = metadataDTOFactory.Create<InventoryDocument>(operationArgs, true);
                var focusedPosition = doc.DocumentPositions.Get<InventoryPosition>(focusedItem.Value);
                // The foreign code service makes the final decision for the focused row.
                if (_foreignCodeService.CanAddNewForeignCode(doc, focusedPosition))
                {
                    return Result.CanExecute(operationArgs);
                }
            }

            return Result.CanNotExecute(operationArgs);
        }


        private OperationResult ExecuteAddNewForeignCode(InventoryDocument doc, ExecuteOperationArgs operationArgs)
        {
            // Relies on CanExecuteAddNewForeignCode having confirmed a focused row; a null
            // FocusedItem would make Value throw here.
            var focusedItem = ((Dictionary<string, object>)operationArgs.OperationParams)["FocusedItem"] as int?;
            var focusedPosition = doc.DocumentPositions.Get<InventoryPosition>(focusedItem.Value);
            // The service changes the document in place, and the result is then rebuilt from that
            // document.
            _foreignCodeService.AddNewForeignCode(doc, focusedPosition);
            return metadataDTOFactory.GetResult(doc, operationArgs, null);
        }

        public DataOperation GetOperation(string dataXPath, string operationName)
        {
            // Create, read, update and delete operations are not handled by this service, so null
            // is returned for them.
            if (CRUDOperations.IsCRUD(operationName))
            {
                return null;
            }

            // Any other name is looked up among the operations that GetOperations declares.
            return GetOperations(dataXPath).GetOperationByName(operationName);
        }

        public IList<DataOperation> GetOperations(string dataXPath)
        {
            // The same five operations are declared for any dataXPath that is passed in.
            var operations = new List<DataOperation>();

            // This placement array is shared by the too-much-released and foreign code operations.
            string[] positions = { "BuildIn", "WithUI" };
            // AddItemToList has no placement and priority -100, while RemoveItemsFromList is
            // BuildIn with priority 100.
            operations.AddRange(new[]
            {
                new DataOperation(dataXPath, "ValueChanged", "BuildIn"),
                new DataOperation(dataXPath, "AddItemToList", null) { ExecutionPriority = -100 },
                new DataOperation(dataXPath, "RemoveItemsFromList", "BuildIn") { ExecutionPriority = 100},
                new DataOperation(dataXPath, "TooMuchReleasedQuantity", positions),
                new DataOperation(dataXPath, "AddNewForeignCode", positions),
            });

            return operations;
        }

        /// <summary>
        /// This shared fallback answers both CanExecuteOperation and ExecuteOperation. It returns
        /// an error-severity message that names the operation and its data path.
        /// </summary>
        public OperationResult ExecuteOperationNotImplemented(ExecuteOperationArgs operationArgs)
        {
            return new OperationResult(operationArgs,
                $"Operacja '{operationArgs.OperationName}' dla danych '{operationArgs.DataXPath}' nie jest zaimplementowana",
                MessageSeverity.Error, null);
        }
    }
}

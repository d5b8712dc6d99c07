/*
 * Recalculates document positions after a product or quantity change and recalculates
 * whole-document totals, dispatching to sale, inventory or purchase calculation services by the
 * runtime types of the position and document. For inventory documents it checks a new quantity
 * against the limit from related trade documents and against release rules, and restores the
 * previous quantities when either check fails. A failed check also shows an error popup. When all
 * checks pass it updates the evidence quantity, reservations and deliveries. Sets are handled
 * element by element, with each element's quantity derived from the set header's quantity.
 */
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Metadata.API;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Handel.ApplicationLayer.Documents.Consts;
using PrilaDex.Handel.BusinessLayer.Enums;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Metadata.Services;
using PrilaDex.Handel.Interfaces.Services.Documents;
using PrilaDex.Handel.Interfaces.Services.InventoryDocuments;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services.Commons
{
    public class PositionCalculatorService : IPositionCalculatorService
    {
        /// <summary>
        /// Calculation services for sale, VAT, inventory and purchase; the constructor fills them,
        /// and RecalculateDocument and CalculateAfterProductChange choose among them by document
        /// type.
        /// </summary>
        private readonly ISalePositionCalculationService salePositionCalculationService;
        private readonly ISaleBaseDocumentBusinessService saleBaseDocumentBusinessService;
        private readonly IVatCalculationService vatCalculationService;
        private readonly IInventoryPositionCalculationService inventoryPositionCalculationService;
        private readonly IPurchasePositionCalculationService purchasePositionCalculationService;

        /// <summary>
        /// Helpers for the inventory quantity workflow: set elements, quantity conversion,
        /// reservations, deliveries, trade-document limits, releases and error popups.
        /// </summary>
        private readonly IPurchasePositionUpdateService _purchasePositionUpdateService;
        private readonly IProductSetHelperService _productSetHelperService;
        private readonly IQuantityCalculationService _quantityCalculationService;
        private readonly IReservationsService _reservationsService;
        private readonly IDeliveryService _deliveryService;
        private readonly IInventoryPositionsBusinessService _inventoryPositionsBusinessService;
        private readonly IPopupUIService _popupUIService;
        private readonly IInventoryPositionsReleasesService _inventoryPositionsReleasesService;

        /// <summary>
        /// Only stores the injected services; it does no null checks and makes no calls.
        /// </summary>
        public PositionCalculatorService(
            ISalePositionCalculationService salePositionCalculationService,
            ISaleBaseDocumentBusinessService saleBaseDocumentBusinessService,
            IVatCalculationService vatCalculationService,
            IInventoryPositionCalculationService inventoryPositionCalculationService,
            IPurchasePositionCalculationService purchasePositionCalculationService,
            IPurchasePositionUpdateService purchasePositionUpdateService,
            IProductSetHelperService productSetHelperService,
            IQuantityCalculationService quantityCalculationService,
            IReservationsService reservationsService,
            IDeliveryService deliveryService,
            IInventoryPositionsBusinessService inventoryPositionsBusinessService,
            IPopupUIService popupUIService,
            IInventoryPositionsReleasesService inventoryPositionsReleasesService
        )
        {
            this.salePositionCalculationService = salePositionCalculationService;
            this.saleBaseDocumentBusinessService = saleBaseDocumentBusinessService;
            this.vatCalculationService = vatCalculationService;
            this.inventoryPositionCalculationService = inventoryPositionCalculationService;
            this.purchasePositionCalculationService = purchasePositionCalculationService;
            _purchasePositionUpdateService = purchasePositionUpdateService;
            _productSetHelperService = productSetHelperService;
            _quantityCalculationService = quantityCalculationService;
            _reservationsService = reservationsService;
            _deliveryService = deliveryService;
            _inventoryPositionsBusinessService = inventoryPositionsBusinessService;
            _popupUIService = popupUIService;
            _inventoryPositionsReleasesService = inventoryPositionsReleasesService;
        }

        /// <summary>
        /// The caller must already have written the new quantity into position; oldValue is the
        /// prior quantity and is put back if a check rejects the change.
        /// </summary>
        public void RecalculateAfterQuantityChange(InventoryDocument doc, InventoryPosition position, decimal oldValue, ExecuteOperationArgs args)
        {
            if (position.IsSet.Value)
            {
                // A set position has no own value calculation here; each of its elements is
                // recomputed from the header quantity instead.
                List<InventoryPosition> setElems = _productSetHelperService.GetElementsOfSet<InventoryPosition>(doc, position.NodeId.Value).ToList();

                // This snapshot grows as the loop runs, so a rollback restores only the elements
                // processed so far, including the current one, plus the header.
                List<(string ordinalNum, decimal oldQuantity)> checkingSetElems = new List<(string ordinalNum, decimal oldQuantity)>();

                setElems.ForEach(e =>
                {
                    // The old quantity is recorded before overwriting, and
                    // CheckSetQuantityReleases relies on this entry being the last one in the
                    // list.
                    checkingSetElems.Add((e.UserOrdinalNumber.Value, e.Quantity.Value));

                    e.Quantity.Value = _quantityCalculationService.CalculateSetElementQuantity(new SetElementQuantityRequest()
                    {
                        UnitOfMeassureDef = e.UnitOfMeasurement.Value,
                        ConversionFactorUomDef = e.ConversionFactorUoM.Value,
                        UnitQuantity = e.UnitQuantity.Value,
                        SetElementId = e.ProductId.Value,
                        SetHeaderQuantity = position.Quantity.Value
                    });

                    _quantityCalculationService.RecalculateEvidenceQuantity(e);

                    // Unlike the single-position path, this trade-document limit check is not
                    // gated on HasRelatedTradeDocuments.
                    if (!CheckSetElemQuantity(doc, position, e, oldValue, setElems, checkingSetElems))
                        return;

                    if (!CheckSetQuantityReleases(doc, position, e, oldValue, setElems, checkingSetElems))
                        return;

                    _quantityCalculationService.RecalculateEvidenceQuantity(e);

                    // Reservations are recalculated only when no trade document is linked.
                    if (!doc.HasRelatedTradeDocuments.Value)
                        _reservationsService.RecalculateInventoryReservations(doc, e, args);

                    _deliveryService.UpdateDeliveries(doc, e);
                });

                return;
            }

            // Order matters: the trade-document limit is checked first, then releases, and only
            // after both pass are value, evidence quantity, reservations and deliveries updated.
            if (!CheckPositionQuantity(doc, position, oldValue, args))
                return;

            if (!CheckPositionQuantityReleases(doc, position, oldValue))
                return;

            inventoryPositionCalculationService.RecalculateValue(doc, position);
            _quantityCalculationService.RecalculateEvidenceQuantity(position);

            if (!doc.HasRelatedTradeDocuments.Value)
                _reservationsService.RecalculateInventoryReservations(doc, position, args);

            _deliveryService.UpdateDeliveries(doc, position);
        }

        /// <summary>
        /// Validates one set element against the trade-document limit; on failure it shows the
        /// maximum in the evidence unit, restores every snapshotted element and the header, and
        /// returns false.
        /// </summary>
        private bool CheckSetElemQuantity(
            InventoryDocument doc, 
            InventoryPosition set, 
            InventoryPosition setElem, 
            decimal oldSetQuantity,
            List<InventoryPosition> setElems,
            List<(string ordinalNum, decimal oldQuantity)> oldSetsElemsQuantity)
        {
            if (!_inventoryPositionsBusinessService.TryChangePositionQuantity(doc, setElem, out decimal maxAllowedQuantity))
            {
                StringBuilder msg = new StringBuilder();
                msg.AppendLine("Bieżący dokument związany jest z dokumentem handlowym.");
                // The maximum is formatted with thousands separators and up to two decimals, e.g.
                // 1234.5 prints as "1,234.5" in an invariant-style culture.
                msg.Append($"Ilość w pozycji {setElem.UserOrdinalNumber.Value} nie może przekroczyć {maxAllowedQuantity:#,##0.##} {setElem.EvidenceUnitOfMeasurement.Value}.");
                _popupUIService.ShowMessage(msg.ToString(), PossibleResults.OK, MessageType.Error);

                oldSetsElemsQuantity.ForEach((o) =>
                {
                    setElems.Single(e => e.UserOrdinalNumber.Value == o.ordinalNum).Quantity.Value = o.oldQuantity;
                });

                set.Quantity.Value = oldSetQuantity;

                return false;
            }

            return true;
        }

        /// <summary>
        /// Applies the release check to one set element, passing that element's pre-change quantity
        /// as the rollback value, and on failure reverts the snapshot and header like
        /// CheckSetElemQuantity.
        /// </summary>
        private bool CheckSetQuantityReleases(
            InventoryDocument doc, 
            InventoryPosition set, 
            InventoryPosition setElement, 
            decimal oldSetQuantity,
            List<InventoryPosition> setElems, 
            List<(string ordinalNum, decimal oldQuantity)> oldSetsElemsQuantity)
        {
            // Because the current element was appended just before the checks, Last() yields its
            // old quantity.
            var oldQuantityOfSetElement = oldSetsElemsQuantity.Last().oldQuantity;
            var isAbleToChangeRelease = CheckPositionQuantityReleases(doc, setElement, oldQuantityOfSetElement);
            if (!isAbleToChangeRelease)
            {
                oldSetsElemsQuantity.ForEach((o) =>
                {
                    setElems.Single(e => e.UserOrdinalNumber.Value == o.ordinalNum).Quantity.Value = o.oldQuantity;
                });

                set.Quantity.Value = oldSetQuantity;

                return false;
            }

            return true;
        }

        /// <summary>
        /// Release checking applies only to documents that are both issued and releases; for any
        /// other document it passes.
        /// </summary>
        private bool CheckPositionQuantityReleases(InventoryDocument doc, InventoryPosition position, decimal oldValue)
        {
            if (!doc.IsIssued.Value || !doc.IsRelease.Value)
            {
                return true;
            }

            // The out value release is used only in the error message when the calculation fails.
            var isSuccess = _inventoryPositionsReleasesService.TryCalculatePositionRelease(position, doc.InventoryId.Value, out decimal release);

            if (!isSuccess)
            {
                // The rollback also recomputes evidence quantity and delivered quantities so they
                // match the restored quantity.
                position.Quantity.Value = oldValue;
                _quantityCalculationService.RecalculateEvidenceQuantity(position);
                _deliveryService.UpdateDeliveredQuantities(doc, position);

                _popupUIService.ShowMessage(
                    InventoryDocumentMessages.CannotChangePositionRelease(release, position.UnitOfMeasurement.Value),
                    PossibleResults.OK,
                    MessageType.Error);

                return false;
            }

            return true;
        }

        /// <summary>
        /// Positions on documents without related trade documents skip the limit check entirely.
        /// </summary>
        private bool CheckPositionQuantity(InventoryDocument doc, InventoryPosition position, decimal oldValue, ExecuteOperationArgs operationArgs)
        {
            if (!doc.HasRelatedTradeDocuments.Value)
                return true;

            if (!_inventoryPositionsBusinessService.TryChangePositionQuantity(doc, position, out decimal maxAllowedQuantity))
            {
                // The quantity is restored before the helper runs, so the helper recalculates
                // dependents from the old value.
                position.Quantity.Value = oldValue;

                ReverseChangesAndShowQuantityErrorMessage(doc, position, operationArgs, maxAllowedQuantity, false);

                return false;
            }

            return true;
        }

        /// <summary>
        /// Recomputes evidence quantity, then either reservations (unissued release) or delivered
        /// quantities (non-release); an issued release gets neither. It then builds and shows the
        /// error message.
        /// </summary>
        private void ReverseChangesAndShowQuantityErrorMessage(InventoryDocument doc, InventoryPosition position, ExecuteOperationArgs operationArgs, decimal maxAllowedQuantity, bool unitOfMeasurementChanged, string newUnit = null, decimal newConversionFactor = 1)
        {
            _quantityCalculationService.RecalculateEvidenceQuantity(position);

            if (doc.IsRelease.Value && !doc.IsIssued.Value)
                _reservationsService.RecalculateInventoryReservations(doc, position, operationArgs);
            else if (!doc.IsRelease.Value)
                _deliveryService.UpdateDeliveredQuantities(doc, position);

            // It stays null when the position already uses its evidence unit, so the message gets
            // no converted figure.
            decimal? maxAllowedQuantityInCurrentUnit = null;
            if (unitOfMeasurementChanged)
            {
                // Example: a maximum of 24 evidence units with a new conversion factor of 12 gives
                // 2 in the new unit.
                maxAllowedQuantityInCurrentUnit = maxAllowedQuantity / newConversionFactor;
            }
            else if (position.UnitOfMeasurement.Value != position.EvidenceUnitOfMeasurement.Value)
            {
                // When units differ, the maximum is converted with the factor from the quantity
                // service.
                maxAllowedQuantityInCurrentUnit = maxAllowedQuantity / _quantityCalculationService.GetConversionFactorUoM(
                        position.ProductId.Value,
                        position.UnitOfMeasurement.Value,
                        position.EvidenceUnitOfMeasurement.Value,
                        position.ConversionFactorUoM.Value);
            }

            // Without an explicit new unit, the message uses the position's current unit.
            newUnit = newUnit ?? position.UnitOfMeasurement.Value;

            string maxAllowedQuantityText = QuantityChangeMessages.MaxQuantityPositionRelatedToTrade(maxAllowedQuantity, position.EvidenceUnitOfMeasurement.Value, maxAllowedQuantityInCurrentUnit, newUnit, unitOfMeasurementChanged);

            _popupUIService.ShowMessage(maxAllowedQuantityText, PossibleResults.OK, MessageType.Error);
        }

        /// <summary>
        /// Each branch needs both the position and the document to match a family; any other
        /// combination does nothing.
        /// </summary>
        public void CalculateAfterProductChange(BasePosition position, BaseDocument document, string fieldPath, bool isMultilink, ExecuteOperationArgs operationArgs)
        {
            if (position is SaleBasePosition salePos && document is SaleBaseDocument saleDoc)
            {
                // Sale positions go through the efficient calculation with the Quantity variant
                // and the multilink flag passed through.
                salePositionCalculationService.EfficientCalculation(saleDoc, salePos, RecalculateVariant.Quantity, fieldPath, true, false, multilink: isMultilink);
            }
            else if (position is InventoryPosition invPos && document is InventoryDocument invDoc)
            {
                // After price and value, the inventory quantity workflow runs with the evidence
                // quantity as the rollback value.
                inventoryPositionCalculationService.CalculatePriceAndValue(invDoc, invPos);
                RecalculateAfterQuantityChange(invDoc, invPos, position.EvidenceQuantity.Value, operationArgs);
            }
            else if (position is PurchasePosition purPos && document is PurchaseDocument purDoc)
            {
                // When VAT was edited by hand, the manual-modification flag of this position is
                // reset before recalculation, working on a light projection of the positions.
                if (purDoc.IsVatModifiedManually.Value)
                {
                    var purchasePositionsLight = purDoc.DocumentPositions.GetItems<PurchasePositionLight>(PurchasePositionLight.Props);
                    _purchasePositionUpdateService.ResetPositionIsManuallyModifiedFlag(purDoc, purchasePositionsLight, position.NodeId.Value);
                }
                purchasePositionCalculationService.RecalculatePosition(purDoc, purPos);
            }
        }

        /// <summary>
        /// Sale documents get VAT values for all positions and then the split-payment setting;
        /// inventory documents get their footer updated; other types are left unchanged.
        /// </summary>
        public void RecalculateDocument(BaseDocument document)
        {
            if (document is SaleBaseDocument saleDoc)
            {
                vatCalculationService.CalculateNetVatGrossValuesAllPositions(saleDoc);
                saleBaseDocumentBusinessService.SetSplitPayment(saleDoc);
            }
            else if (document is InventoryDocument invDoc)
            {
                inventoryPositionCalculationService.UpdateInventoryDocumentFooter(invDoc);
            }
        }
    }
}

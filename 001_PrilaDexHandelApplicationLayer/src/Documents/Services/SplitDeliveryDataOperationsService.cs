/*
 * Validates and prepares the parameters of a delivery split. Validation uses CanSplitDelivery to
 * check that each new delivery gets at least MinimalValidQuantity. When unique numbering is
 * chosen, it also checks that the number range is free, both among deliveries passed in
 * OperationParams under PopupDeliveriesWithUniqueNumbers and in the numeration service.
 * ValueChanged reacts only to the IsUniqueCheck toggle, by proposing a first number and its
 * visible form. The first unique and first non-unique numbers are fetched once per service
 * instance and cached in nullable fields, and SetFirstNumberForNonUniqueDelivery can preset the
 * non-unique one beforehand.
 */
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Enums;
using PrilaDex.Common.Metadata.API.Extensions;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Handel.ApplicationLayer.Documents.Consts;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Services.InventoryDocuments;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services
{
    /// <summary>
    /// Serwis operacji danych na dokumencie <see cref="SplitDelivery"/>
    /// </summary>
    public class SplitDeliveryDataOperationsService : IDataOperationsService
    {
        private readonly IMetadataDTOFactory metadataDTOFactory;
        private readonly IDeliveryNumerationService deliveryNumerationService;
        private readonly ISplitDeliveryService splitDeliveryService;
        /// <summary>
        /// Minimalna wartość jaką może przyjmować ilość pojedynczej nowej dostawy.
        /// </summary>
        public static readonly decimal MinimalValidQuantity = 0.0001m;
        /// <summary>
        /// Key under which callers pass the list of Delivery objects shown in the popup. Validation
        /// and the IsUniqueCheck change both read it with a direct cast.
        /// </summary>
        public const string PopupDeliveriesWithUniqueNumbers = "PopupDeliveriesWithUniqueNumbers";
        /// <summary>
        /// Lower bound enforced by SetFirstNumberForNonUniqueDelivery.
        /// </summary>
        private const int minimumFirstNonuniqueNumberForFirstDelivery = 1;

        /// <summary>
        /// Cache for GetFirstUniqueNumberForNewDeliviery; it is null until the first call and is
        /// not recomputed afterwards.
        /// </summary>
        private int? firstUniqueNumberForNewDeliviery;

        /// <summary>
        /// Cache for GetFirstNonuniqueNumberForNewDeliviery, which
        /// SetFirstNumberForNonUniqueDelivery can also set.
        /// </summary>
        private int? firstNonuniqueNumberForNewDeliviery;

        public SplitDeliveryDataOperationsService(
            IMetadataDTOFactory metadataDTOFactory,
            IDeliveryNumerationService deliveryNumerationService,
            ISplitDeliveryService splitDeliveryService)
        {
            this.metadataDTOFactory = metadataDTOFactory;
            this.deliveryNumerationService = deliveryNumerationService;
            this.splitDeliveryService = splitDeliveryService;
        }

        #region IMetadataModelDataOperationsService
        public OperationResult CanExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            switch (operationArgs.OperationName)
            {
                case CRUDOperations.Validation:
                case CRUDOperations.ValueChanged:
                    return Result.CanExecute(operationArgs);
                default:
                    return ExecuteOperationNotImplemented(operationArgs);
            }
        }
        public OperationResult ExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            switch (operationArgs.OperationName)
            {
                case CRUDOperations.ValueChanged:
                    return ExecuteValueChanged(operationArgs);
                case CRUDOperations.Validation:
                    return ExecuteValidation(operationArgs);
                default:
                    return ExecuteOperationNotImplemented(operationArgs);
            }
        }
        public DataOperation GetOperation(string dataXPath, string operationName)
        {
            // Any name that CRUDOperations.IsCRUD accepts returns null here, so the list from
            // GetOperations is searched only for other names.
            if (CRUDOperations.IsCRUD(operationName))
            {
                return null;
            }
            return GetOperations(dataXPath).GetOperationByName(operationName);
        }

        public IList<DataOperation> GetOperations(string dataXPath)
        {
            var result = new List<DataOperation>();
            result.Add(new DataOperation(dataXPath, CRUDOperations.Validation, null));
            // Only ValueChanged carries the RecalculationParams.BuildIn parameter; Validation gets
            // none.
            result.Add(new DataOperation(dataXPath, CRUDOperations.ValueChanged, new[] { ExpressionOperations.RecalculationParams.BuildIn }));
            return result;
        }
        #region Validations
        private OperationResult ExecuteValidation(ExecuteOperationArgs operationArgs)
        {
            SplitDelivery splitDelivery = metadataDTOFactory.Create<SplitDelivery>(operationArgs, true);
            // Only adds errors to NewDeliveryCount, so the unique-range check below still runs.
            CanSplitDelivery(splitDelivery);
            if (splitDelivery.IsUniqueCheck.Value)
            {
                // The range is inclusive: a first number of 10 with 3 new deliveries checks 10 to
                // 12.
                int lastNumberForDelivery = splitDelivery.FirstNumberForNewDeliviery.Value + splitDelivery.NewDeliveryCount.Value - 1;
                var popupDeliveries = (IList<Delivery>)operationArgs.OperationParams[PopupDeliveriesWithUniqueNumbers];
                if (!CheckIsDeliveryUniqueSeriesValid(splitDelivery.ProductId.Value, splitDelivery.FirstNumberForNewDeliviery.Value, lastNumberForDelivery, popupDeliveries))
                {
                    // The message suggests the first unique number, taken from the cache if one
                    // was already computed.
                    splitDelivery.AddError(InventoryDocumentMessages.SplitDeliveryDeliveriesWithNumbersInGivenRangeAlreadyExist(splitDelivery.FirstNumberForNewDeliviery.Value, lastNumberForDelivery, GetFirstUniqueNumberForNewDeliviery(splitDelivery.ProductId.Value, popupDeliveries)));
                }
            }
            return metadataDTOFactory.GetResult(splitDelivery, operationArgs);
        }
        /// <summary>
        /// Dodaje błąd w przypadku gdy jest niemożliwe podzielenie dostawy.
        /// </summary>
        private void CanSplitDelivery(SplitDelivery splitDelivery)
        {
            // A NewDeliveryCount of zero makes this decimal division throw. Example: quantity
            // 0.0001 split into 3 gives 0.0000333, which rounds to 0.0000 and falls below the
            // minimum, so an error is added.
            decimal quantityForOneNewDelivery = Math.Round(splitDelivery.Quantity.Value / splitDelivery.NewDeliveryCount.Value, 4);
            if (quantityForOneNewDelivery < MinimalValidQuantity)
            {
                splitDelivery.NewDeliveryCount.AddError(InventoryDocumentMessages.SplitDeliveryNewQuantityIsTooSmall(MinimalValidQuantity));
            }
            else
            {
                // The cast truncates, giving how many full shares of the rounded size fit into the
                // quantity.
                int numberOfDeliveryWithMinimalQuantity = (int)(splitDelivery.Quantity.Value / quantityForOneNewDelivery);
                decimal remainder = Math.Round(splitDelivery.Quantity.Value - quantityForOneNewDelivery * numberOfDeliveryWithMinimalQuantity, 4);
                // Catches rounding up that leaves later deliveries with nothing. Quantity 0.0003
                // split into 4 gives 0.000075, rounded to 0.0001. Three such shares use it all
                // with remainder 0, so the fourth delivery would be empty and an error is added.
                if (splitDelivery.NewDeliveryCount.Value - numberOfDeliveryWithMinimalQuantity > 0 && remainder < MinimalValidQuantity)
                {
                    splitDelivery.NewDeliveryCount.AddError(InventoryDocumentMessages.SplitDeliveryNewQuantityIsTooSmall(MinimalValidQuantity));
                }
            }
        }
        private bool CheckIsDeliveryUniqueSeriesValid(int productId, int firstNumberForDelivery, int lastNumberForDelivery, IList<Delivery> deliveriesFromPopup = null)
        {
            // Any popup delivery whose number lies in the inclusive range makes the series invalid
            // without asking the numeration service.
            if (deliveriesFromPopup != null && deliveriesFromPopup.Any() && deliveriesFromPopup.Any(d => d.Number.Value >= firstNumberForDelivery && d.Number.Value <= lastNumberForDelivery))
            {
                return false;
            }
            return deliveryNumerationService.CheckIsDeliverySeriesValid(productId, firstNumberForDelivery, lastNumberForDelivery);
        }
        #endregion
        #region Change operations
        public OperationResult ExecuteValueChanged(ExecuteOperationArgs operationArgs)
        {
            SplitDelivery splitDelivery = metadataDTOFactory.Create<SplitDelivery>(operationArgs, true);

            if (operationArgs.OperationParams.ContainsKey(ExpressionOperations.EventParam))
            {
                var parameters = operationArgs.OperationParams[ExpressionOperations.EventParam] as ExecuteEventOperationParams;
                // Edits to other fields return the document unchanged.
                if (parameters != null && splitDelivery.IsUniqueCheck.IsField(parameters.FieldPath))
                {
                    var popupDeliveries = (IList<Delivery>)operationArgs.OperationParams[PopupDeliveriesWithUniqueNumbers];
                    // Unique numbering takes the cached or computed first unique number; otherwise
                    // the first non-unique number for the product is used.
                    splitDelivery.Number.Value = splitDelivery.IsUniqueCheck.Value ? GetFirstUniqueNumberForNewDeliviery(splitDelivery.ProductId.Value, popupDeliveries) : GetFirstNonuniqueNumberForNewDeliviery(splitDelivery.ProductId.Value);
                    // Stores the number without its offset. In SplitDeliveryService, numbers above
                    // NonUniqueNumberOffset have the offset subtracted and smaller ones pass
                    // through unchanged.
                    splitDelivery.FirstNumberForNewDeliviery.Value = splitDeliveryService.GetVisibleDeliveryNumber(splitDelivery.Number.Value);
                }
            }

            return metadataDTOFactory.GetResult(splitDelivery, operationArgs);
        }
        #endregion

        public OperationResult ExecuteOperationNotImplemented(ExecuteOperationArgs operationArgs)
        {
            return new OperationResult(operationArgs, $"Operacja '{operationArgs.OperationName}' dla danych '{operationArgs.DataXPath}' nie jest zaimplementowana", MessageSeverity.Warning);
        }
        #endregion
        public void SetFirstNumberForNonUniqueDelivery(int number)
        {
            // Zero and negative numbers are rejected.
            if (number < minimumFirstNonuniqueNumberForFirstDelivery)
            {
                throw new ArgumentOutOfRangeException(nameof(number), $"Początkowy numer dzielonych dostaw nie może być mniejszy od {minimumFirstNonuniqueNumberForFirstDelivery}");
            }

            firstNonuniqueNumberForNewDeliviery = number;
        }

        internal int GetFirstUniqueNumberForNewDeliviery(int productId, IList<Delivery> deliveriesFromPopup = null)
        {
            // Because of the cache, popup deliveries influence only the first call.
            if (firstUniqueNumberForNewDeliviery.HasValue)
            {
                return firstUniqueNumberForNewDeliviery.Value;
            }

            firstUniqueNumberForNewDeliviery = deliveryNumerationService.GetNextDeliveryNumber(productId, true);
            // Patrz wartość zwracana przez PositionDeliveryDetail.countLastUniqueNumberInDocument
            // Dzieki temu jeżeli we wszystkich pozycja jest tylko jedna dostawa z unikalnym numerem to wartość firstUniqueNumberForNewDeliviery nie ulegnie zmianie.
            if (deliveriesFromPopup != null && deliveriesFromPopup.Any())
            {
                var maximalNumberFoPopupDelivery = deliveriesFromPopup.Max(d => d.Number.Value);
                // Moves past numbers already used in the popup. If the service proposes 50 and the
                // popup's highest number is 57, the result is 58; if the highest number is 50 or
                // below, it stays 50.
                if (maximalNumberFoPopupDelivery > firstUniqueNumberForNewDeliviery)
                {
                    firstUniqueNumberForNewDeliviery = maximalNumberFoPopupDelivery + 1;
                }
            }

            return firstUniqueNumberForNewDeliviery.Value;
        }

        internal int GetFirstNonuniqueNumberForNewDeliviery(int productId)
        {
            if (firstNonuniqueNumberForNewDeliviery.HasValue)
            {
                return firstNonuniqueNumberForNewDeliviery.Value;
            }

            // Asks the numeration service for the next non-unique number and caches it.
            firstNonuniqueNumberForNewDeliviery = deliveryNumerationService.GetNextDeliveryNumber(productId, false);

            return firstNonuniqueNumberForNewDeliviery.Value;
        }
    }
}

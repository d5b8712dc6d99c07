/*
 * Handles the "ValueChanged" event for position lists of sale and purchase documents.
 * ExecuteOperation rebuilds the document from the arguments. ExecuteValueChanged reacts only when
 * the event targets a position row's Quantity on a document related to an inventory document. If
 * the quantity change service refuses the new quantity, the code restores the old value,
 * recalculates the evidence quantity and shows a warning with the minimum allowed quantity. It
 * then returns the refreshed document DTO. Every other case returns an operation result with no
 * document data.
 */
using PrilaDex.Common.Application;
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Enums;
using PrilaDex.Common.Metadata.API.Extensions;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Handel.ApplicationLayer.Documents.Consts;
using PrilaDex.Handel.ApplicationLayer.Interfaces;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Metadata.Services;
using PrilaDex.Handel.Interfaces.Services.Documents;
using System.Collections.Generic;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services
{
    public class TradeBasePositionsDataOperationService : IDataOperationsService
    {
        private readonly IMetadataDTOFactory metadataDTOFactory;
        private readonly IDocumentAllocator documentAllocator;
        private readonly IQuantityCalculationService quantityCalculationService;
        private readonly IPositionQuantityChangeService positionQuantityChangeService;
        private readonly ITaxCategoryService taxCategoryService;
        private readonly IPopupUIService popupUIService;

        public TradeBasePositionsDataOperationService(
            IMetadataDTOFactory metadataDTOFactory, 
            IDocumentAllocator documentAllocator, 
            IQuantityCalculationService quantityCalculationService, 
            IPositionQuantityChangeService positionQuantityChangeService, 
            ITaxCategoryService taxCategoryService, 
            IPopupUIService popupUIService)
        {
            this.metadataDTOFactory = metadataDTOFactory;
            this.documentAllocator = documentAllocator;
            this.quantityCalculationService = quantityCalculationService;
            this.positionQuantityChangeService = positionQuantityChangeService;
            this.taxCategoryService = taxCategoryService;
            this.popupUIService = popupUIService;
        }

        public OperationResult CanExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            // A missing "IsEdited" entry counts as false, so the event is reported as not
            // executable.
            var isEdited = (bool?)operationArgs.OperationParams?["IsEdited"] ?? false;

            switch (operationArgs.OperationName)
            {
                case "ValueChanged": 
                    return new OperationResult(operationArgs, isEdited);
                default: return ExecuteOperationNotImplemented(operationArgs);
            }
        }

        public OperationResult ExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            using (new OperationContext())
            {
                var position = this.documentAllocator.Create<TradeBaseDocument>(operationArgs);
                switch (operationArgs.OperationName)
                {
                    case "ValueChanged": return ExecuteValueChanged(operationArgs, position);
                    default: return ExecuteOperationNotImplemented(operationArgs);
                }
            }
        }

        private OperationResult ExecuteValueChanged(ExecuteOperationArgs operationArgs, TradeBaseDocument doc)
        {
            // This bare result is returned on every path except a reverted quantity.
            OperationResult result = new OperationResult(operationArgs);
            if (operationArgs.OperationParams.TryGetValue("EventParams", out var eventParams))
            {
                if (eventParams is ExecuteEventOperationParams execEventArgs)
                {
                    // Only events whose FieldName is the positions collection's element name are
                    // handled, so events from other fields are ignored.
                    if (!Equals(execEventArgs.FieldName, doc.DocumentPositions.ElementName))
                    {
                        return result;
                    }
                    // The row is resolved from the field path. A path that matches no row ends the
                    // handling with the bare result.
                    TradeBasePosition position = doc.DocumentPositions.GetRowByPath<TradeBasePosition>(execEventArgs.FieldPath);
                    if (position == null)
                    {
                        return result;
                    }

                    // The quantity rule applies only to documents related to an inventory
                    // document, and only when the changed field is this row's Quantity.
                    if(doc.RelatedToInventoryDocument.Value  && position.Quantity.IsField(execEventArgs.FieldPath))
                    {
                        // The service reports through minQuantity the smallest quantity it
                        // accepts, in the evidence unit, as the later message arguments show.
                        if (!this.positionQuantityChangeService.CanChangePositionQuantity(doc, position, out decimal minQuantity))
                        {
                            // The old value must be a boxed decimal for this cast. The revert runs
                            // before the recalculation so the evidence quantity follows the
                            // restored amount.
                            position.Quantity.Value = (decimal)execEventArgs.OldValue; //revert
                            quantityCalculationService.RecalculateEvidenceQuantity(position);
                            decimal minQuantityInPositionUnitOfMeasure = 0;
                            // The position-unit minimum is computed only when the two units
                            // differ. Otherwise it stays 0.
                            if (position.UnitOfMeasurement.Value != position.EvidenceUnitOfMeasurement.Value) 
                            {
                               // The evidence-unit minimum is divided by the conversion factor.
                               // For example, a minimum of 12 with a factor of 6 gives 2 in the
                               // position's unit.
                               minQuantityInPositionUnitOfMeasure = minQuantity / this.quantityCalculationService.GetConversionFactorUoM(position.ProductId.Value, position.UnitOfMeasurement.Value, position.EvidenceUnitOfMeasurement.Value, position.ConversionFactorUoM.Value);
                            }
                            string msg = QuantityChangeMessages.MinQuantityPositionRelatedToInventory(minQuantity, position.EvidenceUnitOfMeasurement.Value, minQuantityInPositionUnitOfMeasure, position.UnitOfMeasurement.Value, false);
                            this.popupUIService.ShowMessage(msg, PossibleResults.OK, MessageType.Warning, null, false);
                            // The result is rebuilt from the document so the client receives the
                            // restored quantity and the recalculated evidence quantity.
                            result = this.metadataDTOFactory.GetResult(doc, operationArgs);
                        }
                    }                        
                }
            }
            return result;
        }

        public IList<DataOperation> GetOperations(string dataXPath)
        {
            List<DataOperation> operations = new List<DataOperation>();
            operations.AddRange(new List<DataOperation>
            {
                new DataOperation(dataXPath, "ValueChanged", "BuildIn"),
            });
            return operations;
        }

        public DataOperation GetOperation(string dataXPath, string operationName)
        {
            // CRUD operation names are left to other services and always give null here.
            if (CRUDOperations.IsCRUD(operationName))
                return null;

            return GetOperations(dataXPath).GetOperationByName(operationName);
        }

        public OperationResult ExecuteOperationNotImplemented(ExecuteOperationArgs operationArgs)
        {
            return new OperationResult(operationArgs, $"Operacja '{operationArgs.OperationName}' dla danych '{operationArgs.DataXPath}' nie jest zaimplementowana", MessageSeverity.ValidationError);
        }

        /// <summary>
        /// Builds a new array on each read, covering only sale and purchase document positions.
        /// </summary>
        public static IList<string> DataXPaths => new[] {
            XPathExtensions.JoinWithRoot("SaleDocument", "DocumentPositions"),
            XPathExtensions.JoinWithRoot("PurchaseDocument", "DocumentPositions")
        };
    }
}

/*
 * Backs a list of positions with remaining quantities, where each position can be selected and
 * given a quantity. Every ExecuteOperation call first rebuilds the PositionsRemainingQuantity DTO
 * from the arguments. It then either validates the DTO or sets the selection flag on all
 * positions, and returns the DTO through the factory. Which operations exist depends on the data
 * path: validation applies to the root object, and select and unselect apply to the Positions
 * list.
 */
using System.Collections.Generic;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Handel.ApplicationLayer.Documents.Consts;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Common.Metadata.API.Extensions;
using PrilaDex.Common.Metadata.API.Enums;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services
{
    public class PositionsRemainingQuantityDataOperations : IDataOperationsService
    {
        private readonly IMetadataDTOFactory metadataDTOFactory;
        
        private const string SelectAllOperation = "SelectAll";
        private const string UnselectAllOperation = "UnselectAll";

        public PositionsRemainingQuantityDataOperations(IMetadataDTOFactory metadataDTOFactory)
        {
            this.metadataDTOFactory = metadataDTOFactory;
        }

        public OperationResult CanExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            // Every operation name is reported as executable; unknown names are rejected only in
            // ExecuteOperation.
            return new OperationResult(operationArgs, true);
        }

        private OperationResult ExecuteValidate(ExecuteOperationArgs operationArgs, PositionsRemainingQuantity data)
        {
            // This counts selected positions; unselected ones are neither checked nor counted.
            int count = 0;
            foreach(var pos in data.Positions.GetItems<PositionRemainingQuantity>())
            {
                if(pos.IsSelected.Value)
                {
                    // An accepted quantity is above zero and at most the remaining quantity: with
                    // 5 remaining, 5 passes, while 0 or 6 get the error carrying the remaining
                    // value.
                    if (pos.Quantity.Value <= 0 || pos.Quantity.Value > pos.RemainingQuantity.Value)
                    {
                        pos.Quantity.AddError(InventoryDocumentMessages.IncorrectPositionRemainingQuantity(pos.RemainingQuantity.Value));
                    }
                    // A selected position is counted even when its quantity failed, so the
                    // list-level error below depends only on selection.
                    count++;
                }
            }

            if (count == 0)
            {
                // With nothing selected, the error is attached to the Positions list rather than
                // to a field.
                data.Positions.AddError(InventoryDocumentMessages.IncorrectPositionsRemainingCount);
            }
            return metadataDTOFactory.GetResult(data, operationArgs);
        }

        private OperationResult SetSelect(ExecuteOperationArgs operationArgs, PositionsRemainingQuantity data, bool value)
        {
            foreach (var pos in data.Positions.GetItems<PositionRemainingQuantity>())
            {
                pos.IsSelected.Value = value;
            }
            // The list is marked modified once, after all flags are set, even when it has no
            // items.
            data.Positions.SetModified();

            return metadataDTOFactory.GetResult(data, operationArgs);
        }

        private OperationResult ExecuteOperationNotImplemented(ExecuteOperationArgs operationArgs)
        {
            return new OperationResult(operationArgs, "Operacja '" + operationArgs.OperationName + "' nie jest zaimplementowana");
        }

        public OperationResult ExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            // The DTO is created before the switch, so unknown operation names still build it.
            var data = metadataDTOFactory.Create<PositionsRemainingQuantity>(operationArgs, true);
            switch (operationArgs.OperationName)
            {
                case "Validation":
                    return ExecuteValidate(operationArgs, data);

                case SelectAllOperation:
                case UnselectAllOperation:
                    // Both names share one method; the flag is true only for SelectAll.
                    return SetSelect(operationArgs, data, operationArgs.OperationName == SelectAllOperation);

                default:
                    return ExecuteOperationNotImplemented(operationArgs);
            }
        }

        public DataOperation GetOperation(string dataXPath, string operationName)
        {
            return GetOperations(dataXPath).GetOperationByName(operationName);
        }

        public IList<DataOperation> GetOperations(string dataXPath)
        {
            var result = new List<DataOperation>();
            var action = new[] { "BuildIn", "WithUI" };

            // Paths are compared as full strings built by JoinWithRoot; any other path yields an
            // empty list, so GetOperation finds nothing there.
            if (dataXPath == new[] { "PositionsRemainingQuantity" }.JoinWithRoot())
            {
                result.Add(new DataOperation(dataXPath, "Validation", action));
            }
            else if (dataXPath == new[] { "PositionsRemainingQuantity", "Positions" }.JoinWithRoot())
            {
                result.Add(new DataOperation(dataXPath, SelectAllOperation, action));
                result.Add(new DataOperation(dataXPath, UnselectAllOperation, action));
            }

            return result;
        }

        public static IList<string> DataXPaths => new[]
        {
            new[] { "PositionsRemainingQuantity" }.JoinWithRoot(),
            new[] { "PositionsRemainingQuantity", "Positions" }.JoinWithRoot(),
        };
    }
}

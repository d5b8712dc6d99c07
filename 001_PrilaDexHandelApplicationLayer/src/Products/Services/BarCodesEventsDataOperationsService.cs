/*
 * Handles the ValueChanged and RemoveItemsFromList events raised on a product's barcode list.
 * GetOperations lists both operations for a data path, CanExecuteOperation allows them according
 * to the IsEdited flag in the operation parameters, and ExecuteOperation dispatches them by name.
 * Each handler builds a Product from the arguments through the metadata factory, corrects the
 * product or the operation parameters, reports rule violations in an error popup, and returns the
 * factory's result built from the product. For a value change, the checks run in a fixed order and
 * the first matching one ends the handling.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Enums;
using PrilaDex.Common.Metadata.API.Extensions;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Handel.Interfaces.Metadata.DTO;

namespace PrilaDex.Handel.ApplicationLayer.Products.Services
{
    public class BarCodesEventsDataOperationsService : IDataOperationsService
    {
        private readonly IPopupUIService popupUIService;
        private readonly IMetadataDTOFactory metadataDTOFactory;

        /// <summary>
        /// Builds a new one-element array on every read, holding the BarCodes path joined under the
        /// Product root by JoinWithRoot.
        /// </summary>
        public static IList<string> DataXPaths => new[]
        {
            "Product".JoinWithRoot("BarCodes")
        };

        public BarCodesEventsDataOperationsService(IMetadataDTOFactory metadataDTOFactory, IPopupUIService popupUIService)
        {
            this.metadataDTOFactory = metadataDTOFactory;
            this.popupUIService = popupUIService;
        }

        private OperationResult ExecuteOperationNotImplemented(ExecuteOperationArgs operationArgs)
        {
            // Shared fallback for any operation name outside the two supported ones; it returns an
            // error-severity result naming the operation and the data path.
            return new OperationResult(operationArgs, "Operacja '" + operationArgs.OperationName + "' dla danych '" + operationArgs.DataXPath + "' nie jest zaimplementowana", MessageSeverity.error, null);
        }

        public OperationResult CanExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            // A null parameter object or a null IsEdited value both give false, so the supported
            // operations are then reported as not executable.
            bool isEdited = ((bool?)((Dictionary<string, object>)operationArgs.OperationParams)?["IsEdited"]).GetValueOrDefault();

            switch (operationArgs.OperationName)
            {
                case "ValueChanged":
                case "RemoveItemsFromList":
                    // The edit flag goes straight into the result, so whether the operation may
                    // run follows the edit state alone.
                    return new OperationResult(operationArgs, isEdited);

                default:
                    return ExecuteOperationNotImplemented(operationArgs);
            }
        }

        public OperationResult ExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            switch (operationArgs.OperationName)
            {
                case "ValueChanged":
                    return ExecuteValueChanged(operationArgs);
                case "RemoveItemsFromList":
                    return ExecuteRemoveItemsFromList(operationArgs);

                default:
                    return ExecuteOperationNotImplemented(operationArgs);
            }
        }

        private OperationResult ExecuteRemoveItemsFromList(ExecuteOperationArgs operationArgs)
        {
            Product product = metadataDTOFactory.Create<Product>(operationArgs, true);
            var productBarCodes = product.BarCodes.GetItems<BarCode>();

            var selectedItems = (List<int>)operationArgs.OperationParams["SelectedItems"];
            // Sorting descending means that when several selected rows match the check below, the
            // one with the highest index is the one found.
            selectedItems = selectedItems.OrderByDescending(x => x).ToList();

            var index = -1;
            foreach (var item in selectedItems)
            {
                var barCodeRow = productBarCodes[item];

                // A row matches when its unit GUID text equals this fixed string and its Id is -1;
                // the loop stops at the first match, so at most one row is withheld.
                if (barCodeRow.UnitTypeGuid.Value.ToString() == "00000000-0000-0000-0000-000000000000" && barCodeRow.Id.Value == -1)
                {
                    index = item;
                    break;
                }
            }
            // Example: SelectedItems [1, 3, 2] sorts to [3, 2, 1]; if only row 2 matches, index is
            // 2, the popup is shown and [3, 1] is written back, so the caller removes every other
            // selected row.
            if (index > -1)
            {
                popupUIService.ShowMessage("Nie można usunąć podstawowego kodu paskowego dla jednostki ewidencyjnej.", Common.Interfaces.PossibleResults.OK, Common.Interfaces.MessageType.Error, null, false);
                selectedItems.Remove(index);
                operationArgs.OperationParams["SelectedItems"] = selectedItems;
            }

            // The product is returned as built, because this handler changes only the selection
            // list and not the product.
            return metadataDTOFactory.GetResult(product, operationArgs);
        }

        private OperationResult ExecuteValueChanged(ExecuteOperationArgs operationArgs)
        {
            try { 
                ExecuteEventOperationParams eventArgs = null;
                // EventParams is optional; when it is missing or of another type, no row is
                // checked and the product comes back unchanged.
                if (operationArgs.OperationParams.ContainsKey("EventParams"))
                {
                    eventArgs = operationArgs.OperationParams["EventParams"] as ExecuteEventOperationParams;
                }

                var product = metadataDTOFactory.Create<Product>(operationArgs, true);
                if (eventArgs != null)
                {
                    // The row is located from the path of the field that changed; if no barcode
                    // row owns that path, the plain product result is returned.
                    var barCodeRow = product.BarCodes.GetRowByPath<BarCode>(eventArgs.FieldPath);
                    if (barCodeRow != null)
                    {
                        return CheckBarcodeChanges(barCodeRow, product, operationArgs, eventArgs);
                    }
                }

                return metadataDTOFactory.GetResult(product, operationArgs);
            }
            catch (Exception e)
            {
                // Any exception during building or checking is turned into an error result that
                // carries the exception message.
                return new OperationResult(operationArgs, e.Message, MessageSeverity.error, null);
            }
        }

        private OperationResult CheckBarcodeChanges(BarCode barCodeRow, Product product, ExecuteOperationArgs operationArgs, ExecuteEventOperationParams eventParams)
        {
            // Guard for direct calls; with any argument null, a bare result is returned without
            // touching the product.
            if (barCodeRow == null || product == null || operationArgs== null || eventParams == null) return new OperationResult(operationArgs);

            // Only rows with a negative Id reach the unit-type check, and it runs before the KSeF
            // checks so that a unit change is never handled as a KSeF edit.
            if(barCodeRow.UnitTypeGuid.IsField(eventParams.FieldPath) && barCodeRow.Id.Value<0)
            {
                return CheckIfChangeUnitType(operationArgs, eventParams, product, barCodeRow);
            }

            // Ticking SendToKSeF on a new row whose barcode value is blank goes to the KSeF check.
            if (string.IsNullOrWhiteSpace(barCodeRow.BarCodeValue.Value) && barCodeRow.SendToKSeF.Value && barCodeRow.SendToKSeF.IsField(eventParams.FieldPath) && barCodeRow.Id.Value < 0)
            {
                return CheckIfChangeSendToKsef(operationArgs, eventParams, product, barCodeRow);
            }

            // Clearing the value of a row that is sent to KSeF goes to the value check; unlike the
            // check above, this one applies to rows of any Id.
            if (string.IsNullOrWhiteSpace(barCodeRow.BarCodeValue.Value) && barCodeRow.SendToKSeF.Value && barCodeRow.BarCodeValue.IsField(eventParams.FieldPath))
            {
                return CheckIfChangeBarCodeValue(operationArgs, eventParams, product, barCodeRow);

            }

            var productBarCodes = product.BarCodes.GetItems<BarCode>();
            bool isSameUnitSentToKsef(BarCode x) => x.UnitTypeGuid.Value.Equals(barCodeRow.UnitTypeGuid.Value) && x.SendToKSeF.Value;

            // Example: rows A, B and C share one unit and A and B are already ticked for KSeF;
            // ticking C unticks A and B, and only C stays ticked, since C matches itself under
            // BarCodeLight.Props.
            if (barCodeRow.SendToKSeF.Value && barCodeRow.SendToKSeF.IsField(eventParams.FieldPath))
            {
                var zaznaczonyKsef = productBarCodes.Where(isSameUnitSentToKsef);
                foreach (var z in zaznaczonyKsef)
                {
                    if (!z.AreEqual(barCodeRow, BarCodeLight.Props))
                    {
                        z.SendToKSeF.Value = false;
                    }
                }
            }

             return metadataDTOFactory.GetResult(product, operationArgs);
        }

        
        protected OperationResult CheckIfChangeUnitType(ExecuteOperationArgs operationArgs, ExecuteEventOperationParams eventParams, Product product, BarCode row)
        {
            // The change is undone only when the old unit GUID text equals the same fixed string
            // that the removal handler checks; any other change passes with a bare result.
            if (eventParams.OldValue.ToString().Equals("00000000-0000-0000-0000-000000000000"))
            {
                popupUIService.ShowMessage("Nie można zmienić typu jednostki dla podstawowego kodu paskowego", Common.Interfaces.PossibleResults.OK,Common.Interfaces.MessageType.Error ,null, false);

                // Restores the previous unit by parsing the old value back into a Guid.
                row.UnitTypeGuid.Value = new Guid(eventParams.OldValue.ToString());

                return metadataDTOFactory.GetResult(product, operationArgs);
            }


            return new OperationResult(operationArgs);
        }
        protected OperationResult CheckIfChangeSendToKsef(ExecuteOperationArgs operationArgs, ExecuteEventOperationParams eventParams, Product product, BarCode row)
        {
            // The flag is put back only when its old value was false, that is, when it has just
            // been switched on for a row with a blank value.
            if (!(bool)eventParams.OldValue)
            {
                popupUIService.ShowMessage("Nie można ustawić wysyłki do KSeF dla pustego podstawowego kodu paskowego", Common.Interfaces.PossibleResults.OK, Common.Interfaces.MessageType.Error, null, false);

                row.SendToKSeF.Value = (bool)eventParams.OldValue;

                return metadataDTOFactory.GetResult(product, operationArgs);
            }

            return new OperationResult(operationArgs);
        }
        protected OperationResult CheckIfChangeBarCodeValue(ExecuteOperationArgs operationArgs, ExecuteEventOperationParams eventParams, Product product, BarCode row)
        {
            // The cleared value is put back only when there was a non-empty old value to restore;
            // otherwise a bare result is returned.
            if (!string.IsNullOrEmpty(eventParams.OldValue.ToString()))
            {
                popupUIService.ShowMessage("Nie można ustawić pustego kodu paskowego wysyłanego do KSeF. Odznacz wysyłkę do KSeF.", Common.Interfaces.PossibleResults.OK, Common.Interfaces.MessageType.Error, null, false);

                row.BarCodeValue.Value = eventParams.OldValue.ToString();

                return metadataDTOFactory.GetResult(product, operationArgs);
            }

            return new OperationResult(operationArgs);
        }
        public DataOperation GetOperation(string dataXPath, string operationName)
        {
            // CRUD operation names are never served by this service and yield null; any other name
            // is looked up in the list from GetOperations.
            if (operationName.IsCRUD())
            {
                return null;
            }
            return GetOperations(dataXPath).GetOperationByName(operationName);
        }

        public IList<DataOperation> GetOperations(string dataXPath)
        {
            return new DataOperation[]
            {
                new DataOperation(dataXPath, "ValueChanged", "BuildIn"),
                new DataOperation(dataXPath, "RemoveItemsFromList", "BuildIn"){ExecutionPriority = 1 },
            };
        }
    }
}

/*
 * Serves the discount-change form: it says which of its three operations may run, converts the
 * entered discount between percentage and amount when the discount kind changes, and clamps the
 * discount into range on validation. Each handler rebuilds a ChangeDiscount DTO from the operation
 * arguments through the metadata factory. It edits that DTO and returns the factory's result for
 * the same arguments, so no state is kept between calls.
 */
using System;
using System.Collections.Generic;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Extensions;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Handel.Interfaces.DBO.Documents;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Repositories;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services
{
    public class ChangeDiscountDataOperationsService : IDataOperationsService
    {
        #region readonly fields

        private readonly IMetadataDTOFactory metadataDTOFactory;
        
        #endregion

        public ChangeDiscountDataOperationsService(IMetadataDTOFactory metadataDTOFactory)
        {
            this.metadataDTOFactory = metadataDTOFactory;
        }

        /// <summary>
        /// Only ValueChanged, Validation and Update are accepted; any other name yields an error
        /// result rather than an exception.
        /// </summary>
        public OperationResult CanExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            switch (operationArgs.OperationName)
            {
                case "ValueChanged":
                case "Validation":
                case "Update":
                {
                    return new OperationResult(operationArgs, true);
                }
            }

            return ExecuteOperationNotImplemented(operationArgs);
        }

        public OperationResult ExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            switch (operationArgs.OperationName)
            {
                case "ValueChanged":
                {
                    return this.ExecuteValueChanged(operationArgs);
                }
                case "Validation":
                {
                    return this.ExecuteValidate(operationArgs);
                }
                case "Update":
                {
                    // Update changes no data here; the result just echoes the arguments.
                    return new OperationResult(operationArgs);
                }
            }

            return this.ExecuteOperationNotImplemented(operationArgs);
        }

        private OperationResult ExecuteValueChanged(ExecuteOperationArgs operationArgs)
        {
            ChangeDiscount dto = this.metadataDTOFactory.Create<ChangeDiscount>(operationArgs, true);
            
            // Conversion runs only for a field-change event on DiscountKind; other changes pass
            // the DTO back untouched.
            if (operationArgs.OperationParams.ContainsKey("EventParams"))
            {
                ExecuteEventOperationParams fieldParams = (ExecuteEventOperationParams) operationArgs.OperationParams["EventParams"];
                
                if (dto.DiscountKind.IsField(fieldParams.FieldPath))
                {
                    // NewValue is the kind just chosen, so Discount still holds a value in the old
                    // unit. Kind 1 turns an amount into a percentage of the selected positions'
                    // sum: amount 50 on sum 200 becomes 25. With a zero sum the value is kept as
                    // it is, which avoids dividing by zero.
                    switch ((int) fieldParams.NewValue)
                    {
                        case 1:
                        {
                            dto.Discount.Value = dto.SelectedPositionsValueSum.Value != 0
                                ? 100 * dto.Discount.Value / dto.SelectedPositionsValueSum.Value
                                : dto.Discount.Value;

                            break;
                        }
                        // Kind 2 and any unknown kind turn a percentage into an amount: 25 percent
                        // of sum 200 becomes 50, undoing the case above.
                        case 2:
                        default:
                        {
                            dto.Discount.Value = dto.Discount.Value * dto.SelectedPositionsValueSum.Value / 100;

                            break;
                        }
                    }
                }
            }

            return this.metadataDTOFactory.GetResult(dto, operationArgs);
        }

        private OperationResult ExecuteValidate(ExecuteOperationArgs operationArgs)
        {
            ChangeDiscount dto = this.metadataDTOFactory.Create<ChangeDiscount>(operationArgs, true);

            // Validation of the Discount path itself is skipped; the range checks run for every
            // other path, such as DiscountKind.
            if (!operationArgs.DataXPath.Equals("Discount".JoinWithRoot()))
            {
                // Out-of-range values are both flagged and replaced with the nearest allowed
                // value, so the form shows a valid discount next to the error.
                if (dto.DiscountKind.Value == 1
                    && dto.Discount.Value >= 100)
                {
                    dto.Discount.AddError("Rabat procentowy musi być mniejszy niż 100%.");
                    dto.Discount.Value = 99.99m;
                }
                else if (dto.DiscountKind.Value == 2
                    && dto.SelectedPositionsValueSum.Value == 0)
                {
                    // This zero-sum branch must stay before the next one: with a sum of 0 that
                    // branch would also match and set the discount to -0.01.
                    dto.Discount.AddError("Zerowa suma wartości zaznaczonych pozycji.\nNie można udzielić rabatu kwotowego.");
                    dto.Discount.Value = 0m;
                }
                else if (dto.DiscountKind.Value == 2
                    && dto.Discount.Value >= dto.SelectedPositionsValueSum.Value)
                {
                    dto.Discount.AddError($"Rabat kwotowy musi być mniejszy niż {dto.SelectedPositionsValueSum.Value}.");
                    // Amount discounts are capped one cent below the sum: discount 150 on sum 150
                    // becomes 149.99.
                    dto.Discount.Value = dto.SelectedPositionsValueSum.Value - 0.01m;
                }
            }

            return this.metadataDTOFactory.GetResult(dto, operationArgs);
        }

        private OperationResult ExecuteOperationNotImplemented(ExecuteOperationArgs operationArgs)
        {
            return new OperationResult(operationArgs, $"Operacja '{operationArgs.OperationName}' nie jest zaimplementowana", MessageSeverity.Error);
        }

        public DataOperation GetOperation(string dataXPath, string operationName)
        {
            return this.GetOperations(dataXPath).GetOperationByName(operationName);
        }

        public IList<DataOperation> GetOperations(string dataXPath)
        {
            // Update is the only operation shown as a built-in primary button, bound to Enter.
            return new List<DataOperation>
            {
                new UIDataOperationExt(dataXPath, "ValueChanged"),
                
                new UIDataOperationExt(dataXPath, "Validation"),

                new UIDataOperationExt(dataXPath, "Update", buttonLocation: "BuildIn", shortcut: "Enter", text: "Zapisanie rabatu")
                {
                    Style = "Primary"
                }
            };
        }

        /// <summary>
        /// The service is registered only for the DiscountKind path; a new array is built on every
        /// read.
        /// </summary>
        public static IList<string> DataXPaths { get { return new[] { "DiscountKind".JoinWithRoot() }; } }
    }
}

/*
 * Handles ValueChanged and Validation for a ProductCount object that holds a Count value. Both
 * operations rebuild the DTO from the arguments and return it through the DTO factory. Validation
 * adds an error when Count is not positive. ValueChanged only looks at the event's field path when
 * event parameters are present. Operations are listed for any data path and are built as UI
 * operations.
 */
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Extensions;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using System;
using System.Collections.Generic;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services
{
    public class ProductCountDataOperationService : IDataOperationsService
    {
        private readonly IMetadataDTOFactory metadataDTOFactory;

        public ProductCountDataOperationService(IMetadataDTOFactory metadataDTOFactory)
        {
            this.metadataDTOFactory = metadataDTOFactory;
        }

        public OperationResult CanExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            switch (operationArgs.OperationName)
            {
                case "ValueChanged":
                case "Validation":
                    // Only these two names are executable; GetOperations offers the same pair.
                    return new OperationResult(operationArgs, true);

                default:
                    return ExecuteOperationNotImplemented(operationArgs); ;
            }
        }

        public OperationResult ExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            switch (operationArgs.OperationName)
            {
                case "ValueChanged":
                    return ExecuteValueChanged(operationArgs);

                case "Validation":
                    return ExecuteValidate(operationArgs);

                default:
                    return ExecuteOperationNotImplemented(operationArgs);
            }
        }

        public OperationResult ExecuteValueChanged(ExecuteOperationArgs operationArgs)
        {
            var count = metadataDTOFactory.Create<ProductCount>(operationArgs, true);
            // The result is produced from the DTO before the event parameters are examined.
            var result = metadataDTOFactory.GetResult(count, operationArgs);

            if(operationArgs.OperationParams.ContainsKey("EventParams"))
            {
                // EventParams is cast with as, and its FieldPath is passed to IsField on the Count
                // field.
                var eventParams = operationArgs.OperationParams["EventParams"] as ExecuteEventOperationParams;
                count.Count.IsField(eventParams.FieldPath);
            }
            
            return result;
        }

        private OperationResult ExecuteValidate(ExecuteOperationArgs operationArgs)
        {
            var count = metadataDTOFactory.Create<ProductCount>(operationArgs, true);
            
            // The error is added only when the operation's data path differs from the root Count
            // path and Count is zero or negative; for example, Count 0 on another path fails and
            // Count 1 passes.
            if (!string.Equals(operationArgs.DataXPath, new[] { "Count" }.JoinWithRoot())
                && count.Count.Value <= 0)
            {
                count.Count.AddError("Ilość zestawów musi być większa od 0.");
            }
            
            return metadataDTOFactory.GetResult(count, operationArgs);
        }

        public DataOperation GetOperation(string dataXPath, string operationName)
        {
            return GetOperations(dataXPath).GetOperationByName(operationName);
        }

        public IList<DataOperation> GetOperations(string dataXPath)
        {
            // The same two operations are returned for any path, without checking it.
            return new List<DataOperation>() 
            { 
                new UIDataOperationExt(dataXPath, "ValueChanged"),
                new UIDataOperationExt(dataXPath, "Validation")
            };
        }

        private OperationResult ExecuteOperationNotImplemented(ExecuteOperationArgs operationArgs)
        {
            return new OperationResult(operationArgs, "Operacja '" + operationArgs.OperationName + "' nie jest zaimplementowana");
        }
    }
}

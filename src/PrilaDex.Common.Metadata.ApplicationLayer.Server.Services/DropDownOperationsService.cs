/*
 * Holds two independent lists filled by whoever configures the service: the data paths that offer
 * drop-down operations and the operations themselves. Any registered operation is offered on any
 * registered path. Lookups by name go through Find, which needs an exact path match and then takes
 * the operation by name. Execution calls the operation's own delegate.
 */
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Services;

namespace PrilaDex.Common.Metadata.ApplicationLayer.Server.Services
{
    /// <summary>Offers every registered drop-down operation on every registered path and runs it through its delegate.</summary>
    public class DropDownOperationsService : IDropDownOperationsService
    {
        public DropDownOperationsService()
        {
            DataXPaths = new List<string>();
            Operations = new List<DropDownOperation>();
        }

        public List<string> DataXPaths { get; }

        public List<DropDownOperation> Operations { get; }

        public OperationResult CanExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            // The answer only reflects whether the path and name are registered, not anything the
            // operation itself checks.
            return new OperationResult(operationArgs, Find(operationArgs.DataXPath, operationArgs.OperationName) != null);
        }

        public OperationResult ExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            var operation = Find(operationArgs.DataXPath, operationArgs.OperationName);
            // An unknown path, an unknown name or an operation without a delegate all end here
            // with an error-severity message naming the operation and the data path.
            if (operation?.Execute == null)
            {
                return new OperationResult(operationArgs, "Operacja '" + operationArgs.OperationName + "' dla danych '"
                    + operationArgs.DataXPath + "' nie jest zaimplementowana", MessageSeverity.Error);
            }
            return operation.Execute(operationArgs);
        }

        public DataOperation GetOperation(string dataXPath, string operationName)
        {
            var operation = Find(dataXPath, operationName);
            return operation == null ? null : Describe(operation, dataXPath);
        }

        public IList<DataOperation> GetOperations(string dataXPath)
        {
            // An unregistered path gives an empty list. A registered one gives a description of
            // every operation, each carrying that path.
            return DataXPaths.Contains(dataXPath) ? Operations.Select(o => Describe(o, dataXPath)).ToList() : new List<DataOperation>();
        }

        private DropDownOperation Find(string dataXPath, string operationName)
        {
            // The path must match exactly (List.Contains). When names repeat, the first operation
            // with the name wins.
            return DataXPaths.Contains(dataXPath) ? Operations.FirstOrDefault(o => o.OperationName == operationName) : null;
        }

        private static DataOperation Describe(DropDownOperation operation, string dataXPath)
        {
            // Returns a new object carrying the requested path, so the shared registered operation
            // is never changed. Its categories are copied into a new array.
            return new DropDownOperation(operation.OperationName, operation.Caption, operation.Execute, operation.Categories.ToArray())
            {
                DataXPath = dataXPath,
                ExecutionPriority = operation.ExecutionPriority,
                LinkType = operation.LinkType
            };
        }
    }
}

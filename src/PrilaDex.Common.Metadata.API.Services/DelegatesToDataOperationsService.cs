/*
 * Two adapters let a popup form take its data operations and its UI metadata from plain delegates.
 * Every operation lookup goes through Find, which calls GetOperations: paths are compared after
 * Normalize, and the operation name must then match exactly. CanExecuteOperation reports only
 * whether a match exists, while ExecuteOperation calls the matched delegate or returns an error
 * result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Extensions;

namespace PrilaDex.Common.Metadata.API.Services
{
    /// <summary>
    /// The data operations of a popup form given as delegates: each declared operation (data path and
    /// name) runs its delegate; item indexes in a path do not count.
    /// </summary>
    public class DelegatesToDataOperationsService : IDataOperationsService
    {
        private readonly Dictionary<DataOperation, Func<ExecuteOperationArgs, OperationResult>> operations;

        public DelegatesToDataOperationsService(Dictionary<DataOperation, Func<ExecuteOperationArgs, OperationResult>> operations)
        {
            // A null table becomes an empty one, so every lookup finds nothing and
            // ExecuteOperation returns the error result instead of throwing.
            this.operations = operations ?? new Dictionary<DataOperation, Func<ExecuteOperationArgs, OperationResult>>();
        }

        public OperationResult CanExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            return new OperationResult(operationArgs, Find(operationArgs.DataXPath, operationArgs.OperationName) != null);
        }

        public OperationResult ExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            var operation = Find(operationArgs.DataXPath, operationArgs.OperationName);
            if (operation == null)
                return new OperationResult(operationArgs, "Operacja '" + operationArgs.OperationName + "' dla danych '" + operationArgs.DataXPath + "' nie jest zaimplementowana", MessageSeverity.Error);
            // The key found was taken from operations.Keys, so indexing with it reaches its own
            // delegate.
            return operations[operation](operationArgs);
        }

        public DataOperation GetOperation(string dataXPath, string operationName)
        {
            return Find(dataXPath, operationName);
        }

        public IList<DataOperation> GetOperations(string dataXPath)
        {
            var path = Normalize(dataXPath);
            // Each call scans all keys. For example, "/Contractor/BankAccounts[2]/" and
            // "/Contractor/BankAccounts" normalize to the same path, so both return the same
            // operations.
            return operations.Keys.Where(o => Normalize(o.DataXPath) == path).ToList();
        }

        private DataOperation Find(string dataXPath, string operationName)
        {
            // If several keys share the path and name, the first one enumerated wins.
            return GetOperations(dataXPath).FirstOrDefault(o => o.OperationName == operationName);
        }

        private static string Normalize(string dataXPath)
        {
            // A null path is treated as empty, and a trailing slash is dropped so it does not
            // affect the comparison.
            return (dataXPath ?? string.Empty).RemoveElementIndexes().TrimEnd('/');
        }
    }

    /// <summary>The UI metadata of a popup form given as a delegate.</summary>
    public class DelegateToUIMetadataService : IUIMetadataService
    {
        private readonly Func<ExecuteUIOperationArgs, UIOperationResult> getUIMetadata;

        public DelegateToUIMetadataService(Func<ExecuteUIOperationArgs, UIOperationResult> getUIMetadata)
        {
            this.getUIMetadata = getUIMetadata;
        }

        public UIOperationResult GetUIMetadata(ExecuteUIOperationArgs args)
        {
            return getUIMetadata(args);
        }
    }
}

/*
 * Abstract base for document operation services. Subclasses build the document, decide whether an
 * operation may run, execute it and list operations per data path. Public CanExecuteOperation and
 * ExecuteOperation turn a null from the subclass hooks into a not-implemented error, so a subclass
 * returns null for names it does not handle. Execution runs inside an OperationContext. Helpers
 * read the edit flag, merge results and operation lists, and forward Publish calls to a
 * BasUpdateHelper. All dependencies come from one resolver.
 */
using PrilaDex.Common.Application;
using PrilaDex.Common.Metadata.API;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using System.Collections.Generic;
using PrilaDex.App.Interfaces.BasUpdate;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services
{
    public abstract class DocumentDataOperations : IDataOperationsService
    {
        protected readonly IDataToValuesService dataToValuesService;
        protected readonly IDataOperationsMerger dataOperationsMerger;

        public DocumentDataOperations(IDocumentDataOperationsResolver resolver)
        {
            dataToValuesService = resolver.DataToValuesService;
            dataOperationsMerger = resolver.DataOperationsMerger;
            // The helper is built from the resolver's subscription and is the only target of the
            // Publish overloads below.
            basUpdateHelper = new BasUpdateHelper(resolver.BasUpdateSubscription);
        }

        protected abstract BaseDocument CreateDocument(ExecuteOperationArgs operationArgs);

        protected abstract OperationResult CanExecuteOperation_(ExecuteOperationArgs operationArgs);

        public OperationResult CanExecuteOperation(ExecuteOperationArgs operationArgs) =>
            CanExecuteOperation_(operationArgs) ?? OperationNotImplementedError(operationArgs);

        protected abstract OperationResult ExecuteOperation_(ExecuteOperationArgs operationArgs);

        public OperationResult ExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            using (new OperationContext())
            {
                // The OperationContext is disposed when the using block ends, including when
                // ExecuteOperation_ throws.
                return ExecuteOperation_(operationArgs) ?? OperationNotImplementedError(operationArgs);
            }
        }

        public abstract IList<DataOperation> GetOperations(string dataXPath);

        public DataOperation GetOperation(string dataXPath, string operationName) =>
            GetOperations(dataXPath).GetOperationByName(operationName);

        protected string DocumentDataName(ExecuteOperationArgs operationArgs)
        {
            return operationArgs.GetParam<string>("DataName");
        }

        protected bool EditMode(ExecuteOperationArgs operationArgs)
        {
            // A missing "IsEdited" entry, or one that is not a bool, counts as not edited.
            return (operationArgs.OperationParams?["IsEdited"] as bool?) ?? false;
        }

        protected OperationResult IsEditMode(ExecuteOperationArgs operationArgs)
        {
            var editMode = EditMode(operationArgs);
            // The bool result lets the edit mode decide whether an operation is allowed.
            return new OperationResult(operationArgs, editMode);
        }

        protected OperationResult OperationNotImplementedError(ExecuteOperationArgs operationArgs)
        {
            // The message names the operation and its data path.
            return Result.Error(operationArgs, $"Operacja '{operationArgs.OperationName}' dla danych '{operationArgs.DataXPath}' nie jest zaimplementowana");
        }

        protected OperationResult InvalidDocumentTypeError(ExecuteOperationArgs operationArgs)
        {
            return Result.Error(operationArgs, "Niepoprawny typ dokumentu");
        }

        protected OperationResult Merge(params OperationResult[] results)
        {
            // Results are combined through the data-to-values service supplied by the resolver.
            return OperationResult.Merge(dataToValuesService, results);
        }

        /// <summary>
        /// Operation lists, for example from several sources for one data path, are combined by the
        /// resolver's merger.
        /// </summary>
        protected IList<DataOperation> Merge(params IList<DataOperation>[] operations)
        {
            return dataOperationsMerger.Merge(operations);
        }

        /// <summary>
        /// Assigned once in the constructor.
        /// </summary>
        private readonly BasUpdateHelper basUpdateHelper;

        public void Publish(BasUpdateInfoEx info)
        {
            basUpdateHelper.Publish(info);
        }

        public void Publish(BasUpdateInfo info, BasUpdateData data = null)
        {
            basUpdateHelper.Publish(info, data);
        }

        public void Publish(string table, int recordId, OperationType operation)
        {
            basUpdateHelper.Publish(table, recordId, operation);
        }

        public void Publish(string table, IList<int> recordIds, OperationType operation)
        {
            basUpdateHelper.Publish(table, recordIds, operation);
        }
    }
}

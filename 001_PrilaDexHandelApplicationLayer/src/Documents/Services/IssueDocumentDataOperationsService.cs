/*
 * Data operation service for issue documents. It exposes one data path, for the
 * InventoryDocumentIssueMode element, under the root, allows every operation and executes by
 * building an IssueDocument DTO from the arguments. It declares no operations of its own.
 */
using System.Collections.Generic;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Extensions;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Handel.Interfaces.Metadata.DTO;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services
{
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public class IssueDocumentDataOperationsService : IDataOperationsService
    {
        private readonly IMetadataDTOFactory metadataDTOFactory;

        public IssueDocumentDataOperationsService(IMetadataDTOFactory metadataDTOFactory)
        {
            this.metadataDTOFactory = metadataDTOFactory;
        }

        /// <summary>
        /// A new array is created on every read.
        /// </summary>
        public static IList<string> DataXPaths => new[]
        {
            XPathExtensions.JoinWithRoot(nameof(InventoryDocumentIssueMode)),
        };

        public OperationResult CanExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            return new OperationResult(operationArgs, true);
        }

        public OperationResult ExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            // The operation name is not checked. Every execution gives an IssueDocument result.
            return metadataDTOFactory.GetResult(metadataDTOFactory.Create<IssueDocument>(operationArgs), operationArgs);
        }

        public DataOperation GetOperation(string dataXPath, string operationName)
        {
            // Searches the list from GetOperations, which is always empty in this class.
            return GetOperations(dataXPath).GetOperationByName(operationName);
        }

        public IList<DataOperation> GetOperations(string dataXPath)
        {
            return new List<DataOperation>();
        }
    }
}

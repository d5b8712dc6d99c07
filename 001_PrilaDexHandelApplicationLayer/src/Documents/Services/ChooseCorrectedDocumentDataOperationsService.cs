/*
 * Provides one Validation operation for the ChooseCorrectedDocument data path. Running it turns
 * the call arguments into a ChooseCorrectedDocument object and returns that object's result from
 * the metadata factory.
 */
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Extensions;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using System.Collections.Generic;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services
{
    public class ChooseCorrectedDocumentDataOperationsService : IDataOperationsService
    {
        private readonly IMetadataDTOFactory metadataDTOFactory;

        public ChooseCorrectedDocumentDataOperationsService(IMetadataDTOFactory metadataDTOFactory)
        {
            this.metadataDTOFactory = metadataDTOFactory;
        }

        public OperationResult CanExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            // Always reports the operation as executable, whatever the arguments.
            return new OperationResult(operationArgs, true);
        }

        public OperationResult ExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            // The metadata factory builds the typed document from the call arguments, and
            // GetResult then builds the returned OperationResult.
            var doc = metadataDTOFactory.Create<ChooseCorrectedDocument>(operationArgs, true);
            return metadataDTOFactory.GetResult(doc, operationArgs);

        }

        public DataOperation GetOperation(string dataXPath, string operationName)
        {
            return GetOperations(dataXPath).GetOperationByName(operationName);
        }

        /// <summary>
        /// Creates a new list on every call. It holds only a Validation operation bound to whatever
        /// data path is passed in. GetOperation searches this list by operation name.
        /// </summary>
        public IList<DataOperation> GetOperations(string dataXPath)
        {
            return new List<DataOperation>()
            {
                new DataOperation(dataXPath, "Validation")
            };
        }

        public static IList<string> DataXPaths
        {
            get { return new[] { "ChooseCorrectedDocument".JoinWithRoot() }; }
        }
    }
}

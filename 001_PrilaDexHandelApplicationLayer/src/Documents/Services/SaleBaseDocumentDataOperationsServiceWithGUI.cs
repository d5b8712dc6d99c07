/*
 * Exposes a single data operation, UpdatePositions, for the sale document and foreign order
 * document data paths. A caller lists operations for a path with GetOperations, asks
 * CanExecuteOperation, which answers from the IsEdited flag in the operation parameters, and then
 * calls ExecuteOperation. Execution builds the document from the arguments through the allocator,
 * hands it to the positions update service inside an operation context, and turns the changed
 * document into a result through the DTO factory; any other operation name gets an error result.
 */
using PrilaDex.Common.Application;
using PrilaDex.Common.Metadata.API;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Extensions;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Handel.ApplicationLayer.Interfaces;
using PrilaDex.Handel.Interfaces.Metadata;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Services.Documents;
using System.Collections.Generic;
using xPathExtensions = PrilaDex.Common.Metadata.API.Extensions.XPathExtensions;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services
{
    public class SaleBaseDocumentDataOperationsServiceWithGUI : IDataOperationsService
    {
        /// <summary>
        /// Both paths are computed once per type; GetOperations compares incoming paths to them
        /// with plain string equality, so a path must match exactly to get any operation.
        /// </summary>
        private static readonly string xPathSaleDocument = xPathExtensions.JoinWithRoot("SaleDocument");
        private static readonly string xPathForeignOrderDocument = xPathExtensions.JoinWithRoot("ForeignOrderDocument");
        private readonly IMetadataDTOFactory metadataDTOFactory;
        private readonly IDocumentAllocator documentAllocator;
        private readonly IPositionsUpdateServiceWithGui positionsUpdateServiceWithGui;

        public SaleBaseDocumentDataOperationsServiceWithGUI(
            IMetadataDTOFactory metadataDTOFactory,
            IDocumentAllocator documentAllocator,
            IPositionsUpdateServiceWithGui positionsUpdateServiceWithGui)
        {
            this.metadataDTOFactory = metadataDTOFactory;
            this.documentAllocator = documentAllocator;
            this.positionsUpdateServiceWithGui = positionsUpdateServiceWithGui;
        }
        #region IDataOperationService

        /// <summary>
        /// Zwraca listę nazw schematów danych, dla których można zlecać wykonanie operacji
        /// </summary>
        public static IList<string> DataXPaths
        {
            get
            {
                // A new array is built on every read, so a caller that changes its copy does not
                // affect what other callers see.
                return new[] {xPathSaleDocument, xPathForeignOrderDocument};
            }
        }

        public OperationResult CanExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            // The params object is cast to a string-to-object dictionary: null params give false,
            // a missing IsEdited key makes the indexer throw, and a non-bool value fails the cast.
            // This runs before the name check, so every operation name needs usable params.
            bool isEdited = ((bool?)((Dictionary<string, object>)operationArgs.OperationParams)?["IsEdited"]).GetValueOrDefault();
            // The edited flag itself becomes the result value: IsEdited true answers true, while
            // null params answer false.
            if (operationArgs.OperationName == "UpdatePositions")
                return new OperationResult(operationArgs, (object)isEdited);

            return ExecuteOperationNotImplemented(operationArgs);
        }

        public OperationResult ExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            // The document is allocated before the name is checked, so an unknown operation name
            // also builds one before getting its error result.
            var document = documentAllocator.Create<SaleBaseDocument>(operationArgs);
            // The context is disposed when the method leaves the block, including on the return
            // from UpdatePositions, so both the update and the result building run inside it.
            using (new OperationContext())
            {
                if (operationArgs.OperationName == "UpdatePositions")
                    return UpdatePositions(operationArgs, document);

                return ExecuteOperationNotImplemented(operationArgs);
            }
        }

        private OperationResult UpdatePositions(ExecuteOperationArgs operationArgs, SaleBaseDocument doc)
        {
            // The service changes the document in place; the factory then builds the result from
            // that updated document, passing no extra data.
            positionsUpdateServiceWithGui.UpdatePositions(doc);
            return metadataDTOFactory.GetResult(doc, operationArgs, null);
        }

        public OperationResult ExecuteOperationNotImplemented(ExecuteOperationArgs operationArgs)
        {
            return new OperationResult(operationArgs, $"Operacja '{operationArgs.OperationName}' dla danych '{operationArgs.DataXPath}' nie jest zaimplementowana", MessageSeverity.Error);
        }

        public DataOperation GetOperation(string dataXPath, string operationName)
        {
            // The lookup runs over the same list GetOperations builds, so only UpdatePositions on
            // the two known paths can be found.
            return GetOperations(dataXPath).GetOperationByName(operationName);
        }

        public IList<DataOperation> GetOperations(string dataXPath)
        {
            // These flags are attached to the operation; the one array is shared by every
            // operation added to the list below.
            string[] withUi = { "BuildIn", "WithUI" };
            List<DataOperation> result = new List<DataOperation>();
            // Any other path yields an empty list rather than an error.
            if (dataXPath == xPathSaleDocument || dataXPath == xPathForeignOrderDocument)
                result.AddRange(new[]
                {
                    new DataOperation(dataXPath, "UpdatePositions", withUi),
                });

            return result;
        }
        #endregion
    }
}

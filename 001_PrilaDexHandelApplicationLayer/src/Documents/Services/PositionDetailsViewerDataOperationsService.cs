/*
 * Offers a single ShowPositionDetails operation on the Quantity field of sale, foreign order and
 * inventory document positions. ExecuteOperation opens an OperationContext, reads the IsEdited
 * flag and builds the current document through the document allocator. It then hands both to the
 * position details viewer service. When the viewer returns nothing, the DTO factory turns the
 * document itself into the result. CRUD operation names are not served by this service.
 */
using PrilaDex.Common.Application;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Enums;
using PrilaDex.Common.Metadata.API.Extensions;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Handel.ApplicationLayer.Interfaces;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Metadata.Repositories;
using PrilaDex.Handel.Interfaces.Services.Documents;
using System.Collections.Generic;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services
{
    public class PositionDetailsViewerDataOperationsService : IDataOperationsService
    {
        private readonly IMetadataDTOFactory metadataDTOFactory;
        private readonly IDocumentAllocator documentAllocator;
        private readonly IPositionDetailsViewerService positionDetailsViewerService;
        private readonly IForeignOrderPositionService foreignOrderPositionService;

        public PositionDetailsViewerDataOperationsService(
            IMetadataDTOFactory metadataDTOFactory, 
            IDocumentAllocator documentAllocator,
            IPositionDetailsViewerService positionDetailsViewerService,
            IForeignOrderPositionService foreignOrderPositionService)
        {
            this.metadataDTOFactory = metadataDTOFactory;
            this.documentAllocator = documentAllocator;
            this.positionDetailsViewerService = positionDetailsViewerService;
            this.foreignOrderPositionService = foreignOrderPositionService;
        }
        
        public OperationResult CanExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            if (operationArgs.OperationName == "ShowPositionDetails")
            {
                return new OperationResult(operationArgs, true);
            }

            return ExecuteOperationNotImplemented(operationArgs);
        }

        public OperationResult ExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            // The context is disposed when the method returns, on both the handled path and the
            // not-implemented path.
            using (var opCtx = new OperationContext())
            {
                // Missing OperationParams or a null IsEdited value both give false; the flag
                // becomes the viewer's edit mode.
                var isEdited = (bool?)operationArgs.OperationParams?["IsEdited"] ?? false;
                // The document is built before the operation name is checked, so it is created
                // even for names this service does not handle.
                var currentDoc = documentAllocator.Create<BaseDocument>(operationArgs);

                if (operationArgs.OperationName == "ShowPositionDetails")
                {
                    return ExecuteShowPositionDetails(operationArgs, isEdited, currentDoc);
                }
            
                return ExecuteOperationNotImplemented(operationArgs);
            }
        }

        private OperationResult ExecuteShowPositionDetails(
            ExecuteOperationArgs operationArgs, 
            bool editMode,
            BaseDocument doc)
        {
            // A non-null result from the viewer is returned unchanged and replaces the default
            // result.
            var res = positionDetailsViewerService.ShowPositionDetailsViewer(operationArgs, editMode, doc);
            if (res != null)
            {
                return res;
            }

            // Fallback: the result is built from the allocated document.
            return metadataDTOFactory.GetResult(doc, operationArgs);
        }

        public IList<DataOperation> GetOperations(string dataXPath)
        {
            var operations = new List<DataOperation>();
            
            operations.Add(new DataOperation(dataXPath, "ShowPositionDetails", new[] { "BuildIn", "WithUI" })
            {
                // Only this operation is flagged to have the record updated before it executes.
                UpdateRecordBeforeExecution = true
            });

            return operations;
        }

        public DataOperation GetOperation(string dataXPath, string operationName)
        {
            // CRUD operation names get null instead of a lookup, so they are never matched here.
            if (CRUDOperations.IsCRUD(operationName))
            {
                return null;
            }

            return GetOperations(dataXPath).GetOperationByName(operationName);
        }

        public OperationResult ExecuteOperationNotImplemented(ExecuteOperationArgs operationArgs)
        {
            return new OperationResult(operationArgs, "Operacja '" + operationArgs.OperationName + "' dla danych '" + operationArgs.DataXPath + "' nie jest zaimplementowana");
        }
        
        /// <summary>
        /// There are three registered paths, each the Quantity field of one document type's
        /// position.
        /// </summary>
        public static IList<string> DataXPaths => new[]
        {
            new[] { "SaleDocument", "DocumentPositions", "SalePosition", "Quantity" }.JoinWithRoot(),
            new[] { "ForeignOrderDocument", "DocumentPositions", "ForeignOrderPosition", "Quantity" }.JoinWithRoot(),
            new[] { "InventoryDocument", "DocumentPositions", "InventoryPosition", "Quantity" }.JoinWithRoot(),
        };
    }
}

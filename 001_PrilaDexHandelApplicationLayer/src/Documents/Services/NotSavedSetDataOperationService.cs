/*
 * Serves the set-related toolbar buttons on the position lists of the document roots in
 * DataXPaths, with one handler per data path. GetOperations advertises the buttons, and the
 * inventory document's position list gets no not-saved-set button. CanExecuteOperation enables a
 * button only while the form is being edited. ExecuteOperation rebuilds the document from the
 * operation arguments through the allocator and dispatches by operation name. Adding a set
 * position is passed on to the product set service. Adding a not-saved set creates a blank-product
 * position, attaches it, marks the positions modified, reindexes them and returns the refreshed
 * DTO.
 */
using PrilaDex.Common.Application;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Enums;
using PrilaDex.Common.Metadata.API.Extensions;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Handel.ApplicationLayer.Interfaces;
using PrilaDex.Handel.BusinessLayer.Metadata.Entities.Products;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Services.Documents;
using System.Collections.Generic;
using Product = PrilaDex.Handel.BusinessLayer.Metadata.Entities.Products.Product;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services
{
    public class NotSavedSetDataOperationService : IDataOperationsService
    {
        private readonly IDocumentAllocator _documentAllocator;
        private readonly IDocumentPositionsIndexer _documentPositionsIndexer;
        private readonly IMetadataDTOFactory _metadataDTOFactory;
        private readonly IProductSetService _productSetService;

        public NotSavedSetDataOperationService(IDocumentAllocator documentAllocator, IDocumentPositionsIndexer documentPositionsIndexer, IMetadataDTOFactory metadataDTOFactory, IProductSetService productSetService)
        {
            _documentAllocator = documentAllocator;
            _documentPositionsIndexer = documentPositionsIndexer;
            _metadataDTOFactory = metadataDTOFactory;
            _productSetService = productSetService;
        }

        public OperationResult CanExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            // A missing "IsEdited" entry, or null OperationParams, counts as false, which disables
            // every button. A value that is present but not a bool makes the cast throw.
            var isEdited = (bool?)operationArgs.OperationParams?["IsEdited"] ?? false;
            // The document is rebuilt for every call, even for operation names that fall through
            // to the not-implemented result.
            var document = CreateDocument(operationArgs);

            switch (operationArgs.OperationName)
            {
                case "SetToolbarButton":
                case "AddSetPositionToolbarButton":
                    return new OperationResult(operationArgs, isEdited);
                case "AddNotSavedSetToolbarButton":
                    // The button needs both conditions: editing is on, and the document accepts
                    // set positions.
                    return new OperationResult(operationArgs, isEdited && document.CanAddSetPosition());
                default:
                    return this.ExecuteOperationNotImplemented(operationArgs);
            }
        }

        public OperationResult ExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            using (new OperationContext())
            {
                var document = CreateDocument(operationArgs);
                switch (operationArgs.OperationName)
                {
                    case "AddSetPositionToolbarButton":
                        return ExecuteAddSetPosition(operationArgs);
                    case "AddNotSavedSetToolbarButton":
                        return AddNotSavedSet(operationArgs, document);
                    case "SetToolbarButton":
                        // This button needs no server work, so it only reports success.
                        return Result.Ok(operationArgs);
                    default:
                        return this.ExecuteOperationNotImplemented(operationArgs);
                }
            }
        }

        private OperationResult ExecuteAddSetPosition(ExecuteOperationArgs operationArgs)
        {
            return _productSetService.AddSetPosition(operationArgs);
        }

        private OperationResult AddNotSavedSet(ExecuteOperationArgs operationArgs, BaseDocument doc)
        {
            // Corrections are rejected first, so no position is created for them.
            if (doc.IsCorrection.Value)
            {
                return Result.Error(operationArgs, "Do korekt nie można dodawać kompletów niekartotekowych");
            }

            // The position is built before the document-type check, but it is attached to the
            // document only on the branch below that passes the check.
            var newPosition = _productSetService.CreateNewPosition(doc, new Product(), 1, 0, Handel.Interfaces.Enums.DocumentPositionType.Default);
            if (doc.CanAddSetPosition())
            {
                _documentAllocator.AddPositionLight(doc, newPosition.Position);
            }
            else
            {
                return new OperationResult(operationArgs, "Nieodpowiedni typ dokumentu", MessageSeverity.ValidationError);
            }

            // The order matters: flag the collection as modified, renumber the positions so the
            // new row gets its index, and only then build the DTO from the updated document.
            doc.DocumentPositions.SetModified();
            ReindexPositions(doc);
            OperationResult operationResult = _metadataDTOFactory.GetResult(doc, operationArgs);

            // The returned result names "Description" as its current column.
            operationResult["CurrentColumn"] = "Description";

            return operationResult;
        }

        private void ReindexPositions(BaseDocument doc)
        {
            _documentPositionsIndexer.ReindexPositions(doc);
        }

        private string GetFieldPath(ExecuteOperationArgs operationArgs)
        {
            return operationArgs.GetParam<ExecuteEventOperationParams>("EventParams")?.FieldPath ?? string.Empty;
        }

        private BaseDocument CreateDocument(ExecuteOperationArgs operationArgs)
        {
            return _documentAllocator.Create<BaseDocument>(operationArgs);
        }

        public IList<DataOperation> GetOperations(string dataXPath)
        {
            List<DataOperation> operations = new List<DataOperation>();
            operations.AddRange(new List<DataOperation>
            {
                new DataOperation(dataXPath, "SetToolbarButton", "BuildIn"),
                new DataOperation(dataXPath, "AddSetPositionToolbarButton", "BuildIn"),
            });
            // For "InventoryDocument" positions only the first two buttons are listed, so
            // GetOperation returns no not-saved-set operation there.
            if (dataXPath != XPathExtensions.JoinWithRoot("InventoryDocument", "DocumentPositions"))
            {
                operations.Add(new DataOperation(dataXPath, "AddNotSavedSetToolbarButton", "BuildIn"));
            }

            return operations;
        }

        public DataOperation GetOperation(string dataXPath, string operationName)
        {
            // CRUD operation names are never served by this service, whatever the path.
            if (CRUDOperations.IsCRUD(operationName))
                return null;

            return GetOperations(dataXPath).GetOperationByName(operationName);
        }

        public OperationResult ExecuteOperationNotImplemented(ExecuteOperationArgs operationArgs)
        {
            return new OperationResult(operationArgs, $"Operacja '{operationArgs.OperationName}' dla danych '{operationArgs.DataXPath}' nie jest zaimplementowana", MessageSeverity.ValidationError);
        }
        
        /// <summary>
        /// Builds a new array on each read. The same four position lists appear here, but the
        /// inventory list gets a shorter operation list.
        /// </summary>
        public static IList<string> DataXPaths => new[] {
            XPathExtensions.JoinWithRoot("SaleDocument", "DocumentPositions"),
            XPathExtensions.JoinWithRoot("ForeignOrderDocument", "DocumentPositions"),
            XPathExtensions.JoinWithRoot("InventoryDocument", "DocumentPositions"),
            XPathExtensions.JoinWithRoot("OfferDocument", "DocumentPositions")
        };
    }
}

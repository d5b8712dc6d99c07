/*
 * Handles the ValueChanged data operation for the set elements grid of a product. When the part
 * reference of an element changes, the product is rebuilt from the operation arguments and the
 * referenced product is loaded from the repository. Its unit of measure and name are then copied
 * onto the matching element before the product is returned as a result. Every other operation name
 * gets an error result, and GetOperations advertises ValueChanged as the only operation.
 */
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Extensions;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Handel.Core.Interfaces.Repositories.Products;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using System.Collections.Generic;
using System.Linq;
using DataOperationNames = PrilaDex.Common.Metadata.API.DTO.Operations;
using OperationArgsKeys = PrilaDex.Common.Metadata.API.DTO.OperationConstants.Params;

namespace PrilaDex.Handel.ApplicationLayer.Products.Services
{
    public class SetElementsDataOperationService : IDataOperationsService
    {
        private readonly IMetadataDTOFactory metadataDTOFactory;
        private IProductRepository ProductRepository { get; set; }
        public SetElementsDataOperationService(IProductRepository productRepository, IMetadataDTOFactory metadataDTOFactory)
        {
            this.metadataDTOFactory = metadataDTOFactory;
            ProductRepository = productRepository;
        }
        /// <summary>
        /// Only ValueChanged is allowed, and other names get the not-implemented error result
        /// rather than a plain refusal.
        /// </summary>
        public OperationResult CanExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            if (operationArgs.OperationName == DataOperationNames.ValueChanged)
            {
                return new OperationResult(operationArgs, true);
            }

            return ExecuteOperationNotImplemented(operationArgs);
        }

        public OperationResult ExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            if (operationArgs.OperationName == DataOperationNames.ValueChanged)
            {
                var product = CreateProduct(operationArgs);
                return ExecuteValueChanged(operationArgs, product);
            }

            return ExecuteOperationNotImplemented(operationArgs);
        }

        /// <summary>
        /// The field path from the event parameters is compared with the ProductPartId field of the
        /// first element, which identifies the column for the whole grid, and an empty grid skips
        /// the update.
        /// </summary>
        private OperationResult ExecuteValueChanged(ExecuteOperationArgs operationArgs, Product product)
        {
            if (((Dictionary<string, object>)operationArgs.OperationParams).ContainsKey(OperationArgsKeys.EventParams))
            {
                ExecuteEventOperationParams eventParams = ((Dictionary<string, object>)operationArgs.OperationParams)[OperationArgsKeys.EventParams] as ExecuteEventOperationParams;

                var elements = product.SetElements.GetItems<SetElement>();
                if (elements.Count > 0 && elements.First().ProductPartId.IsField(eventParams.FieldPath))
                {
                    if (eventParams.NewValue is int)
                    {
                        var partId = (int)eventParams.NewValue;
                        // The element is found by the new value itself, so the element updated is
                        // the first one whose ProductPartId already equals that id.
                        var elementToMofify = elements.FirstOrDefault(elem => elem.ProductPartId.Value == partId);
                        if (elementToMofify != null)
                        {
                            var productSegment = ProductRepository.GetProduct(partId);
                            if (productSegment != null)
                            {
                                elementToMofify.UnitOfMeasure.Value = productSegment.UnitOfMeassure;
                                elementToMofify.Name.Value = productSegment.Name;
                                // Returning here sends the modified product back. Every path that
                                // falls through returns a result carrying only the arguments, with
                                // no data changes.
                                return metadataDTOFactory.GetResult(product, operationArgs);
                            }
                        }
                    }
                }
            }

            return new OperationResult(operationArgs);

        }

        private Product CreateProduct(ExecuteOperationArgs operationArgs)
        {
            var product = metadataDTOFactory.Create<Product>(operationArgs, true);

            return product;
        }
        public IList<DataOperation> GetOperations(string dataXPath)
        {
            var list = new List<DataOperation>();
            list.AddRange(new List<DataOperation>()
            {
                new DataOperation(dataXPath, DataOperationNames.ValueChanged),
            });

            return list;
        }

        /// <summary>
        /// CRUD operation names yield null, so this service never claims them, and other names are
        /// looked up in the single-entry list.
        /// </summary>
        public DataOperation GetOperation(string dataXPath, string operationName)
        {
            if (Common.Metadata.API.Enums.CRUDOperations.IsCRUD(operationName))
            {
                return null;
            }
            return GetOperations(dataXPath).GetOperationByName(operationName);
        }
        /// <summary>
        /// Builds an error-severity result whose message names the operation and the data path.
        /// </summary>
        public OperationResult ExecuteOperationNotImplemented(ExecuteOperationArgs operationArgs)
        {
            return new OperationResult(operationArgs, $"Operacja '{operationArgs.OperationName}' dla danych '{operationArgs.DataXPath}' nie jest zaimplementowana", MessageSeverity.Error);
        }

        public static IList<string> DataXPaths => new[] { "Product".JoinWithRoot("SetElements") };
    }
}

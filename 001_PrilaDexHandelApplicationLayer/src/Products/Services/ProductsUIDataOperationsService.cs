/*
 * Provides two UI operations for the product form. ShowDetails sits on the set element part id
 * column and opens the focused part's product card. OpenPriceHistory sits on the product root and
 * shows the price history window. GetOperations decides which operation a data path offers,
 * CanExecuteOperation gates them, and ExecuteOperation dispatches by operation name; any other
 * name gets a warning result.
 */
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Common.Interfaces.CardIndex;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Enums;
using PrilaDex.Common.Metadata.API.Extensions;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Metadata.Services;
using PrilaDex.Handel.Interfaces.Repositories.WorkParameters;

namespace PrilaDex.Handel.ApplicationLayer.Products.Services
{
    public class ProductsUIDataOperationsService : IDataOperationsService
    {
        private readonly IWorkParametersRepository workParameterRepository;
        private readonly ProductsDataOperationsService productsDataOperationsService;
        private readonly IMetadataFormOpener metadataFormOpener;
        private readonly IMetadataDTOFactory metadataDTOFactory;
        private readonly IPriceHistoryService _priceHistoryService;
        /// <summary>
        /// Computed once and used by both GetOperations and DataXPaths, so the path comparison and
        /// the advertised path are the same string.
        /// </summary>
        private static readonly string XPath_Product_SetElement_ProductPartId = XPathExtensions.JoinWithRoot("Product", "SetElements", "SetElement", "ProductPartId");

        public ProductsUIDataOperationsService(
            IWorkParametersRepository workParameterRepository,
            ProductsDataOperationsService productsDataOperationsService,
            IMetadataFormOpener metadataFormOpener,
            IMetadataDTOFactory metadataDTOFactory, IPriceHistoryService priceHistoryService)
        {
            this.workParameterRepository = workParameterRepository;
            this.productsDataOperationsService = productsDataOperationsService;
            this.metadataFormOpener = metadataFormOpener;
            this.metadataDTOFactory = metadataDTOFactory;
            this._priceHistoryService = priceHistoryService;
        }

        public OperationResult CanExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            // A null OperationParams or a null IsEdited value counts as not edited.
            bool isEdited = ((bool?)operationArgs.OperationParams?["IsEdited"]).GetValueOrDefault();

            switch (operationArgs.OperationName)
            {
                case "ShowDetails":
                    return new OperationResult(operationArgs, true);
                case "OpenPriceHistory":
                    // Price history is allowed only while the form is not being edited;
                    // ShowDetails is always allowed.
                    return new OperationResult(operationArgs, !isEdited);
                default: return ExecuteOperationNotImplemented(operationArgs);
            }
        }

        public OperationResult ExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            switch (operationArgs.OperationName)
            {
                case "ShowDetails":
                    return ExecuteShowDetails(operationArgs);
                case "OpenPriceHistory":
                    return ShowPriceHistory(operationArgs);
                default:
                    return ExecuteOperationNotImplemented(operationArgs);
            }
        }

        private OperationResult ExecuteShowDetails(ExecuteOperationArgs operationArgs)
        {
            var product = metadataDTOFactory.Create<Product>(operationArgs, true);

            // The focused grid row index; a missing, non-int or negative value returns the "no
            // active row" warning instead of opening anything.
            int? currentRowIndex = operationArgs.OperationParams["FocusedItem"] as int?;

            if (currentRowIndex == null || currentRowIndex < 0)
            {
                return new OperationResult(operationArgs, "Brak aktywnego wiersza", MessageSeverity.Warning);
            }

            // The row index selects the SetElement at the same position in the DTO's set elements.
            var productPartId = product.SetElements.GetItems<SetElement>().ElementAt(currentRowIndex.Value).ProductPartId.Value;

            // Part id 0 marks an empty row, so nothing is opened.
            if (productPartId == 0)
            {
                return new OperationResult(operationArgs);
            }

            // Opens the card in Edit state with ItemId set to the part's product id, using the
            // same TW table and Product data name as the add-new form.
            var openArgs = new OpenEditFormArgs("Product", FormState.Edit);
            openArgs["TableName"] = "TW";
            openArgs["DataName"] = "Product";
            openArgs.ItemId = productPartId;
            metadataFormOpener.CardIndexOpenForm(openArgs);

            return new OperationResult(operationArgs);
        }
        
        private OperationResult ShowPriceHistory(ExecuteOperationArgs operationArgs)
        {
            // When Id is absent or null, no window is shown, but a plain result is still returned.
            operationArgs.OperationParams.TryGetValue("Id", out var id);
            if (id != null)
            {
                _priceHistoryService.ShowProductPriceHistoryWindow((int)id);
            }
            return new OperationResult(operationArgs);
        }

        public OperationResult ExecuteOperationNotImplemented(ExecuteOperationArgs operationArgs)
        {
            // The warning names both the operation and the data path, so a misrouted call can be
            // traced.
            return new OperationResult(operationArgs, "Operacja '" + operationArgs.OperationName + "' dla danych '" + operationArgs.DataXPath + "' nie jest zaimplementowana", MessageSeverity.Warning);
        }

        public IList<DataOperation> GetOperations(string dataXPath)
        {
            var operations = new List<DataOperation>();

            // Both operations share these attributes.
            var attributes = new[]
            {
                "BuildIn",
                "WithUI",
                "ValidationAllMessage"
            };

            // Exact string comparisons mean any other path returns an empty list.
            if (dataXPath == XPath_Product_SetElement_ProductPartId)
            {
                operations.Add(new DataOperation(dataXPath, "ShowDetails", attributes));
            }

            if (dataXPath == XPathExtensions.JoinWithRoot("Product"))
            {
                operations.Add(new DataOperation(dataXPath, "OpenPriceHistory", attributes));
            }

            return operations;
        }

        public DataOperation GetOperation(string dataXPath, string operationName)
        {
            // CRUD names return null without a lookup, so this service never supplies them.
            if (CRUDOperations.IsCRUD(operationName))
            {
                return null;
            }

            return GetOperations(dataXPath).GetOperationByName(operationName);
        }

        /// <summary>
        /// A new array is built on each read, listing the two paths that GetOperations answers.
        /// </summary>
        public static IList<string> DataXPaths
        {
            get { return new[] { XPathExtensions.JoinWithRoot("Product"), XPath_Product_SetElement_ProductPartId }; }
        }
    }
}

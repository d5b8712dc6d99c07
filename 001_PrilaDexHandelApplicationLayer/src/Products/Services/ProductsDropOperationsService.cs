/*
 * Registers drop-down operations for a short product link field with an injected drop-down
 * operations service, then forwards every IDataOperationsService call to that service. The
 * constructor adds the product data path and four operations whose handlers are the private
 * methods here. These handlers create a product after a permission check, open a single or
 * multiple product chooser, or run a hidden "use" step. The chooser handlers hand the caller's
 * UseLinkAction to the navigator. ExecuteUse reads a UseLinkData parameter and merges its product
 * part ids into the SetElements grid as new rows, looking up each unit of measure in the product
 * repository.
 */
using PrilaDex.Users.Interfaces.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using PrilaDex.App.Interfaces.DTO;
using PrilaDex.App.Interfaces.Enums;
using PrilaDex.App.Interfaces.Links;
using PrilaDex.Common.Interfaces.CardIndex;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Extensions;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Handel.Core.Interfaces.Repositories.Products;
using PrilaDex.Handel.Interfaces.HmfInterop;

namespace PrilaDex.Handel.ApplicationLayer.Products.Services
{
    /// <summary>
    /// Operacje dla metadynowej UI listy towarów
    /// </summary>
    public class ProductsDropOperationsService : IDataOperationsService
    {
        private readonly IDropDownOperationsService dataOperationsService;
        private readonly ICardIndexFormsNavigator formsNavigator;
        private readonly IHmfNavigator hmfNavigator;
        private readonly IDataToValuesService dataToValuesService;
        private readonly IProductRepository productRepository;
        private readonly IPermissionsManager permissionsManager;
        private readonly ILoginService loginService;

        /// <summary>
        /// A new array is built on each read; the constructor appends it to the injected service's
        /// paths, tying the operations below to the ProductsShort path under the root.
        /// </summary>
        public static IEnumerable<string> DataXPaths
        {
            get { return new[] { XPathExtensions.JoinWithRoot("ProductsShort") }; }
        }

        public ProductsDropOperationsService(IDropDownOperationsService dataOperationsService,
            IDataToValuesService dataToValuesService,
            ICardIndexFormsNavigator cardIndexFormsNavigator,
            IProductRepository productRepository,
            IHmfNavigator hmfNavigator,
            IPermissionsManager permissionsManager,
            ILoginService loginService)
        {
            this.dataOperationsService = dataOperationsService;
            this.dataToValuesService = dataToValuesService;
            formsNavigator = cardIndexFormsNavigator;
            this.productRepository = productRepository;
            this.hmfNavigator = hmfNavigator;

            this.permissionsManager = permissionsManager;
            this.loginService = loginService;

            // The forwarding methods at the end of the class only see these operations because
            // they are appended to the injected service's lists here.
            this.dataOperationsService.DataXPaths.AddRange(DataXPaths);
            // Both "Kartoteka" entries share ExecuteOpen and differ only in LinkType and their
            // last tag; "Client.Use" has no link type and carries the "Hidden" tag.
            this.dataOperationsService.Operations.AddRange(new[]
            {
                new DropDownOperation("NewItem", "Nowy", LinkType.SingleLink, this.ExecuteNew, "NewItem"),
                new DropDownOperation("OpenCardIndex1", "Kartoteka", LinkType.SingleLink, this.ExecuteOpen, "CardIndex",
                    "SingleLink"),
                new DropDownOperation("OpenCardIndex2", "Kartoteka", LinkType.MultiLink, this.ExecuteOpen, "CardIndex",
                    "MultiLink"),
                new DropDownOperation("Client.Use", "Użyj", this.ExecuteUse, "Hidden")
            });
        }

        /// <summary>
        /// Changes data only for a multi-link whose UIMetadataXML Name attribute is ProductPartId;
        /// every other case falls through to a plain result with no parameters.
        /// </summary>
        private OperationResult ExecuteUse(ExecuteOperationArgs operationArgs)
        {
            var multilinkType = operationArgs.GetParam<LinkType?>("LinkType");
            if (multilinkType.HasValue && multilinkType.Value == LinkType.MultiLink)
            {
                var data = operationArgs.Data as XDocument;

                var useLinkData = operationArgs.GetParam<UseLinkData>("UseLinkData");
                // Distinct means a part picked twice yields one row; when UseLinkData or its Items
                // is null the id sequence is null and no new rows are added.
                var productPartIds = useLinkData?.Items?.Distinct();


                var uiMetadataXml = operationArgs.GetParam<XElement>("UIMetadataXML");
                if (uiMetadataXml?.Attribute("Name").Value == "ProductPartId")
                {
                    // Becomes the ProductId of every new row; it is 0 when the record Id is not an
                    // int.
                    var productId = GetRecordId(data);

                    // (d) dane, do wstawienia
                    // 1. aktualna listy SetElements
                    var setElementsInputList = data.Root.Elements("SetElements").FirstOrDefault();

                    // 2. listanowyh SetElement
                    var setElementsOutputList = new XElement("SetElements");
                    // 2a. Wstaw wszystkie istniejące, o ile ProductPartId != "0"
                    var rowIndex = 0;
                    // Existing rows are kept only if ProductPartId is non-empty and not "0", which
                    // drops blank rows. Example: input part ids 5, 0, 7 keep two rows, so rowIndex
                    // becomes 2, the index of the first appended row.
                    if (setElementsInputList != null)
                    {
                        setElementsOutputList.Add(
                            setElementsInputList.Elements()
                                .Where(x =>
                                {
                                    var productPartIdStr = x.Element("ProductPartId")?.Value;
                                    return !string.IsNullOrEmpty(productPartIdStr) && productPartIdStr != "0";
                                }));
                        rowIndex = setElementsOutputList.Elements().Count();
                    }

                    //2b. Wstaw wiersze
                    if (productPartIds != null)
                    {
                        // One repository call fetches units for all ids. An id missing from the
                        // map gets no row, and a null unit is written as an empty string.
                        var jmMap = this.productRepository.GetProductsJM(productPartIds);

                        foreach (var productPartId in productPartIds)
                        {
                            string productJM;
                            if (jmMap.TryGetValue(productPartId, out productJM))
                            {
                                // Every new row gets the same Amount, taken from UseLinkData.
                                var rowSetElement = new XElement("SetElement"
                                    , new XElement("ProductId", productId)
                                    , new XElement("ProductPartId", productPartId)
                                    , new XElement("Amount", useLinkData.Amount)
                                    , new XElement("UnitOfMeasure", productJM ?? string.Empty)
                                    );
                                setElementsOutputList.Add(rowSetElement);
                            }
                        }
                    }


                    // When no rows were kept or added, no data is returned and the plain result
                    // below is used.
                    if (setElementsOutputList.HasElements)
                    {
                        var params1 = new Dictionary<string, object>
                        {
                            {XPathExtensions.JoinWithRoot("Product", "SetElements"), setElementsOutputList}
                        };
                        // The whole rebuilt list is sent for the Product/SetElements path under
                        // the root. The UI is asked to focus the Amount column at the first new
                        // row; GridPath is null when the input had no SetElements element.
                        return new OperationResult(operationArgs, params1)
                        {
                            ["GridPath"] = setElementsInputList?.GetXPath(),
                            ["CurrentRowIndex"] = rowIndex,
                            ["CurrentColumn"] = "Amount"
                        };
                    }
                }
            }

            return new OperationResult(operationArgs);
        }

        /// <summary>
        /// Opens a chooser only when UseLinkAction is an Action&lt;UseLinkData&gt;; otherwise
        /// nothing happens and a plain result is returned.
        /// </summary>
        private OperationResult ExecuteOpen(ExecuteOperationArgs operationArgs)
        {
            var linkClient = operationArgs.GetParam<ILinkClient>("LinkClient");
            var useLinkAction = operationArgs.GetParam<object>("UseLinkAction");
            var multilinkType = operationArgs.GetParam<LinkType?>("LinkType");

            if (useLinkAction is Action<UseLinkData>)
            {
                var linkAction = (Action<UseLinkData>) useLinkAction;
                // A missing LinkType or SingleLink opens the single-product chooser; only
                // MultiLink opens the multiple one.
                if (multilinkType != null && multilinkType.Value == LinkType.MultiLink)
                {
                    hmfNavigator.ChooseProducts(linkClient, linkAction);
                }
                else
                {
                    hmfNavigator.ChooseProduct(linkClient, linkAction);
                }
            }
            return new OperationResult(operationArgs);
        }

        /// <summary>
        /// Access counts as granted when VerifyAccess2 returns a non-empty collection for the
        /// HMF2080 string. Otherwise an error result names the current user's login.
        /// </summary>
        private OperationResult ExecuteNew(ExecuteOperationArgs operationArgs)
        {
            var hmfACL = "HMF2080";
            var modifyAccess = permissionsManager.VerifyAccess2(hmfACL).Count > 0;

            if (!modifyAccess)
            {
                var userLogin = loginService.CurrentUser.Login;
                var error = $"Użytkownik '{userLogin}' nie ma prawa modyfikacji danych oraz dodawania nowego towaru.";
                return Result.Error(operationArgs, error);
            }

            var linkClient = operationArgs.GetParam<ILinkClient>("LinkClient");
            var useLinkAction = operationArgs.GetParam<object>("UseLinkAction");

            // Opens the "Towar" form in AddNew state for data Product and table TW, passing the
            // caller's UseLinkAction through to the form.
            var openArgs = new OpenEditFormArgs("Towar", FormState.AddNew, linkClient);
            openArgs.SetParam("DataName", "Product");
            openArgs.SetParam("TableName", "TW");
            openArgs.SetParam("UseLinkAction", useLinkAction);
            var openResult = formsNavigator.OpenForm(openArgs);

            // The form-opening result is wrapped so the caller receives it together with the
            // operation args.
            return new OperationResult(operationArgs, openResult);
        }

        /// <summary>
        /// Pobiera identyfikator <see cref="Product"/> z danych metadanowych
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        private int GetRecordId(XDocument data)
        {
            // Joins the root element's local name with "Id", so the path follows whatever the root
            // is named. Any value that does not come back as an int, including a missing one,
            // yields 0.
            var idXPath = XPathExtensions.Join(data.Root.Name.LocalName, "Id");
            var valueByXPath = dataToValuesService.GetValueByXPath(data, idXPath, typeof(int));
            if (valueByXPath is int)
            {
                var value = (int) valueByXPath;
                return value;
            }
            return 0;
        }

        /// <summary>
        /// These four members only delegate to the drop-down service, which holds the paths and
        /// operations registered in the constructor.
        /// </summary>
        public OperationResult CanExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            return dataOperationsService.CanExecuteOperation(operationArgs);
        }

        public OperationResult ExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            return dataOperationsService.ExecuteOperation(operationArgs);
        }

        public IList<DataOperation> GetOperations(string dataXPath)
        {
            return dataOperationsService.GetOperations(dataXPath);
        }

        public DataOperation GetOperation(string dataXPath, string operationName)
        {
            return dataOperationsService.GetOperation(dataXPath, operationName);
        }
    }
}

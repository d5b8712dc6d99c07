/*
 * Exposes document-position operations for sale, foreign-order and inventory documents to a
 * metadata-driven client. GetOperations advertises which operation names apply to a data path,
 * CanExecuteOperation gates them, and ExecuteOperation dispatches by name to a private handler.
 * Each handler rebuilds the document DTO from the operation arguments through the document
 * allocator. It then changes positions or calls the calculation, reservation or navigation
 * services, and returns the resulting DTO through the metadata DTO factory. Any name outside the
 * four handled ones gets the not-implemented error from both dispatchers, so a new operation must
 * be added to GetOperations, CanExecuteOperation and ExecuteOperation together.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Enums;
using PrilaDex.Common.Metadata.API.Extensions;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Handel.ApplicationLayer.Interfaces;
using PrilaDex.Handel.ApplicationLayer.Interfaces.Documents;
using PrilaDex.Handel.Interfaces.HmfInterop;
using PrilaDex.Handel.Interfaces.Metadata.Helpers;
using PrilaDex.Handel.Interfaces.Services.Documents;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services
{
	public class BasePositionsDataOperationService : IDataOperationsService
	{
        private readonly IMetadataDTOFactory metadataDTOFactory;
        private readonly IDocumentTypeService documentTypeService;
        private readonly IHmfNavigator hmfNavigator;
        private readonly IDocumentAllocator documentAllocator;
        private readonly IDocumentPositionsIndexer documentPositionsIndexer;
        private readonly IBaseDocumentHelperService baseDocumentHelperService;
        private readonly ISalePositionCalculationService salePositionCalculationService;
        private readonly IReservationsService reservationsService;
        private readonly IQuantityCalculationService quantityCalculationService;

		public BasePositionsDataOperationService(
            IMetadataDTOFactory metadataDTOFactory,
			IDocumentTypeService documentTypeService,
            IHmfNavigator hmfNavigator,
            IDocumentAllocator documentAllocator,
            IDocumentPositionsIndexer documentPositionsIndexer,
            IBaseDocumentHelperService baseDocumentHelperService,
            ISalePositionCalculationService salePositionCalculationService,
            IReservationsService reservationsService,
            IQuantityCalculationService quantityCalculationService)
        {
			this.metadataDTOFactory = metadataDTOFactory;
            this.documentTypeService = documentTypeService;
            this.hmfNavigator = hmfNavigator;
            this.documentAllocator = documentAllocator;
            this.documentPositionsIndexer = documentPositionsIndexer;
            this.baseDocumentHelperService = baseDocumentHelperService;
            this.salePositionCalculationService = salePositionCalculationService;
            this.reservationsService = reservationsService;
            this.quantityCalculationService = quantityCalculationService;
        }

        /// <summary>
        /// Hands renumbering of a sale document's positions to the indexer; it is used after rows
        /// are removed so the remaining positions are renumbered.
        /// </summary>
        private void ReindexPositions(Handel.Interfaces.Metadata.DTO.SaleBaseDocument doc)
        {
            documentPositionsIndexer.ReindexPositions(doc);
        }

        /// <summary>
        /// The three list-changing operations are allowed only while the document is in edit mode,
        /// read from the "IsEdited" parameter. When the parameters object is not a Dictionary, the
        /// as-cast yields null and the flag falls back to false. DisplayProduct is always allowed
        /// because it only opens the product view and does not alter the document.
        /// </summary>
        public OperationResult CanExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            bool isEdited = ((bool?)(operationArgs.OperationParams as Dictionary<string, object>)?["IsEdited"]).GetValueOrDefault();
            switch (operationArgs.OperationName)
            {
                case "ValueChanged":
                case "AddItemToList":
                case "RemoveItemsFromList":
                    {
                        var r = new OperationResult(operationArgs, isEdited);
                        return r;
                    }
                case "DisplayProduct":
                    {
                        var r = new OperationResult(operationArgs, true);
                        return r;
                    }
                default:
                    return ExecuteOperationNotImplemented(operationArgs);
            }
        }

        /// <summary>
        /// Dispatches by name and repeats no edit-mode check, so that gate lies with
        /// CanExecuteOperation.
        /// </summary>
        public OperationResult ExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            switch (operationArgs.OperationName)
            {
                case "ValueChanged":
                    return ExecuteValueChanged(operationArgs);
                case "AddItemToList":
                    return ExecuteAddItemToList(operationArgs);
                case "RemoveItemsFromList":
                    return ExecuteRemoveItemsFromList(operationArgs);

                case "DisplayProduct":
                    return ExecuteDisplayProduct(operationArgs);
                default:
                    return ExecuteOperationNotImplemented(operationArgs);
            }
        }

        /// <summary>
        /// Numbers the position just appended to the list, which is taken to be the last element.
        /// The internal ordinal is the previous position's ordinal plus one. The user-facing number
        /// is the previous position's numeric user number plus one, falling back to the last
        /// non-empty user number among all positions. For example, with three positions where the
        /// second has ordinal 2 and user number "7", the new one gets ordinal 3 and user number
        /// "8". A lone first position gets ordinal 1 and user number "1".
        /// </summary>
        private OperationResult ExecuteAddItemToList(ExecuteOperationArgs operationArgs)
        {
            var metadata = CreateInstance(operationArgs);
            var count = metadata.DocumentPositions.Count;
            int ordinalNumber = 0;
            int UserOrdinalNumber = 0;

            // An empty list leaves nothing to number, so the DTO is returned unchanged.
            if (count == 0)
                return metadataDTOFactory.GetResult(metadata, operationArgs);

            var elem = metadata.DocumentPositions.Get<Handel.Interfaces.Metadata.DTO.BasePosition>(count - 1);

            if (1 == count)
            {
                ordinalNumber = count;
            }
            if (1 < count)
            {
                var lastPosition = metadata.DocumentPositions.Get<Handel.Interfaces.Metadata.DTO.BasePosition>(count - 2);
                // TryParse leaves UserOrdinalNumber at 0 on failure, and 0 is what triggers the
                // fallback scan below.
                if (!string.IsNullOrEmpty(lastPosition.UserOrdinalNumber.Value) && int.TryParse(lastPosition.UserOrdinalNumber.Value, out UserOrdinalNumber))
                    UserOrdinalNumber++;
                if (UserOrdinalNumber == 0)
                {
                    // The fallback reads every position's light projection limited to the reindex
                    // properties, keeps those with a user number, and parses the last one. If the
                    // result still ends at 0, the user number is later copied from the ordinal.
                    if (int.TryParse(metadata.DocumentPositions.GetItems<Handel.Interfaces.Metadata.DTO.BasePositionLight>(BasePositionLightPropertyHelper.ReindexProperties).Where((pos) => !string.IsNullOrEmpty(pos.UserOrdinalNumber)).Last().UserOrdinalNumber, out UserOrdinalNumber))
                        UserOrdinalNumber++;
                }

                // Without an ordinal on the previous position there is no base for the next one.
                // In that case the DTO is returned with an error message at the operation's data
                // path, or at the root "/" when none is given, and the new row is left unnumbered.
                if (lastPosition.OrdinalNumber.Value.HasValue)
                    ordinalNumber = lastPosition.OrdinalNumber.Value.Value + 1;
                else
                {
                    var res = metadataDTOFactory.GetResult(metadata, operationArgs);
                    res.Messages.Add(new DataFieldMessage
                    {
                        Message = "Nie można ustalić numeru pozycji",
                        Severity = MessageSeverity.Error,
                        XPath = operationArgs.DataXPath ?? "/"
                    });
                    return res;
                }
            }

            // A user number of 0 means neither source gave a usable value, so the ordinal is
            // reused as text.
            elem.UserOrdinalNumber.Value = UserOrdinalNumber == 0 ? ordinalNumber.ToString() : UserOrdinalNumber.ToString();
            elem.OrdinalNumber.Value = ordinalNumber;
            elem.OriginalDocumentId.Value = baseDocumentHelperService.GetOriginalDocumentId(metadata);
            elem.CorrectedDocumentId.Value = baseDocumentHelperService.GetCorrectedDocumentId(metadata);
            elem.ParentId.Value = 0;
            // NodeId is the 1-based count, which equals the new row's index plus one.
            elem.NodeId.Value = count;
            elem.IsDocumentPosition.Value = true;
            // New rows are flagged as correction positions exactly when the document's base type
            // is a correction type.
            elem.IsNewCorrectPosition.Value = documentTypeService.IsCorrectionDocType((int)metadata.BaseType.Value);

            metadata.DocumentPositions.SetModified();

            return metadataDTOFactory.GetResult(metadata, operationArgs);
        }

        /// <summary>
        /// Handles only sale-based documents; any other type returns an error result. For those,
        /// the remaining positions are reindexed and marked modified. Product-set positions listed
        /// in "ItemsForCalculate" are then recalculated from their elements, and net, VAT and gross
        /// values are recomputed last, after renumbering and set recalculation. The result requests
        /// a grid refresh and is marked to update without validation.
        /// </summary>
        private OperationResult ExecuteRemoveItemsFromList(ExecuteOperationArgs operationArgs)
        {
            var metadata = CreateInstance(operationArgs);

            if (metadata is Handel.Interfaces.Metadata.DTO.SaleBaseDocument)
            {
                var sbDoc = metadata as Handel.Interfaces.Metadata.DTO.SaleBaseDocument;

                ReindexPositions(sbDoc);
                sbDoc.DocumentPositions.SetModified();

                RecalculateSelectedProductSetPositionBasedOfElements(operationArgs, sbDoc);
                salePositionCalculationService.CalculateNetVatGrossValues(sbDoc, -1, 0);
            }
            else
                return new OperationResult(operationArgs, "Nieobsługiwany typ dokumentu", MessageSeverity.Error);

            // The key check avoids Dictionary.Add throwing on a duplicate when the caller already
            // supplied "ForceRefreshGrid"; either way the value ends up true.
            if (operationArgs.OperationParams.ContainsKey("ForceRefreshGrid"))
                (operationArgs.OperationParams as Dictionary<string, object>)["ForceRefreshGrid"] = true;
            else
                (operationArgs.OperationParams as Dictionary<string, object>).Add("ForceRefreshGrid", true);

            var result = metadataDTOFactory.GetResult(metadata, operationArgs);
            result["UpdateWithoutValidation"] = true;

            return result;
        }

        /// <summary>
        /// Does nothing unless the caller passed "ItemsForCalculate". The value must be a
        /// List&lt;int&gt;, since the direct cast fails for any other type.
        /// </summary>
        private void RecalculateSelectedProductSetPositionBasedOfElements(ExecuteOperationArgs operationArgs, Handel.Interfaces.Metadata.DTO.SaleBaseDocument sbDoc)
        {
            if (operationArgs.OperationParams.ContainsKey("ItemsForCalculate"))
            {
                var itemsForCalculate = (List<int>)((Dictionary<string, object>)operationArgs.OperationParams)["ItemsForCalculate"];

                salePositionCalculationService.RecalculateSelectedProductSetPositionBasedOfElements(sbDoc, itemsForCalculate);
            }
        }

        /// <summary>
        /// Opens the product of the focused row. A missing or non-integer "FocusedItem" becomes
        /// null through the as-cast and, like a negative index, yields an error result. A DTO that
        /// is not a BaseDocument also yields an error. A row with ProductId 0 has no product, so a
        /// plain result is returned without navigating.
        /// </summary>
        private OperationResult ExecuteDisplayProduct(ExecuteOperationArgs operationArgs)
        {
            var focusedItemIndex = (operationArgs.OperationParams as Dictionary<string, object>)["FocusedItem"] as int?;

            if (!focusedItemIndex.HasValue || focusedItemIndex.Value < 0)
                return new OperationResult(operationArgs, "Brak aktywnego wiersza", MessageSeverity.Error);

            var metadata = CreateInstance(operationArgs) as Handel.Interfaces.Metadata.DTO.BaseDocument;
            Handel.Interfaces.Metadata.DTO.BasePosition element;
            if (metadata != null)
                element = metadata.DocumentPositions.Get<Handel.Interfaces.Metadata.DTO.BasePosition>(focusedItemIndex.Value);
            else
                return new OperationResult(operationArgs, "Nieobsługiwany typ dokumentu", MessageSeverity.Error);

            int productId = element.ProductId.Value;
            if (productId == 0)
                return new OperationResult(operationArgs);

            hmfNavigator.OpenProduct(productId);

            return new OperationResult(operationArgs);
        }

        /// <summary>
        /// Reacts to a field edit only when the event belongs to the positions collection and the
        /// edited position can be resolved by its path. Otherwise the plain result is returned and
        /// the DTO is not sent back. A Quantity change first recomputes the evidence quantity.
        /// After that, a change to Quantity, UnitOfMeasurement or ReservationType on a row with a
        /// product recalculates reservations.
        /// </summary>
        private OperationResult ExecuteValueChanged(ExecuteOperationArgs operationArgs)
        {
            var metadata = documentAllocator.Create<Handel.Interfaces.Metadata.DTO.BaseDocument>(operationArgs);
            OperationResult result = new OperationResult(operationArgs);

            if (operationArgs.OperationParams.TryGetValue("EventParams", out Object oEventParams))
            {
                var eventParams = oEventParams as ExecuteEventOperationParams;
                if (eventParams != null)
                {
                    if (!string.Equals(eventParams.FieldName, metadata.DocumentPositions.ElementName))
                        return result;
                    var element = documentAllocator.GetDocumentPositionByPath<Handel.Interfaces.Metadata.DTO.BasePosition>(metadata.DocumentPositions, eventParams.FieldPath, metadata.XPath);

                    if (element == null)
                        return result;

                    if (element.Quantity.IsField(eventParams.FieldPath, true))
                    {
                        quantityCalculationService.RecalculateEvidenceQuantity(element);
                    }
                    if (element.Quantity.IsField(eventParams.FieldPath, true) ||
                        element.UnitOfMeasurement.IsField(eventParams.FieldPath, true) ||
                        element.ReservationType.IsField(eventParams.FieldPath, true))
                    {
                        if (element.ProductId.Value != 0)
                        {
                            reservationsService.RecalculateReservations(metadata, element, operationArgs);
                        }
                    }
                    return metadataDTOFactory.GetResult(metadata, operationArgs);
                }
            }
            return result;
        }

        private Handel.Interfaces.Metadata.DTO.BaseDocument CreateInstance(ExecuteOperationArgs operationArgs)
        {
            return documentAllocator.Create<Handel.Interfaces.Metadata.DTO.BaseDocument>(operationArgs);
        }

        /// <summary>
        /// These are the ProductId field paths inside each document type's position, which
        /// GetOperations compares against to offer DisplayProduct.
        /// </summary>
        private static readonly string SD_PRODUCT_XPATH = XPathExtensions.JoinWithRoot("SaleDocument", "DocumentPositions", "SalePosition", "ProductId");
        private static readonly string FOD_PRODUCT_XPATH = XPathExtensions.JoinWithRoot("ForeignOrderDocument", "DocumentPositions", "ForeignOrderPosition", "ProductId");
        private static readonly string ID_PRODUCT_XPATH = XPathExtensions.JoinWithRoot("InventoryDocument", "DocumentPositions", "InventoryPosition", "ProductId");

        /// <summary>
        /// Lists the data paths this service serves: the three position collections, the three
        /// ProductId paths and ProductsShort2. A new array is built on each read.
        /// </summary>
        public static IList<string> DataXPaths
        {
            get
            {
                return new string[]
                {
                    XPathExtensions.JoinWithRoot("SaleDocument", "DocumentPositions"),
                    XPathExtensions.JoinWithRoot("ForeignOrderDocument", "DocumentPositions"),
                    XPathExtensions.JoinWithRoot("InventoryDocument", "DocumentPositions"),
                    SD_PRODUCT_XPATH,
                    FOD_PRODUCT_XPATH,
                    ID_PRODUCT_XPATH,
                    XPathExtensions.JoinWithRoot("ProductsShort2")
                };
            }
        }

        /// <summary>
        /// Maps a data path to its operations. ProductsShort2 gets Client.Use marked Hidden, and
        /// the ProductId paths get DisplayProduct. The position collections get ValueChanged,
        /// AddItemToList with ExecutionPriority -100 and RemoveItemsFromList with -90. Any other
        /// path gives an empty list.
        /// </summary>
        public IList<DataOperation> GetOperations(string dataXPath)
        {
            var list = new List<DataOperation>();
            if (dataXPath == "ProductsShort2")
            {
                list.Add(new DataOperation(dataXPath, "Client.Use", "Hidden"));
            }
            else if (dataXPath == SD_PRODUCT_XPATH ||
                     dataXPath == FOD_PRODUCT_XPATH ||
                     dataXPath == ID_PRODUCT_XPATH)
            {
                list.Add(new DataOperation(dataXPath, "DisplayProduct", new string[] { "BuildIn", "WithUI" }));
            }
            else if (dataXPath == XPathExtensions.JoinWithRoot("SaleDocument", "DocumentPositions") ||
                     dataXPath == XPathExtensions.JoinWithRoot("ForeignOrderDocument", "DocumentPositions") ||
                     dataXPath == XPathExtensions.JoinWithRoot("InventoryDocument", "DocumentPositions"))
            {
                list.AddRange(new List<DataOperation>()
				{
					new DataOperation(dataXPath, "ValueChanged", "BuildIn"),
					new DataOperation(dataXPath, "AddItemToList", "BuildIn") { ExecutionPriority = -100 },
					new DataOperation(dataXPath, "RemoveItemsFromList", "BuildIn") { ExecutionPriority = -90 }
				});
            }
            return list;
        }

        /// <summary>
        /// CRUD operation names are not served here and return null at once. Other names are looked
        /// up in the list built for the path.
        /// </summary>
        public DataOperation GetOperation(string dataXPath, string operationName)
        {
            if (CRUDOperations.IsCRUD(operationName))
                return null;

            return (GetOperations(dataXPath) as IEnumerable<DataOperation>).GetOperationByName(operationName);
        }

        /// <summary>
        /// Shared fallback for both dispatchers; the error text names the operation and the data
        /// path so the unhandled combination can be identified.
        /// </summary>
        public OperationResult ExecuteOperationNotImplemented(ExecuteOperationArgs operationArgs)
        {
            return new OperationResult(operationArgs, "Operacja '" + operationArgs.OperationName + "' dla danych '" + operationArgs.DataXPath + "' nie jest zaimplementowana", MessageSeverity.Error);
        }
    }
}

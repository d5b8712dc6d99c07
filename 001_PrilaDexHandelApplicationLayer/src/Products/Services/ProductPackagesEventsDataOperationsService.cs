/*
 * Handles the operations on a product's packages list and on the package id field inside each
 * package row. GetOperations lists the operations for each of the two XPaths, CanExecuteOperation
 * decides whether each may run, and ExecuteOperation sends each operation name to a private
 * handler. Most handlers build a Product DTO from the operation args through the metadata factory,
 * change its package rows, and return the factory's result for that DTO. Adding from the card
 * index opens a product chooser. Its callback re-enters the Use handler with the chosen ids, which
 * reads and filters each product, drives the progress service and reports skipped ids in one
 * popup.
 */
using PrilaDex.Common.Application;
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Metadata.API;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Enums;
using PrilaDex.Common.Metadata.API.Extensions;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Tools;
using PrilaDex.Handel.ApplicationLayer.Commerce.Products.Consts;
using PrilaDex.Handel.ApplicationLayer.Documents.Consts;
using PrilaDex.Handel.Interfaces.HmfInterop;
using PrilaDex.Handel.Interfaces.Metadata;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using System.Collections.Generic;
using System;
using PrilaDex.App.Interfaces.Links;
using PrilaDex.App.Interfaces.DTO;
using PrilaDex.App.Interfaces.Enums;
using System.Linq;
using PrilaDex.Common.Business.Interfaces.Common;
using PrilaDex.Common.Business.Interfaces.Commerce;

namespace PrilaDex.Handel.ApplicationLayer.Products.Services
{
    public class ProductPackagesEventsDataOperationsService : IDataOperationsService
    {
        private readonly IMetadataDTOFactory _metadataDTOFactory;
        private readonly IHmfNavigator _hmfNavigator;
        private readonly IOperationProgressService _operationProgressService;
        private readonly IPopupUIService _popupUIService;

        public ProductPackagesEventsDataOperationsService(IMetadataDTOFactory metadataDTOFactory, IHmfNavigator hmfNavigator, IOperationProgressService operationProgressService, IPopupUIService popupUIService)
        {
            _metadataDTOFactory = metadataDTOFactory;
            _hmfNavigator = hmfNavigator;
            _operationProgressService = operationProgressService;
            _popupUIService = popupUIService;
        }

        /// <summary>
        /// XPath of the PackageId field inside each row of the packages list. GetOperations binds
        /// DisplayPackage only to this path.
        /// </summary>
        private static readonly string TW_PACKAGE_XPATH = new[] { RootComplexType.Product, Product.XPaths.ProductPackages, ProductPackage.XPaths.ProductPackage, ProductPackage.XPaths.PackageId }.JoinWithRoot();
        private static readonly string PRODUCT_PACKAGES_XPATH = new[] { RootComplexType.Product, Product.XPaths.ProductPackages }.JoinWithRoot();

        /// <summary>
        /// Builds a new two-element array on every access, with the list path first and the package
        /// id path second.
        /// </summary>
        public static IList<string> DataXPaths => new[] { PRODUCT_PACKAGES_XPATH, TW_PACKAGE_XPATH };

        /// <summary>
        /// Shared fallback of CanExecuteOperation and ExecuteOperation for any unknown operation
        /// name: an error result naming the operation and its XPath.
        /// </summary>
        private OperationResult ExecuteOperationNotImplemented(ExecuteOperationArgs operationArgs)
        {
            return new OperationResult(operationArgs, BaseDocumentMessages.OperationNotImplementedMessage(operationArgs.OperationName, operationArgs.DataXPath), MessageSeverity.Error);
        }

        public OperationResult CanExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            // When params are null, the null-conditional yields null and isEdited falls back to
            // false. When params are present, they must hold an IsEdited key, since the dictionary
            // indexer throws for a missing key.
            bool isEdited = (bool?)((Dictionary<string, object>)operationArgs.OperationParams)?["IsEdited"] ?? false;

            // The four editing operations are allowed only in edit mode. DisplayPackage is always
            // allowed.
            switch (operationArgs.OperationName)
            {
                case CRUDOperations.ValueChanged:
                case CRUDOperations.RemoveItemsFromList:
                case ExpDataOperations.Client.Use:
                case ProductOperationNames.AddItemsFromCardIndex:
                    return new OperationResult(operationArgs, isEdited);
                case ProductOperationNames.DisplayPackage:
                    return new OperationResult(operationArgs, true);
                default:
                    return ExecuteOperationNotImplemented(operationArgs);
            }
        }
        public OperationResult ExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            switch (operationArgs.OperationName)
            {
                case CRUDOperations.ValueChanged:
                    return ExecuteValueChanged(operationArgs);
                case CRUDOperations.RemoveItemsFromList:
                    return ExecuteRemoveItemsFromList(operationArgs);
                case ExpDataOperations.Client.Use:
                    return ExecuteClientUse(operationArgs);
                case ProductOperationNames.AddItemsFromCardIndex:
                    return ExecuteAddItemsFromCardIndex(operationArgs);
                case ProductOperationNames.DisplayPackage:
                    return ExecuteDisplayPackage(operationArgs);
                default:
                    return ExecuteOperationNotImplemented(operationArgs);
            }
        }

        private OperationResult ExecuteDisplayPackage(ExecuteOperationArgs operationArgs)
        {
            bool isEdited = operationArgs.GetParam("IsEdited", false);
            var linkClient = operationArgs.GetParam<ILinkClient>(cpParamNames.LinkClient);
            var useLinkAction = operationArgs.GetParam<object>(cpParamNames.UseLinkAction);

            // FocusedItem must be in the params. The as-cast turns a non-int value into null, so a
            // missing focus and a negative row both end with an error result.
            int? rowNumber = ((Dictionary<string, object>)operationArgs.OperationParams)["FocusedItem"] as int?;
            if (rowNumber == null || rowNumber < 0)
                return new OperationResult(operationArgs, "Brak aktywnego wiersza", MessageSeverity.Error);
            Product product = _metadataDTOFactory.Create<Product>(operationArgs, true);
            ProductPackage packageRow = product.ProductPackages.Get<ProductPackage>(rowNumber.Value);
            // A row without a package id, or with id 0, has nothing to open, so a plain result
            // without a message is returned.
            if (packageRow?.PackageId?.Value == null || packageRow.PackageId.Value == 0)
                return new OperationResult(operationArgs);
            int idTw =packageRow.PackageId.Value;

            // In edit mode, with both a link client and a use-link action present, the product
            // opens with a callback so a chosen product can be written back. Otherwise it opens by
            // id alone.
            if (isEdited && linkClient != null && useLinkAction != null)
            {
                // In edit mode, a use-link action that is not an Action<OperationResult> means
                // nothing is opened at all.
                var resultAction = useLinkAction as Action<OperationResult>;

                if (resultAction != null)
                {
                    // Non-null data becomes a result whose values map the focused row's PackageId
                    // XPath to the chosen id, handed to resultAction. Null data produces no call.
                    Action<UseLinkData> callback = (data) =>
                    {
                        if (data != null)
                        {
                            var values = new Dictionary<string, object>();
                            values.Add(packageRow.PackageId.XPath, data.Id);

                            var operationResult = new OperationResult(operationArgs, values);

                            resultAction(operationResult);
                        }
                    };

                    _hmfNavigator.OpenProduct(idTw, linkClient, callback);
                }
            }
            else
            {
                _hmfNavigator.OpenProduct(idTw);
            }

            // This result carries no values; a changed package id reaches the caller only through
            // resultAction.
            return new OperationResult(operationArgs);
        }
        private OperationResult ExecuteValueChanged(ExecuteOperationArgs operationArgs)
        {
            // EventParams must be an ExecuteEventOperationParams. Its FieldPath locates both the
            // changed field and the row that owns it.
            var eventParams = (((Dictionary<string, object>)operationArgs.OperationParams)[ProductOperationParamNames.EventParams]) as ExecuteEventOperationParams;
            Product complexType = _metadataDTOFactory.Create<Product>(operationArgs, true);
            ProductPackage currRow = complexType.ProductPackages.GetRowByPath<ProductPackage>(eventParams.FieldPath);

            // Acts only when a row's IsIncluded field is set to true. Short-circuiting means
            // NewValue is cast to bool only once the changed field is known to be IsIncluded.
            if (currRow != null && currRow.IsIncluded.IsField(eventParams.FieldPath) && (bool)(eventParams.NewValue))
            {
                // NewValue is always true at this point, so the warning depends only on whether
                // the row is active.
                ShowWarningOnInactivePackageWhenSetAsIncluded((bool)eventParams.NewValue, currRow.IsActive.Value);

                // Keeps at most one included row. Rows are compared on ProductPackageLight.Props,
                // and every other included row is cleared. Example: rows A and C are included and
                // the user ticks B, so A and C become false and B stays true.
                foreach (ProductPackage row in complexType.ProductPackages.GetItems<ProductPackage>().Where(p => p.IsIncluded.Value))
                {
                    if (!row.AreEqual(currRow, ProductPackageLight.Props))
                        row.IsIncluded.Value = false;
                }
            }

            return _metadataDTOFactory.GetResult(complexType, operationArgs);
        }
        private void ShowWarningOnInactivePackageWhenSetAsIncluded(bool newValueIsIncluded, bool isActive)
        {
            if(newValueIsIncluded && !isActive)
            {
                const string message = "Dołączane opakowanie jest nieaktywne.";
                _popupUIService.ShowMessage(message, PossibleResults.OK, MessageType.Warning);
            }
        }
        private OperationResult ExecuteAddItemsFromCardIndex(ExecuteOperationArgs operationArgs)
        {
            var linkClient = operationArgs.GetParam<ILinkClient>(cpParamNames.LinkClient);
            var useLinkAction = operationArgs.GetParam<object>(cpParamNames.UseLinkAction);
            var linkType = operationArgs.GetParam<LinkType?>(cpParamNames.LinkType);

            // Without an Action<OperationResult> to report back to, no chooser opens and the
            // result is false.
            var operationAction = useLinkAction as Action<OperationResult>;

            if (operationAction != null)
            {
                Action<UseLinkData> callback = (data) =>
                {
                    if (data != null)
                    {
                        // Null Items counts as zero, so an empty or missing selection changes
                        // nothing.
                        var countOfItems = data.Items?.Count() ?? 0;
                        if (countOfItems > 0)
                        {
                            // The chosen data goes on to ExecuteClientUse through the params of a
                            // clone of the original args.
                            var newOperationArgs = operationArgs.Clone();
                            ((Dictionary<string, object>)newOperationArgs.OperationParams).Add("UseLinkData", data);
                            // The wait cursor covers both the adding of packages and the
                            // forwarding of the result to the caller.
                            using (new WaitCursor())
                            {
                                var result = this.ExecuteClientUse(newOperationArgs);

                                operationAction(result);
                            }
                        }
                    }
                };

                // Only MultipleSelectedForward opens the multi-product chooser; a missing or any
                // other link type opens the single chooser.
                if (linkType != null && linkType == LinkType.MultipleSelectedForward)
                {
                    _hmfNavigator.ChooseProducts(linkClient, callback);
                }
                else
                {
                    _hmfNavigator.ChooseProduct(linkClient, callback);
                }

                // Returns as soon as the chooser is opened; packages are added later, from the
                // callback.
                return new OperationResult(operationArgs);
            }

            return new OperationResult(operationArgs, false);
        }
        /// <summary>
        /// Reached both directly, as the Client.Use operation, and from the chooser callback in
        /// ExecuteAddItemsFromCardIndex.
        /// </summary>
        private OperationResult ExecuteClientUse(ExecuteOperationArgs args)
        {
            using (new OperationContext())
            {
                var dataName = args.GetParam<string>("DataName");
                var argsForUse = args.Clone();
                // The Product is built against a clone whose DataXPath is rooted at the DataName
                // param, while the final result is built with the original args.
                argsForUse.DataXPath = new[] { dataName }.JoinWithRoot();

                Product product = _metadataDTOFactory.Create<Product>(argsForUse, true);
                // Without a UseLinkData value of the right type, the product is returned unchanged
                // and the progress service is not touched.
                if (((Dictionary<string, object>)args.OperationParams).TryGetValue(ExpDataOperations.Client.UseLinkData, out object value))
                {
                    if (value is UseLinkData data)
                    {
                        // The finally block asks the progress service to close even when adding
                        // packages throws.
                        try
                        {
                            var productRows = data.Items.ToList();
                            AddPackages(product, productRows);
                        }
                        finally
                        {
                            _operationProgressService.CloseOnIdle("Zakończono dodawanie opakowań ...");
                        }
                    }
                }

                return _metadataDTOFactory.GetResult(product, args);
            }
        }

        /// <summary>
        /// Sets up the progress range from 0 to the number of ids, one step per id, then turns the
        /// skip counts into at most one popup.
        /// </summary>
        private void AddPackages(Product product, IList<int> productIdList2add)
        {
            _operationProgressService.IsOperationInProgress = true;
            _operationProgressService.Text = "Trwa dodawanie opakowań ...";
            _operationProgressService.Minimum = 0;
            _operationProgressService.Maximum = productIdList2add.Count;

            Action setProgress = () =>
            {
                _operationProgressService.SetProgress();
            };

            CreateNewPackages(product, productIdList2add, setProgress, out int countOther, out int countInActive, out int countDuplicated);
            List<string> messageParts = new List<string>();
            if (countOther != 0)
            {
                messageParts.Add(ProductMessages.AddingProductsThatAreNotPackaging(countOther));
            }

            if (countInActive != 0)
            {
                messageParts.Add(ProductMessages.AddingProductsThatAreInactive(countInActive));
            }

            if (countDuplicated != 0)
            {
                messageParts.Add(ProductMessages.AddingDuplicatedProducts(countDuplicated));
            }

            // Parts are joined with a comma. For example, 2 duplicates and 1 inactive product give
            // two parts wrapped in one message; with nothing skipped, no popup is shown.
            if (messageParts.Any())
            {
                string operationResultMessage = string.Join(", ", messageParts);
                string wholeMessage = ProductMessages.MergedAddingProductPackaging(operationResultMessage);

                _popupUIService.ShowMessage(wholeMessage, PossibleResults.OK, MessageType.Information);
            }
        }
        private void CreateNewPackages(Product product, IList<int> productIdList2add, Action setProgress, out int countOther, out int countInActive, out int countDuplicated)
        {
            // The existing rows are read once, before the loop, and duplicates are checked against
            // them.
            var productPackages = product.ProductPackages.GetItems<ProductPackageLight>(ProductPackageLight.Props);
            countOther = 0;
            countInActive = 0;
            countDuplicated = 0;
            foreach (int productIdToAdd in productIdList2add)
            {
                // Progress advances for every id, skipped ones included, so the bar reaches
                // Maximum.
                setProgress?.Invoke();

                // An id already present as a PackageId among the existing rows is counted as a
                // duplicate and not added.
                if (productPackages.FirstOrDefault(p => p.PackageId == productIdToAdd) != null)
                {
                    countDuplicated++;
                    continue;
                }
                // Each id is read into a fresh Product DTO. A product that is not valid after the
                // read is skipped and not counted in any total.
                var tw = _metadataDTOFactory.Create<Product>(RootComplexType.Product, true);
                tw.Read(productIdToAdd);
                if (tw.IsValid())
                {
                    // Any type value other than 5 is counted in countOther and skipped.
                    if (tw.Type.Value != 5)
                    {
                        countOther++;
                        continue;
                    }

                    if (!tw.IsActive)
                    {
                        countInActive++;
                        continue;
                    }

                    // The new row copies the read product's id, active flag, name and refundable
                    // deposit flag. The deposit value is taken from the base net price, cast to
                    // decimal.
                    var result = product.ProductPackages.AddNew<ProductPackage>();
                    result.PackageId.Value = productIdToAdd;
                    result.IsActive.Value = tw.IsActive;
                    result.PackageName.Value = tw.Name.Value;
                    result.RefundableDeposit.Value = tw.RefundableDeposits.Value;
                    result.RefundableDepositValue.Value = (decimal)tw.BasePriceNetto.Value;
                }
            }
        }

        private OperationResult ExecuteRemoveItemsFromList(ExecuteOperationArgs operationArgs)
        {
            Product complexType = _metadataDTOFactory.Create<Product>(operationArgs, true);
            // SelectedItems must be a List<int>; a value of any other type makes the cast throw.
            var itemIds = (List<int>)((Dictionary<string, object>)operationArgs.OperationParams)[cpParamNames.SelectedItems];

            // Deleting from the highest value down keeps lower positions fixed while rows are
            // removed. For example, deleting 1 and 3 removes 3 first, so row 1 is still at
            // position 1.
            foreach (var itemId in itemIds.OrderByDescending(x => x))
                complexType.ProductPackages.Delete(itemId);

            return _metadataDTOFactory.GetResult(complexType, operationArgs);
        }

        /// <summary>
        /// CRUD operation names give null. Any other name is looked up among the operations listed
        /// for the XPath.
        /// </summary>
        public DataOperation GetOperation(string dataXPath, string operationName)
        {
            if (CRUDOperations.IsCRUD(operationName))
            {
                return null;
            }

            return GetOperations(dataXPath).GetOperationByName(operationName);
        }
        public IList<DataOperation> GetOperations(string dataXPath)
        {
            // Only the two known XPaths yield operations; any other path gets an empty list.
            List<DataOperation> result = new List<DataOperation>();
            // On the list path: RemoveItemsFromList gets execution priority 1, Use is hidden, and
            // AddItemsFromCardIndex uses the default execution.
            if (dataXPath == PRODUCT_PACKAGES_XPATH)
                result.AddRange(new[]
                {
                    new DataOperation(dataXPath, CRUDOperations.ValueChanged, DataOperations.Execution.BuildIn),
                    new DataOperation(dataXPath, CRUDOperations.RemoveItemsFromList, DataOperations.Execution.BuildIn)
                    {
                        ExecutionPriority = 1
                    },
                    new DataOperation(dataXPath, ExpDataOperations.Client.Use, DataOperations.Execution.Hidden),
                    new DataOperation(dataXPath, ProductOperationNames.AddItemsFromCardIndex)
                });
            else if (dataXPath == TW_PACKAGE_XPATH)
                result.Add(new DataOperation(dataXPath, ProductOperationNames.DisplayPackage, new[] { DataOperations.Execution.BuildIn, DataOperations.Execution.WithUI }));

            return result;
        }
    }
}

/*
 * Handles the metadata-driven operations of a position's delivery detail form: it lists which
 * operations exist for each data path, decides whether each may run, and carries them out. Most
 * executions rebuild a PositionDeliveryDetail DTO from the operation arguments through the
 * metadata DTO factory, change it, and return it through GetResult. The changes include adding,
 * removing or splitting deliveries, validating quantities, or reacting to a changed field.
 * Splitting opens an OK/Cancel popup that is backed by a separately constructed
 * SplitDeliveryDataOperationsService. Operations are registered on three paths: the root, the
 * Deliveries list and the ExistingProductDeliveries list, and DataXPaths exposes those same three
 * paths.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Xml.Linq;
using AutoMapper;
using PrilaDex.App.Interfaces.Enums;
using PrilaDex.Common.Application;
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Enums;
using PrilaDex.Common.Metadata.API.Extensions;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Repositories;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using PrilaDex.Forte.Handel.DAL;
using PrilaDex.Handel.ApplicationLayer.Documents.Consts;
using PrilaDex.Handel.Core.Interfaces.Repositories.Products;
using PrilaDex.Handel.Core.Interfaces.Services.Inventories;
using PrilaDex.Handel.Interfaces.HmfInterop;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Metadata.Services;
using PrilaDex.Handel.Interfaces.Services.Documents;
using PrilaDex.Handel.Interfaces.Services.InventoryDocuments;
using PrilaDex.Handel.BusinessLayer.Interfaces.Navigators;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services
{
    /// <summary>
    /// Serwis obługi operacji dla danych metadanych PositionDeliveryDetail
    /// </summary>
    public class PositionDeliveryDetailDataOperationsService : IDataOperationsService
    {
       
        /// <summary>
        /// Collaborators are injected once through the constructor and never reassigned, so every
        /// operation on one instance shares them.
        /// </summary>
        private readonly IMetadataDTOFactory _metadataDTOFactory;
        private readonly IPopupUIService _popupUIService;
        private readonly IDataMetadataService _dataMetadataService;
        private readonly IUIMetadataRepository _uIMetadataRepository;
        private readonly ISplitDeliveryService _splitDeliveryService;
        private readonly IServiceFactory _serviceFactory;
        private readonly IDeliveryNumerationService _deliveryNumerationService;
        private readonly IProductRepository _productRepository;
        private readonly IInventorySettlementsService _inventorySettlementsService;
        private readonly PrilaDex.Common.Business.Interfaces.Common.IOperationProgressService _operationProgressService;
        private readonly IInventoryPositionsBusinessService _inventoryPositionsBusinessService;
        private readonly IPositionDeliveryDetailsViewerService _positionDeliveryDetailsViewerService;
        private readonly IHmfNavigator _hmfNavigator;
        /// <summary>
        /// The same constant is matched in CanExecuteOperation and ExecuteOperation and registered
        /// in GetOperations, so the three places always agree on the split operation's name.
        /// </summary>
        private const string SplitSelectedDeliveryOperationName = "SplitSelectedDelivery";
        /// <summary>
        /// The progress text is set when the exhausted-deliveries reload starts, and the same title
        /// is passed to CloseOnIdle when it ends.
        /// </summary>
        private const string ShowExhaustedDeliveriesChangedProgressTitle = "Trwa pobieranie dostaw ...";

        /// <summary>
        /// Reads the inventory position that the caller passes under the "InventoryPosition" key.
        /// Adding a delivery uses it to get the target quantity, and the exhausted-deliveries
        /// reload uses it as the source position.
        /// </summary>
        private InventoryPosition GetSourcePosition(ExecuteOperationArgs operationArgs) =>
            operationArgs.GetParam<InventoryPosition>("InventoryPosition");
        
        /// <summary>
        /// Konstuktor
        /// </summary>
        /// <param name="metadataDTOFactory">Fabryka DTO opartych o metadane</param>
        public PositionDeliveryDetailDataOperationsService(
            IMetadataDTOFactory metadataDTOFactory,
            IPopupUIService popupUIService,
            IDataMetadataService dataMetadataService,
            IUIMetadataRepository uIMetadataRepository,
            ISplitDeliveryService splitDeliveryService,
            IServiceFactory serviceFactory,
            IDeliveryNumerationService deliveryNumerationService,
            IProductRepository productRepository,
            IInventorySettlementsService inventorySettlementsService,
            PrilaDex.Common.Business.Interfaces.Common.IOperationProgressService operationProgressService,
            IInventoryPositionsBusinessService inventoryPositionsBusinessService,
            IPositionDeliveryDetailsViewerService positionDeliveryDetailsViewerService,
            IHmfNavigator hmfNavigator)
        {
            // Plain assignments; no argument is checked for null here.
            _metadataDTOFactory = metadataDTOFactory;
            _popupUIService = popupUIService;
            _dataMetadataService = dataMetadataService;
            _uIMetadataRepository = uIMetadataRepository;
            _splitDeliveryService = splitDeliveryService;
            _serviceFactory = serviceFactory;
            _deliveryNumerationService = deliveryNumerationService;
            _productRepository = productRepository;
            _inventorySettlementsService = inventorySettlementsService;
            _operationProgressService = operationProgressService;
            _inventoryPositionsBusinessService = inventoryPositionsBusinessService;
            _positionDeliveryDetailsViewerService = positionDeliveryDetailsViewerService;
            _hmfNavigator = hmfNavigator;
        }

        /// <summary>
        /// Możliwość wykonania operacji dla zdefiniowanych danych
        /// </summary>
        /// <param name="operationArgs">operationArgs</param>
        /// <returns>OperationResult</returns>
        public OperationResult CanExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            // IsEdited is read for every operation but only decides the list-editing and
            // value-change cases below.
            var isEdited = operationArgs.GetParam<bool>("IsEdited");
            switch (operationArgs.OperationName)
            {
                // CRUD operations and both "show delivery" navigations are always allowed, even
                // when the form is not in edit mode.
                case nameof(CRUDOperations.New):
                case nameof(CRUDOperations.Use):
                case nameof(CRUDOperations.Edit):
                case nameof(CRUDOperations.Close):
                case nameof(CRUDOperations.DummyClose):
                case "ShowDeliveryFromExistingDeliveries":
                case "ShowDeliveryFromNewDeliveries":
                    return new OperationResult(operationArgs, true);
                // Operations that change the delivery lists or react to value changes are allowed
                // only while the form is being edited.
                case "AddItemToList":
                case "RemoveItemsFromList":
                case SplitSelectedDeliveryOperationName:
                case "ValueChanged":
                    return new OperationResult(operationArgs, isEdited);
                // Any other name gets the same error result as an unknown operation in
                // ExecuteOperation.
                default:
                    return ExecuteOperationNotImplemented(operationArgs);
            }
        }

        /// <summary>
        /// Wykonanie operacji dla zdefiniowanych danych
        /// </summary> 
        /// <param name="operationArgs">operationArgs</param>
        /// <returns>OperationResult</returns>
        public OperationResult ExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            // Every dispatched operation runs inside an OperationContext, which is disposed when
            // the switch returns or throws.
            using (new OperationContext())
            {
                switch (operationArgs.OperationName)
                {
                    case nameof(CRUDOperations.New):
                        return ExecuteNew(operationArgs);
                    case nameof(CRUDOperations.Edit):
                        return ExecuteEdit(operationArgs);
                    case nameof(CRUDOperations.Close):
                        return ExecuteClose(operationArgs);
                    case nameof(CRUDOperations.Use):
                        return ExecuteServerUse(operationArgs);
                    case nameof(CRUDOperations.DummyClose):
                        return ExecuteDummyClose(operationArgs);
                    case "AddItemToList":
                    case "RemoveItemsFromList":
                        // Adding and removing share one handler, which branches on the operation
                        // name itself.
                        return MenageDeliveries(operationArgs);
                    case SplitSelectedDeliveryOperationName:
                        return SplitSelectedDeliveryOperation(operationArgs);
                    case "ValueChanged":
                        return ExecuteValueChanged(operationArgs);
                    case "ShowDeliveryFromNewDeliveries":
                        return ExecuteShowDeliveryFromNewDeliveries(operationArgs);
                    case "ShowDeliveryFromExistingDeliveries":
                        return ExecuteShowDeliveryFromExistingDeliveries(operationArgs);
                    default:
                        return ExecuteOperationNotImplemented(operationArgs);
                }
            }
        }

        /// <summary>
        /// Utwórz
        /// </summary>
        /// <param name="operationArgs">Parametry wywołania operacji</param>
        /// <returns>Wynik wykonania operacji</returns>        
        public OperationResult ExecuteNew(ExecuteOperationArgs operationArgs)
        {
            // The InitialData parameter must hold well-formed XML, because XDocument.Parse throws
            // on null or malformed text.
            var initialData = operationArgs.GetParam<string>("InitialData");
            return new OperationResult(operationArgs, XDocument.Parse(initialData));
        }

        /// <summary>
        /// Edytuj
        /// </summary>
        /// <param name="operationArgs">Parametry wywołania operacji</param>
        /// <returns>Wynik wykonania operacji</returns>        
        private OperationResult ExecuteEdit(ExecuteOperationArgs operationArgs)
        {
            // Edit succeeds without touching the data.
            return Result.Ok(operationArgs);
        }

        /// <summary>
        /// Zamknij
        /// </summary>
        /// <param name="operationArgs">Parametry wywołania operacji</param>
        /// <returns>Wynik wykonania operacji</returns>         
        private OperationResult ExecuteClose(ExecuteOperationArgs operationArgs)
        {
            // Close always reports success with no checks.
            return new OperationResult(operationArgs, true);
        }

        /// <summary>
        /// Use on existing product deliveries is answered by running the quantity validation, so
        /// any errors come back with its result.
        /// </summary>
        private OperationResult ExecuteServerUse(ExecuteOperationArgs operationArgs)
        {
            return Validate(operationArgs);
        }

        private OperationResult ExecuteDummyClose(ExecuteOperationArgs operationArgs)
        {
            // DummyClose behaves like Close and always reports success.
            return new OperationResult(operationArgs, true);
        }

        private OperationResult Validate(ExecuteOperationArgs operationArgs)
        {
            // Validation rebuilds the detail DTO from the arguments, attaches errors to it, and
            // returns it. Failures are carried as field errors inside the result, not as a
            // separate status.
            var positionDeliveryDetail = _metadataDTOFactory.Create<PositionDeliveryDetail>(operationArgs);

            // Only the delivered and released quantities are loaded for each delivery row, which
            // is all the checks below need.
            var insufficientDeliveries = positionDeliveryDetail.Deliveries.GetItems<DeliveryLight>(
                new[] { nameof(DeliveryLight.DeliveredQuantity), nameof(DeliveryLight.ReleasedQuantity) });
            foreach (var insufficientDelivery in insufficientDeliveries)
            {
                // Example: delivered 3 and released 5 marks the row's DeliveredQuantity with an
                // error, while delivered 5 and released 5 passes. The error is put on the full
                // Delivery source row behind the light item, so it appears on the real field.
                if (insufficientDelivery.DeliveredQuantity < insufficientDelivery.ReleasedQuantity)
                {
                    insufficientDelivery
                        .GetXSourceRow<Delivery>()
                        .DeliveredQuantity
                        .AddError("Ilość przyjmowana nie może być mniejsza od ilości wydanej.");
                }
            }
            // The sum of DeliveredQuantity over all rows is offered as the position's new
            // quantity; for rows of 2 and 3 that is 5. When the business service refuses it, its
            // out value is the quantity shown in the error message.
            if (!_inventoryPositionsBusinessService.TryChangePositionQuantity(
                    positionDeliveryDetail.HasRelatedTradeDocuments.Value,
                    positionDeliveryDetail.PositionId.Value, insufficientDeliveries
                    .Sum(x => x.DeliveredQuantity)
                , out var maxQuantityErrorMessageQuantity))
            {
                // The error is attached to the Deliveries list as a whole and formatted with the
                // position's evidence unit of measure.
                positionDeliveryDetail.Deliveries?.AddError(
                    QuantityChangeMessages.MaxQuantityPositionRelatedToTrade(
                        maxQuantityErrorMessageQuantity,
                        positionDeliveryDetail.EvidenceUnitOfMeasurment.Value));
            }
            return _metadataDTOFactory.GetResult(positionDeliveryDetail, operationArgs);
        }

        /// <summary>
        /// Opens the delivery behind the focused row of the new Deliveries list, using that row's
        /// Id.
        /// </summary>
        private OperationResult ExecuteShowDeliveryFromNewDeliveries(ExecuteOperationArgs operationArgs)
        {
            return ExecuteShowFromNavigator<Delivery>(
                operationArgs,
                (detail, index) => detail.Deliveries.Get<Delivery>(index),
                position => { _hmfNavigator.OpenDelivery(position.Id.Value); });
        }

        /// <summary>
        /// Opens the delivery behind the focused row of ExistingProductDeliveries, again using the
        /// row's Id.
        /// </summary>
        private OperationResult ExecuteShowDeliveryFromExistingDeliveries(ExecuteOperationArgs operationArgs)
        {
            return ExecuteShowFromNavigator(
                operationArgs,
                (detail, index) => detail.ExistingProductDeliveries.Get<ProductDelivery>(index),
                position =>
                {
                    _hmfNavigator.OpenDelivery(position.Id.Value);
                });
        }

        /// <summary>
        /// Shared by both navigation operations: it resolves the focused row through the given
        /// selector and passes the row to the given action.
        /// </summary>
        private OperationResult ExecuteShowFromNavigator<TItem>(
            ExecuteOperationArgs operationArgs,
            Func<PositionDeliveryDetail, int, TItem> itemSelector,
            Action<TItem> action)
        {
            // The focused index comes as an object; "as int?" yields null when the value is absent
            // or is not a boxed int.
            var focusedItem = operationArgs.OperationParams[nameof(DataOperation.FocusedItem)] as int?;
            // A null or negative index means no row is active, so an error result is returned
            // before any DTO is built.
            if (focusedItem is null || focusedItem < 0)
            {
                return new OperationResult(
                    operationArgs,
                    "Brak aktywnego wiersza",
                    MessageSeverity.Error);
            }

            var position = _metadataDTOFactory
                .Create<PositionDeliveryDetail>(operationArgs);
            var delivery = itemSelector(position, focusedItem.Value);
            // The action's own outcome is not inspected, so success is reported once it returns.
            action(delivery);
            return new OperationResult(operationArgs, true);
        }

        /// <summary>
        /// Returns how much of the position quantity is still not covered by deliveries. Example: a
        /// maximum of 10 with rows of 4 and 3 gives 3, while rows summing to 12 give 0, never a
        /// negative amount.
        /// </summary>
        private decimal GetQuantityForNewDelivery(IEnumerable<Delivery> deliveries, decimal maxQuantity)
        {
            var dicoveredQuantity = deliveries.Sum(x => x.DeliveredQuantity.Value);
            if (dicoveredQuantity < maxQuantity)
            {
                return (maxQuantity - dicoveredQuantity);
            }
            return decimal.Zero;
        }
        private OperationResult MenageDeliveries(ExecuteOperationArgs operationArgs)
        {
            var positionDeliveryDetail = _metadataDTOFactory.Create<PositionDeliveryDetail>(operationArgs);
            var selectedItems = operationArgs.GetParam<IEnumerable<int>>(nameof(DataOperation.SelectedItems));

            if (operationArgs.OperationName == "AddItemToList")
            {
                // The price defaults to zero when the Price parameter is null.
                var price = ((decimal?)operationArgs.OperationParams[nameof(Delivery.Price)]).GetValueOrDefault();
            
                var sourcePosition = GetSourcePosition(operationArgs);  
              
                // A new row is pre-filled with the quantity still missing up to the source
                // position's evidence quantity, so rows of 4 and 3 against 10 start the new row at
                // 3.
                var newDeliveredQuantity = GetQuantityForNewDelivery(
                        positionDeliveryDetail.Deliveries.GetItems<Delivery>(),
                        sourcePosition.EvidenceQuantity.Value);

                // AddNew appends an empty row. The fields below copy the country, contractor,
                // inventory and product from the detail header so the row matches its position.
                var delivery = positionDeliveryDetail.Deliveries.AddNew<Delivery>();
                delivery.DeliveredQuantity.Value = newDeliveredQuantity;
                // Only the current date is stored; the time part is dropped.
                delivery.Date.Value = System.DateTime.Now.Date;
                delivery.CountryId.Value = positionDeliveryDetail.Country.Value;
                // Each new row gets its own Guid.
                delivery.Guid.Value = System.Guid.NewGuid();
                delivery.ContractorId.Value = positionDeliveryDetail.ContractorId.Value;
                delivery.InventoryId.Value = positionDeliveryDetail.InventoryId.Value;
                delivery.ProductId.Value = positionDeliveryDetail.ProductId.Value;
                // The delivery number is taken from the numeration service for this product, which
                // is why ProductId is set first.
                delivery.Number.Value = _deliveryNumerationService.GetNextDeliveryNumber(
                    delivery.ProductId.Value);
                delivery.Price.Value = price;
            }
            else
            {
                // Rows are deleted from the highest index down so that each deletion leaves the
                // remaining indexes valid. For selected rows 1 and 3, row 3 goes first and then
                // row 1; in ascending order, deleting row 1 would shift the old row 3 to index 2.
                foreach (var index in selectedItems.OrderByDescending(x => x))
                {
                    positionDeliveryDetail.Deliveries.Delete(index);
                }
            }
            // Either branch returns the changed detail DTO as the operation's result.
            return _metadataDTOFactory.GetResult(positionDeliveryDetail, operationArgs);
        }

        /// <summary>
        /// Path of the Deliveries list under the PositionDeliveryDetail root; the list-editing,
        /// split and navigation operations are registered on it.
        /// </summary>
        static string deliveriesXPath =>
            XPathExtensions
            .JoinWithRoot(
                nameof(PositionDeliveryDetail),
                nameof(PositionDeliveryDetail.Deliveries));

        /// <summary>
        /// Path of the ExistingProductDeliveries list, where the value-change, Use and
        /// navigation-to-existing-delivery operations are registered.
        /// </summary>
        private static string productDeliveriesXPath =>
            XPathExtensions
            .JoinWithRoot(
                nameof(PositionDeliveryDetail),
                nameof(PositionDeliveryDetail.ExistingProductDeliveries));

        /// <summary>
        /// GetOperations
        /// </summary>
        /// <param name="dataXPath">dataXPath</param>
        public IList<DataOperation> GetOperations(string dataXPath)
        {
            // A new list is built on each call, so callers may change it freely.
            var operations = new List<DataOperation>();
            // The CRUD operations are registered on whatever path the caller passes, while the
            // list operations below use their fixed paths.
            operations.Add(new DataOperation(dataXPath, nameof(CRUDOperations.New), "BuildIn"));
            operations.Add(new DataOperation(dataXPath, nameof(CRUDOperations.Edit)));
            operations.Add(new DataOperation(dataXPath, nameof(CRUDOperations.Close)));
            operations.Add(new DataOperation(dataXPath, nameof(CRUDOperations.DummyClose)));
            // Adding and removing deliveries carry the "WithUI" tag in addition to "BuildIn"; the
            // split operation is tagged only "BuildIn".
            operations.Add(new DataOperation(deliveriesXPath, "AddItemToList", new[] { "BuildIn", "WithUI" }));
            operations.Add(new DataOperation(deliveriesXPath, "RemoveItemsFromList", new[] { "BuildIn", "WithUI" }));
            operations.Add(new DataOperation(deliveriesXPath, SplitSelectedDeliveryOperationName, new[] { "BuildIn" }));
            // The two "show delivery" operations are registered without tags.
            operations.Add(new DataOperation(deliveriesXPath, "ShowDeliveryFromNewDeliveries"));

            // ValueChanged is registered only on the existing-deliveries path. ExecuteValueChanged
            // also handles the ShowExhaustedDeliveries field from the events it receives.
            operations.Add(new DataOperation(productDeliveriesXPath, "ValueChanged", "BuildIn"));
            operations.Add(new DataOperation(productDeliveriesXPath, nameof(CRUDOperations.Use), "BuildIn"));
            operations.Add(new DataOperation(productDeliveriesXPath, "ShowDeliveryFromExistingDeliveries"));

            return operations;
        }

        /// <summary>
        /// GetOperation
        /// </summary>
        /// <param name="dataXPath">dataXPath</param>
        /// <param name="operationName">operationName</param>
        public DataOperation GetOperation(string dataXPath, string operationName)
        {
            // CRUD names always return null here, even though GetOperations lists them; only the
            // named custom operations are looked up.
            if (CRUDOperations.IsCRUD(operationName))
            {
                return null;
            }
            var dataOperations = GetOperations(dataXPath);
            // The lookup runs against the full list built for the given path, so a name registered
            // only under another path can still be found.
            return dataOperations.GetOperationByName(operationName);
        }

        /// <summary>
        /// Operacja nie jest zaimplementowana
        /// </summary>
        /// <param name="operationArgs">Parametry wywołania operacji</param>
        /// <returns>Wynik wykonania operacji</returns>
        public OperationResult ExecuteOperationNotImplemented(ExecuteOperationArgs operationArgs)
        {
            // The error message names both the operation and the data path so the unhandled
            // combination can be identified.
            return new OperationResult(operationArgs, "Operacja '" + operationArgs.OperationName + "' dla danych '" + operationArgs.DataXPath + "' nie jest zaimplementowana", MessageSeverity.Error);
        }

        /// <summary>
        /// Podział zaznaczonej dostawy
        /// </summary>
        private OperationResult SplitSelectedDeliveryOperation(ExecuteOperationArgs operationArgs)
        {
            // The split parameters start as an empty SplitDelivery DTO created by name and are
            // filled in below.
            var positionDeliveryDetail = _metadataDTOFactory.Create<PositionDeliveryDetail>(operationArgs);
            var deliverySplitParamenters = _metadataDTOFactory.Create<SplitDelivery>(nameof(SplitDelivery));
            var selectedItemIndex = operationArgs.OperationParams[nameof(DataOperation.FocusedItem)] as int?;

            // Without a focused row, the error is put on the whole detail and the unchanged detail
            // is returned.
            if (selectedItemIndex is null || selectedItemIndex < 0)
            {
                positionDeliveryDetail.AddError("Brak aktywnego wiersza");
                return _metadataDTOFactory.GetResult(positionDeliveryDetail, operationArgs);
            }

            // The three checks are tried in order and only the first failing one adds an error: a
            // zero quantity, then unique numeration, then any released quantity.
            var toReturn = true;
            var selectedDelivery = positionDeliveryDetail.Deliveries.Get<Delivery>(selectedItemIndex.Value);
            if (selectedDelivery.DeliveredQuantity.Value == decimal.Zero)
            {
                selectedDelivery.DeliveredQuantity.AddError(InventoryDocumentMessages.SplitDeliveryQuantityShouldBeGreaterThanZero);
                toReturn = false;
            }
            else if (selectedDelivery.IsUniqueNumeration.Value)
            {
                selectedDelivery.DeliveredQuantity.AddError(InventoryDocumentMessages.SplitDeliveryIsUniqueNumeration);
                toReturn = false;
            }
            else if (selectedDelivery.ReleasedQuantity.Value > decimal.Zero)
            {
                selectedDelivery.DeliveredQuantity.AddError(InventoryDocumentMessages.SplitDeliveryProductReleased);
                toReturn = false;
            }

            if (!toReturn)
            {
                // On a failed check, the result is built from the selected row, not from the whole
                // detail.
                return _metadataDTOFactory.GetResult(selectedDelivery, operationArgs);
            }

            // The popup is pre-filled with the row's whole quantity, the detail's unit and
            // product, and the row's current number.
            deliverySplitParamenters.Quantity.Value = selectedDelivery.DeliveredQuantity.Value;
            deliverySplitParamenters.UnitOfMeasure.Value = positionDeliveryDetail.UnitOfMeasurment.Value;
            deliverySplitParamenters.ProductId.Value = positionDeliveryDetail.ProductId.Value;
            deliverySplitParamenters.Number.Value = selectedDelivery.Number.Value;
            // The delivery template comes from the product; it stays null when the repository
            // returns no product.
            deliverySplitParamenters.DeliveryTemplate.Value = _productRepository.GetProduct(positionDeliveryDetail.ProductId.Value)?.SupplyTemplate;

            // A separate data operations service is constructed for the popup, so operations
            // raised inside the popup go to it and not to this class.
            var splitServiceDataOperationsService = (SplitDeliveryDataOperationsService)_serviceFactory.ConstructService(typeof(SplitDeliveryDataOperationsService));

            // This must run before SetFirstNumberForNonUniqueDelivery, because it may replace
            // Number, which that call reads.
            SetSplitDeliveryNewNumber(deliverySplitParamenters, splitServiceDataOperationsService, selectedDelivery);

            splitServiceDataOperationsService.SetFirstNumberForNonUniqueDelivery(deliverySplitParamenters.Number.Value);

            // The popup also receives the detail's deliveries that have unique numeration.
            var popupResult = ShowDelivierySplitPopup(
                deliverySplitParamenters,
                splitServiceDataOperationsService,
                positionDeliveryDetail);

            // Only OK applies the split: the popup's XML replaces the parameters, and the split
            // service changes the detail at the selected index. Cancel returns an empty result and
            // leaves the detail untouched.
            if(popupResult.OperationResult == MessageResult.OK)
            {
                deliverySplitParamenters.Xml = popupResult.ResultData;
                _splitDeliveryService.SplitSelectedDelivery(positionDeliveryDetail, selectedItemIndex.Value, deliverySplitParamenters);
                return _metadataDTOFactory.GetResult(positionDeliveryDetail, operationArgs);
            }
            else
            {
                return new OperationResult(operationArgs);
            }
        }

        private PopupServiceResult ShowDelivierySplitPopup(
            SplitDelivery deliverySplit,
            IDataOperationsService dataOperationsService,
            PositionDeliveryDetail positionDeliveryDetail)
        {
            // Deliveries with unique numeration are handed to the popup's service under the name
            // of its PopupDeliveriesWithUniqueNumbers member.
            var valuesDict = new Dictionary<string, object>()
            {
                { nameof(SplitDeliveryDataOperationsService.PopupDeliveriesWithUniqueNumbers), GetDeliveriesWithUniqueNumbers(positionDeliveryDetail) }
            };

            // The popup is built from the SplitDelivery data and UI metadata, with the prepared
            // parameters as its initial data.
            var PopupServiceArgs = new PopupServiceArgs()
            {
                DataMetadata = _dataMetadataService.GetDataMetadataXml(nameof(SplitDelivery)),
                UiMetadata = _uIMetadataRepository.GetUIMetadata(nameof(SplitDelivery)),
                PossibleButtons = PossibleResults.OKCancel,
                InitialData = deliverySplit.Xml,
                DataOperationsService = dataOperationsService,
                ValuesDict = valuesDict
            };

            // A fixed 350×150 dialog, and several such windows may be open at once.
            var popupServicePresentationArgs = new PopupServicePresentationArgs
            {
                Title = "Podział dostawy",
                Width = 350,
                Height = 150,
                WindowType = WindowType.Dialog,
                LayoutType = WindowLayoutType.FixedLocalPageHost,
                IsSingleInstanceWindow = false
            };

            return _popupUIService.Show(PopupServiceArgs, popupServicePresentationArgs);
        }

        /// <summary>
        /// Returns a materialized list of the rows whose IsUniqueNumeration is true; it is empty
        /// when no row qualifies.
        /// </summary>
        private IList<Delivery> GetDeliveriesWithUniqueNumbers(PositionDeliveryDetail positionDeliveryDetail)
        {
            return positionDeliveryDetail.Deliveries.GetItems<Delivery>()
                .Where(d => d.IsUniqueNumeration.Value)
                .Select(d => d).ToList();
        }

        private void SetSplitDeliveryNewNumber(
            SplitDelivery splitDeliveryParamenters,
            SplitDeliveryDataOperationsService splitDeliveryDataOperationsService,
            Delivery selectedDelivery)
        {
            // A number of 0 means the row has none yet, so the split service supplies the first
            // non-unique number for the product; any other number is kept. Either way, the visible
            // first number for new deliveries is derived from the chosen value.
            splitDeliveryParamenters.Number.Value = selectedDelivery.Number.Value == 0 ?
                splitDeliveryDataOperationsService.GetFirstNonuniqueNumberForNewDeliviery(splitDeliveryParamenters.ProductId.Value) :
                selectedDelivery.Number.Value;

            splitDeliveryParamenters.FirstNumberForNewDeliviery.Value = _splitDeliveryService.GetVisibleDeliveryNumber(splitDeliveryParamenters.Number.Value);
        }

        /// <summary>
        /// Starts from an empty result, which is returned for any event this method does not
        /// handle, including calls without EventParams.
        /// </summary>
        public OperationResult ExecuteValueChanged(ExecuteOperationArgs operationArgs)
        {
            var result = new OperationResult(operationArgs);
            var positionDeliveryDetail = _metadataDTOFactory.Create<PositionDeliveryDetail>(operationArgs);
            if (operationArgs.OperationParams.TryGetValue("EventParams", out var rawEventParams))
            {
                if (rawEventParams is ExecuteEventOperationParams eventParams)
                {
                    var path = eventParams.FieldPath;
                    // A change of the ShowExhaustedDeliveries field with a bool value reloads the
                    // existing deliveries. Any other value type falls through to the checks below.
                    if (positionDeliveryDetail.ShowExhaustedDeliveries.IsField(path))
                    {
                        if (eventParams.NewValue is bool showExhaustedDeliveries)
                        {
                            return ExecuteShowExhaustedDeliveriesChanged(
                                positionDeliveryDetail,
                                operationArgs,
                                showExhaustedDeliveries);
                        }
                    }

                    // Beyond that field, only events raised from the ExistingProductDeliveries
                    // list are handled; the field name is compared with its element name using
                    // ordinal equality.
                    if (!string.Equals(
                        eventParams.FieldName,
                        positionDeliveryDetail.ExistingProductDeliveries.ElementName))
                    {
                        return result;
                    }

                    // The row is found from the event's field path; when no row matches, the empty
                    // result is returned.
                    var productDelivery = positionDeliveryDetail.ExistingProductDeliveries.GetRowByPath<ProductDelivery>(path);
                    if (productDelivery is null)
                    {
                        return result;
                    }

                    // Within a row, only changes to the IsSelected field are acted on.
                    if (productDelivery.IsSelected.IsField(path))
                    {
                        result = ExecuteProductDeliverySelectionChanged(
                            operationArgs,
                            eventParams,
                            positionDeliveryDetail,
                            productDelivery);
                    }
                }
            }
            return result;
        }

        private OperationResult ExecuteProductDeliverySelectionChanged(
            ExecuteOperationArgs operationArgs,
            ExecuteEventOperationParams eventParams,
            PositionDeliveryDetail position,
            ProductDelivery productDelivery)
        {
            // unselect product delivery
            if (((bool)eventParams.OldValue) && !((bool)eventParams.NewValue))
            {
                // Only a change from selected to unselected does anything. The row's quantity is
                // moved onto the first row in the list still marked selected, overwriting that
                // row's own quantity. Example: unselecting a row of 5 leaves it at 0 and sets the
                // next selected row to 5; if no row is selected, the 5 is not moved anywhere. The
                // casts assume both old and new values are bool.
                var productDeliveryQuantity = productDelivery.DeliveredQuantity.Value;
                productDelivery.DeliveredQuantity.Value = decimal.Zero;

                foreach (var item in position.ExistingProductDeliveries.GetItems<ProductDelivery>())
                {
                    if (item.IsSelected.Value)
                    {
                        item.DeliveredQuantity.Value = productDeliveryQuantity;
                        break;
                    }
                }
                // The list is flagged as modified so the moved quantities are included in the
                // returned data.
                position.ExistingProductDeliveries.SetModified();
            }
            // Selecting a row returns the rebuilt detail without any change.
            return _metadataDTOFactory.GetResult(position, operationArgs);
        }

        private OperationResult ExecuteShowExhaustedDeliveriesChanged(
            PositionDeliveryDetail positionDeliveryDetail,
            ExecuteOperationArgs operationArgs,
            bool showExhaustedDeliveries)
        {
            // The progress indicator is closed in the finally block, so it is released even when
            // loading throws.
            try
            {
                _operationProgressService.IsOperationInProgress = true;
                _operationProgressService.Text = ShowExhaustedDeliveriesChangedProgressTitle;

                // The selected row is captured before the list is reloaded so the selection can be
                // restored afterwards; it is null when nothing is selected.
                var selected = positionDeliveryDetail
                    .ExistingProductDeliveries
                    .GetItems<ProductDeliveryLight>(ProductDeliveryLight.Props)
                    .FirstOrDefault(x => x.IsSelected);
                var inventoryPosition = GetSourcePosition(operationArgs);

                // The existing product deliveries are reloaded, including or excluding exhausted
                // ones according to the new checkbox value.
                _positionDeliveryDetailsViewerService.LoadExistingProductDeliveries(
                    positionDeliveryDetail,
                    inventoryPosition,
                    showExhaustedDeliveries);
                // The selection captured before the reload is then re-applied to the reloaded
                // rows.
                _positionDeliveryDetailsViewerService.ResolveDeliverySelection(
                    positionDeliveryDetail,
                    inventoryPosition,
                    selected);
                // Marks the new Deliveries list modified as well, so it is sent back with the
                // result.
                positionDeliveryDetail.Deliveries.SetModified();

                return _metadataDTOFactory.GetResult(positionDeliveryDetail, operationArgs);
            }
            finally
            {
                _operationProgressService.CloseOnIdle(ShowExhaustedDeliveriesChangedProgressTitle);
            }
        }

        /// <summary>
        /// Xpath danych dla operacji
        /// </summary>
        /// <remarks>Rejestr metadanych musi zawierać te, dla których w rejestrze operacji zdefiniowano operację</remarks>
        public static IList<string> DataXPaths
        {
            // A new array is built on each call, holding the root path followed by the Deliveries
            // and ExistingProductDeliveries paths.
            get
            {
                return new string[]
                {
                    XPathExtensions.JoinWithRoot(nameof(PositionDeliveryDetail)),
                    deliveriesXPath,
                    productDeliveriesXPath
                };
            }
        }
    }
}

/*
 * Serves the data operations of a view that shows the deliveries of one inventory document
 * position. It declares the available operations, tells whether each may run, and dispatches them:
 * adding and removing delivery rows, splitting the focused delivery through a modal popup,
 * reacting to field changes in the list of existing product deliveries, and validating delivered
 * quantities. Each handler builds a PositionDeliveryDetail model from the operation arguments with
 * the metadata DTO factory, changes it, and hands it back through GetResult. The inventory
 * position being edited comes in as an operation parameter.
 * PrepareDeliveriesForInventoryPositionDetail and the show-exhausted-deliveries handler fill the
 * existing-deliveries list with the same load and select helpers.
 */
using PrilaDex.App.Interfaces.Enums;
using PrilaDex.Common.Application;
using PrilaDex.Common.Business.Interfaces.Common;
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Enums;
using PrilaDex.Common.Metadata.API.Extensions;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Repositories;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using PrilaDex.Handel.ApplicationLayer.Documents.Consts;
using PrilaDex.Handel.Core.Interfaces.Repositories.Products;
using PrilaDex.Handel.Core.Interfaces.Services.Inventories;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Metadata.Services;
using PrilaDex.Handel.Interfaces.Services.InventoryDocuments;
using PrilaDex.Handel.BusinessLayer.Interfaces.Navigators;
using System;
using System.Collections.Generic;
using System.Linq;


namespace PrilaDex.Handel.ApplicationLayer.Documents.Services
{
    /// <summary>
    /// UI Service-a dostaw na pozycji dokumentu.
    /// </summary>
    /// <collection:uiservices>
    public class PositionDeliveryDetailsViewerDataOperationsService : IDataOperationsService
    {
        /// <summary>
        /// All dependencies come in through the constructor and are readonly, so operations share
        /// no mutable instance state and work only on the model built from their own arguments.
        /// </summary>
        private readonly IMetadataDTOFactory metadataDTOFactory;
        private readonly IPopupUIService popupUIService;
        private readonly IDataMetadataService dataMetadataService;
        private readonly IUIMetadataRepository uIMetadataRepository;
        private readonly ISplitDeliveryService splitDeliveryService;
        private readonly IServiceFactory serviceFactory;
        private readonly IDeliveryNumerationService deliveryNumerationService;
        private readonly IProductRepository productRepository;
        private readonly IInventorySettlementsService inventorySettlementsService;
        private readonly IOperationProgressService operationProgressService;
        private readonly IInventoryPositionsBusinessService inventoryPositionsBusinessService;

        /// <summary>
        /// Keys under which callers put the read-only flag and the source InventoryPosition into
        /// the operation parameters.
        /// </summary>
        public static string IsReadOnlyParameterName = "IsReadOnly";
        public static string InventoryPositionParameterName = "InventoryPositionParameterName";

        /// <summary>
        /// Edit mode is the negation of the read-only flag. With false passed as the fallback, a
        /// call without the flag counts as editable.
        /// </summary>
        private bool GetEditMode(ExecuteOperationArgs operationArgs)
        {
            return !operationArgs.GetParam(IsReadOnlyParameterName, false);
        }

        /// <summary>
        /// One constant is shared by CanExecuteOperation, ExecuteOperation and GetOperations, so
        /// the split operation is matched by the same name in all three places.
        /// </summary>
        private const string SplitSelectedDeliveryOperationName = "SplitSelectedDelivery";

        /// <summary>
        /// AddItemToList and the exhausted-deliveries reload both read the position from here, so
        /// callers must supply it under InventoryPositionParameterName.
        /// </summary>
        private InventoryPosition GetSourcePosition(ExecuteOperationArgs operationArgs)
        {
            return operationArgs.GetParam<InventoryPosition>(InventoryPositionParameterName);
        }

        public PositionDeliveryDetailsViewerDataOperationsService(
            IMetadataDTOFactory metadataDTOFactory,
            IPopupUIService popupUIService,
            IDataMetadataService dataMetadataService,
            IUIMetadataRepository uIMetadataRepository,
            ISplitDeliveryService splitDeliveryService,
            IServiceFactory serviceFactory,
            IDeliveryNumerationService deliveryNumerationService,
            IProductRepository productRepository,
            IInventorySettlementsService inventorySettlementsService,
            IOperationProgressService operationProgressService,
            IInventoryPositionsBusinessService inventoryPositionsBusinessService)
        {
            this.metadataDTOFactory = metadataDTOFactory;
            this.popupUIService = popupUIService;
            this.dataMetadataService = dataMetadataService;
            this.uIMetadataRepository = uIMetadataRepository;
            this.splitDeliveryService = splitDeliveryService;
            this.serviceFactory = serviceFactory;
            this.deliveryNumerationService = deliveryNumerationService;
            this.productRepository = productRepository;
            this.inventorySettlementsService = inventorySettlementsService;
            this.operationProgressService = operationProgressService;
            this.inventoryPositionsBusinessService = inventoryPositionsBusinessService;
        }

        /// <summary>
        /// The five supported operations share one rule: each may run only in edit mode. Any other
        /// name, CRUD names included, gets the not-implemented exception result.
        /// </summary>
        public OperationResult CanExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            switch (operationArgs.OperationName)
            {
                case "AddItemToList":
                case "RemoveItemsFromList":
                case SplitSelectedDeliveryOperationName:
                case "ValueChanged":
                case "Validation":
                    return new OperationResult(operationArgs, GetEditMode(operationArgs));
                default:
                    return ExecuteOperationNotImplemented(operationArgs);
            }
        }

        public OperationResult ExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            // The handler runs inside an OperationContext whose using scope ends when the handler
            // returns or throws.
            using (new OperationContext())
            {
                switch (operationArgs.OperationName)
                {
                    case "AddItemToList":
                    case "RemoveItemsFromList":
                        // Adding and removing share one handler, which branches on the operation
                        // name again.
                        return MenageDeliveries(operationArgs);
                    case SplitSelectedDeliveryOperationName:
                        return SplitSelectedDeliveryOperation(operationArgs);
                    case "ValueChanged":
                        return ExecuteValueChanged(operationArgs);
                    case "Validation":
                        return Validate(operationArgs);
                    default:
                        return ExecuteOperationNotImplemented(operationArgs);
                }
            }
        }

        /// <summary>
        /// Each delivery whose delivered quantity is below its released quantity is flagged. The
        /// delivered quantities are then summed, and the business service is asked whether the
        /// position may take that total. Example: rows of 5 and 3 give 8. If the service refuses,
        /// the error reports the maximum it returned, in the evidence unit. No error stops the
        /// method, so the model comes back with every error attached.
        /// </summary>
        private OperationResult Validate(ExecuteOperationArgs operationArgs)
        {
            var dataModel = metadataDTOFactory.Create<PositionDeliveryDetail>(operationArgs);
            // Only the two compared properties are read into light items. The error is therefore
            // attached to the underlying Delivery row via GetXSourceRow, because the light item is
            // only a projection.
            var deliveries = dataModel.Deliveries.GetItems<DeliveryLight>("DeliveredQuantity", "ReleasedQuantity");
            foreach (var delivery in deliveries)
            {
                if (delivery.DeliveredQuantity < delivery.ReleasedQuantity)
                {
                    delivery.GetXSourceRow<Delivery>().DeliveredQuantity.AddError("Ilość przyjmowana nie może być mniejsza od ilości wydanej.");
                }
            }

            // The sum also counts rows already flagged above, so both kinds of error can appear in
            // one validation.
            var quantity = deliveries.Sum(x => x.DeliveredQuantity);          

            if (!inventoryPositionsBusinessService.TryChangePositionQuantity(
               dataModel.HasRelatedTradeDocuments.Value,
               dataModel.PositionId.Value,
               quantity,
               out var maxPositionQuantity))
            {
                // maxPositionQuantity is the out value of the refused TryChangePositionQuantity
                // call.
                dataModel.Deliveries?.AddError(QuantityChangeMessages.MaxQuantityPositionRelatedToTrade(
                    maxPositionQuantity,
                    dataModel.EvidenceUnitOfMeasurment.Value
                    ));
            }


            return metadataDTOFactory.GetResult(dataModel, operationArgs);
        }

        /// <summary>
        /// Returns what is still missing to reach maxQuantity, and never a negative value. Rows of
        /// 4 and 3 against 10 give 3. Rows totalling 12 against 10 give 0.
        /// </summary>
        private decimal GetQuantityForNewDelivery(IEnumerable<Delivery> deliveries, decimal maxQuantity)
        {
            decimal sum = deliveries.Sum(x => x.DeliveredQuantity.Value);

            return sum >= maxQuantity ? decimal.Zero : (maxQuantity - sum);
        }

        /// <summary>
        /// AddItemToList appends one delivery prefilled with the remaining evidence quantity of the
        /// position, today's date, a fresh Guid, and the country, contractor, inventory and product
        /// from the model. It also gets the next delivery number and the price parameter.
        /// RemoveItemsFromList deletes the rows whose indexes arrive in SelectedItems.
        /// </summary>
        private OperationResult MenageDeliveries(ExecuteOperationArgs operationArgs)
        {
            var dataModel = metadataDTOFactory.Create<PositionDeliveryDetail>(operationArgs);
            var selectedItems = operationArgs.GetParam<IEnumerable<int>>("SelectedItems");
            if (operationArgs.OperationName == "AddItemToList")
            {
                // The Price parameter is cast to a nullable decimal, so a null price becomes zero.
                var price = ((decimal?)operationArgs.OperationParams[nameof(Delivery.Price)]).GetValueOrDefault();
                var position = GetSourcePosition(operationArgs);

                var deliveries = dataModel.Deliveries.GetItems<Delivery>();
                // The new row's quantity tops the list up to the position's evidence quantity,
                // counting rows that are already there.
                var quantity = GetQuantityForNewDelivery(deliveries, position.EvidenceQuantity.Value); 
                var delivery = dataModel.Deliveries.AddNew<Delivery>();
                delivery.DeliveredQuantity.Value = quantity;
                delivery.Date.Value = DateTime.Now.Date;
                delivery.CountryId.Value = dataModel.Country.Value;
                delivery.Guid.Value = Guid.NewGuid();
                delivery.ContractorId.Value = dataModel.ContractorId.Value;
                delivery.InventoryId.Value = dataModel.InventoryId.Value;
                delivery.ProductId.Value = dataModel.ProductId.Value;
                // A number is drawn even for a delivery that may later be removed;
                // isUniqueDeliveryNumeration is always false for deliveries added here.
                delivery.Number.Value = deliveryNumerationService.GetNextDeliveryNumber(delivery.ProductId.Value, isUniqueDeliveryNumeration: false);             
                delivery.Price.Value = price;
            }
            else
            {
                // Deleting from the highest index down keeps the lower indexes valid. For selected
                // rows 1 and 3, row 3 goes first. Deleting row 1 first would move the old row 3 to
                // index 2 and remove the wrong row.
                foreach (var item in selectedItems.OrderByDescending(x => x))
                {
                    dataModel.Deliveries.Delete(item);
                }
            }

            return metadataDTOFactory.GetResult(dataModel, operationArgs);
        }

        /// <summary>
        /// dataXPath is not used. The same five operations are always returned: add, remove and
        /// split on the Deliveries list (add and remove marked WithUI), and ValueChanged and
        /// Validation on ExistingProductDeliveries.
        /// </summary>
        public IList<DataOperation> GetOperations(string dataXPath)
        {
            var list = new List<DataOperation>
            {
                new DataOperation(deliveriesXPath, "AddItemToList", new[] { "BuildIn", "WithUI" }),
                new DataOperation(deliveriesXPath, "RemoveItemsFromList", new[] { "BuildIn", "WithUI" }),
                new DataOperation(deliveriesXPath, SplitSelectedDeliveryOperationName, new[] { "BuildIn" }),
                new DataOperation(productDeliveriesXPath, "ValueChanged", "BuildIn"),
                new DataOperation(productDeliveriesXPath, "Validation", "BuildIn"),
            };
            return list;
        }

        public DataOperation GetOperation(string dataXPath, string operationName)
        {
            // CRUD operation names yield null. Any other name is looked up in the fixed list from
            // GetOperations.
            return CRUDOperations.IsCRUD(operationName) ?
                null :
                GetOperations(dataXPath).GetOperationByName(operationName);
        }

        /// <summary>
        /// Both switch statements fall back to this. It returns an exception-severity result whose
        /// Polish text says the named operation is not implemented for the given data path.
        /// </summary>
        public OperationResult ExecuteOperationNotImplemented(ExecuteOperationArgs operationArgs)
        {
            return new OperationResult(
                       operationArgs,
                       $"Operacja '{operationArgs.OperationName}' dla danych '{operationArgs.DataXPath}' nie jest zaimplementowana",
                       MessageSeverity.Exception);
        }

        /// <summary>
        /// Both paths are rebuilt on every access by joining the root element and list element
        /// names with JoinWithRoot. This one uses string literals, while productDeliveriesXPath
        /// uses nameof.
        /// </summary>
        private static string deliveriesXPath => new object[]
        {
            "PositionDeliveryDetail",
            "Deliveries"
        }.JoinWithRoot();

        private static string productDeliveriesXPath => new object[]
        {
            nameof(PositionDeliveryDetail),
            nameof(PositionDeliveryDetail.ExistingProductDeliveries)
        }.JoinWithRoot();

        /// <summary>
        /// Splits the focused delivery row. A missing focus, a zero quantity, unique numeration or
        /// any released quantity stops the split with an error. Otherwise the split parameters are
        /// filled, numbered and shown in a modal popup. On OK the split service changes the model
        /// and the updated model is returned. Any other popup result returns a bare result, leaving
        /// the model as it was.
        /// </summary>
        private OperationResult SplitSelectedDeliveryOperation(ExecuteOperationArgs operationArgs)
        {
            var positionDeliveryDetail = metadataDTOFactory.Create<PositionDeliveryDetail>(operationArgs);
            var deliverySplitParamenters = metadataDTOFactory.Create<SplitDelivery>(nameof(SplitDelivery));
            // A FocusedItem value that is not an int becomes null here and leads to the "no active
            // row" error below.
            var selectedDeliveryNumber = operationArgs.OperationParams["FocusedItem"] as int?;

            if (selectedDeliveryNumber == null)
            {
                positionDeliveryDetail.AddError("Brak aktywnego wiersza");
                return metadataDTOFactory.GetResult(positionDeliveryDetail, operationArgs);
            }

            bool succeedValidation = true;
            var selectedDelivery = positionDeliveryDetail.Deliveries.Get<Delivery>(selectedDeliveryNumber.Value);

            // The checks form an else-if chain, so only the first failing rule is reported on the
            // row.
            if (selectedDelivery.DeliveredQuantity.Value == decimal.Zero)
            {
                selectedDelivery.DeliveredQuantity.AddError(InventoryDocumentMessages.SplitDeliveryQuantityShouldBeGreaterThanZero);
                succeedValidation = false;
            }
            else if (selectedDelivery.IsUniqueNumeration.Value)
            {
                selectedDelivery.DeliveredQuantity.AddError(InventoryDocumentMessages.SplitDeliveryIsUniqueNumeration);
                succeedValidation = false;
            }
            else if (selectedDelivery.ReleasedQuantity.Value > decimal.Zero)
            {
                selectedDelivery.DeliveredQuantity.AddError(InventoryDocumentMessages.SplitDeliveryProductReleased);
                succeedValidation = false;
            }

            if (!succeedValidation)
            {
                // On failure only the selected delivery row is returned as the result data, not
                // the whole position model.
                return metadataDTOFactory.GetResult(selectedDelivery, operationArgs);
            }

            // The split starts from the full delivered quantity of the row, in the position's unit
            // of measure.
            deliverySplitParamenters.Quantity.Value = selectedDelivery.DeliveredQuantity.Value;
            deliverySplitParamenters.UnitOfMeasure.Value = positionDeliveryDetail.UnitOfMeasurment.Value;
            deliverySplitParamenters.ProductId.Value = positionDeliveryDetail.ProductId.Value;
            deliverySplitParamenters.Number.Value = selectedDelivery.Number.Value;
            // With the null-conditional access, a product that is not found leaves the delivery
            // template null.
            deliverySplitParamenters.DeliveryTemplate.Value = productRepository.GetProduct(positionDeliveryDetail.ProductId.Value)?.SupplyTemplate;

            // Pobieramy serwis w ten sposób, żeby wykorzystać polimorficzność. Dla tworzonych dokumentów na etapie tworzenia DeliveryViewer'a,
            // nie pobierzemy generycznego serwisu, co nie uzyska to samo działanie.
            var deliveryOperationService = (SplitDeliveryDataOperationsService)serviceFactory.ConstructService(typeof(SplitDeliveryDataOperationsService));
            // Order matters here. SetSplitDeliveryNewNumber may replace a zero number with one
            // from the constructed service, and only afterwards is that number handed to
            // SetFirstNumberForNonUniqueDelivery. The service and the popup therefore start from
            // the same number.
            SetSplitDeliveryNewNumber(deliverySplitParamenters, deliveryOperationService, selectedDelivery);
            deliveryOperationService.SetFirstNumberForNonUniqueDelivery(deliverySplitParamenters.Number.Value);

            var popupResult = ShowDelivierySplitPopup(deliverySplitParamenters, deliveryOperationService, positionDeliveryDetail);

            if (popupResult.OperationResult == MessageResult.OK)
            {
                // The XML edited in the popup replaces the parameters before they go to the split
                // service.
                deliverySplitParamenters.Xml = popupResult.ResultData;
                splitDeliveryService.SplitSelectedDelivery(positionDeliveryDetail, selectedDeliveryNumber.Value, deliverySplitParamenters);
                return metadataDTOFactory.GetResult(positionDeliveryDetail, operationArgs);
            }

            // A cancelled or non-OK popup leaves the model untouched and returns no data.
            return new OperationResult(operationArgs);
        }

        /// <summary>
        /// Opens a modal message-box window of 350 by 150 titled "Delivery split", with OK as the
        /// only button. It starts from the split parameters' XML and lets the given service handle
        /// the operations raised inside the popup. The deliveries with unique numbers are passed
        /// through ValuesDict under "PopupDeliveriesWithUniqueNumbers".
        /// </summary>
        private PopupServiceResult ShowDelivierySplitPopup(SplitDelivery deliverySplit, IDataOperationsService dataOperationsService, PositionDeliveryDetail positionDeliveryDetail)
        {
            var valuesDicts = new Dictionary<string, object>
            {
                { "PopupDeliveriesWithUniqueNumbers", GetDeliveriesWithUniqueNumbers(positionDeliveryDetail) }
            };

            var serviceArgs = new PopupServiceArgs()
            {
                DataMetadata = this.dataMetadataService.GetDataMetadataXml(nameof(SplitDelivery)),
                UiMetadata = this.uIMetadataRepository.GetUIMetadata(nameof(SplitDelivery)),
                PossibleButtons = PossibleResults.OK,
                InitialData = deliverySplit.Xml,
                DataOperationsService = dataOperationsService,
                ValuesDict = valuesDicts
            };

            var info = new PopupServicePresentationArgs
            {
                Title = "Podział dostawy",
                Width = 350,
                Height = 150,
                WindowType = WindowType.Modal,
                LayoutType = WindowLayoutType.MessageBox,
                IsSingleInstanceWindow = false
            };

            return popupUIService.Show(serviceArgs, info);
        }

        /// <summary>
        /// Materialises a list of the rows that use unique numeration, as they stand when the popup
        /// opens.
        /// </summary>
        private IList<Delivery> GetDeliveriesWithUniqueNumbers(PositionDeliveryDetail positionDeliveryDetail)
        {
            return positionDeliveryDetail.Deliveries.GetItems<Delivery>().Where(d => d.IsUniqueNumeration.Value).Select(d => d).ToList();
        }


        /// <summary>
        /// A selected delivery numbered 0 takes the first non-unique number the split service
        /// offers for the product. Any other number is kept as it is. The visible first number for
        /// the new deliveries is then derived from the resulting number by the split delivery
        /// service.
        /// </summary>
        private void SetSplitDeliveryNewNumber(SplitDelivery splitDeliveryParamenters, SplitDeliveryDataOperationsService splitDeliveryDataOperationsService, Delivery selectedDelivery)
        {
            splitDeliveryParamenters.Number.Value = selectedDelivery.Number.Value == 0
                ? splitDeliveryDataOperationsService.GetFirstNonuniqueNumberForNewDeliviery(splitDeliveryParamenters.ProductId.Value)
                : selectedDelivery.Number.Value;

            splitDeliveryParamenters.FirstNumberForNewDeliviery.Value = splitDeliveryService.GetVisibleDeliveryNumber(splitDeliveryParamenters.Number.Value);
        }

        //ValueChanged operation
        public OperationResult ExecuteValueChanged(ExecuteOperationArgs operationArgs)
        {
            var result = new OperationResult(operationArgs);
            var document = metadataDTOFactory.Create<PositionDeliveryDetail>(operationArgs);
            var obj = operationArgs.OperationParams;

            if (obj.TryGetValue("EventParams", out object eventParams))
            {
                if (eventParams is ExecuteEventOperationParams args)
                {
                    string fieldPath = args.FieldPath;

                    if (document.ShowExhaustedDeliveries.IsField(fieldPath))
                    {
                        object obj2 = args.NewValue;
                        if (obj2 is bool isExhaustedDeliveriesVisible)
                        {
                            return ExecuteShowExhaustedDeliveriesChanged(document, operationArgs, isExhaustedDeliveriesVisible);
                        }
                    }

                    if (args.FieldName == document.ExistingProductDeliveries.ElementName)
                    {
                        // If the field path does not resolve to a row, the empty result is
                        // returned.
                        var productDelivery = document.ExistingProductDeliveries.GetRowByPath<ProductDelivery>(fieldPath);

                        if (productDelivery == null)
                        {
                            return result;
                        }

                        if (productDelivery.IsSelected.IsField(fieldPath))
                        {
                            result = ExecuteProductDeliverySelectionChanged(operationArgs, args, document, productDelivery);
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Acts only when a row goes from selected to unselected. Its quantity moves to the first
        /// row, in list order, that is still selected, and the row itself drops to zero. Example:
        /// row A with 5 is unselected while row B is selected with 0, so B gets 5 and A gets 0. If
        /// no selected row remains, the quantity is only zeroed. Other transitions return the model
        /// unchanged.
        /// </summary>
        private OperationResult ExecuteProductDeliverySelectionChanged(ExecuteOperationArgs operationArgs, ExecuteEventOperationParams eventParams, PositionDeliveryDetail position, ProductDelivery productDelivery)
        {
            if ((bool)eventParams.OldValue == true && (bool)(eventParams.NewValue) == false)
            {
                decimal quantity = productDelivery.DeliveredQuantity.Value;
                productDelivery.DeliveredQuantity.Value = decimal.Zero;

                foreach (var newSelectedDelivery in position.ExistingProductDeliveries.GetItems<ProductDelivery>())
                {
                    if (newSelectedDelivery.IsSelected.Value)
                    {
                        newSelectedDelivery.DeliveredQuantity.Value = quantity;
                        break;
                    }
                }
                // The list is marked modified after its rows are edited directly.
                position.ExistingProductDeliveries.SetModified();
            }
            return metadataDTOFactory.GetResult(position, operationArgs);
        }

        /// <summary>
        /// Shows a progress message, remembers the selected row, reloads the list with or without
        /// exhausted deliveries, and reselects the same delivery by Id with its quantity. The
        /// finally block closes the progress message even when loading throws.
        /// </summary>
        private OperationResult ExecuteShowExhaustedDeliveriesChanged(PositionDeliveryDetail positionDeliveryDetail, ExecuteOperationArgs operationArgs, bool showExhaustedDeliveries)
        {
            try
            {
                operationProgressService.IsOperationInProgress = true;
                operationProgressService.Text = ShowExhaustedDeliveriesChangedProgressTitle;

                // The selection must be captured before the reload, because
                // LoadExistingProductDeliveries deletes every row and zeroes the quantities.
                var selectedDelivery = positionDeliveryDetail.ExistingProductDeliveries.GetItems<ProductDeliveryLight>(ProductDeliveryLight.Props).FirstOrDefault(x => x.IsSelected);
                var inventoryPosition = GetSourcePosition(operationArgs);

                // The reload works from the position passed in the parameters, so its first
                // delivery stays in the list even when exhausted deliveries are hidden.
                LoadExistingProductDeliveries(positionDeliveryDetail, inventoryPosition, showExhaustedDeliveries);
                SelectDelivery(positionDeliveryDetail, inventoryPosition, selectedDelivery);
                positionDeliveryDetail.Deliveries.SetModified();

                return metadataDTOFactory.GetResult(positionDeliveryDetail, operationArgs);
            }
            finally
            {
                operationProgressService.CloseOnIdle(ShowExhaustedDeliveriesChangedProgressTitle);
            }
        }


        /// <summary>
        /// One constant both sets and closes the progress text, so CloseOnIdle matches the message
        /// that was opened.
        /// </summary>
        private const string ShowExhaustedDeliveriesChangedProgressTitle = "Trwa pobieranie dostaw ...";

        /// <summary>
        /// For a position with new deliveries, their XML is copied into the detail first. In edit
        /// mode on a detail that is not issued, every delivery of the product in the inventory is
        /// loaded. Otherwise only the position's own deliveries are loaded. Either way one row is
        /// then marked selected. editMode defaults to false, which takes the second path.
        /// </summary>
        public void PrepareDeliveriesForInventoryPositionDetail(
            PositionDeliveryDetail positionDeliveryDetail,
            InventoryPosition inventoryPosition,
            bool editMode = false
            )
        {
            if (inventoryPosition.IsNewDelivery.Value)
            {
                positionDeliveryDetail.Deliveries.Xml = inventoryPosition.Deliveries.Xml;
            }

            if (editMode && positionDeliveryDetail.IsIssued.Value == false)
            {
                LoadExistingProductDeliveries(positionDeliveryDetail, inventoryPosition);
            }
            else
            {
                LoadOnlySelectedProductDelivery(positionDeliveryDetail, inventoryPosition);
            }

            SelectDelivery(positionDeliveryDetail, inventoryPosition);
        }

        /// <summary>
        /// Does nothing when the list is empty. Without an explicit selection, one is built from
        /// the position's first delivery and carries the position's evidence quantity. Example:
        /// delivery Id 7 with evidence quantity 10 selects row 7 with 10. If no row has Id 7, the
        /// first row in list order is selected and still gets 10.
        /// </summary>
        private void SelectDelivery(
                PositionDeliveryDetail positionDeliveryDetail,
                InventoryPosition inventoryPosition,
                ProductDeliveryLight selectedDelivery = null
            )
        {
            if (positionDeliveryDetail.ExistingProductDeliveries.Count > 0)
            {
                var existingProductDeliveries = positionDeliveryDetail.ExistingProductDeliveries.GetItems<ProductDelivery>();
                ProductDelivery deliveryForSelect = null;

                if (selectedDelivery == null && inventoryPosition.Deliveries.Count > 0)
                {
                    var delivery = inventoryPosition.Deliveries.Get<Delivery>(0);
                    selectedDelivery = new ProductDeliveryLight
                    {
                        Id = delivery.Id.Value,
                        Date = delivery.Date.Value,
                        DeliveredQuantity = inventoryPosition.EvidenceQuantity.Value
                    };
                }

                if (selectedDelivery != null)
                {
                    deliveryForSelect = existingProductDeliveries.FirstOrDefault(x => x.Id.Value == selectedDelivery.Id);
                }

                if (deliveryForSelect == null)
                {
                    // First() is safe here only because the Count check above guarantees at least
                    // one row.
                    deliveryForSelect = existingProductDeliveries.First();
                }

                deliveryForSelect.IsSelected.Value = true;

                if (selectedDelivery != null)
                {
                    // The quantity is copied whenever a selection exists, including when the
                    // fallback row was chosen.
                    deliveryForSelect.DeliveredQuantity.Value = selectedDelivery.DeliveredQuantity;
                }
            }
        }

        /// <summary>
        /// Clears the list and adds one row per position delivery. Unlike
        /// LoadExistingProductDeliveries, it does not zero the quantities afterwards.
        /// </summary>
        private void LoadOnlySelectedProductDelivery(PositionDeliveryDetail positionDeliveryDetail, InventoryPosition inventoryPosition)
        {
            positionDeliveryDetail.ExistingProductDeliveries.DeleteAll();

            for (int i = 0; i < inventoryPosition.Deliveries.Count; i++)
            {
                var prodlDel = positionDeliveryDetail.ExistingProductDeliveries.AddNew<ProductDelivery>();
                var itemDel = inventoryPosition.Deliveries.Get<Delivery>(i);
                prodlDel.FillFromDelivery(itemDel, false);
            }
        }

        /// <summary>
        /// Loads the product's deliveries in the inventory, optionally including exhausted ones. It
        /// drops quantitative reservations and, for a new-delivery position, the position's own
        /// delivery Ids. For an existing-delivery position, its first delivery is added by Id and
        /// date if the service did not return it. The list is then rebuilt, newest first, with
        /// every quantity set to zero.
        /// </summary>
        private void LoadExistingProductDeliveries(PositionDeliveryDetail positionDeliveryDetail, InventoryPosition inventoryPosition, bool loadExhaustedDeliveries = false)
        {
            var isNewDelivery = inventoryPosition.IsNewDelivery.Value;
            // For a new-delivery position, the Ids of its own deliveries are excluded from the
            // loaded list.
            var deliveriesToRemove = isNewDelivery ? inventoryPosition.Deliveries.GetItems<int>("Id") : new List<int>();
                var deliveries = inventorySettlementsService.LoadProductDeliveriesFromInventory(positionDeliveryDetail.ProductId.Value,
                                                                                                    positionDeliveryDetail.InventoryId.Value,
                                                                                                    loadExhaustedDeliveries)
                                                            .Where(dto => !dto.IsQuantitativeReservation && !deliveriesToRemove.Contains(dto.Id))
                                                            .ToList();

            Delivery deliveryToAdd = null;

            if (!isNewDelivery && inventoryPosition.Deliveries.Count > 0)
            {
                deliveryToAdd = inventoryPosition.Deliveries.Get<Delivery>(0);
                if (!deliveries.Any(x => x.Id == deliveryToAdd.Id.Value))
                {
                    deliveries.Add(new Handel.Interfaces.DTO.InventoryDocuments.WarehouseDeliveryDTO { Id = deliveryToAdd.Id.Value, Date = deliveryToAdd.Date.Value });
                }
            }

            // Sorted by date descending, then by Id descending. Two deliveries on the same day
            // with Ids 5 and 9 and an older one with Id 12 come out as 9, 5, 12.
            deliveries = deliveries.OrderByDescending(x => x.Date).ThenByDescending(x => x.Id).ToList();
            // Any existing rows and their selection are discarded before the rebuild, which is why
            // callers reselect afterwards.
            positionDeliveryDetail.ExistingProductDeliveries.DeleteAll();

            foreach (var item in deliveries)
            {
                var prodlDel = positionDeliveryDetail.ExistingProductDeliveries.AddNew<ProductDelivery>();
                // The position's own delivery row is filled from its Delivery object. Every other
                // row is filled from the service DTO.
                if (deliveryToAdd?.Id.Value == item.Id)
                {
                    prodlDel.FillFromDelivery(deliveryToAdd, false);
                }
                else
                {
                    prodlDel.FillFromDelivery(item, false);
                }

                // Przy importach ilości mogą być większe niż dostępne na tych dostawach. Ustawiam sztucznie, żeby nie pojawiył się błąd [BPH-386]
                prodlDel.DeliveredQuantity.Value = 0.0M;
            }
        }

    }
}

/*
 * Expands product sets into document positions and keeps them consistent as rows are edited, added
 * or pasted. A set appears either as a header row with element rows whose ParentId equals the
 * header's NodeId, or, when the document adds sets without a header, as plain rows. New rows are
 * built as light positions by CreateNewPosition and inserted into doc.DocumentPositions, then
 * reindexed through documentPositionsIndexer. Only after that are they read back through
 * XSourceRow to be filled by positionUpdaterService, calculated and reserved. The document passed
 * in is the state being changed, rows are deleted by the index NodeId minus one throughout, and
 * dialogs and messages go through popupUIService.
 */
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Extensions;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Repositories;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using PrilaDex.Handel.ApplicationLayer.Documents.Consts;
using PrilaDex.Handel.ApplicationLayer.Interfaces;
using PrilaDex.Handel.BusinessLayer.Enums;
using PrilaDex.Handel.BusinessLayer.Metadata.Entities.Products;
using PrilaDex.Handel.Interfaces.DBO.Documents;
using PrilaDex.Handel.Interfaces.DTO.Positions;
using PrilaDex.Handel.Interfaces.Enums;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Metadata.Helpers;
using PrilaDex.Handel.Interfaces.Metadata.Repositories;
using PrilaDex.Handel.Interfaces.Repositories;
using PrilaDex.Handel.Interfaces.Repositories.Orders;
using PrilaDex.Handel.Interfaces.Repositories.WorkParameters;
using PrilaDex.Handel.Interfaces.Services.Documents;
using PrilaDex.Handel.Interfaces.Services.InventoryDocuments;
using System;
using System.Collections.Generic;
using System.Linq;
using static PrilaDex.Handel.ApplicationLayer.Documents.Consts.BaseDocumentMessages;
using Product = PrilaDex.Handel.BusinessLayer.Metadata.Entities.Products.Product;
using EnumExtension = PrilaDex.Common.Tools.ExtensionMethods;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services.Commons
{
    /// <summary>
    /// Holds only the injected collaborators; every method works on the BaseDocument it receives,
    /// so this class itself carries nothing from one call into the next.
    /// </summary>
    public class ProductSetService:IProductSetService
    {
        /// <summary>
        /// All collaborators are readonly and assigned once in the constructor; dataMetadataService
        /// and uIMetadataRepository are protected, so a subclass can reach them, while the rest
        /// stay private.
        /// </summary>
        private readonly IProductRepository productRepository;
        private readonly IMetadataDTOFactory metadataDTOFactory;
        private readonly IDocumentTypeService documentTypeService;
        private readonly IDocumentAllocator documentAllocator;
        private readonly ISalePositionCalculationService salePositionCalculationService;
        private readonly IProductSetHelperService productSetHelperService;
        private readonly ISaleBasePositionUpdateService saleBasePositionUpdateService;
        private readonly IReservationsService reservationsService;
        private readonly IDocumentPositionsIndexer documentPositionsIndexer;
        private readonly IPopupUIService popupUIService;
        protected readonly IDataMetadataService dataMetadataService;
        protected readonly IUIMetadataRepository uIMetadataRepository;
        private readonly IServiceFactory serviceFactory;
        private readonly IServiceExpenseService serviceExpenseService;
        private readonly IQuantityCalculationService quantityCalculationService;
        private readonly IPositionUpdaterService positionUpdaterService;
        private readonly IPositionCalculatorService positionCalculatorService;
        private readonly IDeliveryService deliveryService;
        private readonly IForeignOrderRepository foreignOrderRepository;
        private readonly IBaseDocumentHelperService _baseDocumentHelperService;

        /// <summary>
        /// Only stores its arguments; the salePositionUpdateService parameter ends up in the
        /// saleBasePositionUpdateService field, which SetVatRatesAndRegister uses for the domestic
        /// VAT rate.
        /// </summary>
        public ProductSetService(
           IProductRepository productRepository,
           IMetadataDTOFactory metadataDTOFactory,
           IDocumentTypeService documentTypeService,
           IDocumentAllocator documentAllocator,
           ISalePositionCalculationService salePositionCalculationService,
           IProductSetHelperService productSetHelperService,
           ISaleBasePositionUpdateService salePositionUpdateService,
           IReservationsService reservationsService,
           IDocumentPositionsIndexer documentPositionsIndexer,
           IPopupUIService popupUIService,
           IDataMetadataService dataMetadataService,
           IUIMetadataRepository uIMetadataRepository,
           IServiceFactory serviceFactory,
           IServiceExpenseService serviceExpenseService,
           IQuantityCalculationService quantityCalculationService,
           IPositionUpdaterService positionUpdaterService,
           IPositionCalculatorService positionCalculatorService,
           IDeliveryService deliveryService,
           IForeignOrderRepository foreignOrderRepository,
           IBaseDocumentHelperService baseDocumentHelperService

            )
        {
            this.productRepository = productRepository;
            this.metadataDTOFactory = metadataDTOFactory;
            this.documentTypeService = documentTypeService;
            this.documentAllocator = documentAllocator;
            this.salePositionCalculationService = salePositionCalculationService;
            this.productSetHelperService = productSetHelperService;
            this.saleBasePositionUpdateService = salePositionUpdateService;
            this.reservationsService = reservationsService;
            this.documentPositionsIndexer = documentPositionsIndexer;
            this.popupUIService = popupUIService;
            this.dataMetadataService = dataMetadataService;
            this.uIMetadataRepository = uIMetadataRepository;
            this.serviceFactory = serviceFactory;
            this.serviceExpenseService = serviceExpenseService;
            this.quantityCalculationService = quantityCalculationService;
            this.positionUpdaterService = positionUpdaterService;
            this.positionCalculatorService = positionCalculatorService;
            this.deliveryService = deliveryService;
            this.foreignOrderRepository = foreignOrderRepository;
            this._baseDocumentHelperService = baseDocumentHelperService;


        }

        /// <summary>
        /// Replaces the row currentPositon with the elements of product, placed under setPosition
        /// as their header, so a set chosen on an element row is unpacked in place. When product
        /// has no elements, the OnInvalidProductSet warning result is returned instead; the current
        /// row is deleted first in either case.
        /// </summary>
        private OperationResult AddSetElements(BaseDocument doc, BasePosition currentPositon, BasePosition setPosition, Product product, ExecuteOperationArgs operationArgs)
        {
            // The row being replaced is removed before elements are created, so
            // CreateElementsPositions only sees the header's remaining elements when choosing
            // where to insert.
            doc.DocumentPositions.Delete(currentPositon.NodeId.Value - 1);
            var productsInSet = GetProductsFromSet(product.Id);

            if (productsInSet.Any())
            {
                var newPositions = new List<INewPosition>();
                CreateElementsPositions(doc, setPosition, productsInSet, newPositions);
                // Reindexing sits between inserting the light rows and FillElementsPositions,
                // which reads every new row back through XSourceRow; CalculateElementsPositions
                // and DoReservation then work on the filled rows.
                ReindexPositions(doc);
                FillElementsPositions(doc, currentPositon, product, newPositions);
                CalculateElementsPositions(operationArgs, doc, currentPositon, newPositions);
                DoReservation(doc, operationArgs, setPosition);
                doc.DocumentPositions.SetModified();
                var result = metadataDTOFactory.GetResult(doc, operationArgs);

                // Exactly one flag is put into the result: a current row with quantity 0 gets
                // BlockUpdateOnValueChanged, any other quantity gets UpdateWithoutValidation.
                if (currentPositon.Quantity.Value == 0)
                    result["BlockUpdateOnValueChanged"] = true;
                else
                    result["UpdateWithoutValidation"] = true;

                return result;
            }
            else
                return OnInvalidProductSet(operationArgs, doc, currentPositon);
        }


        /// <summary>
        /// Handles a set product chosen on position through an event. The new value in EventParams
        /// must be an int id; otherwise nothing changes and a plain result is returned. Existing
        /// elements of position are removed first, and if any refuses removal the method stops with
        /// the related-positions warning. On an advance invoice the elements come from the related
        /// foreign order instead of the product's own element list, and the calculation is one
        /// EfficientCalculation on the header rather than per element.
        /// </summary>
        public OperationResult AddSet(BaseDocument doc, BasePosition position, Product product, ExecuteOperationArgs operationArgs)
        {
            if (operationArgs.OperationParams.TryGetValue("EventParams", out object eventParam))
            {
                if (eventParam is ExecuteEventOperationParams electronicPaymentParams)
                {
                    if (electronicPaymentParams.NewValue is int id)
                    {
                        // The raw id from the event is kept because, on an advance invoice, id is
                        // overwritten with product.Id below while the foreign order lookup still
                        // needs this value as the foreign order position id.
                        var newValueId = id;

                        if (doc.IsAdvanceInvoice())
                        {
                            id = product.Id;
                        }

                        // RemoveSet deletes the header's current element rows and returns false
                        // only when some element fails ValidateCompletedToRemove, in which case no
                        // row is deleted.
                        if (RemoveSet(doc, position))
                        {

                            // The explicit tuple list type lets all three branches assign to one
                            // variable; every branch below assigns a list.
                            var productsInSet = (IList<(Product product, double prodCount)>)null;
                            if (!doc.IsAdvanceInvoice())
                            {
                                //Product set
                                productsInSet = GetProductsFromSet(id);
                            }
                            else
                            {
                                var saleBaseDocument = doc as SaleBaseDocument;
                                // Foreign order elements are fetched only when the sale document
                                // reports no sets without elements; otherwise the empty list leads
                                // to OnInvalidProductSet, which deletes the position.
                                if (saleBaseDocument != null && !saleBaseDocument.HasSetsWithoutElements())
                                {
                                    //ForeignOrder set with product
                                    productsInSet = GetProductsFromForeignOrder(((SaleDocument)doc).RelatedForeignOrderDocumentId.Value, newValueId);
                                }
                                else
                                {
                                    //ForeignOrder set without product
                                    productsInSet = new List<(Product product, double prodCount)>();
                                }
                            }

                            // With elements found, the header is marked as a set and takes the
                            // document base type and the set flags from product before its element
                            // rows are created beneath it.
                            if (productsInSet.Any())
                            {
                                var newPositions = new List<INewPosition>();
                                position.IsSet.Value = true;
                                position.BaseType.Value = (int)doc.BaseType.Value;
                                position.PriceOfSetCalculatedBasedOfElements.Value = product.PriceOfSetCalculatedBasedOfElements;
                                position.NoEditOfSet.Value = product.NoEditOfSet;
                                CreateElementsPositions(doc, position, productsInSet, newPositions);
                                ReindexPositions(doc);
                                FillElementsPositions(doc, position, product, newPositions);

                                // Only advance invoices attach foreign order extended data
                                // (relation, gross prices and settlement flag) to the new element
                                // rows, and this happens before the calculation below.
                                if (doc.IsAdvanceInvoice())
                                {
                                    FillExtendedData(electronicPaymentParams, doc, newPositions);
                                }


                                // Advance invoices get a single OnInit calculation of the header
                                // with Prices and Discount switched off; other documents go
                                // through CalculateElementsPositions, which recalculates every
                                // element and then the header with prices.
                                if (doc.IsAdvanceInvoice())
                                {
                                    EfficientCalculationRequest efReq = new EfficientCalculationRequest()
                                    {
                                        Document = doc as SaleBaseDocument,
                                        Position = position as SaleBasePosition,
                                        Calculation = RecalculateVariant.OnInit,
                                        FieldPath = GetFieldPath(operationArgs),
                                        Prices = false,
                                        Discount = false
                                    };
                                    salePositionCalculationService.EfficientCalculation(efReq);
                                }
                                else
                                {
                                    CalculateElementsPositions(operationArgs, doc, position, newPositions);
                                }
                                // A header left at quantity 0 is raised to 1 through
                                // SetValueWithValueChanged, which also receives operationArgs,
                                // before reservations are recalculated.
                                if (position.Quantity.Value == 0)
                                    position.Quantity.SetValueWithValueChanged(1, operationArgs);

                                // Reservations are recalculated for the header and then for each
                                // new element; on inventory documents DoReservation on a header
                                // already walks all its elements, so those rows are visited by
                                // both calls.
                                DoReservation(doc, operationArgs, position);

                                foreach (var x in newPositions)
                                {
                                    DoReservation(doc, operationArgs, x.XSourceRow);
                                }


                                doc.DocumentPositions.SetModified();
                                var result = metadataDTOFactory.GetResult(doc, operationArgs);

                                // Same flag choice as in AddSetElements, made after the header
                                // quantity may have been raised to 1 above.
                                if (position.Quantity.Value == 0)
                                    result["BlockUpdateOnValueChanged"] = true;

                                else 
                                    result["UpdateWithoutValidation"] = true;


                                return result;
                            }
                            else
                                return OnInvalidProductSet(operationArgs, doc, position);
                        }
                        else
                            return OnRelatedElementPositions(operationArgs, doc, position);
                    }
                }
            }

            // A missing EventParams entry, a value of another type or a non-int NewValue ends here
            // without touching the document.
            return new OperationResult(operationArgs);

        }

        /// <summary>
        /// Adds one blank element row to the set that the first selected row belongs to and returns
        /// a result with CurrentRowIndex set to the new row's list index and SetFocus pointing at
        /// Shortcut. The selection is validated twice: once before the selected row is read, and
        /// again with the set's NoEditOfSet flag, which turns a locked set into an error.
        /// </summary>
        public OperationResult AddSetPosition(ExecuteOperationArgs operationArgs)
        {
            var doc = documentAllocator.Create<BaseDocument>(operationArgs);

            // The first check runs before the selection is read, so an empty selection or one with
            // a plain row never reaches selected.First().
            var result = Validate(doc, operationArgs);
            if(result.IsError)
                return result;

            // SelectedItems must be a List<int> here, and its first entry is the list index of the
            // row used to find the set.
            var selected = (List<int>)operationArgs.OperationParams["SelectedItems"];
            var position = doc.DocumentPositions.Get<BasePosition>(selected.First());

            int currentRowIndex = 0;

            // A header gives its own NodeId and an element gives its ParentId, so both lead to the
            // same set; a header with NodeId 5 and its element with ParentId 5 both yield 5. A row
            // outside any set returns Ok with no change.
            if (position.IsSet.Value)
                currentRowIndex = position.NodeId.Value;
            else if (position.IsElementOfSet.Value)
                currentRowIndex = position.ParentId.Value;
            else
                return Result.Ok(operationArgs);

            var priceOfSetCalculatedBasedOfElements = position.PriceOfSetCalculatedBasedOfElements.Value;
            var noEditOfSet = position.NoEditOfSet.Value;
            result = Validate(doc, operationArgs, noEditOfSet);
            if (result.IsError)
                return result;

            // setDefaultQuanity is false here, so the blank row gets no UnitQuantity of 1.
            var newIndex = AddSetPosition(doc, currentRowIndex, priceOfSetCalculatedBasedOfElements, noEditOfSet, false);

            result = metadataDTOFactory.GetResult(doc, operationArgs);
            result.SetResultValue("CurrentRowIndex", newIndex);
            result.SetResultValue("SetFocus", "Shortcut");

            return result;
        }

        /// <summary>
        /// Public entry for an element row of an existing set receiving a product. Only sale base
        /// documents with sale base positions and inventory documents with inventory positions are
        /// handled; each goes through the generic overload and the result is rebuilt from its
        /// OperationArgs and ResultValues. Any other pairing throws NotSupportedException.
        /// </summary>
        public OperationResult UpdateNewPositionOfSet(BaseDocument doc, BasePosition position, Product product, ExecuteOperationArgs operationArgs)
        {
            if (doc is SaleBaseDocument saleDoc && position is SaleBasePosition salePosition)
            {
                var res = UpdateNewPositionOfSet(saleDoc, salePosition, product, operationArgs);
                return metadataDTOFactory.GetResult(doc, res.OperationArgs, res.ResultValues);
            }
            else if (doc is InventoryDocument invDoc && position is InventoryPosition invPosition)
            {
                var res = UpdateNewPositionOfSet(invDoc, invPosition, product, operationArgs);
                return metadataDTOFactory.GetResult(doc, res.OperationArgs, res.ResultValues);
            }
            throw new NotSupportedException();
        }
        /// <summary>
        /// Chooses among three outcomes by product.Subtype, using the set header found through
        /// position.ParentId. Subtype 3 equal to the header's own product merges the product's
        /// elements into the existing set; subtype 3 with a different product, and subtype 2,
        /// unpack the product in place through AddSetElements; any other subtype just updates this
        /// one row with the product and recalculates it. A validation error is returned unchanged.
        /// </summary>
        private OperationResult UpdateNewPositionOfSet<T>(BaseDocument doc, T position, Product product, ExecuteOperationArgs operationArgs)
            where T : BasePosition
        {
            OperationResult result = Validate(doc, operationArgs);

            if (result.IsError)
                return result;

            var fieldPath = GetFieldPath(operationArgs);

            // The header of the set this row belongs to; its ProductId decides between merging and
            // unpacking, and its VAT rate is copied to rows updated below.
            T newProductSet = productSetHelperService.GetProductSet<T>(doc, position.ParentId.Value);

            //update product set
            if (product.Subtype == 3)
            {
                //update set if product is the same as before
                if (product.Id == newProductSet.ProductId.Value)
                {
                    // The set index, price flag and edit flag are read from the row before it is
                    // deleted, since the row is gone once Delete and ReindexPositions have run.
                    var setIndex = position.ParentId.Value;
                    var priceOfSetCalculatedBasedOfElements = position.PriceOfSetCalculatedBasedOfElements.Value;
                    var noEditOfSet = position.NoEditOfSet.Value;
                    doc.DocumentPositions.Delete(position.NodeId.Value - 1);
                    ReindexPositions(doc);
                    UpdateExistingPositionsOfSet<T>(doc, product, fieldPath, setIndex, priceOfSetCalculatedBasedOfElements, noEditOfSet, operationArgs);
                }
                else //add elements of new prooduct set
                {
                    // AddSetElements deletes this row and inserts the elements under the header,
                    // and the document is reindexed once more before its result is returned.
                    result = AddSetElements(doc, position, newProductSet, product, operationArgs);
                    ReindexPositions(doc);
                    return result;
                }
            }
            else if (product.Subtype == 2)
            {
                result = AddSetElements(doc, position, newProductSet, product, operationArgs);
                ReindexPositions(doc);
                return result;
            }
            else
            {
                // change quantity of set
                var additionalQuantity = 1.0m;
                // Any other subtype keeps the row as a plain element: it is updated with the
                // product, given the header's VAT rate on sale documents, and recalculated with
                // the event's field path.
                UpdateNewPositionOfSet(doc, position, newProductSet, product, fieldPath, additionalQuantity);
            }

            result = metadataDTOFactory.GetResult(doc, operationArgs);
            // Only the merge and single-row paths reach here; the unpacking paths returned their
            // own result above.
            result["UpdateWithoutValidation"] = true;

            return result;
        }

        /// <summary>
        /// Deletes every element row whose ParentId equals the position's NodeId, provided all of
        /// them pass ValidateCompletedToRemove. Returns true when elements were deleted or there
        /// were none, and false with no change when any element fails the check.
        /// </summary>
        public bool RemoveSet(BaseDocument doc, BasePosition position)
        {

            // Only light rows are listed here; GetXSourceRow supplies the full position for the
            // removal check.
            List<BasePositionLight> lightToRemove = doc.DocumentPositions.GetItems<BasePositionLight>(BasePositionLightPropertyHelper.RemoveSetWithPriceElementsProperties).Where(p => p.ParentId == position.NodeId.Value && p.IsElementOfSet == true).ToList();


            if (lightToRemove.Any())
            {
                if (lightToRemove.All(x => x.GetXSourceRow<BasePosition>().ValidateCompletedToRemove()))
                {
                    // The list is reversed so rows are deleted from last to first; with elements
                    // at NodeIds 6, 7 and 8, indices 7, 6 and 5 are removed in that order, so
                    // removing one row never moves a row still waiting to be removed.
                    lightToRemove.Reverse();

                    foreach (var light in lightToRemove)
                    {
                        doc.DocumentPositions.Delete(light.NodeId - 1);
                    }

                    return true;
                }
                else
                    return false;
            }
            else
                return true;
        }

        /// <summary>
        /// Loads the element records of a set product and each element's product, returning pairs
        /// of product and count ordered by the element's Shortcut. A set without element records
        /// gives an empty list, which the callers treat as an invalid set.
        /// </summary>
        public IList<(Product product, double prodCount)> GetProductsFromSet(int productSetId)
        {

            return productRepository.GetProductElements(productSetId).Select(pe => 
                (productRepository.GetProduct(pe.ElementId), pe.Count)
            ).OrderBy(x => x.Item1.Shortcut).ToList();
        }
        /// <summary>
        /// Builds the element list of a set from the foreign order's stored set data for the given
        /// order and position. Elements with a positive ProductId are loaded from the repository;
        /// the others become new Product objects carrying only the stored id, name and unit. Amount
        /// becomes the count.
        /// </summary>
        public IList<(Product product, double prodCount)> GetProductsFromForeignOrder(int foId, int foPosId)
        {
            List<AdvanceInvoiceSetElements> lstElements = new List<AdvanceInvoiceSetElements>();

            var setData = foreignOrderRepository.GetForeignOrderSetElementsData(foId, foPosId);
            foreach (ForeignOrderSetElementsDBO element in setData)
            {
                AdvanceInvoiceSetElements newElement = new AdvanceInvoiceSetElements();
                if (element.ProductId > 0)
                {

                    newElement.product = productRepository.GetProduct(element.ProductId);
                }
                else
                {
                    newElement.product = new Product();
                    newElement.product.Id = element.ProductId;
                    newElement.product.Name = element.Name;
                    newElement.product.UnitOfMeassure = element.UnitOfMeasure;
                }
                newElement.productCount = element.Amount;
                lstElements.Add(newElement); 
            }


            return lstElements.Select(r => (r.product, r.productCount)).ToList();
        }
        /// <summary>
        /// Creates element rows for products under setHeader and inserts each into the document at
        /// once through AddNewPosition. Insertion starts at the NodeId of the header's last
        /// existing element, or at the header's NodeId when it has none, and rises by one per
        /// element: a header with NodeId 3 and no elements gets elements at indices 3, 4 and 5.
        /// </summary>
        private void CreateElementsPositions(BaseDocument doc, BasePosition setHeader, IList<(Product product, double prodCount)> products, List<INewPosition> newPositions)
        {
            var lastAtSet = doc.DocumentPositions.GetItems<SaleBasePositionLight>(SaleBasePositionLight.Props).LastOrDefault(p => p.ParentId == setHeader.NodeId.Value);
            var index = lastAtSet == null ? setHeader.NodeId.Value : lastAtSet.NodeId;

            foreach ((Product productItem, double prodCount) in products)
            {
                // Products excluded by ShouldSkipPositionForInventoryDocument are skipped without
                // using up an index.
                if (ShouldSkipPositionForInventoryDocument(doc, productItem)) continue;

                var quantity = Convert.ToDecimal(prodCount);
                // Each element quantity comes from quantityCalculationService, given the header's
                // current quantity, the element's per-set count and the element's default unit and
                // conversion factor; the per-set count itself is kept as UnitQuantity on the row.
                var elementQuantity = quantityCalculationService.CalculateSetElementQuantity(new SetElementQuantityRequest
                {
                    SetHeaderQuantity = setHeader.Quantity.Value,
                    UnitQuantity = quantity,
                    SetElementId = productItem.Id,
                    UnitOfMeassureDef = productItem.UnitOfMeassureDef,
                    ConversionFactorUomDef = Convert.ToDecimal(productItem.ConversionFactorUoMDef)
                });

                AddNewPosition(newPositions, doc, productItem, elementQuantity, quantity, DocumentPositionType.SetElement, index++);
            }
        }


        /// <summary>
        /// Builds one position, adds its light row to the document at once and records it in
        /// newPositions. Unlike CreateNewPositions, which only collects rows for a later bulk
        /// AddPositionsLight, each row here is in the document as soon as it is created.
        /// </summary>
        public void AddNewPosition(List<INewPosition> newPositions, BaseDocument doc, Product product, decimal quantity, decimal unitQuantity = 0, DocumentPositionType type = DocumentPositionType.Default, int? index = null)
        {
            var newPos = CreateNewPosition(doc, product, quantity, unitQuantity, type, index);

            AddPositionLight(doc, newPos.Position);

            newPositions.Add(newPos);
        }

        /// <summary>
        /// Builds a light position for product on doc without adding it to the document. Returns an
        /// empty NewPosition when CreatePositionLight has no row type for the document;
        /// AddPositionLight inserts nothing for the null Position of such a result. Flags, units,
        /// correction data and quantity are filled from the product and document, and unitQuantity
        /// is stored only on set elements.
        /// </summary>
        public INewPosition CreateNewPosition(BaseDocument doc, Product product, decimal quantity, decimal unitQuantity = 0, DocumentPositionType type = DocumentPositionType.Default, int? index = null)
        {
            var isCorrection = documentTypeService.IsCorrectionDocType((int)doc.BaseType.Value);
            var originalDocId = _baseDocumentHelperService.GetOriginalDocumentId(doc);

            var pos = CreatePositionLight(doc);

            if (pos == null)
            {
                return new NewPosition();
            }

            pos.ProductId = product.Id;
            pos.OrdinalNumber = 0;
            // OrdinalNumber, NodeId and ParentId are left at 0; the callers in this class run
            // ReindexPositions after inserting rows.
            pos.NodeId = 0;
            pos.ParentId = 0;
            pos.IsDocumentPosition = true;
            // A position created on a correction document type is marked as a new correction
            // position and carries the corrected and original document ids.
            pos.IsNewCorrectPosition = isCorrection;
            pos.OriginalDocumentId = originalDocId;
            pos.BaseType = (int)doc.BaseType.Value;
            pos.IsService = serviceExpenseService.IsServicePosition(product);
            pos.CorrectedDocumentId = doc.CorrectedDocumentId.Value;
            pos.EvidenceUnitOfMeasurement = product.UnitOfMeassure;
            pos.UnitOfMeasurement = product.UnitOfMeassureDef;
            pos.ConversionFactorUoM = (decimal)product.ConversionFactorUoMDef;
            pos.NoEditOfSet = product.NoEditOfSet;

            // The type decides the set flags here; InitialBasePosition below assigns the same
            // flags again and also replaces IsService.
            switch (type)
            {
                case DocumentPositionType.Set:
                    pos.IsSet = true;
                    pos.IsElementOfSet = false;
                    break;
                case DocumentPositionType.SetElement:
                    pos.IsSet = false;
                    pos.IsElementOfSet = true;
                    pos.UnitQuantity = unitQuantity;
                    break;
                default:
                    pos.IsSet = false;
                    pos.IsElementOfSet = false;
                    break;
            }

            InitialBasePosition(doc, pos, product, type);
            // SetQuantity comes after the unit fields and ConversionFactorUoM are set, because it
            // derives EvidenceQuantity from them.
            SetQuantity(pos, quantity);

            // _Index is set only when given; a null index leaves the light row's own default.
            if (index != null)
                pos._Index = index.Value;

            return new NewPosition()
            {
                Position = pos,
                Product = product
            };
        }

        /// <summary>
        /// Finishes a light row: sale rows first get service expense data from the document, then
        /// the set flags are reset and set from type, and IsService becomes true except for
        /// products of subtype 0 or 5. For Set and SetElement rows
        /// PriceOfSetCalculatedBasedOfElements becomes true when the row has no product (ProductId
        /// 0) or the product has that flag set.
        /// </summary>
        private void InitialBasePosition(BaseDocument doc, BasePositionLight position, Product product, DocumentPositionType type)
        {
            if (doc is SaleBaseDocument saleDoc && position is SaleBasePositionLight salePosition)
            {
                serviceExpenseService.InitializeServiceExpense(salePosition, saleDoc);
            }

            // Resetting here replaces whatever flags the caller already set, so type alone decides
            // them; for Default both set flags end false.
            position.IsSet = false;
            position.IsElementOfSet = false;
            position.IsService = true;

            switch (type)
            {
                case DocumentPositionType.Set:
                    position.IsSet = true;
                    //Skład paczki: Dla nowo dodawanych pozycji pobierana jest wartość z towaru obowiązująca podczas dodawania do dokumentu
                    position.PriceOfSetCalculatedBasedOfElements = position.ProductId == 0 || product.PriceOfSetCalculatedBasedOfElements;
                    break;
                case DocumentPositionType.SetElement:
                    position.IsElementOfSet = true;
                    //Skład paczki: Dla nowo dodawanych pozycji pobierana jest wartość z towaru obowiązująca podczas dodawania do dokumentu
                    position.PriceOfSetCalculatedBasedOfElements = position.ProductId == 0 || product.PriceOfSetCalculatedBasedOfElements;
                    break;
            }

            if (product.Subtype == 0 ||
                product.Subtype == 5)
            {
                position.IsService = false;
            }
        }
        /// <summary>
        /// Stores quantity and derives EvidenceQuantity as quantity times the factor returned by
        /// quantityCalculationService for the row's product and units; quantity 3 with factor 2
        /// gives evidence quantity 6.
        /// </summary>
        public void SetQuantity(BasePositionLight position, decimal quantity)
        {
            position.Quantity = quantity;
            position.EvidenceQuantity = GetRecalculateEvidenceQuantity(position.Quantity, position.ProductId, position.UnitOfMeasurement, position.EvidenceUnitOfMeasurement, position.ConversionFactorUoM);
        }

        /// <summary>
        /// The position's own ConversionFactorUoM is handed to GetConversionFactorUoM together with
        /// the product and both units; which factor is used is decided by that service.
        /// </summary>
        private decimal GetRecalculateEvidenceQuantity(
            decimal quantity,
            int productId,
            string unitOfMeasurement,
            string evidenceUnitOfMeasurement,
            decimal conversionFactorUoM)
        {
            return quantity * quantityCalculationService.GetConversionFactorUoM(productId, unitOfMeasurement, evidenceUnitOfMeasurement, conversionFactorUoM);
        }

        /// <summary>
        /// Thin wrapper so every reindex in this class goes through documentPositionsIndexer.
        /// </summary>
        private void ReindexPositions(BaseDocument doc)
        {
            documentPositionsIndexer.ReindexPositions(doc);
        }

        /// <summary>
        /// Fills the header from product with no parent, then each new element from its own product
        /// with product as its set. Sale elements take the header's VAT rate, and on sale documents
        /// the header's VAT register is refreshed once per element; finally each element takes the
        /// price and edit flags of the set product through UpdateElementsOfSet.
        /// </summary>
        private void FillElementsPositions(BaseDocument doc, BasePosition position, Product product, List<INewPosition> newPositions)
        {
            positionUpdaterService.UpdatePosition(position, doc, product, null);

            foreach (var newPos in newPositions)
            {
                positionUpdaterService.UpdatePosition(newPos.XSourceRow, doc, newPos.Product, product);

                // VatRateId is read and written through the ISimpleTypeWrapper<int> interface on
                // both sides.
                if (newPos.XSourceRow is SaleBasePosition saleElementPos && position is SaleBasePosition salePos)
                {
                    ((ISimpleTypeWrapper<int>)saleElementPos.VatRateId).Value = ((ISimpleTypeWrapper<int>)salePos.VatRateId).Value;

                    if (salePos is SalePosition salePosition && doc is SaleDocument saleDoc)
                    {
                        salePositionCalculationService.UpdateVatRegisterIncludingSets(salePosition, saleDoc);
                    }
                }

                UpdateElementsOfSet(newPos.XSourceRow, product);
            }
        }

        /// <summary>
        /// Recalculates every new sale element with MassCalculation and prices, then the header
        /// last, all with the field path from the event; rows that are not sale base positions on a
        /// sale base document are not calculated here.
        /// </summary>
        private void CalculateElementsPositions(ExecuteOperationArgs operationArgs, BaseDocument doc, BasePosition position, List<INewPosition> newPositions)
        {
            var fieldPath = GetFieldPath(operationArgs);

            foreach (var pos in newPositions)
            {
                if (pos.XSourceRow is SaleBasePosition saleElementPos &&
                    doc is SaleBaseDocument saleDoc)
                {
                    salePositionCalculationService.EfficientCalculation(saleDoc, saleElementPos as SaleBasePosition, RecalculateVariant.MassCalculation, fieldPath, prices: true);
                }
            }

            if (position is SaleBasePosition salePos && doc is SaleBaseDocument saleDoc1)
            {
                salePositionCalculationService.EfficientCalculation(saleDoc1, salePos, RecalculateVariant.MassCalculation, fieldPath, prices: true);
            }
        }

        /// <summary>
        /// Returns the event's FieldPath, or an empty string when there are no EventParams or the
        /// path is null.
        /// </summary>
        private string GetFieldPath(ExecuteOperationArgs operationArgs)
        {
            return operationArgs.GetParam("EventParams", (ExecuteEventOperationParams)null)?.FieldPath ?? String.Empty;
        }

        /// <summary>
        /// Copies the set product's price and edit flags onto an element; called after
        /// UpdatePosition, so these values replace any it set.
        /// </summary>
        private void UpdateElementsOfSet(BasePosition position, Product productSet)
        {
            position.PriceOfSetCalculatedBasedOfElements.Value = productSet.PriceOfSetCalculatedBasedOfElements;
            position.NoEditOfSet.Value = productSet.NoEditOfSet;
        }

        /// <summary>
        /// Removes the set row that has no elements, returns a result with a warning naming the
        /// product and also shows the same message in a popup. The warning's XPath falls back to
        /// the root "/" when the arguments carry none.
        /// </summary>
        public OperationResult OnInvalidProductSet(ExecuteOperationArgs operationArgs, BaseDocument doc, BasePosition position)
        {
            var productName = GetProductName(position);

            // remove empty set
            doc.DocumentPositions.Delete(position.NodeId.Value - 1);

            var result = metadataDTOFactory.GetResult(doc, operationArgs);

            result.Messages.Add(
                new DataFieldMessage
                {
                    Message = BaseDocumentMessages.SetWithoutElements(productName),
                    Severity = MessageSeverity.Warning,
                    XPath = operationArgs.DataXPath ?? "/",
                }
            );

            ShowEmptySetMessage(productName);

            return result;
        }

        /// <summary>
        /// Leaves the document unchanged and adds a warning naming the set; used when RemoveSet
        /// refused to delete elements.
        /// </summary>
        private OperationResult OnRelatedElementPositions(ExecuteOperationArgs operationArgs, BaseDocument doc, BasePosition position)
        {
            var productName = GetProductName(position);

            var result = metadataDTOFactory.GetResult(doc, operationArgs);

            result.Messages.Add(
                new DataFieldMessage
                {
                    Message = BaseDocumentMessages.SetElementsPositionsWithRelatedPositions(productName),
                    Severity = MessageSeverity.Warning,
                    XPath = operationArgs.DataXPath ?? "/",
                }
            );

            return result;
        }

        /// <summary>
        /// Uses the product name when the row has a product and the repository returns one with a
        /// name; a row without a product, an unknown product or a null name falls back to the row's
        /// Description.
        /// </summary>
        private string GetProductName(BasePosition position)
        {
            string productName;
            if (position.ProductId.Value != 0)
            {
                productName = productRepository.GetProduct(position.ProductId.Value)?.Name;
                if (productName == null)
                    productName = position.Description.Value;
            }
            else
                productName = position.Description.Value;
            return productName;
        }

        /// <summary>
        /// Maps the document class to the matching light row type: sale, foreign order, inventory,
        /// purchase or offer. Inventory rows get IsApprovedProductValue from the document and offer
        /// rows start with Discount 0. Any other document type gives null, which CreateNewPosition
        /// and AddSetPosition treat as nothing to add.
        /// </summary>
        private BasePositionLight CreatePositionLight(BaseDocument doc)
        {
            if (doc is SaleDocument)
            {
                return new SalePositionLight();
            }
            else if (doc is ForeignOrderDocument)
            {
                return new ForeignOrderPositionLight();
            }
            else if (doc is InventoryDocument invDoc)
            {
                return new InventoryPositionLight
                {
                    IsApprovedProductValue = invDoc.ShouldProductValueBeApproved(),
                };
            }
            else if (doc is PurchaseDocument)
            {
                return new PurchasePositionLight();
            }
            else if (doc is OfferDocument)
            {
                return new OfferPositionLight() { Discount = 0 };
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Inserts one light row into the document with the property set of its own type; a row of
        /// any other type, or null, is not inserted.
        /// </summary>
        private void AddPositionLight(BaseDocument doc, BasePositionLight pos)
        {
            if (pos is SalePositionLight salePos)
            {
                doc.DocumentPositions.AddItem<SalePositionLight, SalePosition>(salePos, SalePositionLight.Props);
            }
            else if (pos is ForeignOrderPositionLight forPos)
            {
                doc.DocumentPositions.AddItem<ForeignOrderPositionLight, ForeignOrderPosition>(forPos, ForeignOrderPositionLight.Props);
            }
            else if (pos is InventoryPositionLight invPos)
            {
                doc.DocumentPositions.AddItem<InventoryPositionLight, InventoryPosition>(invPos, InventoryPositionLight.Props);
            }
            else if (pos is PurchasePositionLight purPos)
            {
                doc.DocumentPositions.AddItem<PurchasePositionLight, PurchasePosition>(purPos, PurchasePositionLight.Props);
            }
            else if (pos is OfferPositionLight opfPos)
            {
                doc.DocumentPositions.AddItem<OfferPositionLight, OfferPosition>(opfPos, OfferPositionLight.Props);
            }
        }

        /// <summary>
        /// Inserts a blank element row (ProductId 0) into the set whose header has NodeId parentId,
        /// right after the set's last element, then reindexes and marks the positions modified.
        /// Returns the list index chosen for the row, even when the document type has no light row
        /// type and nothing was inserted. First throws InvalidOperationException if no row has
        /// NodeId parentId.
        /// </summary>
        private int AddSetPosition(BaseDocument doc, int parentId, bool priceOfSetCalculatedBasedOfElements, bool noEditOfSet, bool setDefaultQuanity = true)
        {
            var positions = doc.DocumentPositions.GetItems<BasePosition>();

            var indexedSet = positions
                .Select((p, i) => (index: i, position: p))
                .First(x => x.position.NodeId.Value == parentId);

            // lastAtSet is a value tuple, so when the set has no element LastOrDefault yields a
            // tuple with a null position rather than null, hence the checks on lastAtSet.position
            // below.
            var lastAtSet = positions
                .Select((p, i) => (index: i, position: p))
                .LastOrDefault(x => x.position.ParentId.Value == parentId);

            // With the header at list index 4 and its elements at 5 and 6, the new row goes to 7;
            // with no elements it goes to 5.
            var index = lastAtSet.position == null
                ? indexedSet.index + 1
                : lastAtSet.index + 1;

            var newPositionLight = CreatePositionLight(doc);

            if (newPositionLight != null)
            {
                newPositionLight._Index = index;
                newPositionLight.ProductId = 0;
                // Only the merge path in UpdateExistingPositionsOfSet asks for UnitQuantity 1; the
                // public AddSetPosition passes false.
                if (setDefaultQuanity)
                    newPositionLight.UnitQuantity = 1;
                newPositionLight.IsSet = false;
                newPositionLight.IsElementOfSet = true;
                newPositionLight.PriceOfSetCalculatedBasedOfElements = priceOfSetCalculatedBasedOfElements;
                newPositionLight.NoEditOfSet = noEditOfSet;
                newPositionLight.IsDocumentPosition = true;
                // OriginalDocumentId is copied from the set's last element, or 0 when the set has
                // no elements yet.
                newPositionLight.OriginalDocumentId = lastAtSet.position?.OriginalDocumentId.Value ?? 0;
                SetVatRatesAndRegister(newPositionLight, indexedSet.position, doc);
                AddPositionLight(doc, newPositionLight);
                ReindexPositions(doc);
                doc.DocumentPositions.SetModified();
            }

            return index;
        }

        /// <summary>
        /// Gives a new element the VAT rate of its set header on sale base rows; plain sale rows
        /// also get the document's domestic VAT rate and the header's VAT register, or register 0
        /// when the header is not a SalePosition.
        /// </summary>
        private void SetVatRatesAndRegister(BasePositionLight newPosition, BasePosition headerOfSet, BaseDocument doc)
        {
            if (newPosition is SaleBasePositionLight saleNewPosition && headerOfSet is SaleBasePosition saleHeaderOfSet)
            {
                saleNewPosition.VatRateId = saleHeaderOfSet.VatRateId.Value;
            }
            if (newPosition is SalePositionLight saleSaleNewPosition)
            {
                saleSaleNewPosition.DomesticVatRateId = saleBasePositionUpdateService.GetDomesticVatRateId(doc as SaleBaseDocument);
                saleSaleNewPosition.VatRegister = (headerOfSet as SalePosition) != null
                    ? (headerOfSet as SalePosition).VatRegister.Value
                    : 0; //default value
            }
        }

        /// <summary>
        /// Merges the elements of product into the existing set with NodeId parentId. An element
        /// already in the set (same ProductId and ParentId) gets its per-set count added to
        /// EvidenceQuantity and its Quantity recomputed; a missing one gets a new row filled from
        /// the element's product and recalculated.
        /// </summary>
        private void UpdateExistingPositionsOfSet<T>(BaseDocument doc, Product product, string fieldPath, int parentId, bool priceOfSetCalculatedBasedOfElements, bool noEditOfSet, ExecuteOperationArgs operationArgs)
            where T : BasePosition
        {
            var positions = doc.DocumentPositions.GetItems<T>();
            var productSet = GetProductsFromSet(product.Id);
            var newProductSet = productSetHelperService.GetProductSet<T>(doc, parentId);
            // Quantity changes are reported with the path of the quantity field: every "ProductId"
            // in the event's field path is replaced with "Quantity".
            var quantityFieldPath = fieldPath.Replace("ProductId", "Quantity");

            foreach (var productItem in productSet)
            {
                var quantity = Convert.ToDecimal(productItem.prodCount);
                // Only the first matching row in the set is updated when several share the
                // product.
                var existingPos = positions.FirstOrDefault(x => x.ProductId.Value == productItem.product.Id && x.ParentId.Value == parentId);

                if (existingPos != null)
                {
                    // Evidence quantity 4 plus a count of 2 gives 6; with ConversionFactorUoM 2
                    // the quantity becomes 3.
                    existingPos.EvidenceQuantity.Value += quantity;
                    existingPos.Quantity.SetValueWithValueChanged(existingPos.EvidenceQuantity.Value / existingPos.ConversionFactorUoM.Value, operationArgs);
                }
                else
                {
                    AddSetPosition(doc, parentId, priceOfSetCalculatedBasedOfElements, noEditOfSet, true);
                    // The positions are listed again so the row just inserted by AddSetPosition is
                    // included; it is found as the last row whose ParentId is parentId.
                    positions = doc.DocumentPositions.GetItems<T>();
                    var newPosition = positions.Last(x => x.ParentId.Value == parentId);

                    newPosition.EvidenceQuantity.Value = quantity;
                    newPosition.UnitOfMeasurement.Value = productItem.product.UnitOfMeassureDef;
                    newPosition.ConversionFactorUoM.Value = (decimal)productItem.product.ConversionFactorUoMDef;
                    // When the product has no default conversion factor,
                    // quantityCalculationService supplies one; a factor of 0 would make the
                    // division below throw DivideByZeroException.
                    if(newPosition.ConversionFactorUoM.Value == 0)
                        newPosition.ConversionFactorUoM.Value = quantityCalculationService.GetConversionFactorUoM(productItem.product.Id, newPosition.UnitOfMeasurement.Value, newPosition.EvidenceUnitOfMeasurement.Value);
                    newPosition.EvidenceUnitOfMeasurement.Value = productItem.product.UnitOfMeassure;
                    newPosition.PriceRounding.Value = productItem.product.Rounding;
                    newPosition.ProductId.Value = productItem.product.Id;
                    // Quantity is derived from evidence quantity as for existing rows: evidence 6
                    // with factor 3 gives 2.
                    newPosition.Quantity.SetValueWithValueChanged(newPosition.EvidenceQuantity.Value / newPosition.ConversionFactorUoM.Value, operationArgs);

                    // The new row is then filled from the element's product, given the header's
                    // VAT rate and recalculated with the quantity field path.
                    UpdateNewPositionOfSet(doc, newPosition, newProductSet, productItem.product, quantityFieldPath, Convert.ToDecimal(productItem.prodCount));
                }
            }
        }
        /// <summary>
        /// Fills position from product through positionUpdaterService and, on sale documents with a
        /// sale set header, copies the header's VAT rate and recalculates the row with
        /// MassCalculation and prices.
        /// </summary>
        private void UpdateNewPositionOfSet(BaseDocument doc, BasePosition position, BasePosition positionSet, Product product, string fieldPath, decimal quantity = 1m)
        {
            positionUpdaterService.UpdatePosition(position, doc, product, null);

            if (doc is SaleBaseDocument saleDoc && position is SaleBasePosition salePos && positionSet is SaleBasePosition saleSetPos)
            {
                salePos.VatRateId.Value = saleSetPos.VatRateId.Value;
                salePositionCalculationService.EfficientCalculation(saleDoc, salePos, RecalculateVariant.MassCalculation, fieldPath, prices: true);
            }
        }

        /// <summary>
        /// Turns the selected list indices into positions in selection order: selected indices [2,
        /// 0] give the rows at 2 and 0, and an index past the end contributes nothing.
        /// </summary>
        private IEnumerable<BasePosition> GetSelectedItems(IEnumerable<BasePosition> positions, ExecuteOperationArgs args)
        {
            var posi = positions.Select((p, i) => (index: i, position: p));
            return args.GetParam<IEnumerable<int>>("SelectedItems", null).ToList().SelectMany(i => posi.Where(p => p.index == i)).Select(p => p.position).ToList();
        }

        /// <summary>
        /// Runs checks in a fixed order and returns the first error: a non-editable set, no
        /// selection, a selected row outside any set, more than one set-related row selected, then
        /// a correction document. Ok is returned only when all pass.
        /// </summary>
        private OperationResult Validate(BaseDocument doc, ExecuteOperationArgs args, bool noEditOfSet = false)
        {
            if (noEditOfSet)
                return Result.Error(args, "Komplet nie podlega edycji");

            var positions = doc.DocumentPositions.GetItems<BasePosition>();
            var selectedPositions = GetSelectedItems(positions, args);

            if (!selectedPositions.Any())
            {
                return Result.Error(args, "Nie zaznaczono żadnego kompletu, do którego można dodać pozycję.");
            }

            // One plain row among the selection fails the whole request, even if a set row is also
            // selected.
            if (selectedPositions.Any(e => (!e.IsSet.Value && !e.IsElementOfSet.Value)))
            {
                return Result.Error(args, "Nie można dodać pozycji kompletu do elementu, który nie jest kompletem.");
            }

            var orgDocId = selectedPositions.First().OriginalDocumentId.Value;


            // Every set-related row counts, so selecting a header together with one of its own
            // elements is rejected as well.
            if (selectedPositions.Count(e => e.IsSet.Value || e.IsElementOfSet.Value) > 1)
            {
                return Result.Error(args, "Zaznaczono więcej niż jeden komplet.");
            }

            if (doc.IsCorrection.Value)
            {
                return Result.Error(args, "Do korekt nie można dodawać elementów kompletu.");
            }

            return Result.Ok(args);
        }

        /// <summary>
        /// Recalculates reservations for pos. On inventory documents a set header is not reserved
        /// itself; each of its elements is recalculated instead. Other inventory rows are
        /// recalculated directly, and rows of every other document type go through the general
        /// RecalculateReservations.
        /// </summary>
        private void DoReservation(BaseDocument doc, ExecuteOperationArgs args, BasePosition pos)
        {
            if (doc is InventoryDocument invDoc && pos is InventoryPosition invPos && pos.IsSet.Value)
            {
                productSetHelperService.GetElementsOfSet<InventoryPosition>(doc, pos.NodeId.Value).ToList().ForEach(e => reservationsService.RecalculateInventoryReservations(invDoc, e, args));
            }
            else if (doc is InventoryDocument invDoc1 && pos is InventoryPosition invPos1)
            {
                reservationsService.RecalculateInventoryReservations(invDoc1, invPos1, args);
            }
            else
            {
                reservationsService.RecalculateReservations(doc, pos, args);
            }
        }

        /// <summary>
        /// Attaches foreign order data to new advance invoice elements. Rows are requested for as
        /// many positions as were created, for the related foreign order of a sale document (0
        /// otherwise) and the set id from the event (0 if not an int), and are handed out in order,
        /// one per SalePosition element.
        /// </summary>
        private void FillExtendedData(ExecuteEventOperationParams eventParams, BaseDocument doc, List<INewPosition> newPositions)
        {
            int relForeignOrderDociment = 0;
            if (doc is SaleDocument sDoc)
            {
                relForeignOrderDociment = sDoc.RelatedForeignOrderDocumentId.Value;
            }


            int setID = 0;
            if (eventParams.NewValue is int ChangedProductSetID)
            {
                setID = ChangedProductSetID;
            }

            // With three new sale elements and rows A, B and C returned, the first element gets A,
            // the second B and the third C.
            List<ExtendedDataDBO> extendedDataList = foreignOrderRepository.GetForeignOrderElementOfSetExtendedData(newPositions.Count(), relForeignOrderDociment, setID);
            if (extendedDataList.Any())
            {
                foreach (INewPosition Position in newPositions)
                {

                    if (Position.XSourceRow is SalePosition salePositionChild)
                    {

                        // Each element gets a new RelationZp pointing to the row's Id, both
                        // PriceGross and PriceListPriceGross take the row's Price, and
                        // ForSettlement is copied; the used row is removed so the next element
                        // takes the next one.
                        RelationZp newZpRelation = salePositionChild.RelationsZp.AddNew<RelationZp>();
                        ExtendedDataDBO firstPosition = extendedDataList.FirstOrDefault();
                        newZpRelation.ZpId.Value = firstPosition.Id;
                        extendedDataList.Remove(firstPosition);
                        salePositionChild.PriceGross.Value = salePositionChild.PriceListPriceGross.Value = firstPosition.Price;
                        salePositionChild.ForSettlement.Value = firstPosition.ForSettlement;
                    }
                }
                extendedDataList.Clear();
            }


        }

        /// <summary>
        /// Opens a popup for a ProductCount record with OK and Cancel, using the ProductCount
        /// metadata and a data operations service built by serviceFactory. isSet is written into
        /// the record and picks the window title; the caller reads the result data back into the
        /// record.
        /// </summary>
        public PopupServiceResult SetWithoutPriceConfigurationDialog(ProductCount productCount, bool isSet = false)
        {
            var dataOperationsService = (ProductCountDataOperationService)serviceFactory.ConstructService(typeof(ProductCountDataOperationService));
            productCount.IsSet.Value = isSet;
            var arguments = new PopupServiceArgs
            {
                DataMetadata = dataMetadataService.GetDataMetadataXml("ProductCount"),
                UiMetadata = uIMetadataRepository.GetUIMetadata("ProductCount"),
                InitialData = ((MetadataDTOWrapper)productCount).Xml,
                PossibleButtons = Common.Interfaces.PossibleResults.OKCancel,
                DataOperationsService = dataOperationsService
            };

            var presentationArgs = new PopupServicePresentationArgs
            {
                Title = isSet ? "Komplet towarów" : "Zestaw towarów",
                Width = 450,
                Height = 250,
                WindowType = Common.Metadata.API.Enums.WindowType.CustomWindow,
                IsSingleInstanceWindow = false
            };

            return popupUIService.Show(arguments, presentationArgs);
        }

        /// <summary>
        /// Builds, without inserting, light positions for the given product ids at amount each;
        /// AddNewPositions inserts them in bulk. Indices continue from the current count, so a
        /// document with 4 rows gets new rows at 4, 5, 6 and so on. Missing products,
        /// inventory-excluded products and empty sets are skipped with a message; inactive products
        /// only produce a warning and are still added.
        /// </summary>
        private List<INewPosition> CreateNewPositions(IEnumerable<int> productIdList, BaseDocument doc, decimal amount, bool useElement)
        {
            var index = doc.DocumentPositions.Count;
            List<INewPosition> newPositions = new List<INewPosition>();
            var fetchedProductsList = productRepository.GetProducts(productIdList as IList<int>);
            if (fetchedProductsList == null) return newPositions;
            foreach (var product in fetchedProductsList)
            {
                if (product == null)
                {
                    popupUIService.ShowMessage("Towar ze skopiowanej pozycji nie istnieje lub został usunięty.");
                    continue;
                }
                if (!product.IsActive)
                {
                    popupUIService.ShowMessage(BaseDocumentMessages.ProductNotActive(product.Shortcut), default(Common.Interfaces.PossibleResults), Common.Interfaces.MessageType.Warning);
                }
                if (ShouldSkipPositionForInventoryDocument(doc, product))
                {
                    popupUIService.ShowMessage(InventoryDocumentMessages.GetProductIsServiceMessage(product.Shortcut));
                    continue;
                }
                if (IsSetEmpty(product))
                {
                    ShowEmptySetMessage(product.Shortcut);
                    continue;
                }

                // Subtype 2 products are unpacked into plain Default rows without a header; when
                // useElement is set the count is asked for in a dialog, and a cancelled dialog
                // skips the product.
                if (product.Subtype == 2)
                {
                    var productCount = GetProductCount(useElement, product, amount);

                    if (productCount < 0)
                        continue;

                    var productsElementsList = productRepository.GetProductElements(product.Id);

                    #region Pozycja Złożona
                    foreach (var prodElement in productsElementsList)
                    {
                        var fetchedProduct = productRepository.GetProduct(prodElement.ElementId);

                        if (ShouldSkipPositionForInventoryDocument(doc, fetchedProduct))
                        {
                            continue;
                        }

                        var prodQuantity = Convert.ToDecimal(prodElement.Count);
                        var elementQuantity = quantityCalculationService.CalculateSetElementQuantity(new SetElementQuantityRequest
                        {
                            SetHeaderQuantity = productCount,
                            UnitQuantity = prodQuantity,
                            SetElementId = fetchedProduct.Id,
                            UnitOfMeassureDef = fetchedProduct.UnitOfMeassureDef,
                            ConversionFactorUomDef = Convert.ToDecimal(fetchedProduct.ConversionFactorUoMDef)
                        });

                        // Each element uses the chosen count as header quantity in the element
                        // quantity calculation, while its per-set count is passed as unitQuantity,
                        // which CreateNewPosition keeps only on SetElement rows.
                        newPositions.Add(CreateNewPosition(doc, fetchedProduct, elementQuantity, prodQuantity, DocumentPositionType.Default, index++));
                    }
                    #endregion
                }
                else if (product.Subtype == 3)
                {
                    var multiplier = amount;

                    // Subtype 3 either gets a Set header holding amount, with elements computed
                    // for one set (multiplier 1), or, when the document adds sets without a
                    // header, no header and elements computed for the count from GetProductCount.
                    if (!doc.ShoudAddSetWithoutHeader())
                    {
                        //datowy komplet
                        newPositions.Add(CreateNewPosition(doc, product, amount, 0, DocumentPositionType.Set, index++));
                        multiplier = 1;
                    }
                    else
                    {
                        //wartościowy komplet
                        var productCount = GetProductCount(useElement, product, amount);
                        if (productCount < 0)
                            continue;
                        multiplier = productCount;
                    }

                    var productElements = productRepository.GetProductElements(product.Id);
                    // Elements are loaded in one call and ordered by Shortcut; each element's
                    // count is found again by matching its ElementId.
                    var productsAtSet = productRepository.GetProducts(productElements.Select(e => e.ElementId).ToList())?.OrderBy(p => p.Shortcut).ToList();

                    var items = productsAtSet?.Select(s => (s, productElements.FirstOrDefault(p => p.ElementId == s.Id).Count)).ToList();
                    items?.ForEach(setElem =>
                    {
                        if (ShouldSkipPositionForInventoryDocument(doc, setElem.Item1))
                        {
                            return;
                        }

                        // Element rows are SetElement under a header, or Default when the document
                        // adds sets without a header.
                        var type = doc.ShoudAddSetWithoutHeader() ? DocumentPositionType.Default : DocumentPositionType.SetElement;
                        var quantity = Convert.ToDecimal(setElem.Count);

                        var elementQuantity = quantityCalculationService.CalculateSetElementQuantity(new SetElementQuantityRequest
                        {
                            SetHeaderQuantity = multiplier,
                            UnitQuantity = quantity,
                            SetElementId = setElem.Item1.Id,
                            UnitOfMeassureDef = setElem.Item1.UnitOfMeassureDef,
                            ConversionFactorUomDef = Convert.ToDecimal(setElem.Item1.ConversionFactorUoMDef)
                        });

                        newPositions.Add(CreateNewPosition(doc, setElem.Item1, elementQuantity, quantity, type, index++));
                    });
                }
                else
                {
                    // Anything else becomes one Default row with amount as its quantity.
                    newPositions.Add(CreateNewPosition(doc, product, amount, 0, DocumentPositionType.Default, index++));
                }
            }
            return newPositions;
        }

        /// <summary>
        /// Finds the copied row that is an element of this pasted set: its ParentId must be the set
        /// row's NodeId and its ProductId the element's id, and both the element record and the set
        /// row must belong to set. Returns null when none matches.
        /// </summary>
        private IClipboardPositionDTO GetElementOfSetDuringPasteFromClipboard(IClipboardPositionDTO setFromClipboard, Product set, ProductElement elementOfSet, IEnumerable<IClipboardPositionDTO> productOfSetToAddWithQuantityList)
        {
            return productOfSetToAddWithQuantityList.FirstOrDefault(x => x.ParentId == setFromClipboard.NodeId
                                                        && x.ProductId == elementOfSet.ElementId
                                                        && elementOfSet.ProductSetId == set.Id
                                                        && setFromClipboard.ProductId == set.Id);
        }

        /// <summary>
        /// Decides whether a pasted element row already has its set header on the document; only
        /// rows of PositionType ElementOfSet can give true. On foreign orders a header matches by
        /// description when it has no product, or by ParentProductId otherwise, and counts only if
        /// its stock status is not Normal and it lies at or after the first matching Normal header.
        /// On other documents any set header with product ParentProductId counts.
        /// </summary>
        public bool IsPastedFromClipboardElementOfSetHaveParentOnDocument(BaseDocument doc, IClipboardPositionDTO productItem)
        {

            if (doc is ForeignOrderDocument && productItem.PositionType == PositionType.ElementOfSet)
            {
                IEnumerable<ForeignOrderPosition> itemsToCheck = doc.DocumentPositions.GetItems<ForeignOrderPosition>().Where(x => x.IsSet.Value == true
                    && productItem.PositionType == PositionType.ElementOfSet
                    && ((x.ProductId.Value == 0 && x.Description.Value == productItem.ParentDescription)
                        || (x.ProductId.Value != 0 && productItem.ParentProductId is not null && x.ProductId.Value == productItem.ParentProductId.Value)));

                // setStockHeader is the first matching header with Normal status; when there is
                // none the threshold below is -1, so any non-Normal matching header qualifies.
                ForeignOrderPosition setStockHeader = itemsToCheck.FirstOrDefault(x => x.StockStatus.Value == EnumExtension.GetDescription(ForeignOrderDocumentStateEnum.Normal));

                // Matching headers at NodeId 2 with Normal status and NodeId 7 with another status
                // give true, since 7 is not below 2; if every matching header has Normal status
                // the result is false.
                return itemsToCheck.FirstOrDefault(x => x.StockStatus.Value != EnumExtension.GetDescription(ForeignOrderDocumentStateEnum.Normal)
                    && x.NodeId.Value >= (setStockHeader?.NodeId.Value ?? -1)
                    && ((x.ProductId.Value == 0 && x.Description.Value == productItem.ParentDescription)
                        || (x.ProductId.Value != 0 && productItem.ParentProductId is not null && x.ProductId.Value == productItem.ParentProductId.Value))) != null;
            }
            else
            {
                return productItem.ParentProductId is not null && doc.DocumentPositions.GetItems<BasePosition>().FirstOrDefault(x => x.IsSet.Value && productItem.PositionType == PositionType.ElementOfSet && x.ProductId.Value == productItem.ParentProductId.Value) != null;
            }
        }

        /// <summary>
        /// Refuses a paste only when descriptions are pasted into a foreign order and one of the
        /// set ids already exists there as a set header with Normal stock status and a product. For
        /// ids [10, 12] and such a header with product 12 the result is false; every other case
        /// returns true.
        /// </summary>
        public bool CanPasteSetFromCardIndex(BaseDocument doc, IList<int> setFromDbId, ArticleReselected pasteType)
        {
            if (pasteType == ArticleReselected.Descriptions && doc is ForeignOrderDocument)
            {
                if (setFromDbId?.Any() == true)
                {
                    return doc.DocumentPositions.GetItems<ForeignOrderPosition>().FirstOrDefault(x => x.IsSet.Value == true && x.StockStatus.Value == EnumExtension.GetDescription(ForeignOrderDocumentStateEnum.Normal) && x.ProductId.Value != 0 && setFromDbId.Contains(x.ProductId.Value)) == null;
                }
            }
            return true;
        }

        /// <summary>
        /// Clipboard counterpart of CreateNewPositions: builds, without inserting, positions from
        /// copied rows, each carrying a copied description, unit and quantity through
        /// SetFromINewPositionAndClipboard for AddNewPositions to apply. The SetElementStatus of
        /// each copied row decides whether set elements are rebuilt, and copied element rows whose
        /// header is already on the document become SetElement rows.
        /// </summary>
        private List<INewPositionClipboard> CreateNewPositions(IEnumerable<IClipboardPositionDTO> productIdList, BaseDocument doc, bool useElement, IEnumerable<IClipboardPositionDTO> productOfSetToAddWithQuantityList)
        {

            var index = doc.DocumentPositions.Count;
            List<INewPositionClipboard> newPositions = new List<INewPositionClipboard>();

            foreach (var productItem in productIdList)
            {
                var fetchedProduct = productRepository.GetProduct(productItem.ProductId);
                if (fetchedProduct == null)
                {
                    popupUIService.ShowMessage("Towar ze skopiowanej pozycji nie istnieje lub został usunięty.");
                    continue;
                }
                if (!fetchedProduct.IsActive)
                {
                    popupUIService.ShowMessage(BaseDocumentMessages.ProductNotActive(fetchedProduct.Shortcut), default(Common.Interfaces.PossibleResults), Common.Interfaces.MessageType.Warning);
                }
                if (ShouldSkipPositionForInventoryDocument(doc, fetchedProduct))
                {
                    popupUIService.ShowMessage(InventoryDocumentMessages.GetProductIsServiceMessage(fetchedProduct.Shortcut));
                    continue;
                }
                if (IsSetEmpty(fetchedProduct))
                {
                    ShowEmptySetMessage(fetchedProduct.Shortcut);
                    continue;
                }
                // Computed for every copied row, but only the element-of-set branch below uses it.
                var isPastedFromClipboardElementOfSetHaveParentOnDocument = IsPastedFromClipboardElementOfSetHaveParentOnDocument(doc, productItem);
                if (fetchedProduct.Subtype == 2)
                {
                    var setQuantity = GetProductCount(useElement, fetchedProduct, productItem.Quantity);

                    if (setQuantity < 0)
                        continue;

                    var productsElementsList = productRepository.GetProductElements(productItem.ProductId);

                    #region Pozycja Złożona
                    foreach (var prodElement in productsElementsList)
                    {
                        var fetchedProduct2 = productRepository.GetProduct(prodElement.ElementId);
                        if (ShouldSkipPositionForInventoryDocument(doc, fetchedProduct2))
                        {
                            continue;
                        }

                        IClipboardPositionDTO productFromClipboardToAddCountPositionList = null;
                        // On inventory documents, when the copied row's status is
                        // SetIsElementOfSet, an element is added only if a matching copied element
                        // row exists, and that row's quantity replaces the element's per-set count
                        // in the quantity calculation.
                        if(doc is InventoryDocument && productItem.SetElementStatus == SetElementStatus.SetIsElementOfSet)
                        {
                            productFromClipboardToAddCountPositionList = GetElementOfSetDuringPasteFromClipboard(productItem, fetchedProduct, prodElement, productOfSetToAddWithQuantityList);
                            if (productFromClipboardToAddCountPositionList == null)
                            {
                                continue;
                            }
                        }
                        else if(!(doc is InventoryDocument) && productItem.SetElementStatus == SetElementStatus.SetIsElement)
                        {
                            // On other documents a SetIsElement status skips every element of a
                            // subtype 2 product, so such a row adds nothing.
                            continue;
                        }

                        var prodQuantity = Convert.ToDecimal(prodElement.Count);
                        var elementQuantity = quantityCalculationService.CalculateSetElementQuantity(new SetElementQuantityRequest
                        {
                            SetHeaderQuantity = setQuantity,
                            UnitQuantity = productFromClipboardToAddCountPositionList != null ? productFromClipboardToAddCountPositionList.Quantity : prodQuantity,
                            SetElementId = fetchedProduct2.Id,
                            UnitOfMeassureDef = fetchedProduct2.UnitOfMeassureDef,
                            ConversionFactorUomDef = Convert.ToDecimal(fetchedProduct2.ConversionFactorUoMDef)
                        });

                        var position = CreateNewPosition(doc, fetchedProduct2, elementQuantity, prodQuantity, DocumentPositionType.Default, index++);
                        INewPositionClipboard positionClipboard = new NewPositionClipboard();
                        positionClipboard.SetFromINewPositionAndClipboard((position), productFromClipboardToAddCountPositionList?.Description, productFromClipboardToAddCountPositionList?.UnitOfMeasurement, productFromClipboardToAddCountPositionList?.Quantity);
                        newPositions.Add(positionClipboard);
                    }
                    #endregion
                }
                else if (fetchedProduct.Subtype == 3)
                {
                    // The copied quantity goes to the header when one is created; elements are
                    // then computed for one set, as in the id-based variant.
                    var multiplier = productItem.Quantity;

                    if (!doc.ShoudAddSetWithoutHeader())
                    {
                        //datowy komplet
                        var newPosition = CreateNewPosition(doc, fetchedProduct, productItem.Quantity, 0, DocumentPositionType.Set, index++);
                        INewPositionClipboard newNewPosition = new NewPositionClipboard();
                        newNewPosition.SetFromINewPositionAndClipboard(newPosition, productItem.Description, productItem.UnitOfMeasurement, productItem.Quantity);
                        newPositions.Add(newNewPosition);
                        multiplier = 1;
                    }
                    else
                    {
                        //wartościowy komplet
                        var setQuantity = GetProductCount(useElement, fetchedProduct, productItem.Quantity);
                        if (setQuantity < 0)
                            continue;
                        multiplier = setQuantity;
                    }

                    var productElements = productRepository.GetProductElements(productItem.ProductId);
                    var productsAtSet = productRepository.GetProducts(productElements.Select(e => e.ElementId).ToList())?.OrderBy(p => p.Shortcut).ToList();

                    var items = productsAtSet?.Select(s => (s, productElements.FirstOrDefault(p => p.ElementId == s.Id)?.Count??0)).ToList();
                    foreach (var setElem in items)
                    {

                        if (ShouldSkipPositionForInventoryDocument(doc, setElem.Item1))
                        {
                            continue;
                        }


                        // Elements of a subtype 3 product are rebuilt only when the copied row's
                        // status is SetIsElement; otherwise only the header, if any, is added.
                        if (productItem.SetElementStatus == SetElementStatus.SetIsElement)
                        {
                            if(productItem.PositionType == PositionType.ElementOfSet && productItem.NoEditOfSet)
                            {
                                // Setting NoEditOfSet on the loaded element product makes
                                // CreateNewPosition copy it onto the element row.
                                setElem.Item1.NoEditOfSet = true;
                            }


                            var type = doc.ShoudAddSetWithoutHeader() ? DocumentPositionType.Default : DocumentPositionType.SetElement;
                            var quantity = Convert.ToDecimal(setElem.Item2);
                            var elementQuantity = quantityCalculationService.CalculateSetElementQuantity(new SetElementQuantityRequest
                            {
                                SetHeaderQuantity = multiplier,
                                UnitQuantity = quantity,
                                SetElementId = setElem.Item1.Id,
                                UnitOfMeassureDef = setElem.Item1.UnitOfMeassureDef,
                                ConversionFactorUomDef = Convert.ToDecimal(setElem.Item1.ConversionFactorUoMDef)
                            });

                            var newPosition = CreateNewPosition(doc, setElem.Item1, elementQuantity, quantity, type, index++);
                            INewPositionClipboard newPositionClipboard = new NewPositionClipboard();
                            // Element rows carry the description, unit and quantity of the copied
                            // set row, not of any copied element row.
                            newPositionClipboard.SetFromINewPositionAndClipboard(newPosition, productItem.Description, productItem.UnitOfMeasurement, productItem.Quantity);
                            newPositions.Add(newPositionClipboard);
                        }
                    };
                }


                else if (!(doc is PurchaseBaseDocument) 
                    && productItem.PositionType == PositionType.ElementOfSet 
                    && productItem.ParentProductId is not null 
                    && isPastedFromClipboardElementOfSetHaveParentOnDocument)
                {
                    // parentProduct is loaded by the copied row's own product id; ParentProductId
                    // appears only as SetElementId in the quantity request, with header quantity 1
                    // and the copied quantity as unit quantity. Purchase base documents never take
                    // this branch.
                    var parentProduct = productRepository.GetProduct(fetchedProduct.Id);
                    if(productItem.NoEditOfSet)
                    {
                        parentProduct.NoEditOfSet = true;
                    }
                    DocumentPositionType typeOfSetToAddFromClipboard = DocumentPositionType.SetElement;
                    var quantity = productItem.Quantity;
                    var elQuantity = quantityCalculationService.CalculateSetElementQuantity(new SetElementQuantityRequest
                    {
                        SetHeaderQuantity = 1,
                        UnitQuantity = quantity,
                        SetElementId = productItem.ParentProductId.Value,
                        UnitOfMeassureDef = parentProduct.UnitOfMeassureDef,
                        ConversionFactorUomDef = Convert.ToDecimal(parentProduct.ConversionFactorUoMDef)
                    });
                    var newPositionOfSet = CreateNewPosition(doc, parentProduct, elQuantity, quantity, typeOfSetToAddFromClipboard, index++);
                    INewPositionClipboard newPositionOfSetClipboard = new NewPositionClipboard();
                    newPositionOfSetClipboard.SetFromINewPositionAndClipboard(newPositionOfSet, productItem?.Description, productItem?.UnitOfMeasurement, productItem?.Quantity);
                    newPositions.Add(newPositionOfSetClipboard);
                }
                else
                {
                    // A plain copied row, or an element whose header is not on the document,
                    // becomes a Default row with the copied quantity.
                    var newPosition = CreateNewPosition(doc, fetchedProduct, productItem.Quantity, 0, DocumentPositionType.Default, index++);
                    INewPositionClipboard newPositionClipboard = new NewPositionClipboard();
                    newPositionClipboard.SetFromINewPositionAndClipboard(newPosition, productItem.Description, productItem.UnitOfMeasurement, productItem.Quantity);
                    newPositions.Add(newPositionClipboard);
                }

            }


            return newPositions;
        }
        /// <summary>
        /// Shows the shared empty-set message for the given name or shortcut.
        /// </summary>
        private void ShowEmptySetMessage(string productName)
        {
            popupUIService.ShowMessage(BaseDocumentMessages.SetWithoutElements(productName));
        }

        /// <summary>
        /// True only for products of subtype 2 or 3 with no element records; any other product is
        /// never reported empty.
        /// </summary>
        public bool IsSetEmpty(Product product)
        {
            bool isEmptySet = product.Subtype == 3 || product.Subtype == 2;
            if (!isEmptySet) return false;
            return productRepository.GetProductElements(product.Id).Count == 0;
        }

        /// <summary>
        /// Returns amount unchanged unless useElement asks for the dialog. A cancelled dialog
        /// returns -1, which every caller treats as skip; an OK with a count of 0 or less falls
        /// back to amount. For amount 2, entering 5 gives 5 and entering 0 gives 2.
        /// </summary>
        private decimal GetProductCount(bool useElement, Product product, decimal amount)
        {
            decimal productCount = amount;
            if (useElement)
            {
                var value = metadataDTOFactory.Create<ProductCount>("ProductCount", useFactoryDefault: true);
                value.Name.Value = product.Name;
                value.Count.Value = amount;

                var isSet = product.Subtype == 3;
                var result = SetWithoutPriceConfigurationDialog(value, isSet);
                if (result.OperationResult != Common.Interfaces.MessageResult.OK)
                    return decimal.MinusOne;

                // The popup's result data is read back into the same record to pick up the edited
                // count.
                value.Xml = result.ResultData;
                productCount = value.Count.Value;
                if (productCount <= 0)
                {
                    productCount = amount;
                }
            }

            return productCount;
        }

        /// <summary>
        /// Bulk counterpart of AddPositionLight: casts every row to the light type of the document
        /// class and adds them in one call; other document types add nothing.
        /// </summary>
        private void AddPositionsLight(BaseDocument doc, IEnumerable<BasePositionLight> pos)
        {
            if (doc is SaleDocument)
            {
                doc.DocumentPositions.AddItems<SalePositionLight, SalePosition>(pos.Cast<SalePositionLight>().ToList(), SalePositionLight.Props);
            }
            else if (doc is ForeignOrderDocument)
            {
                doc.DocumentPositions.AddItems<ForeignOrderPositionLight, ForeignOrderPosition>(pos.Cast<ForeignOrderPositionLight>().ToList(), ForeignOrderPositionLight.Props);
            }
            else if (doc is InventoryDocument)
            {
                doc.DocumentPositions.AddItems<InventoryPositionLight, InventoryPosition>(pos.Cast<InventoryPositionLight>().ToList(), InventoryPositionLight.Props);
            }
            else if (doc is PurchaseDocument)
            {
                doc.DocumentPositions.AddItems<PurchasePositionLight, PurchasePosition>(pos.Cast<PurchasePositionLight>().ToList(), PurchasePositionLight.Props);
            }
            else if (doc is OfferDocument)
            {
                doc.DocumentPositions.AddItems<OfferPositionLight, OfferPosition>(pos.Cast<OfferPositionLight>().ToList(), OfferPositionLight.Props);
            }
        }

        /// <summary>
        /// Adds positions for product ids in a fixed order: build rows, update them from their
        /// products, insert all, reindex, then for each row calculate after product change and
        /// recalculate reservations, create inventory deliveries, recalculate the whole document
        /// and mark it modified. Both progress callbacks may be null; startupProgress gets the
        /// number of rows and setProgress fires once per row.
        /// </summary>
        public List<INewPosition> AddNewPositions(IEnumerable<int> productIdList, BaseDocument doc, decimal amount, bool useElement, bool multilink, ExecuteOperationArgs operationArgs, Action<int> startupProgress, Action setProgress)
        {
            var newPositions = CreateNewPositions(productIdList, doc, amount, useElement);

            Product product = null;
            // The set product passed to UpdatePosition follows the row order: a header sets it,
            // its elements keep it, a plain row clears it. For rows [header S, element a, element
            // b, plain p], S, a and b get S and p gets null.
            foreach (var p in newPositions)
            {
                if (p.Position.IsSet) product = p.Product;
                else if (!p.Position.IsElementOfSet) product = null;

                positionUpdaterService.UpdatePosition(p.Position, doc, p.Product, product);
            }

            // Rows are inserted only after all are updated, and are reindexed before XSourceRow is
            // read in the loop below.
            AddPositionsLight(doc, newPositions.Select(x => x.Position));

            ReindexPositions(doc);

            startupProgress?.Invoke(newPositions.Count);
            var fieldPath = GetFieldPath(operationArgs);
            foreach (var pos in newPositions)
            {
                setProgress?.Invoke();
                positionCalculatorService.CalculateAfterProductChange(pos.XSourceRow, doc, fieldPath, multilink, operationArgs);
                DoReservation(doc, operationArgs, pos.XSourceRow);
            }

            // Deliveries are created only for inventory documents that are not releases.
            CreateDeliveries(doc, newPositions);

            positionCalculatorService.RecalculateDocument(doc);
            doc.DocumentPositions.SetModified();

            return newPositions;
        }

        /// <summary>
        /// Clipboard counterpart of the id-based AddNewPositions. After each row is updated from
        /// its product, the copied unit and description replace the updated ones and the conversion
        /// factor is looked up for the resulting unit. Copied quantities of set elements are
        /// applied only after every row has been calculated, through the full position at the row's
        /// _Index.
        /// </summary>
        public List<INewPositionClipboard> AddNewPositions(IEnumerable<IClipboardPositionDTO> productIdList, BaseDocument doc, bool useElement, bool multilink, ExecuteOperationArgs operationArgs, Action setProgress, IEnumerable<IClipboardPositionDTO> productOfSetToAddWithQuantityList)
        {
            var newPositions = CreateNewPositions(productIdList, doc, useElement, productOfSetToAddWithQuantityList);

            Product product = null;
            foreach (var p in newPositions)
            {
                if (p.Position.IsSet) product = p.Product;
                else if (!p.Position.IsElementOfSet) product = null;

                positionUpdaterService.UpdatePosition(p.Position, doc, p.Product, product);

                if (p.CopiedUnitOfMeassure != null)
                {
                    p.Position.UnitOfMeasurement = p.CopiedUnitOfMeassure;
                }
                if (p.CopiedDescription != null)
                {
                    p.Position.Description = p.CopiedDescription;
                }
                // A factor of exactly 1 leaves the row as built; any other factor is stored and,
                // when a quantity was copied, EvidenceQuantity is recomputed from it, so a copied
                // quantity 3 with factor 2 gives 6.
                var conversionFactorUoM = quantityCalculationService.GetConversionFactorUoM(p.Position.ProductId, p.Position.UnitOfMeasurement, p.Position.EvidenceUnitOfMeasurement);
                if (conversionFactorUoM != 1)
                {
                    p.Position.ConversionFactorUoM = conversionFactorUoM;
                    if (p.Quantity != null)
                    {
                        p.Position.EvidenceQuantity = GetRecalculateEvidenceQuantity(p.Quantity.Value, p.Position.ProductId, p.Position.UnitOfMeasurement, p.Position.EvidenceUnitOfMeasurement, p.Position.ConversionFactorUoM);
                    }
                }
            }

            AddPositionsLight(doc, newPositions.Select(x => x.Position));

            ReindexPositions(doc);

            var fieldPath = GetFieldPath(operationArgs);
            foreach (var pos in newPositions)
            {
                setProgress?.Invoke();
                positionCalculatorService.CalculateAfterProductChange(pos.XSourceRow, doc, fieldPath, multilink, operationArgs);
            }


            //Ustawienie ilości dla dodanych elementów kompletu
            var allPositions = doc.DocumentPositions.GetItems<BasePositionLight>(props: BasePositionLight.Props);
            // Rows that are not elements, or have no copied quantity, keep the quantity from
            // calculation; every row, element or not, gets its reservations recalculated.
            foreach (var newPos in newPositions)
            {
                if (newPos.Position.IsElementOfSet)
                {
                    if (newPos.Quantity != null)
                    {
                        var pos = doc.DocumentPositions.Get<BasePosition>(newPos.Position._Index);
                        pos?.Quantity.SetValueWithValueChanged(newPos.Quantity.Value, operationArgs);
                    }
                }
                DoReservation(doc, operationArgs, newPos.XSourceRow);
            }

            // The clipboard rows are copied into a List<INewPosition>, the type CreateDeliveries
            // takes.
            var newPositions2 = newPositions.ToList<INewPosition>();
            CreateDeliveries(doc, newPositions2);

            positionCalculatorService.RecalculateDocument(doc);
            doc.DocumentPositions.SetModified();

            return newPositions;
        }

        /// <summary>
        /// For inventory documents that are not releases, rebuilds deliveries for the full
        /// inventory positions behind the new rows; other documents are left alone.
        /// </summary>
        private void CreateDeliveries(BaseDocument doc, List<INewPosition> newPositions)
        {
            if (doc is InventoryDocument invDoc && !invDoc.IsRelease.Value)
            {
                var inventoryPositions = newPositions.Select(x => x.Position.GetXSourceRow<InventoryPosition>()).ToList();
                deliveryService.ReCreateDelivery(invDoc, inventoryPositions);
            }
        }

        /// <summary>
        /// True for subtype 1 products on inventory documents; callers skip such products, silently
        /// for set elements and with a message for top-level products.
        /// </summary>
        private bool ShouldSkipPositionForInventoryDocument(BaseDocument document, Product product)
        {
            var isServiceAndInventory = (document is InventoryDocument) && product.Subtype == 1;
            return isServiceAndInventory;
        }

        /// <summary>
        /// Pairs a product with its count while GetProductsFromForeignOrder builds its result list.
        /// </summary>
        public class AdvanceInvoiceSetElements
        {
            public Product product { get; set; }
            public double productCount { get; set; }
        }
    }
}

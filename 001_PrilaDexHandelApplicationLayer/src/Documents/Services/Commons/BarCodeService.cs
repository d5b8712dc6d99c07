/*
 * Turns a scanned bar code on a document into a document position. The code is looked up to a
 * product and unit, the product is validated, and the unit is checked against the work parameters.
 * Then either the quantity of an existing matching position is raised or a new position is added.
 * When quantities are summed, sets (and composite products on inventory documents) are expanded
 * into their components first. Every value change goes through SetValueWithValueChanged with one
 * shared parameter dictionary. The public method reports the index of the touched row to its
 * caller.
 */
using System.Collections.Generic;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Handel.ApplicationLayer.Documents.Consts;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Metadata.Repositories;
using PrilaDex.Handel.BusinessLayer.Metadata.Entities.Products;
using System.Linq;
using PrilaDex.Common.Interfaces;
using PrilaDex.Handel.Interfaces.Repositories.WorkParameters;
using Product = PrilaDex.Handel.BusinessLayer.Metadata.Entities.Products.Product;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services.Commons
{
    public class BarCodeService : IBarCodeService
    {
        private readonly IProductBarCodeRepository productBarCodeRepository;
        private readonly IWorkParametersRepository workParametersRepository;
        private readonly IProductRepository productRepository;
        private readonly IMetadataDTOFactory metadataDTOFactory;
        private readonly IPopupUIService popupUIService;

        /// <summary>
        /// Built once in the constructor and passed to every position change and new position, so
        /// all calls share the SessionWithoutGUI = true entry.
        /// </summary>
        private Dictionary<string, object> AdditionalParams { get; }

        public BarCodeService(IProductBarCodeRepository productBarCodeRepository, IWorkParametersRepository workParametersRepository, IProductRepository productRepository, IMetadataDTOFactory metadataDTOFactory, IPopupUIService popupUIService)
        {
            this.productBarCodeRepository = productBarCodeRepository;
            this.workParametersRepository = workParametersRepository;
            this.productRepository = productRepository;
            this.metadataDTOFactory = metadataDTOFactory;
            this.popupUIService = popupUIService;
            AdditionalParams = new Dictionary<string, object> { { "SessionWithoutGUI", true } };
        }

        /// <summary>
        /// The bar code field is cleared and the refreshed document result is returned on every
        /// path, whether or not a product was found or added.
        /// </summary>
        public OperationResult SetProductByBarCode(BaseDocument doc, ExecuteOperationArgs args)
        {
            int? rowIndex = null;
            // An unknown bar code only shows a message and leaves rowIndex null, so the result
            // carries no row data.
            ProductBarCode barCodeData = productBarCodeRepository.GetBarCodeDataByBarCodeValue(doc.BarCode.Value);
            if (barCodeData != null)
                rowIndex = SetProductByBarCode(doc, args, barCodeData.ProductId, barCodeData.UnitTypeName);
            else
                popupUIService.ShowMessage(BaseDocumentMessages.InvalidBarcode(doc.BarCode.Value));

            // Clearing happens even after a failed lookup, so the next scan starts from an empty
            // field.
            doc.BarCode.Value = string.Empty;
            OperationResult result = metadataDTOFactory.GetResult(doc, args);
            // Row keys are added only when a row was touched. A row left with zero quantity
            // additionally gets BlockUpdateOnValueChanged.
            if (rowIndex.HasValue)
            {
                result["CurrentRowIndex"] = rowIndex.Value;
                result["UpdateWithoutValidation"] = true;
                if (doc.DocumentPositions.Get<BasePosition>(rowIndex.Value).Quantity.Value == 0)
                    result["BlockUpdateOnValueChanged"] = true;
            }

            return result;
        }

        /// <summary>
        /// Returns null when validation fails or the user answers No to the unit question.
        /// Otherwise it returns the zero-based index of the last row touched.
        /// </summary>
        private int? SetProductByBarCode(BaseDocument doc, ExecuteOperationArgs args, int productId, string unitTypeName)
        {
            int? rowIndex = null;
            Product product = productRepository.GetProduct(productId);
            if (!ValidateProduct(doc, product))
                return null;
            string unitOfMeasure = product.GetUnit(unitTypeName);
            // A non-default unit is kept only if work parameters allow unit changes on a position;
            // that check is asked separately for services. Otherwise any answer except No falls
            // back to the default unit. Example: a code for 'box' on a product whose default is
            // 'pcs', without permission and answered Yes, gives 'pcs'.
            if (product.UnitOfMeassureDef != unitOfMeasure && !workParametersRepository.CanChangeUnitOfMeasurementOnPosition(product.Subtype == (short)ProductSubtype.Service))
            {
                if (popupUIService.ShowQuestion(BaseDocumentMessages.InvalidProductUnitOfMeassure(product.Shortcut)) == MessageResult.No)
                    return null;
                unitOfMeasure = product.UnitOfMeassureDef;
            }
            // Summing adds to a matching position. Otherwise every scan appends a new position
            // with quantity 1.
            if (workParametersRepository.ShouldSumQuantityAfterBarCodeAdd())
                rowIndex = IncrementElementQuantity(doc, args, product, unitOfMeasure);
            else
                rowIndex = AddNewElement(doc, args, productId, 1, unitOfMeasure);
            // The positions collection is marked modified only when some row was actually touched.
            if (rowIndex != null)
                doc.DocumentPositions.SetModified();
            return rowIndex;
        }

        /// <summary>
        /// True for sets on any document, and for composite products only on inventory documents.
        /// Such products are entered as their component lines, not as themselves.
        /// </summary>
        private bool OnlyAddProductComponents(BaseDocument doc, short productType)
        {
            return productType == (short)ProductSubtype.Set ||
                   (doc is InventoryDocument && productType == (short)ProductSubtype.Composite);
        }

        private int? IncrementElementQuantity(BaseDocument doc, ExecuteOperationArgs args, Product product, string unitOfMeassure)
        {
            int? rowIndex = null;
            IEnumerable<BusinessLayer.Metadata.Entities.Products.ProductElement> elementsToAdd;
            // Components come from the repository with their counts. Otherwise the product itself
            // is wrapped as a single element with count 1, so one loop serves both cases.
            if (OnlyAddProductComponents(doc, product.Subtype))
                elementsToAdd = productRepository.GetProductElements(product.Id);
            else
                elementsToAdd = new[] { new BusinessLayer.Metadata.Entities.Products.ProductElement { ElementId = product.Id, Count = 1, ProductSetId = 0 } };

            foreach (BusinessLayer.Metadata.Entities.Products.ProductElement el in elementsToAdd)
            {
                // Only the first position with the same product and unit that is not part of a set
                // is reused. Example: product 5 in 'pcs' on a row with quantity 2 becomes quantity
                // 3.
                BasePosition editPosition = doc.DocumentPositions.GetItems<BasePosition>()
                    .Where(p => p.ProductId.Value == el.ElementId && !p.IsElementOfSet.Value && p.UnitOfMeasurement.Value == unitOfMeassure).FirstOrDefault();

                if (editPosition != null)
                    rowIndex = IncrementElementQuantity(doc, editPosition, args, (decimal)el.Count);
                else
                    rowIndex = AddNewElement(doc, args, el.ElementId, (decimal)el.Count, unitOfMeassure);

            }
            // With several components this is the row of the last component processed. An empty
            // component list leaves it null, so nothing is marked modified.
            return rowIndex;
        }

        private int? AddNewElement(BaseDocument doc, ExecuteOperationArgs args, int productId, decimal numberOfElements, string unitOfMeassure)
        {
            // The count is taken before adding because AddNewPosition may append more than one
            // row, and the loop below must cover each of them.
            int posCount = doc.DocumentPositions.Count;
            BasePosition newPos = doc.AddNewPosition(args, productId, additionalArgs: AdditionalParams);
            if (newPos == null)
                return null;
            for (int i = posCount; i < doc.DocumentPositions.Count; i++)
            {
                BasePosition p = doc.DocumentPositions.Get<BasePosition>(i);
                // Only rows still at zero receive numberOfElements. Rows that already got a
                // quantity during the add are left as they are.
                if (p.Quantity.Value == 0)
                    p.Quantity.SetValueWithValueChanged(numberOfElements, args, AdditionalParams);
            }
            // The unit is set only when it differs, which avoids a needless change event.
            if (newPos.UnitOfMeasurement.Value != unitOfMeassure)
                newPos.UnitOfMeasurement.SetValueWithValueChanged(unitOfMeassure, args, AdditionalParams);
            // NodeId is one-based here, so subtracting 1 gives the row index that callers pass to
            // Get. Example: NodeId 4 gives row 3.
            return newPos.NodeId.Value - 1;
        }

        private int? IncrementElementQuantity(BaseDocument doc, BasePosition pos, ExecuteOperationArgs args, decimal numberOfElements)
        {
            pos.Quantity.SetValueWithValueChanged(pos.Quantity.Value + numberOfElements, args, AdditionalParams);
            return pos.NodeId.Value - 1;
        }

        /// <summary>
        /// Rejects a missing product, an inactive product, or a service on an inventory document;
        /// the last case is shown as an error rather than a message. Each rejection shows its text
        /// and returns false.
        /// </summary>
        private bool ValidateProduct(BaseDocument doc, Product product)
        {
            if (product == null)
            {
                popupUIService.ShowMessage("Błędny identyfikator towaru.");
                return false;
            }
            if (!product.IsActive)
            {
                popupUIService.ShowMessage(BaseDocumentMessages.InvalidInactiveProduct(product.Name));
                return false;
            }
            if (doc is InventoryDocument && product.Subtype == (short)ProductSubtype.Service)
            {
                popupUIService.ShowError(InventoryDocumentMessages.GetProductIsServiceMessage(product.Shortcut));
                return false;
            }
            return true;
        }
    }
}

/*
 * Handles products that appear more than once on a document. When work parameter 1210 equals 1, it
 * counts matching positions and shows a Yes/No popup that names the earlier position number from
 * lpService. It then turns the answers into cancel decisions or lists of product ids to drop. The
 * popup result is read as a pair (answer was Yes, apply-to-all checkbox ticked), which the private
 * checker turns into (cancel, checkbox). Separately, it merges added or pasted products into
 * existing positions by raising their quantity, recalculating sale positions where needed. It
 * returns the ids that found no position and clears the caller's input list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Handel.BusinessLayer.Enums;
using PrilaDex.Handel.Interfaces.DTO.Positions;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Metadata.Helpers;
using PrilaDex.Handel.Interfaces.Metadata.Repositories;
using PrilaDex.Handel.Interfaces.Repositories.WorkParameters;
using PrilaDex.Handel.Interfaces.Services.Documents;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using ProductBL = PrilaDex.Handel.BusinessLayer.Metadata.Entities.Products.Product;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services.Commons
{
    public class DoubleProductInfoWithGui : IDoubleProductInfoWithGui
    {
        private readonly IWorkParametersRepository workParametersRepository;
        private readonly IPopupUIService popupUIService;
        private readonly IProductRepository productRepository;
        private readonly ILpService lpService;
        private readonly ISalePositionCalculationService salePositionCalculationService;

        public DoubleProductInfoWithGui(IWorkParametersRepository workParametersRepository, 
            IPopupUIService popupUIService, 
            IProductRepository productRepository, 
            ILpService lpService,
            ISalePositionCalculationService salePositionCalculationService)
        {
            this.workParametersRepository = workParametersRepository;
            this.popupUIService = popupUIService;
            this.productRepository = productRepository;
            this.lpService = lpService;
            this.salePositionCalculationService = salePositionCalculationService;
        }

        /// <summary>
        /// The duplicate checks run only when work parameter 1210 has numeric value 1. Any other
        /// value makes them return false or an empty list without reading the document.
        /// </summary>
        private bool ShouldInform() => workParametersRepository.GetParameterById(1210).NumericValue == 1;

        /// <summary>
        /// Returns true when the user declines to reuse a product already on the document. With
        /// isSet false the product counts as doubled only in two or more positions, which fits the
        /// position at selectedIndex already carrying it; with isSet true one position is enough.
        /// </summary>
        public bool CancelDoubleProductIfCheckDoubleProductParameterIsSet(ProductBL product, BaseDocument doc, int? selectedIndex, bool isSet = false)
        {
            if (!ShouldInform())
                return false;

            var positions = doc.DocumentPositions.GetItems<BasePositionLight>(BasePositionLightPropertyHelper.DoubleProductCheckProperties);

            var resultCheck = CheckIfDoubleAndIfShouldCancelAddProduct(positions, product, isSet);
            if (resultCheck.Item1)
            {
                // On cancel outside set mode, the product id on the source row of the selected
                // position is reset to 0. Last throws if no position has that _Index, and a null
                // or negative index skips the reset.
                if (!isSet)
                    if (selectedIndex != null && selectedIndex >= 0)
                        positions.Last(p => p._Index == selectedIndex).GetXSourceRow<BasePosition>().ProductId.Value = 0;
                return true;
            }
            return false;
        }

        /// <summary>
        /// The ref flags carry the user's choice across products and back to the caller. While
        /// applyToAll is false each product is checked and may prompt; remove takes the cancel
        /// decision and applyToAll takes the checkbox. Once applyToAll is true, no further prompts
        /// appear and the last remove value applies to every remaining product, doubled or not.
        /// Example: ids A, B and C with only A doubled; answering No with the checkbox ticked
        /// returns A, B and C.
        /// </summary>
        public IList<int> GetDoubledProductsToRemove(BaseDocument doc, IList<int> productIds, ref bool applyToAll, ref bool remove, bool visibleApplyToAll)
        {
            var prodIdsToRemove = new List<int>();
            if (!ShouldInform())
                return prodIdsToRemove;

            var products = productRepository.GetProducts(productIds);
            var positions = doc.DocumentPositions.GetItems<BasePositionLight>(BasePositionLightPropertyHelper.DoubleProductCheckProperties);

            foreach (var product in products)
            {
                if (!applyToAll)
                {
                    // Checked in set mode, so one existing position with the same id already
                    // counts as a duplicate.
                    var resultCheck = CheckIfDoubleAndIfShouldCancelAddProduct(positions, product, true, visibleApplyToAll);
                    remove = resultCheck.Item1;
                    applyToAll = resultCheck.Item2;
                }
                if (remove)
                    prodIdsToRemove.Add(product.Id);
            }
            return prodIdsToRemove;
        }

        /// <summary>
        /// Same loop, but here the local applyToAll holds the cancel decision and remove holds the
        /// checkbox state. Prompting stops once the checkbox is ticked, and the last cancel
        /// decision then applies to every later product. The checkbox is offered only when more
        /// than one product is processed.
        /// </summary>
        public IList<int> GetDoubledProductsToRemove(BaseDocument doc, IList<int> productIds)
        {
            var prodIdsToRemove = new List<int>();
            if (!ShouldInform())
                return prodIdsToRemove;

            // These starting values matter only if there are no products, because remove starts
            // false and the first iteration overwrites both.
            var applyToAll = true;
            var remove = false;
            var products = productRepository.GetProducts(productIds);
            var positions = doc.DocumentPositions.GetItems<BasePositionLight>(BasePositionLightPropertyHelper.DoubleProductCheckProperties);

            foreach (var product in products)
            {
                if (!remove)
                {
                    var resultCheck = CheckIfDoubleAndIfShouldCancelAddProduct(positions, product, true, products.Count > 1);
                    applyToAll = resultCheck.Item1;
                    remove = resultCheck.Item2;
                }
                if (applyToAll)
                    prodIdsToRemove.Add(product.Id);
            }
            return prodIdsToRemove;
        }

        /// <summary>
        /// Returns (cancel, checkbox ticked). A product that is not doubled gives (false, false)
        /// with no popup; otherwise the Yes answer is inverted, so No means cancel.
        /// </summary>
        private Tuple<bool, bool> CheckIfDoubleAndIfShouldCancelAddProduct(IList<BasePositionLight> positions, ProductBL product, bool isSet = false, bool visibleApplyToAll = false)
        {
            if (IsProductDoubled(positions, product, isSet))
            {
                var result = AskIfShouldAddDoubledProduct(positions, product, visibleApplyToAll);
                return new Tuple<bool, bool>(!result.Item1, result.Item2);
            }
            return new Tuple<bool, bool>(false, false);
        }

        /// <summary>
        /// Example: with positions holding ids 5, 5 and 7 and product 5, count is 2, so the product
        /// is doubled in both modes. With a single position of id 5, it is doubled only when isSet
        /// is true.
        /// </summary>
        private bool IsProductDoubled(IList<BasePositionLight> positions, ProductBL product, bool isSet = false)
        {
            var count = positions.Count(p => p.ProductId == product?.Id);
            return isSet ? count > 0 : count > 1;
        }

        /// <summary>
        /// Finds the earlier position by product id, or by description when both ids are 0. It also
        /// requires an equal unit (null taken as empty), IsSet and IsElementOfSet. With no such
        /// position it returns (true, false), meaning add without asking.
        /// </summary>
        public Tuple<bool, bool> AskIfShouldAddDoubledProduct(IList<BasePositionLight> positions, string productDescription, string unitOfMeasurement, bool isSet, bool isElementOfSet, int productId, bool visibleApplyToAll)
        {
            var position = positions
                .FirstOrDefault(p => ((productId != 0 && p.ProductId != 0 && p.ProductId == productId) || (productId == 0 && p.ProductId == 0 && p.Description == productDescription)) && (p.UnitOfMeasurement ?? "") == unitOfMeasurement && p.IsSet == isSet && p.IsElementOfSet == isElementOfSet);

            if (position == null) return new Tuple<bool, bool>(true, false);

            // An empty position number from lpService switches to the message that names no
            // position.
            var lp = lpService.GetLp(position, positions.ToList());
            string message = string.IsNullOrEmpty(lp) ? "Towar '" + productDescription + "' został już umieszczony na dokumencie. \nCzy użyć go ponownie?" :
            "Towar '" + productDescription + "' został już umieszczony w pozycji nr " + lp + ".\nCzy użyć go ponownie?";

            var msgResult = popupUIService.ShowMessage(message, PossibleResults.YesNo, MessageType.Question, null, visibleApplyToAll);
            // The result is a flag combination: the checkbox bit is read separately and masked out
            // before comparing with Yes, so Yes with the checkbox still counts as Yes.
            bool checkOption = (msgResult & MessageResult.CheckBoxSelected) == MessageResult.CheckBoxSelected;

            return new Tuple<bool, bool>(((msgResult & ~MessageResult.CheckBoxSelected) == MessageResult.Yes), checkOption);
        }

        private Tuple<bool, bool> AskIfShouldAddDoubledProduct(IList<BasePositionLight> positions, ProductBL product, bool visibleApplyToAll = false)
        {
            // First cannot fail here, because this is reached only after IsProductDoubled found at
            // least one position with this id.
            var position = positions.First(p => p.ProductId == product?.Id);
            var lp = lpService.GetLp(position, positions.ToList());
            string message = string.IsNullOrEmpty(lp) ? "Towar '" + product.Name + "' został już umieszczony na dokumencie. \nCzy użyć go ponownie?" :
            "Towar '" + product.Name + "' został już umieszczony w pozycji nr " + lp + ".\nCzy użyć go ponownie?";

            var msgResult = popupUIService.ShowMessage(message, PossibleResults.YesNo, MessageType.Question, null, visibleApplyToAll);
            bool checkOption = (msgResult & MessageResult.CheckBoxSelected) == MessageResult.CheckBoxSelected;

            return new Tuple<bool, bool>(((msgResult & ~MessageResult.CheckBoxSelected) == MessageResult.Yes), checkOption);
        }
        /// <summary>
        /// Each id found on a position that is not an element of a set gets the quantity added
        /// there; ids with no such position are returned for the caller to add. Positions are read
        /// once, so a repeated id adds up on the same position: ids [5, 5] with quantity 2 raise
        /// one position by 4.
        /// </summary>
        public IList<int> SumQuantitiesExistingPositions(BaseDocument doc, IList<int> productIdList, decimal quantity, string fieldPath)
        {
            var productIdResultList = new List<int>();
            var positions = doc.DocumentPositions.GetItems<SaleBasePositionLight>(SaleBasePositionLight.Props);
            foreach (var productId in productIdList)
            {
                var position = positions.FirstOrDefault(p => p.ProductId == productId && p.IsElementOfSet == false);
                if (position != null)
                {
                    position.Quantity += quantity;
                    // The changed light position is written back to the document before the
                    // recalculation request is built from it.
                    doc.DocumentPositions.SetItem(position, SaleBasePositionLight.Props);

                    // Only sale documents are recalculated, keeping the price; other document
                    // types get just the new quantity.
                    if(doc is SaleBaseDocument)
                    {
                        var calcRequest = new EfficientCalculationRequest()
                        {
                            Document = doc as SaleBaseDocument,
                            Position = position.GetXSourceRow<SaleBasePosition>(),
                            Calculation = RecalculateVariant.WithoutPriceChange,
                            FieldPath = fieldPath,
                            Prices = true,
                            PositionLight = position,
                        };
                        salePositionCalculationService.EfficientCalculation(calcRequest);
                    }                  
                }
                else
                    productIdResultList.Add(productId);
            }
           
            // Empties the caller's list; the returned list is a separate copy.
            productIdList.Clear();
            return productIdResultList.ToList();
        }

        /// <summary>
        /// Clipboard variant: items are matched on product id, unit (null as empty), description
        /// and position type, and unmatched product ids are returned. setProgress, if given, runs
        /// once for each merged item, and the input list is cleared at the end.
        /// </summary>
        public IList<int> SumQuantitiesExistingPositions(BaseDocument doc, IList<IClipboardPositionDTO> productIdList, string fieldPath, ExecuteOperationArgs operationArgs, Action setProgress)
        {
            var productIdResultList = new List<int>();
            if (doc is SaleBaseDocument)
            {
                SaleBaseDocument saleBaseDocument = doc as SaleBaseDocument;
                var positions = doc.DocumentPositions.GetItems<SaleBasePositionLight>(SaleBasePositionLight.Props);
                foreach (var productItem in productIdList)
                {
                    bool productItemIsElementOfSet = productItem.PositionType == PositionType.ElementOfSet;
                    bool productItemIsSet = productItem.PositionType == PositionType.Set;
                    SaleBasePositionLight position = null;
                    // An element of a set first looks for a position under the same ParentId, and
                    // a set for one with the same NodeId. If that fails, the generic match below
                    // may pick any position of the same type, for example an element under a
                    // different parent.
                    if (productItemIsElementOfSet)
                    {
                        position = positions.FirstOrDefault(p => p.ProductId == productItem.ProductId &&
                                                                 (p.UnitOfMeasurement ?? "") == productItem.UnitOfMeasurement &&
                                                                 p.IsElementOfSet == true &&
                                                                 p.ParentId == productItem.ParentId &&
                                                                 p.Description == productItem.Description);
                    }
                    else if (productItemIsSet)
                    {
                        position = positions.FirstOrDefault(p => p.ProductId == productItem.ProductId &&
                                                                 (p.UnitOfMeasurement ?? "") == productItem.UnitOfMeasurement &&
                                                                 p.IsSet == true &&
                                                                 p.NodeId == productItem.NodeId &&
                                                                 p.Description == productItem.Description);
                    }
                        
                    if(position == null)
                        position = positions.FirstOrDefault(p => p.ProductId == productItem.ProductId &&
                                                                  (p.UnitOfMeasurement ?? "") == productItem.UnitOfMeasurement &&
                                                                  p.IsElementOfSet == productItemIsElementOfSet &&
                                                                  p.IsSet==productItemIsSet &&
                                                                  p.Description == productItem.Description);                        

                    if (position != null)
                    {
                        // Every match gets the write-back and the price-preserving recalculation,
                        // since the document is known to be a sale document here.
                        position.Quantity += productItem.Quantity;
                        doc.DocumentPositions.SetItem(position, SaleBasePositionLight.Props);
                        var calcRequest = new EfficientCalculationRequest()
                        {
                            Document = saleBaseDocument,
                            Position = position.GetXSourceRow<SaleBasePosition>(),
                            Calculation = RecalculateVariant.WithoutPriceChange,
                            FieldPath = fieldPath,
                            Prices = true,
                            PositionLight = position,
                        };
                        salePositionCalculationService.EfficientCalculation(calcRequest);

                        setProgress?.Invoke();
                    }
                    else
                        productIdResultList.Add(productItem.ProductId);
                }
            }
            else
            {
                foreach (var productItem in productIdList)
                {
                    // Inventory positions must also match the position type; identity is by
                    // product id, or by description when the position's id is 0. The quantity goes
                    // through SetValueWithValueChanged with operationArgs and the position is
                    // marked modified, with no recalculation.
                    if (doc is InventoryDocument)
                    {
                        var positions = doc.DocumentPositions.GetItems<InventoryPosition>();
                        var position = positions.FirstOrDefault(p => (p.UnitOfMeasurement.Value ?? "") == productItem.UnitOfMeasurement &&
                                                                   ((productItem.PositionType == PositionType.Set && p.IsSet.Value == true) || (productItem.PositionType == PositionType.ElementOfSet && p.IsElementOfSet.Value == true) || (productItem.PositionType == PositionType.Default && p.IsElementOfSet.Value == false && p.IsSet.Value == false)) &&
                                                                  ((p.ProductId.Value == 0 && p.Description.Value == productItem.Description) || (p.ProductId.Value != 0 && p.ProductId.Value == productItem.ProductId)));
                        if (position != null)
                        {
                            position.Quantity.SetValueWithValueChanged(position.Quantity.Value + productItem.Quantity, operationArgs);
                            position.SetModified();
                            setProgress?.Invoke();
                        }
                            
                        else
                            productIdResultList.Add(productItem.ProductId);
                    }
                    else
                    {
                        // Other documents accept any position that is not a set, with the same
                        // unit and identity rules as inventory.
                        var positions = doc.DocumentPositions.GetItems<BasePosition>();
                        var position = positions.FirstOrDefault(p => p.IsSet.Value == false &&
                                                                      (p.UnitOfMeasurement.Value ?? "") == productItem.UnitOfMeasurement &&
                                                                      ((p.ProductId.Value == 0 && p.Description.Value == productItem.Description) || (p.ProductId.Value != 0 && p.ProductId.Value == productItem.ProductId)));
                        if (position != null)
                        {
                            position.Quantity.SetValueWithValueChanged(position.Quantity.Value + productItem.Quantity, operationArgs);
                            position.SetModified();
                            setProgress?.Invoke();
                        }
                            
                        else
                            productIdResultList.Add(productItem.ProductId);
                    }
                }
            }
            productIdList.Clear();
            return productIdResultList;
        }

    }
}

/*
 * Keeps a sale document's refundable deposit lines (returnable packaging) in step with its
 * positions. A full rebuild reads every position, deletes the existing deposit lines and regroups
 * the quantities by package name. Incremental handlers for changes to quantity, product or unit of
 * measure compute a quantity delta and send it through the private UpdatePackage overloads.
 * UpdatePackage adjusts the deposit line with the same package name, deletes the line when its
 * quantity reaches zero, and creates a line when none exists. Every public entry point except the
 * issued-document variant returns at once for correction documents.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Common.Business.Interfaces;
using PrilaDex.Common.Business.Interfaces.Common;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.ApplicationLayer.Server;
using PrilaDex.Handel.BusinessLayer.Metadata.Entities.Products;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Metadata.Repositories;
using PrilaDex.Handel.Interfaces.Services.Documents;
using ProductPackage = PrilaDex.Handel.BusinessLayer.Metadata.Entities.Products.ProductPackage;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services
{
    /// <summary>
    /// Deposit lines are matched by PackageName rather than by PackageId. For each product, the
    /// package used is the first one flagged both IsIncluded and IsActive.
    /// </summary>
    public class RefundableDepositsCalculationService : IRefundableDepositsCalculationService
    {
        /// <summary>
        /// Used only to persist the package data of issued documents after a rebuild.
        /// </summary>
        private readonly IDocumentPackagesRepository _documentPackagesRepository;
        private readonly IProductRepository _productRepository;
        /// <summary>
        /// Drives the progress display during a full rebuild only.
        /// </summary>
        private readonly IOperationProgressService _operationProgressService;
        
        /// <summary>
        /// Supplies per-unit conversion factors when a position's unit of measure changes.
        /// </summary>
        private readonly IQuantityCalculationService _quantityCalculationService;

        public RefundableDepositsCalculationService(IDocumentPackagesRepository documentPackagesRepository, 
            IProductRepository productRepository, IOperationProgressService operationProgressService,
            IQuantityCalculationService quantityCalculationService)
        {
            _documentPackagesRepository = documentPackagesRepository;
            _productRepository = productRepository;
            _operationProgressService = operationProgressService;
            _quantityCalculationService = quantityCalculationService;
        }

        /// <summary>
        /// Przelicza ułożone opakowanie po każdej zmianie ilości na dokumencie
        /// </summary>
        /// <param name="saleDocument">Dokument</param>
        /// <param name="salePosition">Pozycja na dokumencie</param>
        /// <param name="oldQuantity">Ilość przed zmianą</param>
        /// <param name="newQuantity">Ilość po zmianie</param>
        public void UpdateDocumentRefundableDepositAfterQuantityChange(SaleDocument saleDocument, SalePosition salePosition, decimal oldQuantity, decimal newQuantity, int? positionIndex = null)
        {
            // Correction documents keep their deposit lines unchanged.
            if (saleDocument.IsCorrection.Value) return;
            // Callers may pass only the position index, in which case the position is loaded from
            // the document.
            if (salePosition == null && positionIndex.HasValue)
                salePosition = saleDocument.DocumentPositions.Get<SalePosition>(positionIndex.Value);

            // Only the difference is applied. For example, a change from 3 to 5 adds 2 to the
            // package quantity, and a change from 5 to 3 subtracts 2.
            var quantity = newQuantity - oldQuantity;

            // A set position has no package of its own, so the change is spread over its element
            // positions.
            if (salePosition != null && salePosition.IsSet.Value)
            {
                UpdateDocumentRefundableDepositAfterSetQuantityChange(saleDocument, salePosition, quantity, newQuantity);
            }
            else
                UpdatePackage(saleDocument, salePosition.ProductId.Value, quantity, newQuantity, salePosition.ConversionFactorUoM.Value);
        }

        /// <summary>
        /// Rebuilds all deposit lines from scratch and reports whether the caller should save the
        /// document.
        /// </summary>
        public RefundableDepositsDocumentCalculationStatus RecalculateDocumentRefundableDeposits(SaleDocument doc)
        {
            try
            {
                if (doc.IsCorrection.Value)
                    return RefundableDepositsDocumentCalculationStatus.IsCorection_NoUpdate;

                // Positions are read before the deposit lines are deleted, so the rebuild depends
                // only on the positions.
                var saleDocPositions = doc.DocumentPositions.GetItems<SalePositionLight>(SalePositionLight.Props);
                // Deletion happens before the package lookup. If no packages are found, the
                // document is left with no deposit lines.
                doc.RefundableDeposits.DeleteAll();

                //reload product package
                HashSet<int> productIds = new HashSet<int>();
                // The set removes duplicate product ids, so products repeated across positions are
                // requested once in the single batch call below.
                foreach (var item in saleDocPositions)
                {
                    productIds.Add(item.ProductId);
                }

                var productsPackages = _productRepository.GetProductsPackages(productIds.ToList());

                if (productsPackages == null || !productsPackages.Any())
                    return RefundableDepositsDocumentCalculationStatus.NoProductPackages_NoUppdate;

                // The progress range covers every position, but progress advances only for
                // positions whose product has an included, active package.
                _operationProgressService.IsOperationInProgress = true;
                _operationProgressService.Text = "Trwa przeliczanie opakowań ...";
                _operationProgressService.Minimum = 0;
                _operationProgressService.Maximum = saleDocPositions.Count();

                List<RefundableDepositLight> newRefundableDeposits = new List<RefundableDepositLight>();

                // The outer filter already guarantees a match, so the null check below never
                // rejects anything in this loop.
                foreach (var docPosition in saleDocPositions.Where(x => productsPackages.Any(z => z.TwId == x.ProductId && z.IsIncluded && z.IsActive)))
                {
                    _operationProgressService.SetProgress();

                    var productPackage = productsPackages.FirstOrDefault(pp =>
                        pp.TwId == docPosition.ProductId && pp.IsIncluded && pp.IsActive);

                    if (productPackage != null)
                    {
                        // EvidenceQuantity is used directly with no unit conversion factor, unlike
                        // the incremental path.
                        var quantity = docPosition.EvidenceQuantity;
                        // Positions sharing a package are merged. For example, quantities 4 and 6
                        // of a package worth 0.50 give one line with quantity 10 and value 5.00.
                        var refundableDeposit = newRefundableDeposits.FirstOrDefault(r => r.PackageName == productPackage.PackageName);
                        if (refundableDeposit == null)
                        {
                            newRefundableDeposits.Add(new RefundableDepositLight
                            {
                                DKId = doc.Id.Value,
                                PackageName = productPackage.PackageName,
                                PackageId = productPackage.PackageId,
                                RefundableDepositName = productPackage.RefundableDepositName,
                                Quantity = quantity,
                                Price = productPackage.RefundableDepositValue,
                                Value = quantity * productPackage.RefundableDepositValue
                            });
                        }
                        else
                        {
                            refundableDeposit.Quantity += quantity;
                            refundableDeposit.Value += quantity * productPackage.RefundableDepositValue;
                        }
                    }
                }

                // All rebuilt lines are added in one call after grouping, so each package appears
                // exactly once.
                doc.RefundableDeposits.AddItems<RefundableDepositLight, RefundableDeposit>(newRefundableDeposits, RefundableDepositLight.Props);

                //wymuszenie przeliczenia buforów przy pracy offline
                doc.RefundableDeposits.SetModified();

                return RefundableDepositsDocumentCalculationStatus.DoUpdate;
            }
            finally
            {
                // Runs on every exit path, including the IsCorection_NoUpdate and NoProductPackages_NoUppdate returns and
                // exceptions, so the progress display is always closed.
                _operationProgressService.CloseOnIdle("Trwa przeliczanie opakowań ...");
            }
        }

        /// <summary>
        /// Recalculate new document refundable deposits
        /// </summary>
        /// <param name="doc">SaleDocument</param>
        /// <param name="updateDocumentAfterRecalculate">If document will be update after recalculate</param>
        public void RecalculateNewDocumentRefundableDeposits(SaleDocument doc, bool updateDocumentAfterRecalculate)
        {
            // The document is saved only when the rebuild succeeded and the caller asked for it.
            // IsCorection_NoUpdate and NoProductPackages_NoUppdate results leave it unsaved.
            if (RecalculateDocumentRefundableDeposits(doc) == RefundableDepositsDocumentCalculationStatus.DoUpdate && updateDocumentAfterRecalculate)
                doc.Update();
        }

        /// <summary>
        /// Używane przez narzędzia serwisowe
        /// </summary>
        public void RecalculateIssuedDocumentRefundableDeposits(SaleDocument doc)
        {
            // The returned status is ignored, so the package repository update runs even for
            // corrections or documents without packages.
            RecalculateDocumentRefundableDeposits(doc);
            _documentPackagesRepository.UpdateDocumentPackages(doc.Id.Value);
        }

        /// <summary>
        /// Przeliczenie wartości opakowań dokumentu po zmianie produktu na pozycji
        /// </summary>
        /// <param name="saleDocument">Handlowy</param>
        /// <param name="salePosition">Pozycja</param>
        /// <param name="eventParams">Obiekt z przekazywaną wartością</param>
        public void UpdateDocumentRefundableDepositAfterProductChange(SaleDocument saleDocument, SalePosition salePosition, ExecuteEventOperationParams eventParams)
        {
            // An old product id of 0 means the position had no earlier product, so there is
            // nothing to remove or add.
            if (saleDocument.IsCorrection.Value) return;
            if ((int)eventParams.OldValue == 0) return;

            // First, the old product's contribution is taken off its package line, using the
            // position quantity times the old deposit price.
            var oldProductPackage = _productRepository.GetProductPackages((int)eventParams.OldValue)
                .FirstOrDefault(pp => pp.IsIncluded && pp.IsActive);

            if (oldProductPackage != null)
            {
                var refundableDeposit = saleDocument.RefundableDeposits.GetItems<RefundableDepositLight>(RefundableDepositLight.Props)
                    .FirstOrDefault(d => d.PackageName == oldProductPackage.PackageName);
                if (refundableDeposit != null)
                {
                    refundableDeposit.Quantity -= salePosition.Quantity.Value;
                    refundableDeposit.Value -= salePosition.Quantity.Value * oldProductPackage.RefundableDepositValue;

                    // A line whose quantity drops to exactly zero is removed rather than kept with
                    // zero.
                    if (refundableDeposit.Quantity == 0)
                    {
                        // The index is read from the loaded copy before deletion, because the line
                        // is addressed by that index.
                        var refundableDepositIndexToRemove = refundableDeposit._Index;
                        saleDocument.RefundableDeposits.SetModified();
                        saleDocument.RefundableDeposits.Delete(refundableDepositIndexToRemove);
                    }
                    else
                    {
                        // The copy is flagged as modified and written back, because changes to the
                        // loaded copy are not applied to the document until SetItem runs.
                        refundableDeposit._Modified = true;
                        saleDocument.RefundableDeposits.SetModified();
                        saleDocument.RefundableDeposits.SetItem(refundableDeposit, RefundableDepositLight.Props);
                    }
                }
            }

            // Second, the new product's contribution is added. A product with elements contributes
            // each element's package instead of its own.
            var elements = _productRepository.GetProductElements((int)eventParams.NewValue);
            if (elements.Any())
            {
                foreach (var element in elements)
                {
                    // Both the delta and the new quantity equal the position quantity times the
                    // element count, because the new product had no earlier share. For example, 2
                    // units of a product with an element count of 6 add 12.
                    UpdatePackage(saleDocument, element.ElementId, salePosition.Quantity.Value * (decimal)element.Count, salePosition.Quantity.Value * (decimal)element.Count, salePosition.ConversionFactorUoM.Value);
                }
            }
            else
                UpdatePackage(saleDocument, (int)eventParams.NewValue, salePosition.Quantity.Value, salePosition.Quantity.Value, salePosition.ConversionFactorUoM.Value);
        }

        /// <summary>
        /// Przeliczenie wartości opakowań dokumentu po zmianie jednostki miary na pozycji
        /// </summary>
        /// <param name="saleDocument">Handlowy</param>
        /// <param name="salePosition">Pozycja</param>
        /// <param name="eventParams">Obiekt z przekazywaną wartością</param>
        public void UpdateDocumentRefundableDepositAfterUnitOfMeasurementChange(SaleDocument saleDocument, SalePosition salePosition, ExecuteEventOperationParams eventParams)
        {
            if (saleDocument.IsCorrection.Value) return;

            // The conversion factors are looked up by product and by the old and new unit names
            // carried in the event.
            var cfx = _quantityCalculationService.GetConversionFactorUoM(salePosition.ProductId.Value, (string)eventParams.OldValue);
            var newCfx = _quantityCalculationService.GetConversionFactorUoM(salePosition.ProductId.Value, (string)eventParams.NewValue);

            // The delta is the position quantity times the change in factor. For example, quantity
            // 2 going from factor 1 to 6 adds 10. A factor of 1 is passed below because the
            // conversion is already included.
            var quantity = newCfx - cfx;
            UpdatePackage(saleDocument, salePosition.ProductId.Value, salePosition.Quantity.Value * quantity, salePosition.Quantity.Value * newCfx, 1);
        }

        /// <summary>
        /// Element positions are found by ParentId matching the set's NodeId. Each gets the set
        /// delta times its UnitQuantity; for example, a set change of 2 with a unit quantity of 3
        /// adds 6.
        /// </summary>
        private void UpdateDocumentRefundableDepositAfterSetQuantityChange(SaleDocument saleDocument, SalePosition salePosition, decimal quantity, decimal newQuantity)
        {
            var positions = saleDocument.DocumentPositions.GetItems<SalePositionLight>(SalePositionLight.Props)
                .Where(sp => sp.IsElementOfSet && sp.ParentId == salePosition.NodeId.Value);

            if (positions.Any())
            {
                // The packages of all distinct element products are fetched in one batch call.
                var productIds = new HashSet<int>(positions.Select(obj => obj.ProductId));
                var productsPackages = _productRepository.GetProductsPackages(productIds.ToList());
                foreach (var position in positions)
                {
                    var productPackage = productsPackages.FirstOrDefault(pp =>
                        pp.TwId == position.ProductId && pp.IsIncluded && pp.IsActive);

                    // Elements without an included, active package are skipped.
                    if (productPackage != null)
                        UpdatePackage(saleDocument, productPackage, quantity * position.UnitQuantity, newQuantity * position.UnitQuantity, 1);
                }
            }
        }

        /// <summary>
        /// Resolves the product's package and delegates to the overload below. A product without an
        /// included, active package changes nothing.
        /// </summary>
        private void UpdatePackage(SaleDocument saleDocument, int productId, decimal quantity, decimal newQuantity, decimal conversionFactorUoM)
        {
            var productPackage = _productRepository.GetProductPackages(productId)
                .FirstOrDefault(pp => pp.IsIncluded && pp.IsActive);

            if (productPackage == null)
            {
                return;
            }

            UpdatePackage(saleDocument, productPackage, quantity, newQuantity, conversionFactorUoM);
        }

        /// <summary>
        /// Here quantity is a delta that is added to an existing line. newQuantity is used only
        /// when no line exists, since the line then has no earlier total.
        /// </summary>
        private void UpdatePackage(SaleDocument saleDocument, ProductPackage productPackage, decimal quantity, decimal newQuantity, decimal conversionFactorUoM)
        {
            var refundableDeposit = saleDocument.RefundableDeposits.GetItems<RefundableDepositLight>(RefundableDepositLight.Props)
                .FirstOrDefault(d => d.PackageName == productPackage.PackageName);
            if (refundableDeposit != null)
            {
                // Both quantity and value are scaled by the conversion factor. For example, a
                // delta of 1 with factor 6 and price 0.50 adds 6 units and 3.00.
                refundableDeposit.Quantity += quantity * conversionFactorUoM;
                refundableDeposit.Value += quantity * productPackage.RefundableDepositValue * conversionFactorUoM;

                // Exact decimal comparison: only a line that lands on precisely zero is deleted,
                // and negative totals are kept.
                if (refundableDeposit.Quantity == 0)
                {
                    var refundableDepositIndexToRemove = refundableDeposit._Index;
                    saleDocument.RefundableDeposits.SetModified();
                    saleDocument.RefundableDeposits.Delete(refundableDepositIndexToRemove);
                }
                else
                {
                    refundableDeposit._Modified = true;
                    saleDocument.RefundableDeposits.SetModified();
                    saleDocument.RefundableDeposits.SetItem(refundableDeposit, RefundableDepositLight.Props);
                }
            }
            else
            {
                // The new line starts from the full new quantity, converted by the factor, and the
                // price is copied from the package at this moment.
                var newRefundableDeposit = new RefundableDepositLight
                {
                    DKId = saleDocument.Id.Value,
                    PackageName = productPackage.PackageName,
                    PackageId = productPackage.PackageId,
                    RefundableDepositName = productPackage.RefundableDepositName,
                    Quantity = newQuantity * conversionFactorUoM,
                    Price = productPackage.RefundableDepositValue,
                    Value = newQuantity * productPackage.RefundableDepositValue * conversionFactorUoM
                };
                // The collection is marked modified before the line is added, matching the order
                // used in the update and delete branches.
                saleDocument.RefundableDeposits.SetModified();
                saleDocument.RefundableDeposits.AddItem<RefundableDepositLight, RefundableDeposit>(newRefundableDeposit, RefundableDepositLight.Props);
            }
        }
    }
}

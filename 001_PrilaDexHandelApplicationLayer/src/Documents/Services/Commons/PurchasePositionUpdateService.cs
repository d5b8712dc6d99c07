/*
 * Keeps purchase document positions in line with their product and with the document's VAT
 * settings. The two UpdatePurchasePosition overloads, one for the full PurchasePosition and one
 * for PurchasePositionLight, follow the same sequence. They run the base position update, look up
 * the contractor's foreign code and pick the VAT rate and Vat50. They then hand the position to
 * the VAT, price and tax category services in that order. The Reset methods clear the
 * IsVatModifiedManually flag on positions, on VAT rates and on the document, and write the changed
 * items back into the document's collections. All of them except
 * ResetAllPositionsIsManuallyModifiedFlagWithoutRecalculation can pass affected positions to the
 * calculation service.
 */
using PrilaDex.Common.Controls.Helpers;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Handel.BusinessLayer.Metadata.Entities.Products;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Repositories;
using PrilaDex.Handel.Interfaces.Services.Documents;
using System;
using System.Collections.Generic;
using System.Linq;
using Product = PrilaDex.Handel.BusinessLayer.Metadata.Entities.Products.Product;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services.Commons
{
    /// <summary>
    /// Derives from BasePositionUpdateService, whose UpdatePosition does the shared update step
    /// that both overloads cast back to their own purchase position type.
    /// </summary>
    public class PurchasePositionUpdateService : BasePositionUpdateService, IPurchasePositionUpdateService
    {
        private readonly IForeignCodeRepository foreignCodeRepository;
        private readonly IPurchasePositionCalculationService _purchasePositionCalculationService;
        private readonly IVatCalculationService vatCalculationService;
        private readonly ITaxCategoryService _taxCategoryService;

        public PurchasePositionUpdateService(
            IQuantityCalculationService quantityCalculationService,
            IForeignCodeRepository foreignCodeRepository,
            IPurchasePositionCalculationService purchasePositionCalculationService,
            IVatCalculationService vatCalculationService,
            ITaxCategoryService taxCategoryService) : base(quantityCalculationService)
        {
            this.foreignCodeRepository = foreignCodeRepository;
            _purchasePositionCalculationService = purchasePositionCalculationService;
            this.vatCalculationService = vatCalculationService;
            _taxCategoryService = taxCategoryService;
        }

        /// <summary>
        /// The result comes from the base UpdatePosition, cast to PurchasePosition. The steps after
        /// it set the foreign code, VAT rate, optional Vat50, VAT register, prices and tax
        /// category. parentProduct is only passed on to the base step.
        /// </summary>
        public PurchasePosition UpdatePurchasePosition(PurchasePosition position, PurchaseDocument document, Product product, Product parentProduct = null)
        {
            PurchasePosition purchasePosition = (PurchasePosition)UpdatePosition(position, document, product, parentProduct);
            SetForeignCode(purchasePosition, document);

            // The rate is chosen by the VAT service from the document and the product's VatRateId
            // rather than copied straight from the product.
            position.VatRateId.Value = vatCalculationService.GetVatRateIdForPosition(document, product.VatRateId);

            // Vat50 is copied from the product only when the document allows it; otherwise the
            // position keeps whatever Vat50 it already had.
            if (document.IsVat50EnabledForBaseType())
            {
                position.Vat50.Value = product.Vat50;
            }

            // The VAT register update and price calculation run after the rate and Vat50 are set,
            // and the tax category is fetched last, from the position after prices are calculated.
            vatCalculationService.UpdateVatRegister(position, document);
            _purchasePositionCalculationService.CalculatePrices(document, position);
            position.TaxCategoryId.Value = _taxCategoryService.GetTaxCategoryId(position, document);

            return purchasePosition;
        }

        /// <summary>
        /// Same sequence as the PurchasePosition overload, but on the light DTO, whose properties
        /// are assigned directly instead of through .Value.
        /// </summary>
        public PurchasePositionLight UpdatePurchasePosition(
            PurchasePositionLight position,
            PurchaseDocument document,
            Product product,
            Product parentProduct = null)
        {
            PurchasePositionLight purchasePositionLight = (PurchasePositionLight)UpdatePosition(position, document, product, parentProduct);
            SetForeignCode(purchasePositionLight, document);

            purchasePositionLight.VatRateId = vatCalculationService.GetVatRateIdForPosition(document, product.VatRateId);

            if (document.IsVat50EnabledForBaseType())
            {
                purchasePositionLight.Vat50 = product.Vat50;
            }

            vatCalculationService.UpdateVatRegister(position, document);
            _purchasePositionCalculationService.CalculatePrices(document, purchasePositionLight);

            position.TaxCategoryId = _taxCategoryService.GetTaxCategoryId(position, document);

            return purchasePositionLight;
        }

        /// <summary>
        /// Clears the manual-VAT flag after the position with NodeId positionNodeId is edited,
        /// possibly moving it off oldVatRateId. Returns the positions the caller must save: the
        /// max-value position, plus, in standard mode with a changed rate, the positions
        /// recalculated under the old rate.
        /// </summary>
        public IList<PurchasePositionLight> ResetPositionIsManuallyModifiedFlag(PurchaseDocument document, IList<PurchasePositionLight> documentPositions, int positionNodeId, int? oldVatRateId = null)
        {
            bool isDocVatModifiedManually = false;

            var documentVatRates = document.VatRates.GetItems<VatRateLight>(VatRateLight.Props).ToList();
            // The lookup is by NodeId, and the method throws when no position has positionNodeId.
            var position = documentPositions.FirstOrDefault(p => p.NodeId == positionNodeId);

            if (position == null)
            {
                throw new Exception("Przetwarzana pozycja nie istnieje w dokumencie!");
            }

            VatRateLight currentVatRate = null;
            VatRateLight oldVatRate = null;

            // One pass finds both the rate the position now uses and the old rate; either stays
            // null when the document's rate list has no matching Id.
            foreach (VatRateLight v in documentVatRates)
            {
                if (position.VatRateId == v.Id)
                {
                    currentVatRate = v;
                }

                if (oldVatRateId.HasValue && v.Id == oldVatRateId.GetValueOrDefault())
                {
                    oldVatRate = v;
                }
            }

            List<PurchasePositionLight> recalculatedOldVatPurchasePositions = new List<PurchasePositionLight>();
            Dictionary<int, int> manuallyModifiedPositionsCounter = new Dictionary<int, int>();
            int oldVatRateIdPositionCounter = 0;

            PurchasePositionLight maxValuePosition = document.IsSummativeVATCalculationMethod
                ? position // Przy sumowaniu zawsze pozycja triggerująca automatycznie będzie maxValuePosition
                : null; // Standardowa metoda wyłania odpowiednią pozycje

            foreach (PurchasePositionLight purchasePosition in documentPositions)
            {
                // Only other positions that are still flagged are examined; the triggering
                // position is cleared separately after the loop.
                if (!purchasePosition.IsVatModifiedManually || purchasePosition.NodeId == positionNodeId) continue;

                // In summative mode flagged positions are only counted per VAT rate, their flags
                // stay set, and oldVatRateIdPositionCounter stays 0.
                if (document.IsSummativeVATCalculationMethod)
                {
                    IncreaseKeyForManuallyModifiedPosition(purchasePosition, manuallyModifiedPositionsCounter, ref isDocVatModifiedManually);
                }
                else
                {
                    if (oldVatRateId.HasValue && purchasePosition.VatRateId == oldVatRateId.GetValueOrDefault())
                    {
                        oldVatRateIdPositionCounter++;
                    }

                    // Example in standard mode: the trigger has rate 1, and B (rate 1, value 50),
                    // C (rate 1, value 80) and D (rate 2) are flagged. B is cleared and becomes
                    // max, then C is cleared and replaces it since 50 < 80. D leaves the document
                    // flag true, and [C] is returned.
                    if (purchasePosition.VatRateId == position.VatRateId)
                    {
                        ResetIsManuallyModifiedFlagBody(purchasePosition);
                        if (maxValuePosition != null && purchasePosition.NodeId != position.NodeId && maxValuePosition.Value < purchasePosition.Value)
                        {
                            maxValuePosition = purchasePosition;
                        }
                        else if (maxValuePosition == null)
                        {
                            maxValuePosition = purchasePosition;
                        }
                    }
                    else
                    {
                        // A flagged position on another rate keeps its flag, so the document stays
                        // marked as manually modified.
                        isDocVatModifiedManually = true;
                    }

                    // Flagged positions still on the old rate are gathered so they can be
                    // recalculated under that rate below.
                    if (!oldVatRateId.HasValue || purchasePosition.VatRateId != oldVatRateId.Value) continue;

                    recalculatedOldVatPurchasePositions.Add(purchasePosition);
                }
            }

            document.IsVatModifiedManually.Value = isDocVatModifiedManually; // Jak jest chociaż jedna, else to true

            // In standard mode the current rate's flag is cleared whenever the rate was found; in
            // summative mode only when no other flagged position was counted under it.
            if (currentVatRate != null && (!document.IsSummativeVATCalculationMethod || !manuallyModifiedPositionsCounter.TryGetValue(currentVatRate.Id, out int v1) || v1 <= 0))
            {
                ResetIsManuallyModifiedFlagBody(currentVatRate);
            }

            // The old rate is cleared only when no other flagged position remains on it:
            // oldVatRateIdPositionCounter decides this in standard mode, the per-rate dictionary
            // in summative mode.
            if (oldVatRate != null && oldVatRateIdPositionCounter == 0 && (!document.IsSummativeVATCalculationMethod || !manuallyModifiedPositionsCounter.TryGetValue(oldVatRate.Id, out int v2) || v2 <= 0))
            {
                    ResetIsManuallyModifiedFlagBody(oldVatRate);
            }

            // The triggering position is cleared last, since the loop skipped it.
            ResetIsManuallyModifiedFlagBody(position);

            List<PurchasePositionLight> purchasePositionsToSave = new List<PurchasePositionLight>();
            if (maxValuePosition != null)
            {
                purchasePositionsToSave.Add(maxValuePosition);
            }

            // Old-rate positions are recalculated only in standard mode and only when the rate
            // actually changed; the recalculated positions are appended to the save list.
            if (oldVatRate != null && (currentVatRate == null || oldVatRate.Id != currentVatRate.Id) && !document.IsSummativeVATCalculationMethod)
            {
                ObservableCollectionHelper.AddRange(purchasePositionsToSave, _purchasePositionCalculationService.RecalculateModifiedVatForPositions(recalculatedOldVatPurchasePositions, new[] { oldVatRate }));
            }

            // Positions and rates are written back with their full Props once all flags are final.
            document.DocumentPositions.SetItems(documentPositions, PurchasePositionLight.Props);
            document.VatRates.SetItems(documentVatRates, VatRateLight.Props);

            return purchasePositionsToSave;
        }

        /// <summary>
        /// Clears the flag on every position using vatRate and on the rate itself, then
        /// recalculates the whole document. The document flag stays true only if a flagged position
        /// with another rate remains.
        /// </summary>
        public void ResetPositionWithVatRateIdIsManuallyModifiedFlag(PurchaseDocument document, IList<PurchasePositionLight> documentPositions, VatRateLight vatRate)
        {
            bool isManuallyModifiedVatPositionExists = false;

            foreach (PurchasePositionLight pos in documentPositions)
            {
                if (!pos.IsVatModifiedManually) continue;

                if (pos.VatRateId == vatRate.Id)
                {
                    ResetIsManuallyModifiedFlagBody(pos);
                }
                else
                {
                    isManuallyModifiedVatPositionExists = true;
                }
            }

            vatRate.IsVatModifiedManually = false;

            // Only the IsVatModifiedManually property is written back, for the positions and the
            // single rate.
            document.DocumentPositions.SetItems(documentPositions, "IsVatModifiedManually");
            document.VatRates.SetItem(vatRate, "IsVatModifiedManually");

            document.IsVatModifiedManually.Value = isManuallyModifiedVatPositionExists;

            _purchasePositionCalculationService.RecalculatePositions(document);
        }

        /// <summary>
        /// Clears the flag on selectedPositions, then recomputes the document flag by scanning all
        /// documentPositions for one still flagged, stopping at the first match.
        /// </summary>
        public void ResetSelectedPositionsIsManuallyModifiedFlag(PurchaseDocument document, IList<PurchasePositionLight> documentPositions, IList<PurchasePositionLight> selectedPositions, IList<VatRateLight> documentVatRates)
        {
            bool thereAreModifiedPositions = false;
            List<PurchasePositionLight> recalculatedMaxValuePositions = new List<PurchasePositionLight>();

            foreach (PurchasePositionLight pos in selectedPositions)
            {
                if (pos.IsVatModifiedManually)
                {
                    ResetIsManuallyModifiedFlagBody(pos);
                }
            }

            foreach (PurchasePositionLight pos in documentPositions)
            {
                if (pos.IsVatModifiedManually)
                {
                    thereAreModifiedPositions = true;
                    break;
                }
            }

            // These are the rates used by at least one selected position, and only these rates are
            // written back below.
            var selectedVatRates = documentVatRates.Where(dvr => selectedPositions.Any(sp => sp.VatRateId == dvr.Id)).ToList();

            foreach (var vatRate in selectedVatRates)
            {
                // positions is a deferred query, evaluated again at AddRange and Any, so it reads
                // the flags as they stand after the reset above. Positions still flagged on the
                // rate that were not selected, matched by NodeId, are queued for max-value
                // recalculation.
                var positions = documentPositions.Where(dp => dp.IsVatModifiedManually && dp.VatRateId == vatRate.Id);
                recalculatedMaxValuePositions.AddRange(positions.Where(p => selectedPositions.All(sp => sp.NodeId != p.NodeId)));

                if (positions.Any())
                {
                    ResetIsManuallyModifiedFlagBody(vatRate);
                }
            }

            document.DocumentPositions.SetItems(documentPositions, "IsVatModifiedManually");
            document.VatRates.SetItems(selectedVatRates, "IsVatModifiedManually");

            document.IsVatModifiedManually.Value = thereAreModifiedPositions;

            _purchasePositionCalculationService.RecalculateMaxValuePositionsInTheirVatRates(document, recalculatedMaxValuePositions);
        }

        /// <summary>
        /// Only the value 1 means the document was summative; any other value takes the standard
        /// path. The body runs first because it sorts positions by their flag before clearing it.
        /// Example: with 1, flagged A goes to RecalculatePositions and unflagged B to
        /// RecalculateMaxValuePositionsInTheirVatRates; with 0, all positions go to the latter.
        /// </summary>
        public void ResetAllPositionsIsManuallyModifiedFlag(PurchaseDocument document, IList<PurchasePositionLight> documentPositions, IList<VatRateLight> vatRates, int oldIsSummativeVATCalculationMethod)
        {
            var modifiedSumPositions = ResetAllPositionsIsManuallyModifiedFlagBody(document, documentPositions, vatRates, oldIsSummativeVATCalculationMethod == 1);

            if (oldIsSummativeVATCalculationMethod == 1)
            {
                _purchasePositionCalculationService.RecalculatePositions(document, modifiedSumPositions.PositionsWithSummativeVat);
                _purchasePositionCalculationService.RecalculateMaxValuePositionsInTheirVatRates(document, modifiedSumPositions.PositionsWithStandardVat);
            }
            else
            {
                _purchasePositionCalculationService.RecalculateMaxValuePositionsInTheirVatRates(document, documentPositions);
            }
        }

        /// <summary>
        /// Same clearing as ResetAllPositionsIsManuallyModifiedFlag but without recalculation. The
        /// body's summative argument defaults to false here, so the lists it returns are empty and
        /// are discarded.
        /// </summary>
        public void ResetAllPositionsIsManuallyModifiedFlagWithoutRecalculation(PurchaseDocument document, IList<PurchasePositionLight> documentPositions, IList<VatRateLight> vatRates)
        {
            ResetAllPositionsIsManuallyModifiedFlagBody(document, documentPositions, vatRates);
        }

        /// <summary>
        /// Clearing the flag also sets _Modified on the item, and the VatRateLight overload below
        /// does the same for rates.
        /// </summary>
        private void ResetIsManuallyModifiedFlagBody(PurchasePositionLight position)
        {
            position.IsVatModifiedManually = false;
            position._Modified = true;
        }

        private void ResetIsManuallyModifiedFlagBody(VatRateLight vatRate)
        {
            vatRate.IsVatModifiedManually = false;
            vatRate._Modified = true;
        }

        /// <summary>
        /// The foreign code is looked up only when the document has a contractor, and a null or
        /// empty result is stored as an empty string. Without a contractor the existing code is
        /// left unchanged.
        /// </summary>
        private void SetForeignCode(PurchasePosition position, PurchaseDocument document)
        {
            if (document.ContractorId.Value.HasValue)
            {
                var foreignCode = foreignCodeRepository.FindForeignCode(position.ProductId.Value, document.ContractorId.Value.Value);
                position.ForeignCode.Value = !string.IsNullOrEmpty(foreignCode) ? foreignCode : string.Empty;
            }
        }

        /// <summary>
        /// Same lookup for the light DTO, reading ProductId directly instead of through .Value.
        /// </summary>
        private void SetForeignCode(PurchasePositionLight position, PurchaseDocument document)
        {
            if (document.ContractorId.Value.HasValue)
            {
                var foreignCode = foreignCodeRepository.FindForeignCode(position.ProductId, document.ContractorId.Value.Value);
                position.ForeignCode = !string.IsNullOrEmpty(foreignCode) ? foreignCode : string.Empty;
            }
        }

        /// <summary>
        /// Counts flagged positions per VatRateId, so two flagged positions on rate 3 give
        /// counter[3] == 2. exists is set to true when a rate is first added, so it turns true as
        /// soon as any flagged position is counted.
        /// </summary>
        private void IncreaseKeyForManuallyModifiedPosition(PurchasePositionLight pos, IDictionary<int, int> counter, ref bool exists)
        {
            if (!pos.IsVatModifiedManually) return;

            if (!counter.ContainsKey(pos.VatRateId))
            {
                exists = true;
                counter.Add(pos.VatRateId, 1);
            }
            else
            {
                counter[pos.VatRateId] += 1;
            }
        }

        /// <summary>
        /// Clears the flag on every position, on every rate and on the document. When
        /// oldIsSummativeVATCalculationMethod is true, each position is first sorted by its current
        /// flag: flagged ones go to the summative list, the rest to the standard list. The sort
        /// must come before that position's reset, or every position would land in the standard
        /// list. Otherwise both returned lists are empty.
        /// </summary>
        private (List<PurchasePositionLight> PositionsWithSummativeVat, List<PurchasePositionLight> PositionsWithStandardVat) ResetAllPositionsIsManuallyModifiedFlagBody(
            PurchaseDocument document,
            IList<PurchasePositionLight> documentPositions,
            IList<VatRateLight> vatRates,
            bool oldIsSummativeVATCalculationMethod = false)
        {
            List<PurchasePositionLight> modifiedPositionsWithSummativeVat = new List<PurchasePositionLight>();
            List<PurchasePositionLight> modifiedPositionsWithStandardVat = new List<PurchasePositionLight>();

            foreach (PurchasePositionLight pos in documentPositions)
            {
                if (oldIsSummativeVATCalculationMethod)
                {
                    if (pos.IsVatModifiedManually)
                    {
                        modifiedPositionsWithSummativeVat.Add(pos);
                    }
                    else
                    {
                        modifiedPositionsWithStandardVat.Add(pos);
                    }
                }

                ResetIsManuallyModifiedFlagBody(pos);
            }

            foreach (VatRateLight vr in vatRates)
            {
                ResetIsManuallyModifiedFlagBody(vr);
            }

            // Only the IsVatModifiedManually property is written back to both collections.
            document.DocumentPositions.SetItems(documentPositions, "IsVatModifiedManually");
            document.VatRates.SetItems(vatRates, "IsVatModifiedManually");

            document.IsVatModifiedManually.Value = false;

            return (modifiedPositionsWithSummativeVat, modifiedPositionsWithStandardVat);
        }
    }
}

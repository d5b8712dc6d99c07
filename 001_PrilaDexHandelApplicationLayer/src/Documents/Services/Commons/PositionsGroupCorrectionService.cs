/*
 * Drives group correction of sale document positions. It opens a popup whose form shows the
 * product, VAT rate or corrected-document field according to the chosen correction kind, and it
 * selects the regular positions that kind matches. It also computes discount totals from their net
 * or gross values. GetPositionsToChange supplies the positions to GetMaxDiscountValue, which caps
 * a discount, and the caller passes such a list to ShowOverrideDiscountMessage. GetDiscountValues
 * subtracts the values of correction positions tied to those positions, matching them by
 * CorrectedPositionId or, when that is zero, by Id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Repositories;
using PrilaDex.Handel.BusinessLayer;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Services.Documents;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Interfaces;
using PrilaDex.Handel.BusinessLayer.Documents;
using PrilaDex.Common.Metadata.API.Enums;
using PrilaDex.Subjects.Interfaces.Contractors.Repositories;
using DiscountKind = PrilaDex.Handel.BusinessLayer.Enums.DiscountKind;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services.Commons
{
    public class PositionsGroupCorrectionService : IPositionsGroupCorrectionService
    {
        private readonly IMetadataDTOFactory metadataDTOFactory;
        private readonly IPopupUIService popupUIService;
        private readonly IDataMetadataService dataMetadataService;
        private readonly IUIMetadataRepository uIMetadataRepository;
        private readonly IServiceFactory serviceFactory;

        public PositionsGroupCorrectionService(IMetadataDTOFactory metadataDTOFactory, IPopupUIService popupUIService, IDataMetadataService dataMetadataService, IUIMetadataRepository uIMetadataRepository, IServiceFactory serviceFactory)
        {
            this.metadataDTOFactory = metadataDTOFactory;
            this.popupUIService = popupUIService;
            this.dataMetadataService = dataMetadataService;
            this.uIMetadataRepository = uIMetadataRepository;
            this.serviceFactory = serviceFactory;
        }

        public PopupServiceResult ShowGroupCorrectionWindow(SaleBaseDocument doc, List<int> selectedPositions)
        {
            // A new data operation service is built on each call and given the document and the
            // first selected position index, or -1 when the list is null or empty.
            var dataService = (GroupCorrectionDataOperationService)serviceFactory.ConstructService(typeof(GroupCorrectionDataOperationService));
            dataService.SelectedPosition = selectedPositions != null && selectedPositions.Count() > 0 ? selectedPositions[0] : -1;
            dataService.Document = doc;

            var args = new PopupServiceArgs
            {
                DataMetadata = dataMetadataService.GetDataMetadataXml("GroupCorrection"),
                UiMetadata = uIMetadataRepository.GetUIMetadata("GroupCorrection"),
                PossibleButtons = PossibleResults.OKCancel,
                UIMetadataService = new DelegateToUIMetadataService(
                        uiArgs =>
                        {
                            // Runs on each UI metadata request, so field visibility follows the
                            // current correction type; a value outside the four kinds leaves
                            // visibility as it was.
                            var groupCorrection = metadataDTOFactory.Create<GroupCorrection>(uiArgs, forUpdate: true);
                            switch (groupCorrection.CorrectionType.Value)
                            {
                                case (int)GroupCorrectionKind.Product:
                                    groupCorrection.ProductId.IsVisible = true;
                                    groupCorrection.VatRateId.IsVisible = false;
                                    groupCorrection.DocumentId.IsVisible = false;
                                    break;
                                case (int)GroupCorrectionKind.VatRate:
                                    groupCorrection.ProductId.IsVisible = false;
                                    groupCorrection.VatRateId.IsVisible = true;
                                    groupCorrection.DocumentId.IsVisible = false;
                                    break;
                                case (int)GroupCorrectionKind.CorrectedDocument:
                                    groupCorrection.ProductId.IsVisible = false;
                                    groupCorrection.VatRateId.IsVisible = false;
                                    groupCorrection.DocumentId.IsVisible = true;
                                    break;
                                case (int)GroupCorrectionKind.AllPositions:
                                    groupCorrection.ProductId.IsVisible = false;
                                    groupCorrection.VatRateId.IsVisible = false;
                                    groupCorrection.DocumentId.IsVisible = false;
                                    break;
                            }

                            return metadataDTOFactory.GetResult(groupCorrection, uiArgs);
                        }
                    ),

                DataOperationsService = dataService
            };
            var presentationArgs = new PopupServicePresentationArgs
            {
                Title = "Korekta grupowa pozycji",
                Width = 500,
                Height = 250,
                WindowType = WindowType.AlwaysOnTop,
                IsSingleInstanceWindow = false
            };

            // The title, size and an always-on-top window that is not single-instance are fixed
            // here; the result of Show is returned unchanged to the caller.
            return popupUIService.Show(args, presentationArgs);
        }

        public decimal GetMaxDiscountValue(SaleBaseDocument doc, GroupCorrection groupCorrection)
        {
            // A percent discount is capped at 100; otherwise the cap is the summed value of the
            // matched positions, e.g. net positions worth 40 and 60 allow at most 100.
            if (groupCorrection.DiscountKind.Value == (int)DiscountKind.Percent)
                return 100;
            // Positions are reselected here from the current form values rather than passed in by
            // the caller.
            var positionsToChange = GetPositionsToChange(doc, groupCorrection);
            var (valueExcludedSetElements, _) = GetDiscountValues(doc: doc, positionsToChange: positionsToChange, includeSetElements: false);

            return valueExcludedSetElements;
        }

        public List<SaleBasePositionLight> GetPositionsToChange(SaleBaseDocument doc, GroupCorrection detail)
        {
            // Correction positions and set elements are removed for every kind before the
            // kind-specific filter is applied.
            var allRegularNonsetPositions = doc.DocumentPositions.GetItems<SaleBasePositionLight>(SaleBasePositionLight.Props).Where(c => !c.IsCorrectionPosition && !c.IsElementOfSet).ToList();
            var affectedPositions = new List<SaleBasePositionLight>();

            switch (detail.CorrectionType.Value)
            {
                case (int)GroupCorrectionKind.Product:
                    affectedPositions = allRegularNonsetPositions.Where(c => c.ProductId == detail.ProductId.Value).ToList();
                    break;
                case (int)GroupCorrectionKind.VatRate:
                    affectedPositions = allRegularNonsetPositions.Where(c => c.VatRateId == detail.VatRateId.Value).ToList();
                    break;
                case (int)GroupCorrectionKind.CorrectedDocument:
                    affectedPositions = allRegularNonsetPositions.Where(c => c.OriginalDocumentId == detail.DocumentId.Value).ToList();
                    break;
                case (int)GroupCorrectionKind.AllPositions:
                    affectedPositions = allRegularNonsetPositions;
                    break;
            }
            // An unrecognised correction type falls through the switch and yields an empty list.
            return affectedPositions;
        }

        public void ShowOverrideDiscountMessage(SaleBaseDocument doc, IList<SaleBasePositionLight> positionsToChange)
        {
            // Shows the second tuple value, the summed value of the positions minus their linked
            // correction positions; a PriceKind of 1 labels it gross, and any other value labels
            // it net.
            var (_, valueIncludedSetElements) = GetDiscountValues(doc: doc, positionsToChange: positionsToChange, includeSetElements: false);

            var moneyUnit = (int)doc.PriceKind.Value == 1 ? "brutto" : "netto";

            var message = $"Dotychczasowe rabaty / narzuty dla pozycji korygowanych zbiorczo zostały nadpisane nowym rabatem w wysokości {valueIncludedSetElements} PLN {moneyUnit}.";
            popupUIService.ShowMessage(message, PossibleResults.OK, MessageType.Information);
        }

        /// <summary>
        /// Returns the plain sum over positionsToChange and that sum minus the correction positions
        /// linked to them, both gross when PriceKind is 1 and net otherwise; includeSetElements
        /// decides whether set elements count on either side.
        /// </summary>
        private (decimal valueExcludedSetElements, decimal valueIncludedSetElements) GetDiscountValues(SaleBaseDocument doc, IList<SaleBasePositionLight> positionsToChange, bool includeSetElements = false)
        {
            var isGrossValue = (int)doc.PriceKind.Value == 1;

            // Each position is keyed by CorrectedPositionId when that is nonzero and by its Id
            // otherwise, so an original and its correction positions share a key.
            var correctedPositions = positionsToChange.Select(c => c.CorrectedPositionId != 0 ? c.CorrectedPositionId : c.Id).ToList();
            // Only positions flagged IsCorrectionPosition are kept, and they are remembered by
            // _Index so the property-limited reads below can find them again.
            var correctedIndexes = doc.DocumentPositions.GetItems<SaleBasePositionLight>(SaleBasePositionLight.Props)
                                     .Where(c => correctedPositions.Contains(c.CorrectedPositionId != 0 ? c.CorrectedPositionId : c.Id) && c.IsCorrectionPosition)
                                     .Select(c => c._Index).ToList();

            decimal valueExcludedSetElements = 0;
            decimal valueIncludedSetElements = 0;
            if (isGrossValue)
            {
                string[] props = new[] { nameof(SaleBasePositionLight.ValueGross), nameof(SaleBasePositionLight.IsElementOfSet) };
                valueExcludedSetElements =  positionsToChange.Where(x => includeSetElements || !x.IsElementOfSet).Sum(x => x.ValueGross);
                var allPositionsToCorrect = doc.DocumentPositions.GetItems<SaleBasePositionLight>(props).Where(c => (includeSetElements || !c.IsElementOfSet) && correctedIndexes.Contains(c._Index)).ToList();
                // Example: a position with Id 5 and ValueGross 100, plus a correction position
                // with CorrectedPositionId 5 and ValueGross 30, gives 100 and 70.
                valueIncludedSetElements = valueExcludedSetElements - allPositionsToCorrect.Sum(x => x.ValueGross);
            }
            else
            {
                string[] props = new[] { nameof(SaleBasePositionLight.Value), nameof(SaleBasePositionLight.IsElementOfSet) };
                valueExcludedSetElements = positionsToChange.Where(x => includeSetElements || !x.IsElementOfSet).Sum(x => x.Value);
                var allPositionsToCorrect = doc.DocumentPositions.GetItems<SaleBasePositionLight>(props).Where(c => (includeSetElements || !c.IsElementOfSet) && correctedIndexes.Contains(c._Index)).ToList();
                // The same computation on the net Value when PriceKind is not 1.
                valueIncludedSetElements = valueExcludedSetElements - allPositionsToCorrect.Sum(x => x.Value);
            }
            return (valueExcludedSetElements, valueIncludedSetElements);
        }
    }
}

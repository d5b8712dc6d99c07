/*
 * Builds an editable advance-invoice settlement view from a sale document and shows it in a popup.
 * It also writes the edited settlement amounts back into the document's positions.
 * ConvertToAdvanceInvoiceSettlement flattens each position's advance settlement rows into one
 * list. ImportFromAdvanceInvoiceSettlement matches those rows back by sale position node id and
 * row id, then asks the position calculation service to recalculate. TotalSettlement and
 * ClearSettlement fill or zero the list's amounts, and NewDocumentTotalSettlement runs convert,
 * total settlement and import in that order without a popup. Header totals sum only rows not
 * marked as set elements, so a set's children are not added on top of their set row.
 */
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Enums;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Repositories;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Services.Documents;
using PrilaDex.Handel.BusinessLayer.Enums;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services
{
    public class AdvanceInvoiceSettlementService : IAdvanceInvoiceSettlementService
    {
        private readonly IDataMetadataService dataMetadataService;
        private readonly IUIMetadataRepository uIMetadataRepository;
        private readonly IPopupUIService popupUIService;
        private readonly IMetadataDTOFactory metadataDTOFactory;
        private readonly ISalePositionCalculationService salePositionCalculationService;

        public AdvanceInvoiceSettlementService(IDataMetadataService dataMetadataService, IUIMetadataRepository uIMetadataRepository, IPopupUIService popupUIService, IMetadataDTOFactory metadataDTOFactory, ISalePositionCalculationService salePositionCalculationService)
        {
            this.dataMetadataService = dataMetadataService;
            this.uIMetadataRepository = uIMetadataRepository;
            this.popupUIService = popupUIService;
            this.metadataDTOFactory = metadataDTOFactory;
            this.salePositionCalculationService = salePositionCalculationService;
        }

        /// <summary>
        /// Converts the document, shows it in a popup and applies the popup's result data only on
        /// OK in editable mode. A read-only call, Cancel or any other result leaves the document
        /// untouched and returns an OperationResult built with false.
        /// </summary>
        public OperationResult ShowWindow(ExecuteOperationArgs operationArgs, SaleDocument doc, bool readOnly)
        {
            AdvanceInvoiceSettlement advancedInvoiceSettlement = ConvertToAdvanceInvoiceSettlement(doc);

            PopupServiceArgs svcArgs = new PopupServiceArgs()
            {
                DataMetadata = dataMetadataService.GetDataMetadataXml("AdvanceInvoiceSettlement"),
                UiMetadata = uIMetadataRepository.GetUIMetadata("AdvanceInvoiceSettlement"),
                InitialData = advancedInvoiceSettlement.Xml,
                PossibleButtons = readOnly ? PossibleResults.OK : PossibleResults.OKCancel,
                DataOperationsService = null,
                ValuesDict = new Dictionary<string, object> { { "IsReadOnly", readOnly } }
            };

            var presentationArgs = new PopupServicePresentationArgs()
            {
                Title = "Rozliczenie zaliczek ze sprzedażą",
                Width = 800,
                Height = 500,
                WindowType = WindowType.SinglePageDialog,
                IsSingleInstanceWindow = false
            };

            PopupServiceResult popupResult = popupUIService.Show(svcArgs, presentationArgs);

            // Both checks are needed, because in read-only mode the single OK button would
            // otherwise write the unchanged data back into the document.
            if (!readOnly && popupResult.OperationResult == MessageResult.OK)
            {
                // The popup returns the whole edited settlement as XML, which is loaded back into
                // the same DTO before importing.
                advancedInvoiceSettlement.Xml = popupResult.ResultData;
                ImportFromAdvanceInvoiceSettlement(doc, advancedInvoiceSettlement);
                ((IMetadataDTOWrapper)doc.DocumentPositions).SetModified();
                var res = metadataDTOFactory.GetResult(doc, operationArgs);
                // The returned result carries UpdateWithoutValidation set to true.
                res["UpdateWithoutValidation"] = true;
                return res;
            }

            return new OperationResult(operationArgs, false);
        }


        /// <summary>
        /// Returns the gross amount that advances can be settled against. For a normal document it
        /// adds back the advances already deducted. For a correction it sums the current gross of
        /// each top-level position.
        /// </summary>
        public decimal GetDocSaleValue(SaleDocument doc)
        {
            if (doc.IsCorrection.Value)
            {
                decimal valueCorrection = default(decimal);

                var saleDocPositions = doc.DocumentPositions.GetItems<SalePositionLight>(SalePositionLight.Props).ToList();

                // Only top-level rows (ParentId 0) define the ordinal numbers, and Distinct keeps
                // one entry per number even when an original and a correction row share it.
                var positionsNumber = saleDocPositions.Where(a => a.ParentId == 0).Select(a => a.OrdinalNumber).Distinct().ToList();

                foreach (var number in positionsNumber)
                {
                    var positions = saleDocPositions.Where(a => a.OrdinalNumber == number);

                    // A single row per number is taken as is. With several rows, the one flagged
                    // as the correction position wins. Example: number 1 has an original of 100
                    // and a correction of 80, and number 2 has a single row of 50, giving 80 + 50
                    // = 130.
                    if (positions.Count() == 1)
                    {
                        valueCorrection += positions.First().ValueGross;
                    }
                    else
                    {
                        valueCorrection += positions.First(a => a.IsCorrectionPosition == true)?.ValueGross ?? 0;
                    }
                }

                return valueCorrection;
            }
            // Example: ValueGross 800 with SettlementAdvancesGross 200 gives 1000.
            return doc.ValueGross.Value + doc.SettlementAdvancesGross.Value;
        }

        /// <summary>
        /// Creates a fresh settlement DTO and fills its header from the document. It adds one flat
        /// row for every advance settlement row of every current document position, then aggregates
        /// set rows and computes the header totals.
        /// </summary>
        public AdvanceInvoiceSettlement ConvertToAdvanceInvoiceSettlement(SaleDocument doc)
        {
            AdvanceInvoiceSettlement advancedInvoiceSettlement = metadataDTOFactory.Create<AdvanceInvoiceSettlement>("AdvanceInvoiceSettlement", true);

            advancedInvoiceSettlement.ValueGross.Value = GetDocSaleValue(doc);
            // Display text is the sale value, two spaces, then the currency, e.g. value 1000 with
            // currency PLN gives "1000  PLN".
            advancedInvoiceSettlement.TotalAmountWithCurrency.Value = advancedInvoiceSettlement.ValueGross.Value.ToString() + "  " + doc.Currency.Value;
            advancedInvoiceSettlement.Currency.Value = doc.Currency.Value;

            advancedInvoiceSettlement.DocumentNumber.Value = doc.DocumentNumber.Value;
            advancedInvoiceSettlement.DocumentDate.Value = doc.NormalizedOperationDate;
            // Both header amounts start at zero and are recomputed from the rows at the end of
            // this method.
            advancedInvoiceSettlement.RemainingAmount.Value = 0;
            advancedInvoiceSettlement.SettlementAmount.Value = 0;
            advancedInvoiceSettlement.ContractorName.Value = doc.ContractorData.Name.Value;
            advancedInvoiceSettlement.Id.Value = doc.Id.Value;
            advancedInvoiceSettlement.ShowSettledPositions.Value = false;

            var advPositions = new List<AdvanceInvoiceSettlementPosition>();

            for (int i = 0; i < doc.DocumentPositions.Count; i++)
            {
                SalePosition pos = doc.DocumentPositions.Get<SalePosition>(i);
                // Corrected positions are skipped, so on a correction only the rows that are
                // currently valid produce settlement rows.
                if (pos.IsDocumentPosition.Value && !pos.IsCorrectedPosition.Value)
                {
                    foreach (var a in pos.AdvanceInvoiceSettlementPositions.GetItems<AdvanceInvoiceSettlementPositionLight>(AdvanceInvoiceSettlementPositionLight.Props))
                    {
                        // The new row is kept in advPositions as well, because the header totals
                        // below are summed from these full objects.
                        var newPos = advancedInvoiceSettlement.AdvancePositions.AddNew<AdvanceInvoiceSettlementPosition>();
                        advPositions.Add(newPos);
                        // A missing ordinal number becomes 0.
                        newPos.SaleOrdinalNumber.Value = pos.OrdinalNumber.Value ?? 0;
                        newPos.SalePositionNodeId.Value = pos.NodeId.Value;
                        newPos.SalePositionValueGross.Value = pos.ValueGross.Value;
                        newPos.SalePositionReleaseValueGross.Value = a.SalePositionReleaseValueGross;
                        // Builds one readable line from the user ordinal, product shortcut,
                        // description, VAT rate, invoice gross and released gross. Amounts use N2
                        // formatting.
                        newPos.SalePositionData.Value = pos.UserOrdinalNumber.Value + "     " + a.SalePositionProductShortcut + "     " +
                            pos.Description.Value + "     Stawka VAT: " + a.SalePositionVatRateName + "     Na fakturze: " +
                            pos.ValueGross.Value.ToString("N2") + " " + doc.Currency.Value + "     Wydano: " + a.SalePositionReleaseValueGross.ToString("N2") + " " + doc.Currency.Value;
                        newPos.ForeignOrderPositionId.Value = a.ForeignOrderPositionId;


                        // Id together with SalePositionNodeId is the key that
                        // ImportFromAdvanceInvoiceSettlement uses to find this row again.
                        newPos.Id.Value = a.Id;
                        newPos.DkzId.Value = a.DkzId;
                        newPos.DocumentNumber.Value = a.DocumentNumber;
                        newPos.DocumentDate.Value = a.DocumentDate;
                        newPos.AdvanceInvoiceAmount.Value = a.AdvanceInvoiceAmount;
                        newPos.ForSettlementAmount.Value = a.ForSettlementAmount;
                        newPos.SettlementAmount.Value = a.SettlementAmount;
                        newPos.RemainingAmount.Value = a.RemainingAmount;
                        newPos.IsSettled.Value = a.IsSettled;

                        newPos.IsSet.Value = pos.IsSet.Value;
                        newPos.IsElementOfSet.Value = pos.IsElementOfSet.Value;
                        newPos.ParentId.Value = pos.ParentId.Value;
                        // This field receives the position description, not the product shortcut
                        // used in the display text above.
                        newPos.SalePositionProductShortcut.Value = pos.Description.Value;
                    }
                }
            }

            // Set rows are aggregated only when a foreign order with an advance invoice exists and
            // the document reports no sets without elements.
            if (doc.ForeignOrderWithAdvanceInvoiceExists.Value && !doc.HasSetsWithoutElements())
            {
                foreach (var set in advancedInvoiceSettlement.AdvancePositions.GetItems<AdvanceInvoiceSettlementPositionLight>(AdvanceInvoiceSettlementPositionLight.Props)
                    .Where(a => a.IsSet).ToList())
                {
                    // A set's children are the rows whose ParentId equals the set row's
                    // SalePositionNodeId.
                    var positions = advancedInvoiceSettlement.AdvancePositions.GetItems<AdvanceInvoiceSettlementPositionLight>(AdvanceInvoiceSettlementPositionLight.Props)
                        .Where(a => a.ParentId == set.SalePositionNodeId).ToList();

                    set.AdvanceInvoiceAmount = positions.Sum(a => a.AdvanceInvoiceAmount);
                    set.ForSettlementAmount = positions.Sum(a => a.ForSettlementAmount);
                    set.SettlementAmount = positions.Sum(a => a.SettlementAmount);
                    set.RemainingAmount = positions.Sum(a => a.RemainingAmount);
                    // A set counts as settled only when none of its children is unsettled. A set
                    // with no children ends up settled with all sums zero.
                    set.IsSettled = !positions.Any(a => a.IsSettled == false);

                    // Changes made on the light item are pushed into the collection by SetItem,
                    // with _Modified set.
                    set._Modified = true;
                    advancedInvoiceSettlement.AdvancePositions.SetItem(set, AdvanceInvoiceSettlementPositionLight.Props);
                }
            }

            advancedInvoiceSettlement.SettlementAmount.Value = advPositions.Where(a => a.IsElementOfSet.Value == false).Select(a => a.SettlementAmount.Value).Sum();
            advancedInvoiceSettlement.RemainingAmount.Value = advPositions.Where(a => a.IsElementOfSet.Value == false).Select(a => a.RemainingAmount.Value).Sum();

            return advancedInvoiceSettlement;
        }

        /// <summary>
        /// Copies settlement amount, remaining amount, set flags and ParentId from the editor rows
        /// onto the document's matching rows. Advance and for-settlement amounts are not copied.
        /// Document rows with no match keep their values.
        /// </summary>
        public void ImportFromAdvanceInvoiceSettlement(SaleDocument doc, AdvanceInvoiceSettlement editorDoc)
        {

            var advPoz = editorDoc.AdvancePositions.GetItems<AdvanceInvoiceSettlementPositionLight>(AdvanceInvoiceSettlementPositionLight.Props);

            for (int i = 0; i < doc.DocumentPositions.Count; i++)
            {
                var salePosition = doc.DocumentPositions.Get<SalePosition>(i);

                foreach (var advPo in salePosition.AdvanceInvoiceSettlementPositions.GetItems<AdvanceInvoiceSettlementPosition>())
                {
                    // A row matches only on both sale position node id and row id. If several
                    // editor rows match, the first one is used.
                    AdvanceInvoiceSettlementPositionLight advPozUpdate = advPoz.FirstOrDefault(a => a.SalePositionNodeId == salePosition.NodeId.Value && a.Id == advPo.Id.Value);

                    if (advPozUpdate != null)
                    {
                        advPo.SettlementAmount.Value = advPozUpdate.SettlementAmount;
                        advPo.RemainingAmount.Value = advPozUpdate.RemainingAmount;
                        advPo.IsSet.Value = advPozUpdate.IsSet;
                        advPo.IsElementOfSet.Value = advPozUpdate.IsElementOfSet;
                        advPo.ParentId.Value = advPozUpdate.ParentId;
                    }
                }
            }

            // Recalculation runs once, after every position's rows have been updated.
            salePositionCalculationService.ReCalculateSettlementOfAdvanceInvoices(doc);
        }

        /// <summary>
        /// All five conditions must hold: compatible currencies, compatible VAT, not a group
        /// correction, an invoice-type base document and an existing foreign order with an advance
        /// invoice.
        /// </summary>
        public bool CanCalculateAdvanceInvoiceSettlements(SaleDocument doc)
        {
            return doc.CompatibleCurrencies.Value &&
                !doc.IsGroupCorrection.Value &&
                doc.CompatibleVAT.Value &&
                CompatibleDocumentType(doc) &&
                doc.ForeignOrderWithAdvanceInvoiceExists.Value;
        }

        private bool CompatibleDocumentType(SaleDocument doc)
        {
            // BaseType is cast straight to the enum. Any value outside the listed invoice types
            // returns false.
            var baseDocType = (DocumentTypeEnum)doc.BaseType.Value;

            switch (baseDocType)
            {
                case DocumentTypeEnum.Invoice:
                case DocumentTypeEnum.CorrectiveInvoice:
                case DocumentTypeEnum.AdvanceInvoice:
                case DocumentTypeEnum.PrepaymentInvoice:
                case DocumentTypeEnum.SimplifiedInvoice:
                case DocumentTypeEnum.PartialInvoice:
                case DocumentTypeEnum.OwnInvoice:
                case DocumentTypeEnum.CorrectiveOwnInvoice:
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Settles all open advances automatically without showing a window, then returns the
        /// refreshed document result.
        /// </summary>
        public OperationResult NewDocumentTotalSettlement(ExecuteOperationArgs operationArgs, SaleDocument doc)
        {
            AdvanceInvoiceSettlement advancedInvoiceSettlement = ConvertToAdvanceInvoiceSettlement(doc);
            TotalSettlement(advancedInvoiceSettlement);

            ImportFromAdvanceInvoiceSettlement(doc, advancedInvoiceSettlement);
            ((ComplexTypeWrapper)doc).Update(null, false);
            return metadataDTOFactory.GetResult(doc, operationArgs);
        }

        /// <summary>
        /// Greedily spends each sale position's gross value across its unsettled advance rows in
        /// list order. Example: gross 1000 with rows offering 600 and 700 sets the first to 600
        /// (remaining 0), then the second to the 400 left (remaining 300).
        /// </summary>
        public void TotalSettlement(AdvanceInvoiceSettlement doc)
        {
            var advancePositions = doc.AdvancePositions.GetItems<AdvanceInvoiceSettlementPositionLight>(AdvanceInvoiceSettlementPositionLight.Props);
            if (advancePositions != null && advancePositions.Count > 0)
            {
                // numPosition starts at -1, so the first unsettled row starts a new budget, unless
                // its node id is also -1.
                int numPosition = -1;
                decimal valueForSettlementTotal = default;

                foreach (var advancePos in advancePositions)
                {
                    // Already settled rows are left as they are and do not reduce the position's
                    // budget.
                    if (advancePos.IsSettled == false)
                    {
                        // The budget resets only when the node id differs from the previous
                        // unsettled row. Rows of one sale position must be consecutive, which
                        // holds for lists built by ConvertToAdvanceInvoiceSettlement.
                        if (numPosition != advancePos.SalePositionNodeId)
                        {
                            valueForSettlementTotal = advancePos.SalePositionValueGross;
                        }
                        numPosition = advancePos.SalePositionNodeId;

                        advancePos.SettlementAmount = Math.Min(valueForSettlementTotal, advancePos.ForSettlementAmount);
                        advancePos.RemainingAmount = advancePos.ForSettlementAmount - advancePos.SettlementAmount;
                        // Each settled amount is taken off the shared budget, so later rows of the
                        // same position get what is left.
                        valueForSettlementTotal -= advancePos.SettlementAmount;

                        advancePos._Modified = true;
                        doc.AdvancePositions.SetItem(advancePos, AdvanceInvoiceSettlementPositionLight.Props);
                    }
                }

                // Header totals are summed from the updated light items, leaving out set elements.
                doc.SettlementAmount.Value = advancePositions.Where(a => a.IsElementOfSet == false).Select(a => a.SettlementAmount).Sum();
                doc.RemainingAmount.Value = advancePositions.Where(a => a.IsElementOfSet == false).Select(a => a.RemainingAmount).Sum();
            }
        }

        /// <summary>
        /// Sets every unsettled row back to zero settlement, so its remaining amount returns to the
        /// full for-settlement amount. Settled rows stay as they are, and the header totals are
        /// then recomputed.
        /// </summary>
        public void ClearSettlement(AdvanceInvoiceSettlement doc)
        {
            var advancePositions = doc.AdvancePositions.GetItems<AdvanceInvoiceSettlementPositionLight>(AdvanceInvoiceSettlementPositionLight.Props);
            if (advancePositions != null && advancePositions.Count > 0)
            {
                foreach (var advancePos in advancePositions)
                {
                    if (advancePos.IsSettled == false)
                    {
                        advancePos.SettlementAmount = 0;
                        advancePos.RemainingAmount = advancePos.ForSettlementAmount - advancePos.SettlementAmount;

                        advancePos._Modified = true;
                        doc.AdvancePositions.SetItem(advancePos, AdvanceInvoiceSettlementPositionLight.Props);
                    }
                }

                doc.SettlementAmount.Value = advancePositions.Where(a => a.IsElementOfSet == false).Select(a => a.SettlementAmount).Sum();
                doc.RemainingAmount.Value = advancePositions.Where(a => a.IsElementOfSet == false).Select(a => a.RemainingAmount).Sum();
            }
        }
    }
}

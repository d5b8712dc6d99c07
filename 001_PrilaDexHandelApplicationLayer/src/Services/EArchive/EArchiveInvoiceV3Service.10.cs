/*
 * Builds the VAT summary and the order rows of an FA3 invoice from a trade document. GetVatSummary
 * turns each ordinary VAT rate total into a summary row, net of any "OO"-coded rows. It then
 * appends one aggregated row for each special zero-rate or non-taxable code through
 * AddZeroOrNpVatSummaryForRate. SetPositionsAndOrder picks the position source by document kind.
 * For a correction of a new advance invoice, GetOrderedForeginOrderRows places a "before" row
 * ahead of each current order row.
 */
using Newtonsoft.Json;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Handel.ApplicationLayer.Interfaces.EArchive;
using PrilaDex.Handel.Enums;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.BusinessLayer.Enums;
using Symfonia.PL.Common.eArchive.DTO.FA3;
using System;
using System.Collections.Generic;
using System.Linq;
using static Symfonia.PL.Common.eArchive.DTO.FA3.ZamowienieV3;

namespace PrilaDex.Handel.ApplicationLayer.Services.EArchive
{
    public partial class EArchiveInvoiceV3Service : IEArchiveInvoiceService
    {
        private List<PodsumowanieVatV3> GetVatSummary(TradeBaseDocument tradeBaseDocument, List<(bool? IsZero, int VatRateId, string VatRate, decimal? Value, decimal? ValueNet, decimal? VatValue, decimal? VatValueCurr)> ksefNpZeroRows)
        {
            // Margin documents get an empty list, so neither the per-rate loop nor the
            // special-code rows below run.
            if (mapper.IsMargin((int)tradeBaseDocument.BaseType.Value))
            {
                return new List<PodsumowanieVatV3>();
            }

            var summaryList = new List<PodsumowanieVatV3>();
            // An empty currency counts as the Polish code, which decides at the valueVatCurr step
            // which VAT amount fills KwotaVatKurs.
            var currency = string.IsNullOrEmpty(tradeBaseDocument.Currency.Value) ? PolishCurrencyCode : tradeBaseDocument.Currency.Value;

            if (tradeBaseDocument.VatRates != null)
            {
                var vatRateLights = tradeBaseDocument.VatRates.GetItems<VatRateLight>(VatRateLight.Props);
                foreach (VatRateLight vatItem in vatRateLights)
                {
                    // A negative id is made positive before the lookup, so -5 and 5 both resolve
                    // rate 5.
                    var vatRateId = vatItem.Id < 0
                        ? -(vatItem.Id)
                        : vatItem.Id;
                    var vatRate = vatRatesRepository.GetById(vatRateId);

                    // Rates that are not found, or that have type BrakStawki or StawkaDowolna,
                    // produce no row here.
                    if (vatRate != null && vatRate.Type != VatRateType.BrakStawki && vatRate.Type != VatRateType.StawkaDowolna)
                    {
                        int id = vatItem.Id < 0 ? -(vatItem.Id) : vatItem.Id;
                        // Picks rows not flagged as zero (IsZero null or false) with this rate id
                        // and the OO code. Those amounts are reported under the OO code by the
                        // last call below, so they are taken out of this rate's totals.
                        var ksefNpRows = ksefNpZeroRows?
                            .Where(x => (!x.IsZero.HasValue || !x.IsZero.Value)
                                && x.VatRateId == id
                                && x.VatRate == VatRatePrefix + OOKSefCode)
                            .ToList();
                        // A null ksefNpZeroRows makes ksefNpRows null, and each sum falls back to
                        // 0. Example: a rate with net 100 and VAT 23, holding OO rows of net 40
                        // and VAT 0, yields a row of net 60 and VAT 23.
                        decimal npValueNet = ksefNpRows?.Sum(x => x.ValueNet) ?? 0.0m;
                        decimal npValueVat = ksefNpRows?.Sum(x => x.VatValue) ?? 0.0m;
                        decimal npValueVatPLN = ksefNpRows?.Sum(x => x.VatValueCurr) ?? 0.0m;

                        var valueNet = vatItem.Value - npValueNet;
                        var valueVat = vatItem.ValueVat - npValueVat;
                        // PLN documents use ValueVat for the exchange-rate amount; other
                        // currencies use ValueVatPLN.
                        var valueVatCurr = (currency == PolishCurrencyCode ? vatItem.ValueVat : vatItem.ValueVatPLN) - npValueVatPLN;
                        // A rate whose three adjusted amounts are all zero is left out.
                        if (valueNet != 0.0m || valueVat != 0.0m || valueVatCurr != 0.0m)
                        {
                            // When the JPK_OSS own field parses as true, every row is labelled OSS
                            // instead of the rate name.
                            summaryList.Add(new PodsumowanieVatV3
                            {
                                StawkaPodatku = GetOssProcedureDocumentOwnFieldValue() ? GetOssVatName() : GetVatRateNameById(vatRateId),
                                WartoscNetto = valueNet,
                                KwotaVat = valueVat,
                                KwotaVatKurs = valueVatCurr,
                            });
                        }
                    }
                }
            }

            // The order of these calls fixes the order of the appended rows, and each code adds at
            // most one row.
            AddZeroOrNpVatSummaryForRate(summaryList, tradeBaseDocument, ksefNpZeroRows, Np_I_VatRateKSefCode);
            AddZeroOrNpVatSummaryForRate(summaryList, tradeBaseDocument, ksefNpZeroRows, Np_II_VatRateKSefCode);
            AddZeroOrNpVatSummaryForRate(summaryList, tradeBaseDocument, ksefNpZeroRows, ZeroVatRatePolishKSefCode);
            AddZeroOrNpVatSummaryForRate(summaryList, tradeBaseDocument, ksefNpZeroRows, ZeroVatRateExportKSefCode);
            AddZeroOrNpVatSummaryForRate(summaryList, tradeBaseDocument, ksefNpZeroRows, ZeroWdtVatRateKSefCode);
            AddZeroOrNpVatSummaryForRate(summaryList, tradeBaseDocument, ksefNpZeroRows, OOKSefCode);

            return summaryList;
        }

        private void AddZeroOrNpVatSummaryForRate(List<PodsumowanieVatV3> vatSummary, TradeBaseDocument tradeBaseDocument, List<(bool? IsZero, int VatRateId, string VatRate, decimal? Value, decimal? ValueNet, decimal? VatValue, decimal? VatValueCurr)> ksefRows, string ksefRateCode)
        {
            // A blank code, or a null row list or summary, adds nothing.
            if (string.IsNullOrWhiteSpace(ksefRateCode) || ksefRows == null || vatSummary == null)
            {
                return;
            }

            var filtered = ksefRows.Where(x => !x.IsZero.HasValue || !x.IsZero.Value);
            var fullName = VatRatePrefix + ksefRateCode;
            var rows = filtered.Where(r => r.VatRate == fullName).ToList();
            if (!rows.Any())
            {
                return;
            }

            // VAT stays zero, so both KwotaVat and KwotaVatKurs are reported as 0 for these codes.
            decimal vatValue = 0.0m;
            decimal documentValue = rows.Sum(r => r.Value) ?? 0.0m;
            decimal valueNetSum = rows.Sum(r => r.ValueNet) ?? 0.0m;
            // For Brutto price kind the summed ValueNet is used; otherwise the summed Value is
            // used. Example: rows with Value 100 and 50 and ValueNet 90 and 45 give 135 for Brutto
            // and 150 otherwise.
            decimal valueNet = ((PriceKind?)tradeBaseDocument.PriceKind.Value == PriceKind.Brutto ? valueNetSum : documentValue - vatValue);

            vatSummary.Add(new PodsumowanieVatV3
            {
                StawkaPodatku = ksefRateCode,
                WartoscNetto = valueNet,
                KwotaVat = vatValue,
                KwotaVatKurs = vatValue,
            });

        }


        private bool GetOssProcedureDocumentOwnFieldValue()
        {
            // A missing field gives a null string, TryParse fails, and the result stays false.
            bool.TryParse(GetDocumentOwnFieldValue("JPK_OSS")?.ToString(), out bool jpkProcedure);
            return jpkProcedure;
        }

        private string GetOssVatName()
        {
            return "OSS";
        }

        /// <summary>
        /// A non-null, non-zero tax category wins, then isOO returns the OO code. Otherwise the
        /// repository name is trimmed with "%" removed, so "23%" becomes "23", and an unknown id
        /// gives an empty string.
        /// </summary>
        private string GetVatRateNameById(int vatId, int? taxCategoryId = null, bool isOO = false)
        {
            if (taxCategoryId != null && taxCategoryId != 0)
            {
                return _taxCategoryService.GetTaxCategoryName(taxCategoryId.Value);
            }
            else
            {
                if (isOO)
                {
                    return OOKSefCode;
                }
                var vatRate = vatRatesRepository.GetById(vatId);
                if (vatRate == null)
                {
                    return string.Empty;
                }
                return vatRate.Name.ToString().Trim().Replace("%", "");
            }
        }


        private void SetPositionsAndOrder(FakturaV3 invoice, TradeBaseDocument tradeBaseDocument, bool isBuyerFromPoland, bool isBuyerCountryFromEu, bool isViesBuyer)
        {
            // The advance-invoice check runs before the new-advance-invoice check. Any other
            // document, including a non-sale one, takes positions from the document itself.
            if (tradeBaseDocument is SaleDocument saleDocument && mapper.IsAdvanceInvoice((int)tradeBaseDocument.BaseType.Value))
            {
                SetDocumentPositionsFromContract(invoice, saleDocument, isBuyerFromPoland, isBuyerCountryFromEu, isViesBuyer);
            }
            else if (tradeBaseDocument is SaleDocument saleDocumentNewAdvanceInvoice && mapper.IsNewAdvanceInvoice((int)tradeBaseDocument.BaseType.Value))
            {
                SetDocumentPositionsFromForeignOrder(invoice, saleDocumentNewAdvanceInvoice, isBuyerFromPoland, isBuyerCountryFromEu, isViesBuyer);
            }
            else
            {
                SetDocumentPositionsFromSaleDocument(invoice, tradeBaseDocument, isBuyerFromPoland, isBuyerCountryFromEu, isViesBuyer);
            }
        }

        /// <summary>
        /// Builds a "before" row for a position with no earlier counterpart. Identity, name, rate,
        /// unit and prices are copied, while quantity, rate and values are zero. It returns null
        /// for a null input or for a row already marked StanPrzed.
        /// </summary>
        private ZamowienieWierszV3 GetPositionForNewCorrectPosition(ZamowienieWierszV3 newCorrectPosition)
        {
            if (newCorrectPosition == null)
            {
                return null;
            }
            if (newCorrectPosition.StanPrzed.GetValueOrDefault())
            {
                return null;
            }

            ZamowienieWierszV3 stornoPosition = new ZamowienieWierszV3
            {
                StanPrzed = true,
                Lp = newCorrectPosition.Lp,
                UnikalnyNumer = newCorrectPosition.UnikalnyNumer,
                Nazwa = newCorrectPosition.Nazwa,
                StawkaPodatku = newCorrectPosition.StawkaPodatku,
                JM = newCorrectPosition.JM,
                Ilosc = NormalizeScale(0.0m, 2, 4),
                KursWaluty = NormalizeScale(0.0m, 2, 4),
                CenaBrutto = newCorrectPosition.CenaBrutto,
                CenaNetto = newCorrectPosition.CenaNetto,
                WartoscBrutto = NormalizeScale(0.0m, 2, 4),
                WartoscNetto = NormalizeScale(0.0m, 2, 4),
            };
            return stornoPosition;
        }

        /// <summary>
        /// Returns null for a null input or for a row already marked StanPrzed; otherwise it
        /// returns a marked copy.
        /// </summary>
        private ZamowienieWierszV3 GetPositionForNotCorrectedContractPosition(ZamowienieWierszV3 notCorrectPosition)
        {
            if (notCorrectPosition == null)
            {
                return null;
            }
            if (notCorrectPosition.StanPrzed.GetValueOrDefault())
            {
                return null;
            }

            // The JSON round trip makes a separate copy, so setting StanPrzed does not change the
            // passed row.
            ZamowienieWierszV3 stornoPosition = JsonConvert.DeserializeObject<ZamowienieWierszV3>(JsonConvert.SerializeObject(notCorrectPosition));
            stornoPosition.StanPrzed = true;
            return stornoPosition;
        }

        /// <summary>
        /// Keeps the order of the current rows. Each one is preceded by a storno of the old row
        /// with the same UnikalnyNumer (ignoring case), renumbered with the current Lp. In a
        /// correction, an unmatched row is instead preceded by a zeroed "before" row. Example:
        /// current A and B with only A in the old list gives [stornoA, A, zeroB, B].
        /// </summary>
        private List<ZamowienieWierszV3> GetOrderedForeginOrderRows(bool isCorrection, List<ZamowienieWierszV3> oldOrderPositions, List<ZamowienieWierszV3> currentOrderPositions)
        {
            List<ZamowienieWierszV3> orderedListOfPositions = new List<ZamowienieWierszV3>();
            foreach (var item in currentOrderPositions)
            {
                var orderItem = oldOrderPositions.FirstOrDefault(x => string.Equals(x.UnikalnyNumer, item.UnikalnyNumer, StringComparison.OrdinalIgnoreCase));
                if (orderItem != null)
                {
                    orderedListOfPositions.Add(GetForeignOrderRowStorno(orderItem, item.Lp));
                }
                if (orderItem == null && isCorrection)
                {
                    orderedListOfPositions.Add(GetPositionForNewCorrectPosition(item));
                }
                orderedListOfPositions.Add(item);
            }
            return orderedListOfPositions;
        }

        private void SetDocumentPositionsFromForeignOrder(FakturaV3 invoice, SaleDocument saleDocument, bool isBuyerFromPoland, bool isBuyerCountryFromEu, bool isViesBuyer)
        {
            //in this method we set positions only from ForeignOrder
            var _foreignOrderDocument = metadataDTOFactory.Empty<ForeignOrderDocument>();
            // Loads the foreign order currently related to the sale document; its gross value
            // becomes Wartosc in both branches.
            _foreignOrderDocument.Read(saleDocument.RelatedForeignOrderDocumentId.Value, null);
            if (saleDocument.IsCorrection.Value)
            {
                SaleDocument correctedDocument = metadataDTOFactory.Empty<SaleDocument>();
                correctedDocument.Read(saleDocument.CorrectedDocumentId.Value.GetValueOrDefault(), null);
                // The corrected document's order version id is preferred when positive; otherwise
                // its related order document id is used.
                int orderIdToCompare = correctedDocument.RelatedForeignOrderVersionId.Value > 0 ? correctedDocument.RelatedForeignOrderVersionId.Value : correctedDocument.RelatedForeignOrderDocumentId.Value;

                ForeignOrderDocument oldForeginOrderDocument = metadataDTOFactory.Empty<ForeignOrderDocument>();
                oldForeginOrderDocument.Read(orderIdToCompare, null);
                invoice.Zamowienie = new ZamowienieV3
                {
                    Wartosc = _priceRoundService.RoundPrice(_foreignOrderDocument.ValueGross.Value)
                };
                // Old rows are built against the corrected document and current rows against this
                // document, so matching on UnikalnyNumer compares the two states.
                var oldOrderPositions = GetForeignOrderPositions(oldForeginOrderDocument, correctedDocument, isBuyerFromPoland, isBuyerCountryFromEu, isViesBuyer);
                var currentOrderPositions = GetForeignOrderPositions(_foreignOrderDocument, saleDocument, isBuyerFromPoland, isBuyerCountryFromEu, isViesBuyer);
                invoice.Zamowienie.Wiersze = GetOrderedForeginOrderRows(saleDocument.IsCorrection.Value, oldOrderPositions, currentOrderPositions);
            }
            else
            {
                invoice.Zamowienie = new ZamowienieV3
                {
                    Wartosc = _priceRoundService.RoundPrice(_foreignOrderDocument.ValueGross.Value),
                    Wiersze = GetForeignOrderPositions(_foreignOrderDocument, saleDocument, isBuyerFromPoland, isBuyerCountryFromEu, isViesBuyer)
                };
            }
            // Numbering applies to invoice.Wiersze, the invoice positions, rather than the order
            // rows set above, and it depends on the group-correction flag.
            EnumeratePostionsOridinalNumbersBySetting(invoice.Wiersze, saleDocument.IsGroupCorrection.Value);
        }
    }
}

/*
 * Builds the FA invoice line rows (WierszV3) from a trade document's positions. GetPositionsLight
 * hands sale documents to GetSalePositions when any own-field setting is selected; otherwise it
 * maps each position from GetOrderedPositionsFromDocument itself. Along the way it skips some
 * rows, fills quantity, tax rate, exchange rate and either net or gross prices, and adds the
 * configured item fields. For a new correction position it also inserts a zeroed "before" row. The
 * finished list is renumbered by EnumeratePostionsOridinalNumbersBySetting, which reads a
 * repository setting on every call. In that numbering a StanPrzed row shares the Lp of the row
 * that follows it.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using PrilaDex.Handel.ApplicationLayer.Interfaces.EArchive;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Repositories;
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.BusinessLayer.Enums;
using PrilaDex.Handel.Interfaces.Services;
using PrilaDex.Handel.Interfaces.Services.Khd;
using PrilaDex.Handel.Interfaces.Services.KSeF;
using PrilaDex.Handel.Interfaces.Services.KSeF.HMeArchiveRepositories;
using PrilaDex.Forte.Dictionaries.Interfaces.Services;
using Symfonia.PL.Common.eArchive.API.Services;
using Symfonia.PL.Common.eArchive.DTO;
using Symfonia.PL.Common.eArchive.DTO.FA3;
using Symfonia.PL.Common.eArchive.Enums.FA3;
using Symfonia.PL.Common.eArchive.DTO.FA2;
using SaleDocument = PrilaDex.Handel.Interfaces.Metadata.DTO.SaleDocument;

namespace PrilaDex.Handel.ApplicationLayer.Services.EArchive
{
    public partial class EArchiveInvoiceV3Service : IEArchiveInvoiceService
    {
        private IEnumerable<TradeBasePositionLight> GetOrderedPositionsFromDocument(TradeBaseDocument tradeBaseDocument)
        {
            // Reads the positions as sale or purchase light items depending on the document type
            // and drops set elements. The sequence is deferred and is only enumerated by the
            // caller's loop.
            var positions = tradeBaseDocument is SaleDocument
                ? tradeBaseDocument.DocumentPositions.GetItems<SalePositionLight>(SalePositionLight.Props).Where(x => x.IsElementOfSet == false).Cast<TradeBasePositionLight>()
                : tradeBaseDocument.DocumentPositions.GetItems<PurchasePositionLight>(PurchasePositionLight.Props).Where(x => x.IsElementOfSet == false).Cast<TradeBasePositionLight>();

            // Only group corrections are reordered; other documents keep the order returned by
            // GetItems.
            if (tradeBaseDocument.IsGroupCorrection.Value)
            {
                // Positions without a corrected document sort last (int.MaxValue). Within one
                // ordinal number, higher Compensation comes first, so a Compensation 1 row
                // precedes its Compensation 0 counterpart.
                positions = positions
                    .OrderBy(x => x.CorrectedDocumentId ?? int.MaxValue)
                    .ThenBy(x => x.OrdinalNumber)
                    .ThenByDescending(x => x.Compensation);
            }

            return positions;
        }

        /// <summary>
        /// Jeżeli zaznaczony jest checkbox "nowa pozycja korygująca", to kopiować bieżącą pozycję z wartościami
        /// o przeciwnych znakach do atrybutu "StanPrzed".
        /// </summary>
        private WierszV3 GetPositionForNewCorrectPosition(WierszV3 newCorrectPosition)
        {
            // A null row gives no companion row, and the caller then adds nothing.
            if (newCorrectPosition == null)
            {
                return null;
            }

            // A row that is already a StanPrzed row gets no second "before" row.
            if (newCorrectPosition.StanPrzed.GetValueOrDefault())
            {
                return null;
            }

            var positionNewCorrectPosition = new WierszV3
            {
                StanPrzed = true
            };

            // Identity, name, tax rate, unit and unit prices are copied. Quantity, exchange rate
            // and both values are built from 0 with the same NormalizeScale(…, 2, 4) call used for
            // real amounts.
            positionNewCorrectPosition.Lp = newCorrectPosition.Lp;
            positionNewCorrectPosition.UnikalnyNumer = newCorrectPosition.UnikalnyNumer;
            positionNewCorrectPosition.Nazwa = newCorrectPosition.Nazwa;
            positionNewCorrectPosition.StawkaPodatku = newCorrectPosition.StawkaPodatku;
            positionNewCorrectPosition.JM = newCorrectPosition.JM;
            positionNewCorrectPosition.Ilosc = NormalizeScale(0, 2, 4);
            positionNewCorrectPosition.KursWaluty = NormalizeScale(0, 2, 4);
            positionNewCorrectPosition.CenaBrutto = newCorrectPosition.CenaBrutto;
            positionNewCorrectPosition.CenaNetto = newCorrectPosition.CenaNetto;
            positionNewCorrectPosition.WartoscBrutto = NormalizeScale(0, 2, 4);
            positionNewCorrectPosition.WartoscNetto = NormalizeScale(0, 2, 4);

            return positionNewCorrectPosition;
        }

        /// <summary>
        /// Metoda zwraca dane pozycji do FA
        /// </summary>
        private List<WierszV3> GetPositionsLight(TradeBaseDocument tradeBaseDocument, bool isBuyerFromPoland, bool isBuyerCountryFromEu, bool isViesBuyer)
        {
            // Sale documents with any own-field setting selected are mapped entirely by
            // GetSalePositions, and none of the steps below run for them.
            if (tradeBaseDocument is SaleDocument && _ksefAdditionalFieldsOfItemsService.IsAnyOwnFieldSettingSelected())
            {
                return GetSalePositions(tradeBaseDocument, isBuyerFromPoland, isBuyerCountryFromEu, isViesBuyer);
            }

            List<WierszV3> positions = new List<WierszV3>();

            var procedure = GetProcedure(tradeBaseDocument);

            var isCorrectionInvoice = tradeBaseDocument.IsCorrection.Value || tradeBaseDocument.IsGroupCorrection.Value;

            var isSaleDocument = tradeBaseDocument is SaleDocument;
            // Purchase documents always get 0 here. For sale documents the value comes from
            // xDokument.czyKoncowa, and 1 both skips Compensation rows and suppresses the extra
            // "before" rows further down.
            int priceWithBoth = isSaleDocument ? (short)xDokument.czyKoncowa : 0;

            var settingGTIN = _ksefAdditionalFieldsOfItemsService.GetSetting_GTIN();
            var settingPKWiU = _ksefAdditionalFieldsOfItemsService.GetSetting_PKWiU();
            var settingCN = _ksefAdditionalFieldsOfItemsService.GetSetting_CN();
            _ksefAdditionalFieldsOfItemsService.GetSetting_PKOB();
            var settingIndex = _ksefAdditionalFieldsOfItemsService.GetSetting_Index();
            _ksefAdditionalFieldsOfItemsService.GetSetting_ExciseTaxAmount();

            // Passed to the buyer product code lookup when the index setting asks for it.
            int? buyerContractorId = tradeBaseDocument.ContractorId.Value;

            var positionsLight = GetOrderedPositionsFromDocument(tradeBaseDocument);
            foreach (var positionLight in positionsLight)
            {
                if (priceWithBoth == 1 && positionLight.Compensation == 1)
                {
                    continue;
                }

                // The omission rule takes the correction flag and the document type into account,
                // so it is checked per position after the czyKoncowa filter.
                if (IsPositionToOmit(isCorrectionInvoice, positionLight, isSaleDocument))
                {
                    continue;
                }
                
                SalePositionLight salePositionLight = positionLight as SalePositionLight;
                PurchasePositionLight purchasePositionLight = positionLight as PurchasePositionLight;

                // A numeric user ordinal wins, so "7" gives 7. A non-numeric one such as "7a"
                // falls back to OrdinalNumber. The value can still be overwritten by the final
                // renumbering.
                var ordinalNumber = int.TryParse(positionLight.UserOrdinalNumber, out int userOrdinalNumber)
                    ? userOrdinalNumber
                    : positionLight.OrdinalNumber;

                // Only compensation rows of a correction invoice are marked as the state before
                // correction. All other rows get null rather than false.
                bool? stanPrzedSetting =
                    isCorrectionInvoice &&
                    positionLight.Compensation == 1
                        ? true
                        : (bool?)null;

                var position = new WierszV3
                {
                    UnikalnyNumer = positionLight.Guid.ToString(),

                    Lp = ordinalNumber,
                    Nazwa =  this.TrimString(positionLight.Description, PositionProductNameMaxLength),
                    GTU = salePositionLight != null ? salePositionLight.JPK_V7 : string.Empty,
                    JM = positionLight.UnitOfMeasurement,        // słownik "Jednostka miary pozycji" 
                    Ilosc = NormalizeScale(positionLight.Quantity, 2, 4) ,   // Precyzja: 1234567890123456.0123
                    Procedura = procedure?.ToString(),
                    StanPrzed = stanPrzedSetting,
                };

                // For margin documents neither StawkaPodatku nor KursWaluty is set here, although
                // the OSS branch below can still set StawkaPodatku.
                if (!mapper.IsMargin((int)tradeBaseDocument.BaseType.Value))
                {

                    position.StawkaPodatku = this.GetVatRateNameById(positionLight.VatRateId, positionLight.TaxCategoryId, positionLight.OO);

                    // An empty currency leaves the rate null. Otherwise sale rows take their own
                    // rate when xDokument.czyFakturaZaliczkowa is 0 and the document rate when it
                    // is not; purchase rows take their own rate.
                    if (string.IsNullOrEmpty(tradeBaseDocument.Currency.Value))
                    {
                        position.KursWaluty = null;
                    }
                    else if (salePositionLight != null)
                    {
                        if (xDokument.czyFakturaZaliczkowa == 0)
                        {
                            position.KursWaluty = NormalizeScale(salePositionLight.ExchangeRate, 2, 4);
                        }
                        else
                        {
                            position.KursWaluty = NormalizeScale(tradeBaseDocument.ExchangeRate.Value.Value, 2, 4);
                        }
                    }
                    else if (purchasePositionLight != null)
                    {
                        position.KursWaluty = NormalizeScale(purchasePositionLight.ExchangeRate, 2, 4);
                    }
                    else
                    {
                        position.KursWaluty = NormalizeScale(tradeBaseDocument.ExchangeRate.Value.Value, 2, 4);
                    }
                }

                // Only gross or net fields are filled, matching the document's price kind. Any
                // other PriceKind value leaves all four price fields unset. Unit prices are
                // normalized, while values are assigned as stored.
                switch (tradeBaseDocument.PriceKind.Value)
                {
                    case (int)PriceKind.PriceGross:
                        position.CenaBrutto = NormalizeScale(positionLight.PriceGross, 2, 4);
                        position.WartoscBrutto = positionLight.ValueGross;
                        break;
                    case (int)PriceKind.PriceNet:
                        position.CenaNetto = NormalizeScale(positionLight.Price, 2, 4);
                        position.WartoscNetto = positionLight.Value;
                        break;
                }

                // When the OSS own field is set, this replaces the rate name assigned above and
                // adds the OSS rate.
                if (GetOssProcedureDocumentOwnFieldValue())
                {
                    position.StawkaPodatku = GetOssVatName();
                    position.StawkaOSS = SetOssRate(positionLight.VatRateId);
                }

                if (isSaleDocument)
                {
                    // The barcode is looked up only for positions tied to a product card
                    // (ProductId non-zero) and for the position's unit of measurement.
                    if (settingGTIN.Item1 == KsefAdditionalSettingsAdditionalFieldsOfItems_GtinEnum.BarcodeEAN_GTIN && positionLight.ProductId != 0)
                    {
                        position.GTIN = _ksefAdditionalFieldsOfItemsService.GetProductCardBarcodeEAN_GTIN(positionLight.ProductId, positionLight.UnitOfMeasurement); ;
                    }
                    if (settingPKWiU.Item1 == KsefAdditionalSettingsAdditionalFieldsOfItems_PKWiUEnum.CodePKWIU)
                    {
                        position.PKWIU = salePositionLight != null ? salePositionLight.CodePKWIU : string.Empty;
                    }
                    if (settingCN.Item1 == KsefAdditionalSettingsAdditionalFieldsOfItems_CNEnum.CN)
                    {
                        position.CN = salePositionLight != null ? salePositionLight.CN : string.Empty;
                    }
                    
                    // Both index checks read the same setting value, so at most one of them fills
                    // DodatkoweInfo.
                    if (settingIndex.Item1 == KsefAdditionalSettingsAdditionalFieldsOfItems_IndexEnum.SupplierProductCode)
                    {
                        position.DodatkoweInfo = _ksefAdditionalFieldsOfItemsService.GetProductCode_Index(positionLight.ProductId);
                    }
                    if (settingIndex.Item1 == KsefAdditionalSettingsAdditionalFieldsOfItems_IndexEnum.BuyerProductCode)
                    {
                        position.DodatkoweInfo = _ksefAdditionalFieldsOfItemsService.GetBuyerProductForeignCode(positionLight.ProductId, buyerContractorId);
                    }
                }
                else
                {
                    // Outside sale documents, PKWIU and CN are copied without checking settings.
                    // They are taken from the row when it is a sale position and are empty strings
                    // otherwise.
                    position.PKWIU = salePositionLight != null ? salePositionLight.CodePKWIU : string.Empty;
                    position.CN = salePositionLight != null ? salePositionLight.CN : string.Empty;
                }


                // The "before" row is added ahead of the position itself, so the pair appears in
                // before/after order.
                if (positionLight.IsNewCorrectPosition && priceWithBoth == 0)
                {
                    var correctPosition = GetPositionForNewCorrectPosition(position);
                    if (correctPosition != null)
                    {
                        positions.Add(correctPosition);
                    }
                }

                positions.Add(position);
            }

            // Renumbering runs after all rows, including inserted ones, exist. This lets StanPrzed
            // rows be paired with their successors.
            EnumeratePostionsOridinalNumbersBySetting(positions, tradeBaseDocument.IsGroupCorrection.Value);

            return positions;
        }

        /// <summary>
        /// Pobiera ustawienie "Wartości z dokumentu wystawianego do korekty podajemy w pierwszej kolejności" ze zdefiniowanych opcji
        /// </summary>
        private bool IsOrderFromCorrectedInvoiceSetting() =>
            (_ksefAdditionalSettingsRepository.GetBySettingType(KsefAdditionalSettingsEnum.OrderFromCorrectedInvoice)
                ?.SettingSelector ?? 0) == 1;

        /// <summary>
        /// Numeruje pozycje FA według ustawienia "Wartości z dokumentu wystawianego do korekty podajemy w pierwszej kolejności"
        /// </summary>
        private void EnumeratePostionsOridinalNumbersBySetting<T>(
            List<T> rows,
            bool isGroupCorrection,
            Func<T, bool?> getStanPrzed,
            Action<T, long?> setLp)
        {
            // A null or empty list is left as is, and the setting is not read.
            if (rows == null || !rows.Any())
            {
                return;
            }

            var isOrderFromCorrectedInvoice = IsOrderFromCorrectedInvoiceSetting();

            // For an ordinary correction with the setting on, rows keep the Lp assigned while
            // mapping. Group corrections are always renumbered.
            if (!isGroupCorrection && isOrderFromCorrectedInvoice)
            {
                return;
            }

            // Numbering restarts at 1 on every call, whatever Lp values the rows already have.
            long? ordinalNumber = 1;
            foreach (var row in rows)
            {
                // A null StanPrzed counts as false.
                var isStanPrzedRow = getStanPrzed(row).HasValue && getStanPrzed(row).Value;

                setLp(row, ordinalNumber);

                // The counter advances only after a regular row. For example, rows [before, after,
                // plain] get Lp 1, 1, 2, and [before, after, before, after] get 1, 1, 2, 2.
                if (isStanPrzedRow == false)
                {
                    ordinalNumber++;
                }
            }
        }

        /// <summary>
        /// Numeruje pozycje zamówienia według ustawienia "Wartości z dokumentu wystawianego do korekty podajemy w pierwszej kolejności"
        /// </summary>
        private void EnumeratePostionsOridinalNumbersBySetting(List<ZamowienieV3.ZamowienieWierszV3> rows, bool isGroupCorrection)
        {
            // Order rows share the same numbering rule, through accessors for their StanPrzed and
            // Lp.
            EnumeratePostionsOridinalNumbersBySetting(
                rows,
                isGroupCorrection,
                row => row.StanPrzed,
                (row, lp) => row.Lp = lp);
        }

        /// <summary>
        /// Numeruje pozycje faktury według ustawienia "Wartości z dokumentu wystawianego do korekty podajemy w pierwszej kolejności"
        /// </summary>
        private void EnumeratePostionsOridinalNumbersBySetting(List<WierszV3> rows, bool isGroupCorrection)
        {
            // Invoice rows use the same accessor pair. GetPositionsLight calls this after building
            // its list.
            EnumeratePostionsOridinalNumbersBySetting(
                rows,
                isGroupCorrection,
                row => row.StanPrzed,
                (row, lp) => row.Lp = lp);
        }
    }
}

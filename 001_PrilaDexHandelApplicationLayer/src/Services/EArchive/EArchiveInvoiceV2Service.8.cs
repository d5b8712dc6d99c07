/*
 * Builds the list of invoice lines (WierszV2) for an e-archive V2 invoice from the positions of a
 * trade document. SetDocumentPositionsFromSaleDocument stores whatever GetPositionsLight returns.
 * GetPositionsLight picks one of two paths. If the document is a SaleDocument and any own-field
 * setting for item additional fields is selected, it hands over to GetSalePositions, which loads
 * full SalePosition items and asks the additional-fields service for each extra field. Otherwise
 * it reads light position items and fills the extra fields itself from the per-field settings.
 * Both paths fill the same core fields, including the price fields chosen by PriceKind and the OSS
 * rate override.
 */
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Handel.ApplicationLayer.Interfaces.EArchive;
using PrilaDex.Handel.BusinessLayer.Enums;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using Symfonia.PL.Common.eArchive.DTO;

namespace PrilaDex.Handel.ApplicationLayer.Services.EArchive
{
    public partial class EArchiveInvoiceV2Service : IEArchiveInvoiceService
    {
        private void SetDocumentPositionsFromSaleDocument(FakturaV2 invoice, TradeBaseDocument tradeBaseDocument)
        {
            // Replaces the invoice's line list as a whole, so any lines already on the invoice are
            // discarded.
            invoice.Wiersze = GetPositionsLight(tradeBaseDocument);
        }

        private List<WierszV2> GetPositionsLight(TradeBaseDocument tradeBaseDocument)
        {
            // When an own-field setting is selected, the extra fields may come from product sets,
            // so only the full-position path can handle them.
            if (tradeBaseDocument is SaleDocument && _ksefAdditionalFieldsOfItemsService.IsAnyOwnFieldSettingSelected())
            {
                return GetSalePositions(tradeBaseDocument);
            }
            
            var positions = new List<WierszV2>();

            var procedure = GetProcedure(tradeBaseDocument);

            // Computed once because the StanPrzed flag of every line depends on it.
            var isCorrectionOrGroupCorrection = tradeBaseDocument.IsCorrection.Value || tradeBaseDocument.IsGroupCorrection.Value;

            // Purchase documents get 0 here, so the compensation skip below can only apply to sale
            // documents.
            var operationVATTypeId = tradeBaseDocument is SaleDocument ? (short)xDokument.czyKoncowa : 0;
            var contractorId = tradeBaseDocument.ContractorId.Value;

            // Settings are read once before the loop and reused for every position. Only the
            // setting part of each tuple is kept on this path.
            var (gtinSetting, _) = _ksefAdditionalFieldsOfItemsService.GetSetting_GTIN();
            var (pkwibSetting, _) = _ksefAdditionalFieldsOfItemsService.GetSetting_PKWiU();
            var (cnSetting, _) = _ksefAdditionalFieldsOfItemsService.GetSetting_CN();
            _ksefAdditionalFieldsOfItemsService.GetSetting_PKOB();
            var (indexSetting, _) = _ksefAdditionalFieldsOfItemsService.GetSetting_Index();
            _ksefAdditionalFieldsOfItemsService.GetSetting_ExciseTaxAmount();
            
            // Positions that are elements of a set are filtered out, so only lines that are not
            // set elements become invoice lines.
            IEnumerable<TradeBasePositionLight> documentPositions =
                tradeBaseDocument is SaleDocument
                    ? (IEnumerable<TradeBasePositionLight>)tradeBaseDocument.DocumentPositions.GetItems<SalePositionLight>(SalePositionLight.Props)
                        .Where(x => !x.IsElementOfSet)
                    : tradeBaseDocument.DocumentPositions.GetItems<PurchasePositionLight>(PurchasePositionLight.Props)
                        .Where(x => !x.IsElementOfSet);
                
            foreach (var position in documentPositions)
            {
                // Example: with operationVATTypeId 1, a position whose Compensation is 1 produces
                // no line. With Compensation 0 it is kept.
                if (operationVATTypeId == 1 && position.Compensation == 1)
                {
                    continue;
                }
                
                // Null when the position is not a SalePositionLight. In that case GTU, PKWIU and
                // CN fall back to an empty string.
                var positionCardLight = position as SalePositionLight;
                // StanPrzed is true only for compensation positions on a correction or group
                // correction, and null for all others. Procedura stays null when the document has
                // no procedure.
                var wiersz = new WierszV2
                {
                    UnikalnyNumer = position.Guid.ToString(),
                    Nazwa = TrimString(position.Description, PositionProductNameMaxLength),
                    GTU = positionCardLight != null ? positionCardLight.JPK_V7 : string.Empty,
                    JM = position.UnitOfMeasurement,
                    Ilosc = position.Quantity,
                    Procedura = procedure.HasValue ? procedure.ToString() : null,
                    StanPrzed = isCorrectionOrGroupCorrection && position.Compensation == 1 ? true : (bool?)null
                };

                // For margin document types the VAT rate name, discount and exchange rate stay
                // unset. Otherwise KursWaluty is filled only when a currency code is present.
                if (!mapper.IsMargin((int)tradeBaseDocument.BaseType.Value))
                {
                    wiersz.StawkaPodatku = GetVatRateNameById(position.VatRateId);
                    wiersz.KwotaOpustu = 0;
                    wiersz.KursWaluty = !string.IsNullOrEmpty(tradeBaseDocument.Currency.Value) ? tradeBaseDocument.ExchangeRate.Value : (decimal?)null;
                }

                // PriceKind 1 fills only the gross price and value, and 2 fills only the net ones.
                // Any other value leaves all four price fields unset.
                switch (tradeBaseDocument.PriceKind.Value)
                {
                    case 1:
                        wiersz.CenaBrutto = position.PriceGross;
                        wiersz.WartoscBrutto = position.ValueGross;
                        break;
                    case 2:
                        wiersz.CenaNetto = position.Price;
                        wiersz.WartoscNetto = position.Value;
                        break;
                }

                #region proceduraOSS

                // Runs after the VAT rate is set above, so when the OSS own field is on, it
                // overwrites StawkaPodatku. This happens even for margin documents, where that
                // field was otherwise left unset.
                if (GetOssProcedureDocumentOwnFieldValue())
                {
                    wiersz.StawkaPodatku = GetOssVatName();
                    wiersz.StawkaOSS = SetOssRate(position.VatRateId);
                }

                #endregion

                if (tradeBaseDocument is SaleDocument)
                {
                    // A position with ProductId 0 has no product card to read a barcode from, so
                    // GTIN stays unset for it.
                    if (gtinSetting == KsefAdditionalSettingsAdditionalFieldsOfItems_GtinEnum.PositionsLines && position.ProductId != 0)
                    {
                        wiersz.GTIN = _ksefAdditionalFieldsOfItemsService.GetProductCardBarcodeEAN_GTIN(position.ProductId, position.UnitOfMeasurement);
                    }

                    if (pkwibSetting == KsefAdditionalSettingsAdditionalFieldsOfItems_PKWiUEnum.PositionsLines)
                    {
                        wiersz.PKWIU = positionCardLight != null ? positionCardLight.CodePKWIU : string.Empty;
                    }
                    
                    if (cnSetting == KsefAdditionalSettingsAdditionalFieldsOfItems_CNEnum.PositionsLines)
                    {
                        wiersz.CN = positionCardLight != null ? positionCardLight.CN : string.Empty;
                    }

                    // The index setting can match at most one of these two branches. DodatkoweInfo
                    // therefore gets either the product index or the buyer's foreign code, never
                    // both.
                    if (indexSetting == KsefAdditionalSettingsAdditionalFieldsOfItems_IndexEnum.PositionsLines)
                    {
                        wiersz.DodatkoweInfo = _ksefAdditionalFieldsOfItemsService.GetProductCode_Index(position.ProductId);
                    }

                    if (indexSetting == KsefAdditionalSettingsAdditionalFieldsOfItems_IndexEnum.BuyersForeignCodePositionsLines)
                    {
                        wiersz.DodatkoweInfo = _ksefAdditionalFieldsOfItemsService.GetBuyerProductForeignCode(position.ProductId, contractorId);
                    }
                }
                else
                {
                    wiersz.PKWIU = positionCardLight?.CodePKWIU ?? string.Empty;
                    wiersz.CN = positionCardLight?.CN ?? string.Empty;
                }
                
                positions.Add(wiersz);
            }

            return positions;
        }
        
        /// <summary>
        /// Full-position variant. Each extra field is resolved by the additional-fields service
        /// from the position, the setting and that setting's product set id.
        /// </summary>
        private List<WierszV2> GetSalePositions(TradeBaseDocument tradeBaseDocument)
        {

            var positions = new List<WierszV2>();

            var procedure = GetProcedure(tradeBaseDocument);

            // Loads full SalePosition items, whose properties are read through .Value, unlike the
            // light items above.
            var documentPositions = tradeBaseDocument.DocumentPositions.GetItems<SalePosition>()
                .Where(x => !x.IsElementOfSet.Value);

            var isCorrectionOrGroupCorrection = tradeBaseDocument.IsCorrection.Value || tradeBaseDocument.IsGroupCorrection.Value;

            // Same rule as the light path: a value of 1 here makes compensation positions skip
            // below.
            var operationVATTypeId = tradeBaseDocument is SaleDocument ? (short)xDokument.czyKoncowa : 0;
            var contractorId = tradeBaseDocument.ContractorId.Value;
            
            // Each call returns the setting together with a product set id. Both are passed on to
            // the matching per-position lookup in the loop.
            var (gtinSetting, productsJsonSetId) = _ksefAdditionalFieldsOfItemsService.GetSetting_GTIN();
            var (pkwibSetting, pkwiuProductsJsonSetId) = _ksefAdditionalFieldsOfItemsService.GetSetting_PKWiU();
            var (cnSetting, cnProductsJsonSetId) = _ksefAdditionalFieldsOfItemsService.GetSetting_CN();
            var (pkobSetting, pkobProductsJsonSetId) = _ksefAdditionalFieldsOfItemsService.GetSetting_PKOB();
            var (indexSetting, indexProductsJsonSetId) = _ksefAdditionalFieldsOfItemsService.GetSetting_Index();
            var (exciseTaxSetting, exciseTaxProductsJsonSetId) = _ksefAdditionalFieldsOfItemsService.GetSetting_ExciseTaxAmount();

            foreach (var position in documentPositions)
            {
                // A compensation position is dropped from the invoice when operationVATTypeId is
                // 1.
                if (operationVATTypeId == 1 && position.Compensation.Value == 1)
                    continue;

                // Builds the same core fields as the light path. GTU is read directly from the
                // sale position.
                var wiersz = new WierszV2
                {
                    UnikalnyNumer = position.Guid.Value.ToString(),
                    Nazwa = TrimString(position.Description.Value, PositionProductNameMaxLength),
                    GTU = position.JPK_V7.Value,
                    JM = position.UnitOfMeasurement.Value,
                    Ilosc = position.Quantity.Value,
                    Procedura = procedure.HasValue ? procedure.ToString() : null,
                    StanPrzed = isCorrectionOrGroupCorrection && position.Compensation.Value == 1 ? true : (bool?)null
                };

                // Margin documents leave the VAT rate name, discount and exchange rate unset, as
                // in the light path.
                if (!mapper.IsMargin((int)tradeBaseDocument.BaseType.Value))
                {
                    wiersz.StawkaPodatku = GetVatRateNameById(position.VatRateId.Value);
                    wiersz.KwotaOpustu = 0;
                    wiersz.KursWaluty = !string.IsNullOrEmpty(tradeBaseDocument.Currency.Value) ? tradeBaseDocument.ExchangeRate.Value : (decimal?)null;
                }

                // Only one price pair, gross or net, is filled, chosen by PriceKind. Other values
                // leave both pairs unset.
                switch (tradeBaseDocument.PriceKind.Value)
                {
                    case 1:
                        wiersz.CenaBrutto = position.PriceGross.Value;
                        wiersz.WartoscBrutto = position.ValueGross.Value;
                        break;
                    case 2:
                        wiersz.CenaNetto = position.Price.Value;
                        wiersz.WartoscNetto = position.Value.Value;
                        break;
                }

                #region proceduraOSS

                // Overrides the VAT rate name set above whenever the OSS own field is on.
                if (GetOssProcedureDocumentOwnFieldValue())
                {
                    wiersz.StawkaPodatku = GetOssVatName();
                    wiersz.StawkaOSS = SetOssRate(position.VatRateId.Value);
                }

                #endregion
                
                // Unlike the light path, all six extra fields, PKOB and excise amount included,
                // are assigned for every line. Whether each one gets a value is up to the service,
                // given the setting and product set id. DodatkoweInfo also receives the contractor
                // id so it can look up buyer-specific codes.
                wiersz.GTIN = _ksefAdditionalFieldsOfItemsService.GetDocumentPosition_GTIN(position, gtinSetting, productsJsonSetId);
                wiersz.PKWIU = _ksefAdditionalFieldsOfItemsService.GetDocumentPosition_PKWiU(position, pkwibSetting, pkwiuProductsJsonSetId);
                wiersz.CN = _ksefAdditionalFieldsOfItemsService.GetDocumentPosition_CN(position, cnSetting, cnProductsJsonSetId);
                wiersz.PKOB = _ksefAdditionalFieldsOfItemsService.GetDocumentPosition_PKOB(position, pkobSetting, pkobProductsJsonSetId);
                wiersz.DodatkoweInfo = _ksefAdditionalFieldsOfItemsService.GetDocumentPosition_Index(position, contractorId, indexSetting, indexProductsJsonSetId);
                wiersz.KwotaAkcyzy = _ksefAdditionalFieldsOfItemsService.GetDocumentPosition_ExciseTaxAmount(position, exciseTaxSetting, exciseTaxProductsJsonSetId);

                // Lines keep the order of the filtered positions.
                positions.Add(wiersz);
            }
            
            return positions;
        }
    }
}

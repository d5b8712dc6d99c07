/*
 * Maps document positions into ZamowienieWierszV2 rows for the e-archive order, either from a
 * foreign order document paired with its sale document or from the sale document alone. Both
 * mappers skip set elements and take the procedure marking once per document from GetProcedure.
 * Net value, VAT rate name, zero discount and exchange rate are filled only for non-margin
 * documents, and PriceKind picks a gross or net unit price. When the OSS flag is on, the tax rate
 * is replaced by the OSS name plus a numeric rate from SetOssRate.
 */
using PrilaDex.Handel.ApplicationLayer.Interfaces.EArchive;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Services.KSeF;
using Symfonia.PL.Common.eArchive.DTO;
using static Symfonia.PL.Common.eArchive.DTO.ZamowienieV2;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PrilaDex.Handel.ApplicationLayer.Services.EArchive
{
    public partial class EArchiveInvoiceV2Service : IEArchiveInvoiceService
    {
        #region Order Position DTO Mapper

        /// <summary>
        /// Builds one row per non-set foreign order position; only GTU is read from the sale
        /// position linked through RelatedForeignOrderPositionId, and it stays null when no sale
        /// position is linked.
        /// </summary>
        private List<ZamowienieWierszV2> GetForeignOrderPositions(ForeignOrderDocument foreignOrderDocument, SaleDocument saleDocument)
        {
            var proceduraEnum = GetProcedure(saleDocument);
            List<ZamowienieWierszV2> zamowieniewiersze = new List<ZamowienieWierszV2>();
            var positionsToAccountingInCurrentCompany = foreignOrderDocument.DocumentPositions
                .GetItems<ForeignOrderPositionLight>(ForeignOrderPositionLight.Props)
                .Where(x => x.IsElementOfSet == false);
            // The Where filter is deferred, so each FirstOrDefault call in the loop enumerates the
            // sale positions again.
            var salePositions = saleDocument.DocumentPositions
                .GetItems<SalePositionLight>(SalePositionLight.Props)
                .Where(x => x.IsElementOfSet == false);

            foreach (var foreignOrderPosition in positionsToAccountingInCurrentCompany)
            {
                var salePosition = salePositions.FirstOrDefault(x => x.RelatedForeignOrderPositionId == foreignOrderPosition.Id);

                var zamowienieWiersz = new ZamowienieWierszV2()
                {
                    UnikalnyNumer = foreignOrderPosition.Guid.ToString(),
                    Nazwa = TrimString(foreignOrderPosition.Description, PositionProductNameMaxLength),
                    PKWIU = foreignOrderPosition.CodePKWIU,
                    CN = foreignOrderPosition.CN,
                    GTU = salePosition?.JPK_V7,
                    JM = foreignOrderPosition.UnitOfMeasurement,
                    Ilosc = foreignOrderPosition.Quantity,
                    WartoscBrutto = foreignOrderPosition.ValueGross,
                    Procedura = proceduraEnum?.ToString()
                };

                // Margin documents leave net value, tax rate, discount and exchange rate unset on
                // the row.
                if (!mapper.IsMargin((int)saleDocument.BaseType.Value))
                {
                    zamowienieWiersz.WartoscNetto = foreignOrderPosition.Value;
                    zamowienieWiersz.StawkaPodatku = GetVatRateNameById(foreignOrderPosition.VatRateId);
                    zamowienieWiersz.KwotaOpustu = 0M;
                    // A null or empty currency code sends no exchange rate; any other code copies
                    // the document's ExchangeRate.
                    zamowienieWiersz.KursWaluty = String.IsNullOrEmpty(foreignOrderDocument.Currency.Value) ? null : foreignOrderDocument.ExchangeRate.Value;
                }

                // PriceKind 1 fills only the gross unit price and 2 only the net one; any other
                // value leaves both prices unset.
                switch (foreignOrderDocument.PriceKind.Value)
                {
                    case 1:
                        zamowienieWiersz.CenaBrutto = foreignOrderPosition.PriceGross;
                        break;
                    case 2:
                        zamowienieWiersz.CenaNetto = foreignOrderPosition.Price;
                        break;
                }

                // The OSS name overwrites the rate name set above, and the OSS rate is added even
                // on margin documents, where no rate name was set before.
                if (GetOssProcedureDocumentOwnFieldValue())
                {
                    zamowienieWiersz.StawkaPodatku = GetOssVatName();
                    zamowienieWiersz.StawkaOSS = SetOssRate(foreignOrderPosition.VatRateId);
                }

                zamowieniewiersze.Add(zamowienieWiersz);
            }

            return zamowieniewiersze;
        }

        /// <summary>
        /// Same mapping as GetForeignOrderPositions, but every field, GTU included, comes from the
        /// sale position itself.
        /// </summary>
        private List<ZamowienieWierszV2> GetContractPositions(SaleDocument saleDocument)
        {
            List<ZamowienieWierszV2> zamowieniewiersze = new List<ZamowienieWierszV2>();
            var proceduraEnum = GetProcedure(saleDocument);

            foreach (var salePosition in saleDocument.DocumentPositions
                .GetItems<SalePositionLight>(SalePositionLight.Props)
                .Where(x => x.IsElementOfSet == false))
            {
                var zamowienieWiersz = new ZamowienieWierszV2()
                {
                    UnikalnyNumer = salePosition.Guid.ToString(),
                    Nazwa = TrimString(salePosition.Description, PositionProductNameMaxLength),
                    PKWIU = salePosition.CodePKWIU,
                    CN = salePosition.CN,
                    GTU = salePosition.JPK_V7,
                    JM = salePosition.UnitOfMeasurement,
                    Ilosc = salePosition.Quantity,
                    WartoscBrutto = salePosition.ValueGross,
                    Procedura = proceduraEnum?.ToString()
                };

                if (!mapper.IsMargin((int)saleDocument.BaseType.Value))
                {
                    zamowienieWiersz.WartoscNetto = salePosition.Value;
                    zamowienieWiersz.StawkaPodatku = GetVatRateNameById(salePosition.VatRateId);
                    zamowienieWiersz.KwotaOpustu = 0M;
                    zamowienieWiersz.KursWaluty = String.IsNullOrEmpty(saleDocument.Currency.Value) ? null : saleDocument.ExchangeRate.Value;
                }

                switch (saleDocument.PriceKind.Value)
                {
                    case 1:
                        zamowienieWiersz.CenaBrutto = salePosition.PriceGross;
                        break;
                    case 2:
                        zamowienieWiersz.CenaNetto = salePosition.Price;
                        break;
                }

                if (GetOssProcedureDocumentOwnFieldValue())
                {
                    zamowienieWiersz.StawkaPodatku = GetOssVatName();
                    zamowienieWiersz.StawkaOSS = SetOssRate(salePosition.VatRateId);
                }

                zamowieniewiersze.Add(zamowienieWiersz);
            }

            return zamowieniewiersze;
        }

        /// <summary>
        /// Splits the comma-separated JPK_V7 value and returns the first token that exactly names a
        /// member of OznaczenieProcedury. Tokens are not trimmed and Enum.IsDefined compares names
        /// case-sensitively, so for "A, B" the token " B" does not match B. Returns null for a null
        /// or empty value or when no token matches.
        /// </summary>
        private OznaczenieProcedury? GetProcedure(TradeBaseDocument tradeBaseDocument)
        {
            OznaczenieProcedury? result = null;
            if (!String.IsNullOrEmpty(tradeBaseDocument.JPK_V7.Value))
            {
                foreach (string procedura in tradeBaseDocument.JPK_V7.Value.Split(','))
                {
                    // Stops at the first match, so any later procedure codes in the list are
                    // ignored.
                    if (result.HasValue)
                        break;

                    if (Enum.IsDefined(typeof(OznaczenieProcedury), procedura))
                    {
                        result = (OznaczenieProcedury)Enum.Parse(typeof(OznaczenieProcedury), procedura);
                    }
                }
            }

            return result;
        }

        #endregion 
        #region OSS

        /// <summary>
        /// Reads the VAT rate name as a number using the current culture, so a name of "23" gives
        /// 23. A name that does not parse, such as a text label, gives 0 because TryParse leaves
        /// result at its default.
        /// </summary>
        private decimal SetOssRate(int vatRateId)
        {
            decimal.TryParse(GetVatRateNameById(vatRateId), out decimal result);
            return result;
        }
        #endregion
    }
}

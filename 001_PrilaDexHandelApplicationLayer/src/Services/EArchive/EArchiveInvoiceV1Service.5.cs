/*
 * Builds two parts of an e-archive invoice from the current sale document: a list of partial
 * payments read from the document's settlement, and one VAT summary per VAT rate computed from the
 * document's positions. Both are private helpers of a partial service class and rely on state held
 * elsewhere in the class, such as the current document object and the mapper.
 */
using PrilaDex.Common.Metadata.API;
using PrilaDex.Common.Metadata.API.Metadata;
using PrilaDex.Common.Tools;
using PrilaDex.Handel.ApplicationLayer.Interfaces.EArchive;
using PrilaDex.Handel.Interfaces.DBO.Documents;
using PrilaDex.Handel.Interfaces.DBO.Finances;
using PrilaDex.Handel.Interfaces.Repositories;
using PrilaDex.Handel.Interfaces.Services;
using PrilaDex.Handel.Interfaces.Services.KSeF;
using PrilaDex.Handel.Interfaces.Services.Localization;
using PrilaDex.Handel.Interfaces.Tools;
using PrilaDex.Scripting;
using Symfonia.PL.Common.eArchive.API;
using Symfonia.PL.Common.eArchive.DTO;
using System.Collections.Generic;
using static Symfonia.PL.Common.eArchive.DTO.Platnosc;
using System;
using System.Linq;
using PrilaDex.Handel.ApplicationLayer.Extension;
using PrilaDex.Handel.Interfaces.TradeDocuments;
using PrilaDex.Handel.ApplicationLayer.Services.KSeF;
using PrilaDex.Handel.ApplicationLayer.Services.JPK_VAT;
using Symfonia.PL.Common.eArchive.DI.DTO;
using PrilaDex.Common.eArchive.API.Services;
using PrilaDex.Common.Client.CommonDocuments.API;
using etv = Symfonia.PL.Common.eArchive.DTO.Inklamat.EDomWE;
using PrilaDex.Handel.BusinessLayer.Factories.ConfigFactories;

using Symfonia.Common.Dictionaries;

namespace PrilaDex.Handel.ApplicationLayer.Services.EArchive
{
    public partial class EArchiveInvoiceV1Service : IEArchiveInvoiceService
    {
        #region tworzenie struktury dokumentu dla wstawki


        private List<TZaplataCzesciowa> GetPayments()
        {
            List<TZaplataCzesciowa> zaplaty = new List<TZaplataCzesciowa>();
            var rozliczenieThepl = xDokumentSp.GetRozrachunek();
            int count = 1;
            // Settlement entries are read by position from 1 up to and including the collection's
            // count, so a zero count skips the loop and returns an empty list.
            while (rozliczenieThepl.rozliczeniaPn.count >= count)
            {
                // Each entry's date must be text in yyyy-MM-dd form or ParseExact throws; the
                // amount is converted to decimal unchanged.
                zaplaty.Add(new TZaplataCzesciowa()
                {
                    Data = DateTime.ParseExact(rozliczenieThepl.rozliczeniaPn.item(count).data, "yyyy-MM-dd", null),
                    Kwota = Convert.ToDecimal(rozliczenieThepl.rozliczeniaPn.item(count).wartosc)
                });
                count++;
            }
            return zaplaty;
        }

        private void AssignVatSummary(Faktura invoice, PrilaDex.Handel.Interfaces.DBO.Documents.SaleDocumentDBO saleDocumentDTO)
        {
            // Margin documents get no VAT summary, so invoice.PodsumowanieVat is left as it was.
            if (!mapper.IsMargin((int)saleDocumentDTO.BaseType))
            {
                List<PodsumowanieVat> podsumowaniaVat = new List<PodsumowanieVat>();
                // Net values are summed in the document currency, while VAT is summed from the
                // stored VAT values.
                var vatGroup = saleDocumentDTO.Positions?.GroupBy(x => x.VatRateId).Select(x => new { VatRateId = x.Key, Net = x.Sum(y => y.ValueNetInCurrency), Vat = x.Sum(y => y.ValueVat) });

                // With no positions collection, no summary is assigned at all.
                if (vatGroup != null)
                {
                    // An empty or missing currency is treated as PLN.
                    var currencySymbol = string.IsNullOrEmpty(saleDocumentDTO.Currency) ? "PLN" : saleDocumentDTO.Currency;

                    foreach (var vgroup in vatGroup)
                    {
                        // With the OSS own field set, every group gets the same OSS rate name. For
                        // a foreign currency, KwotaVat is the summed VAT divided by the VAT
                        // exchange rate and rounded to two places away from zero, so VAT 43.00 at
                        // rate 4.30 gives 10.00, while KwotaVatKurs keeps 43.00.
                        var podsumowanieVat = new PodsumowanieVat()
                        {
                            StawkaPodatku = this.GetOssProcedureDocumentOwnFieldValue() ? this.GetOssVatName() : this.GetVatRateNameById(vgroup.VatRateId.Value),
                            WartoscNetto = vgroup.Net,
                            KwotaVat = currencySymbol == "PLN" ? vgroup.Vat : Math.Round(vgroup.Vat / saleDocumentDTO.CurrencyRateVAT, 2, MidpointRounding.AwayFromZero),
                            KwotaVatKurs = vgroup.Vat
                        };
                        podsumowaniaVat.Add(podsumowanieVat);
                    }

                    invoice.PodsumowanieVat = podsumowaniaVat;
                }
            }
        }
        #endregion
    }
}

/*
 * Builds the AdnotacjeV2 annotation block of an e-archive invoice from a trade document.
 * GetAdnotations takes each flag from the document header, its positions, the dynamic xDokument,
 * document own fields read through GetDocumentOwnFieldValue, and the mapper's reading of the base
 * type. Exemption detection uses GetBySubTyp, which finds the special-treatment VAT rate in a list
 * that the vatRates field keeps after the first repository read.
 */
using PrilaDex.Handel.ApplicationLayer.Interfaces.EArchive;
using PrilaDex.Handel.Core.Interfaces.Repositories.Products;
using PrilaDex.Handel.Interfaces.Enums;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Services.KSeF;
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.BusinessLayer.Enums;
using Symfonia.PL.Common.eArchive.DTO;
using Symfonia.PL.Common.eArchive.DTO.Faktury;
using Symfonia.PL.Common.eArchive.DTO.Struktury;
using System;
using System.Linq;
using VatRate = PrilaDex.Handel.BusinessLayer.Entities.VatRate;
using PurchaseDocument = PrilaDex.Handel.Interfaces.Metadata.DTO.PurchaseDocument;

namespace PrilaDex.Handel.ApplicationLayer.Services.EArchive
{
    public partial class EArchiveInvoiceV2Service : IEArchiveInvoiceService
    {
        private AdnotacjeV2 GetAdnotations(TradeBaseDocument tradeBaseDocument)
        {
            AdnotacjeV2 Adnotation = new AdnotacjeV2();
            // Cash accounting is set only when xDokument exists and its metodaVAT equals 1. Any
            // other value, or no xDokument, gives false.
            Adnotation.MetodaKasowa = (dynamic)xDokument != null && ((dynamic)xDokument).metodaVAT == 1 ? true : false;
            // A purchase document takes this flag from IsIssuedByBuyer. Any other document asks
            // the mapper, using its base type.
            Adnotation.Samofakturowanie = tradeBaseDocument is PurchaseDocument ? ((PurchaseDocument)tradeBaseDocument).IsIssuedByBuyer.Value : mapper.IsSelfBilling((int)tradeBaseDocument.BaseType.Value);
            // When DocumentPositions is null, the null-conditional gives a null count, and null >
            // 0 is false. So a document with no positions gets no reverse charge.
            Adnotation.OdwrotneObciazenie = tradeBaseDocument.DocumentPositions?.GetItems<TradeBasePositionLight>(TradeBasePositionLight.Props).Count(x => x.OO) > 0 ? true : false;
            Adnotation.PodzielonaPlatnosc = tradeBaseDocument.SplitPayment.Value;
            var vatRateZW = GetBySubTyp(VatRateType.SpecialTreatment);
            // The flag is true when at least one position uses the Id of the first VAT rate typed
            // SpecialTreatment.
            Adnotation.ZwolnieniaPodmiotowe = tradeBaseDocument.DocumentPositions?.GetItems<TradeBasePositionLight>(TradeBasePositionLight.Props).Count(x => x.VatRateId == vatRateZW.Id) > 0 ? true : false;

            if (Adnotation.ZwolnieniaPodmiotowe)
            {
                // Each exemption reason is read from a document own field and stays null when that
                // field has no value.
                Adnotation.PowodZwolnienia = new AdnotacjeV2.TPowodZwolnieniaV2()
                {
                    PodstawaZwolnienia = GetDocumentOwnFieldValue("JPK_PrzyczynaZwUstawa")?.ToString(),
                    Dyrektywa = GetDocumentOwnFieldValue("JPK_PrzyczynaZwDyrektywa")?.ToString(),
                    PodstawaPrawna = GetDocumentOwnFieldValue("JPK_PrzyczynaZwInna")?.ToString()

                };
            }

            // TryParse leaves the flag false when the field is missing or is not a boolean text.
            bool.TryParse(GetDocumentOwnFieldValue("JPK_TransakcjaTrojstronna")?.ToString(), out bool JPK_TransakcjaTrojstronna);

            Adnotation.ProceduraUproszczona = JPK_TransakcjaTrojstronna;
            Adnotation.ProceduraMarzy = mapper.IsMargin((int)tradeBaseDocument.BaseType.Value);

            if (Adnotation.ProceduraMarzy)
            {

                bool.TryParse(GetDocumentOwnFieldValue("JPK_MarzaTurystyka")?.ToString(), out bool JPK_MarzaTurystyka);
                string JPK_MarzaTowary_Val = GetDocumentOwnFieldValue("JPK_MarzaTowary_Val")?.ToString();

                // The goods category text is compared, ignoring case, with three fixed phrases.
                // Because the phrases differ, at most one of Antyki, DzieloSztuki and TowarUzywany
                // is true. BiuroPodrozy is set on its own.
                Adnotation.Marza = new AdnotacjeV2.TMarzaV2()
                {
                    BiuroPodrozy = JPK_MarzaTurystyka,
                    Antyki = JPK_MarzaTowary_Val != null && JPK_MarzaTowary_Val.Equals("procedura marży - przedmioty kolekcjonerskie i antyki", StringComparison.OrdinalIgnoreCase),
                    DzieloSztuki = JPK_MarzaTowary_Val != null && JPK_MarzaTowary_Val.Equals("procedura marży - dzieła sztuki", StringComparison.OrdinalIgnoreCase),
                    TowarUzywany = JPK_MarzaTowary_Val != null && JPK_MarzaTowary_Val.Equals("procedura marży - towary używane", StringComparison.OrdinalIgnoreCase),

                };
            }

            return Adnotation;
        }


        private VatRate GetBySubTyp(VatRateType vatRateType)
        {
            // All VAT rates are loaded only on the first call, and later calls on this instance
            // reuse them.
            if (vatRates == null)
                vatRates = vatRatesRepository.GetAll();

            // Returns null when no rate has the requested type.
            return vatRates.Where(x => x.Type == vatRateType).FirstOrDefault();
        }
    }
}

/*
 * Builds the annotation block (AdnotacjeV3) of an FA3 invoice from a trade document. It combines
 * the loaded xDokument, flags on the document and its positions, mapper checks keyed on the base
 * document type, and values from the classification dictionary or the document's own fields.
 * Exemption reasons and margin details are filled only when their flag is set.
 */
using System;
using System.Linq;
using PrilaDex.Handel.Interfaces.Services.KSeF;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using Symfonia.PL.Common.eArchive.DTO;
using Symfonia.PL.Common.eArchive.DTO.FA3;
using PrilaDex.Handel.ApplicationLayer.Interfaces.EArchive;
using PrilaDex.Handel.Core.Interfaces.Repositories.Products;
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.BusinessLayer.Enums;
using PrilaDex.Handel.Core.Interfaces.Repositories;
using System.Xml.Serialization;
using VatRate = PrilaDex.Handel.BusinessLayer.Entities.VatRate;
using PurchaseDocument = PrilaDex.Handel.Interfaces.Metadata.DTO.PurchaseDocument;

namespace PrilaDex.Handel.ApplicationLayer.Services.EArchive
{
    public partial class EArchiveInvoiceV3Service : IEArchiveInvoiceService
    {
        private AdnotacjeV3 GetAdnotations(TradeBaseDocument tradeBaseDocument)
        {
            var adnotation = new AdnotacjeV3();

            // True only when xDokument exists and its metodaVAT equals 1, so a missing xDokument
            // yields false.
            adnotation.MetodaKasowa = (this.xDokument != null && this.xDokument.metodaVAT == 1) ? true : false;
            // Purchase documents take the flag straight from IsIssuedByBuyer, while every other
            // type asks the mapper using its base type.
            adnotation.Samofakturowanie = tradeBaseDocument is PurchaseDocument ? ((TradeBaseDocument)tradeBaseDocument as PurchaseDocument).IsIssuedByBuyer.Value : mapper.IsSelfBilling((int)tradeBaseDocument.BaseType.Value);
            // With no positions the lifted comparison null > 0 is false, so the flag is false.
            adnotation.OdwrotneObciazenie = tradeBaseDocument.DocumentPositions?.GetItems<TradeBasePositionLight>(TradeBasePositionLight.Props).Where(x => x.OO).Count() > 0 ? true : false;
            adnotation.PodzielonaPlatnosc = tradeBaseDocument.SplitPayment.Value;

            var vatRateZW = GetBySubTyp(VatRateType.Exempt);
            // Only real document positions with Compensation 0 count. The == true turns a null
            // position list into false.
            adnotation.ZwolnieniaPodmiotowe = tradeBaseDocument.DocumentPositions?.GetItems<TradeBasePositionLight>(TradeBasePositionLight.Props).Where(x => x.IsDocumentPosition && x.Compensation == 0).Any(x => x.VatRateId == vatRateZW.Id) == true;
            if (adnotation.ZwolnieniaPodmiotowe)
            {
                // Each reason prefers the classification dictionary value and falls back to the
                // document's own field of the same key when the lookup fails.
                adnotation.PowodZwolnienia = new AdnotacjeV3.TPowodZwolnieniaV3
                {
                    PodstawaZwolnienia = TryGetClassificationDictionaryValue("JPK_PrzyczynaZwUstawa", out var jPK_PrzyczynaZwUstawa) ? jPK_PrzyczynaZwUstawa?.ToString() : GetDocumentOwnFieldValue("JPK_PrzyczynaZwUstawa")?.ToString(),
                    Dyrektywa = TryGetClassificationDictionaryValue("JPK_PrzyczynaZwDyrektywa", out var jPK_PrzyczynaZwDyrektywa) ? jPK_PrzyczynaZwDyrektywa?.ToString() : GetDocumentOwnFieldValue("JPK_PrzyczynaZwDyrektywa")?.ToString(),
                    PodstawaPrawna = TryGetClassificationDictionaryValue("JPK_PrzyczynaZwInna", out var jPK_PrzyczynaZwInna) ? jPK_PrzyczynaZwInna?.ToString() : GetDocumentOwnFieldValue("JPK_PrzyczynaZwInna")?.ToString()
                };
            }

            // TryParse leaves false when the field is missing or is not a boolean string.
            bool.TryParse(GetDocumentOwnFieldValue("JPK_TransakcjaTrojstronna")?.ToString(), out var jPK_TransakcjaTrojstronna);
            adnotation.ProceduraUproszczona = jPK_TransakcjaTrojstronna;

            adnotation.ProceduraMarzy = mapper.IsMargin((int)tradeBaseDocument.BaseType.Value);

            if (adnotation.ProceduraMarzy)
            {
                bool.TryParse(GetDocumentOwnFieldValue("JPK_MarzaTurystyka")?.ToString(), out var Turystyka);
                var jPK_MarzaTowary_Val = GetDocumentOwnFieldValue("JPK_MarzaTowary_Val")?.ToString();

                // The three goods flags compare the field text exactly, ignoring case, so at most
                // one is true, and all stay false when the field is null.
                adnotation.Marza = new AdnotacjeV3.TMarzaV3
                {
                    BiuroPodrozy = Turystyka,
                    Antyki = jPK_MarzaTowary_Val != null && jPK_MarzaTowary_Val.Equals("procedura marży - przedmioty kolekcjonerskie i antyki", StringComparison.OrdinalIgnoreCase),
                    DzieloSztuki = jPK_MarzaTowary_Val != null && jPK_MarzaTowary_Val.Equals("procedura marży - dzieła sztuki", StringComparison.OrdinalIgnoreCase),
                    TowarUzywany = jPK_MarzaTowary_Val != null && jPK_MarzaTowary_Val.Equals("procedura marży - towary używane", StringComparison.OrdinalIgnoreCase)
                };
            }

            return adnotation;
        }

        /// <summary>
        /// The enum is cast to short because the repository looks rates up by a short subtype.
        /// </summary>
        private VatRate GetBySubTyp(VatRateType vatRateType) => vatRatesRepository.GetBySubTyp((short)vatRateType);
    }
}

/*
 * Fills the correction, VAT summary and order sections of a V2 invoice model from a trade document
 * held by the partial EArchiveInvoiceV2Service. For a correction, GetCorrectedDocument loads each
 * corrected document through ComplexTypeWrapper.Read and adds one FaKorygowana entry per document
 * via FillDaneFaKorygowanejV2. It compares party data through IsPodmiotChanged and then sets the
 * company's own data on the opposite side. GetVatSummary turns the document's VAT rates into
 * summary rows, using the shared vatRates field as a lazily loaded cache. SetPositionsAndOrder
 * chooses how positions are built by document kind; for advance invoices tied to a foreign order,
 * a correction gets storno rows for the old order followed by rows for the new one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Newtonsoft.Json;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using PrilaDex.Company.Interfaces.DTO;
using PrilaDex.Company.Interfaces.Services;
using PrilaDex.Forte.Handel.DAL;
using PrilaDex.Handel.ApplicationLayer.Interfaces.EArchive;
using PrilaDex.Handel.Core.Interfaces.Repositories.CompositeResults;
using PrilaDex.Handel.Core.Interfaces.Repositories.Contractors;
using PrilaDex.Handel.Core.Interfaces.Repositories.DocumentExtendedEntities;
using PrilaDex.Handel.Core.Interfaces.Repositories.Products;
using PrilaDex.Handel.DataObjects.Products;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Metadata.ModelCollections;
using PrilaDex.Handel.Interfaces.Services.Core;
using PrilaDex.Handel.Interfaces.Services.Documents;
using PrilaDex.Handel.Interfaces.Services.eArchive;
using PrilaDex.Handel.Interfaces.Services.KSeF;
using PrilaDex.Handel.Interfaces.Services.Products;
using PrilaDex.Handel.Interfaces.Services.Reports;
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.BusinessLayer.Services;
using Symfonia.PL.Common.eArchive.DTO;
using SaleDocument = PrilaDex.Handel.Interfaces.Metadata.DTO.SaleDocument;
using PurchaseDocument = PrilaDex.Handel.Interfaces.Metadata.DTO.PurchaseDocument;

namespace PrilaDex.Handel.ApplicationLayer.Services.EArchive
{
    public partial class EArchiveInvoiceV2Service : IEArchiveInvoiceService
    {

        private KorektaV2 GetCorrectedDocument(TradeBaseDocument tradeBaseDocument, bool viesTransaction,
            CompanyData companyData, InvoiceBoundEnumType invoiceBoundType)
        {
            // Returns null for any document that is not a correction, so callers must handle a
            // missing correction section.
            if (!tradeBaseDocument.IsCorrection.Value)
            {
                return null;
            }
            var isPodmiotChanged = false;
            // Buyer-bound means a sale correction; the cast to SaleDocument for CorrectionCause
            // depends on this, while purchase corrections take the reason from Description.
            var isBuyerCorrection = invoiceBoundType == InvoiceBoundEnumType.Buyer;
            // Party data of the correction itself, used as the baseline that each corrected
            // document's party data is compared with.
            var bOriginal = GetBuyer(tradeBaseDocument, viesTransaction, true);
            PodmiotV2 bFaKR = null;
            TradeBaseDocument faK = null;

            var korygowaneDocuments = new KorektaV2()
            {
                FaKorygowana = new List<KorektaV2.DaneFaKorygowanejV2>(),
                PrzyczynaKorekty = isBuyerCorrection
                    ? ((SaleDocument) tradeBaseDocument).CorrectionCause.Value
                    : tradeBaseDocument.Description.Value,
                OkresFaKorygowanej = GetDocumentOwnFieldValue("JPK_OkresFaKorygowanej")?.ToString()
            };
            // Several corrected documents are listed in xDokument.dokumentyKorygowaneKZ; Item is
            // read with indexes 1 to Count, so the loop runs over that range inclusive.
            if (xDokument.dokumentyKorygowaneKZ.Count > 0)
            {
                for (int i = 1; i <= xDokument.dokumentyKorygowaneKZ.Count; i++)
                {
                    if (isBuyerCorrection)
                    {
                        faK = metadataDTOFactory.Empty<SaleDocument>();
                    }
                    else
                    {
                        faK = metadataDTOFactory.Empty<PurchaseDocument>();
                    }

                    ((ComplexTypeWrapper) faK).Read(
                        (int)xDokument.dokumentyKorygowaneKZ.Item(i).Id,
                        null);
                    // Comparison stops after the first difference, so bFaKR keeps that document's
                    // party. Example: for corrected documents A (same), B (different) and C, bFaKR
                    // comes from B and C is not compared.
                    if (!isPodmiotChanged)
                    {
                        bFaKR = GetBuyer(faK, companyData, true);
                        isPodmiotChanged = IsPodmiotChanged(bFaKR, bOriginal);
                    }

                    korygowaneDocuments.FaKorygowana.Add(FillDaneFaKorygowanejV2(faK));
                }
            }
            else
            {
                // With no listed documents, the single CorrectedDocumentId is read instead; a
                // missing id becomes 0 through GetValueOrDefault.
                if (isBuyerCorrection)
                {
                    faK = metadataDTOFactory.Empty<SaleDocument>();
                }
                else
                {
                    faK = metadataDTOFactory.Empty<PurchaseDocument>();
                }

                ((ComplexTypeWrapper) faK).Read(tradeBaseDocument.CorrectedDocumentId.Value.GetValueOrDefault(), null);

                bFaKR = GetBuyer(faK, companyData, true);
                isPodmiotChanged = IsPodmiotChanged(bFaKR, bOriginal);
                korygowaneDocuments.FaKorygowana.Add(FillDaneFaKorygowanejV2(faK));
            }
            // The corrected party is written only when it differs: as Nabywca for sale corrections
            // and as Sprzedawca for purchase corrections.
            if (isPodmiotChanged)
            {
                if (isBuyerCorrection)
                {
                    korygowaneDocuments.Nabywca = bFaKR;
                }
                else
                {
                    korygowaneDocuments.Sprzedawca = bFaKR;
                }
            }

            // faK is the last document read, so when several documents are corrected, the company
            // data is taken as of the last one's issue date.
            var companyData1 = companyDataService.GetCompanyData(
                faK?.IssueDate.Value ?? tradeBaseDocument.IssueDate.Value.GetValueOrDefault());
            var companyViesTransaction =
                IsViesTransaction(faK.ContractorId.Value, companyData1);
            // The company's own data fills the other side of the correction, seller for sales and
            // buyer for purchases; both cases are built with GetSeller.
            if (isBuyerCorrection)
            {
                korygowaneDocuments.Sprzedawca = GetSeller(companyData1, companyViesTransaction);
            }
            else
            {
                korygowaneDocuments.Nabywca = GetSeller(companyData1, companyViesTransaction);
            }

            return korygowaneDocuments;
        }

        private KorektaV2.DaneFaKorygowanejV2 FillDaneFaKorygowanejV2(TradeBaseDocument correctedDocument)
        {
            // A document with a KSeF number is identified by that number and its KSeF issue date,
            // so DataWystawieniaKsef must hold a value here.
            if (!string.IsNullOrEmpty(correctedDocument.NumberKsef.Value))
            {
                return new KorektaV2.DaneFaKorygowanejV2
                {
                    DataWystFaKorygowanej = correctedDocument.DataWystawieniaKsef.Value.Value,
                    NrFaKorygowanej = correctedDocument.DocumentNumber.Value,
                    NrKSeFFaKorygowanej = correctedDocument.NumberKsef.Value.ToString()
                };
            }else if (correctedDocument.IssueDate.Value < KsefStartDate)
            {
                // Documents issued before KsefStartDate carry their normal issue date and number
                // with no KSeF number; any other document yields an entry with all fields at their
                // defaults.
                return new KorektaV2.DaneFaKorygowanejV2
                {
                    DataWystFaKorygowanej = correctedDocument.IssueDate.Value.GetValueOrDefault(),
                    NrFaKorygowanej = correctedDocument.DocumentNumber.Value,
                    NrKSeFFaKorygowanej = null,
                };
            }
            else
            {
                return new KorektaV2.DaneFaKorygowanejV2();
            }
        }
        /// <summary>
        /// Equality is judged on the JSON text, so any difference in a serialized property value
        /// counts as a change, and two null parties serialize alike and count as unchanged.
        /// </summary>
        private bool IsPodmiotChanged(PodmiotV2 podmiot1, PodmiotV2 podmiot2)
        {
            var serializedPodmiot1 = JsonConvert.SerializeObject(podmiot1);
            var serializedPodmiot2 = JsonConvert.SerializeObject(podmiot2);
            return !serializedPodmiot1.Equals(serializedPodmiot2);
        }

        private List<PodsumowanieVat> GetVatSummary(TradeBaseDocument tradeBaseDocument)
        {
            // Margin documents get an empty VAT summary.
            if (mapper.IsMargin((int)tradeBaseDocument.BaseType.Value))
            {
                return new List<PodsumowanieVat>();
            }
            List<PodsumowanieVat> vatSummary = new List<PodsumowanieVat>();

            // An empty currency is treated as PLN; for PLN, KwotaVatKurs repeats KwotaVat,
            // otherwise it takes the PLN-converted ValueVatPLN.
            var currency = string.IsNullOrEmpty(tradeBaseDocument.Currency.Value)
                ? "PLN"
                : tradeBaseDocument.Currency.Value;

            // Negative rate ids are looked up by their absolute value, e.g. Id -5 reads rate 5;
            // when the JPK_OSS own field is true, every row's rate name becomes "OSS".
            foreach (var item in tradeBaseDocument.VatRates?.GetItems<VatRateLight>(VatRateLight.Props))
            {
                var podsumowanieVat = new PodsumowanieVat()
                {
                    StawkaPodatku = GetOssProcedureDocumentOwnFieldValue()
                        ? GetOssVatName()
                        : GetVatRateNameById(item.Id < 0 ? -item.Id : item.Id),
                    WartoscNetto = item.Value,
                    KwotaVat = item.ValueVat,
                    KwotaVatKurs = currency == "PLN" ? item.ValueVat : item.ValueVatPLN
                };
                vatSummary.Add(podsumowanieVat);
            }
            return vatSummary;
        }

        private bool GetOssProcedureDocumentOwnFieldValue()
        {
            // A missing own field or any text that does not parse as a boolean leaves the result
            // false.
            bool.TryParse(GetDocumentOwnFieldValue("JPK_OSS")?.ToString(), out var isOssProcedure);
            return isOssProcedure;
        }

        private string GetOssVatName() => "OSS";

        private string GetVatRateNameById(int id)
        {
            // The rate list is loaded from the repository once and then reused by every later
            // lookup on this service instance.
            if (vatRates == null)
            {
                vatRates = vatRatesRepository.GetAll();
            }

            var vatRate = vatRates.Where(x => x.Id == id).FirstOrDefault();
            if (vatRate == null)
            {
                // An unknown id yields an empty rate name rather than an error.
                return "";
            }
            // Trims the name and removes percent signs, so a name of " 23% " becomes "23".
            return vatRate.Name.ToString().Trim().Replace("%", "");
        }

        private void SetPositionsAndOrder(FakturaV2 invoice, TradeBaseDocument tradeBaseDocument)
        {
            // Checks run in this order: contract-based advance invoice first, then new-style
            // advance invoice from a foreign order, and otherwise positions from the sale document
            // itself; a purchase document always takes the last path.
            if (tradeBaseDocument is SaleDocument saleDocument &&
                mapper.IsAdvanceInvoice((int)tradeBaseDocument.BaseType.Value))
            {
                SetDocumentPositionsFromContract(invoice, saleDocument);
            }else if (tradeBaseDocument is SaleDocument saleDocument1 && mapper.IsNewAdvanceInvoice((int)tradeBaseDocument.BaseType.Value))
            {
                SetDocumentPositionsFromForeignOrder(invoice, saleDocument1);
            }
            else
            {
                SetDocumentPositionsFromSaleDocument(invoice, tradeBaseDocument);
            }
        }

        private void SetDocumentPositionsFromForeignOrder(FakturaV2 invoice, SaleDocument saleDocument)
        {
            // The order version id is preferred when positive; otherwise the order document id is
            // used.
            int relatedForeignOrderId = saleDocument.RelatedForeignOrderVersionId.Value > 0
                    ? saleDocument.RelatedForeignOrderVersionId.Value
                    : saleDocument.RelatedForeignOrderDocumentId.Value;
            var relatedForeignOrder = metadataDTOFactory.Empty<ForeignOrderDocument>();
            ((ComplexTypeWrapper)relatedForeignOrder).Read(
                relatedForeignOrderId,
                null);
            // For a correction, the order value is the new order's gross rounded to two decimals,
            // and the rows describe the change against the order of the corrected sale document.
            if (saleDocument.IsCorrection.Value)
            {
                var correctedSalesDocument = metadataDTOFactory.Empty<SaleDocument>();
                ((ComplexTypeWrapper)correctedSalesDocument).Read(saleDocument.CorrectedDocumentId.Value.GetValueOrDefault(), null);
                int correctedRelatedForeignOrderId =
                    correctedSalesDocument.RelatedForeignOrderVersionId.Value > 0
                        ? correctedSalesDocument.RelatedForeignOrderVersionId.Value
                        : correctedSalesDocument.RelatedForeignOrderDocumentId.Value;
                var correctedRelatedForeignOrder = metadataDTOFactory.Empty<ForeignOrderDocument>();
                ((ComplexTypeWrapper)correctedRelatedForeignOrder).Read(
                    correctedRelatedForeignOrderId,
                    null);


                invoice.Zamowienie = new ZamowienieV2
                {
                    Wartosc = _priceRoundService.RoundPrice(relatedForeignOrder.ValueGross.Value, PriceRounding.TwoDecimalPlaces),
                    Wiersze = new List<ZamowienieV2.ZamowienieWierszV2>()
                };
                // Rows from the corrected document's order are added first as storno rows, then
                // the new order's rows, so the section shows what was reversed followed by what
                // replaces it.
                var storniedPositions = GetForeignOrderPositions(correctedRelatedForeignOrder, correctedSalesDocument);
                var newPositions = GetForeignOrderPositions(relatedForeignOrder, saleDocument);
                foreach (var item in storniedPositions)
                {
                    invoice.Zamowienie.Wiersze.Add(GetForeignOrderRowStorno(item));
                }

                foreach (var item in newPositions)
                {
                    invoice.Zamowienie.Wiersze.Add(item);
                }
            }
            else
            {
                // Without a correction, the rows come straight from the related order with no
                // storno rows.
                invoice.Zamowienie = new ZamowienieV2
                {
                    Wartosc = _priceRoundService.RoundPrice(relatedForeignOrder.ValueGross.Value, PriceRounding.TwoDecimalPlaces),
                    Wiersze = GetForeignOrderPositions(relatedForeignOrder, saleDocument)
                };
            }

        }
    }
}

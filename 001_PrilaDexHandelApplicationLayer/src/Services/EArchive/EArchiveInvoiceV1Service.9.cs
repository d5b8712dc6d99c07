/*
 * Fills the correction section of an e-archive invoice and its item rows from sale documents. When
 * the current document is marked as a correction, the corrected invoices are loaded from the
 * repository, either as a one-based collection or as a single referenced document. The corrected
 * buyer is added only when its JSON form differs from the current buyer. The seller is rebuilt
 * from company data valid on the corrected document's issue date.
 */
using Newtonsoft.Json;
using PrilaDex.Company.Interfaces.DTO;
using PrilaDex.Company.Interfaces.Services;
using PrilaDex.Handel.ApplicationLayer.Interfaces.EArchive;
using PrilaDex.Handel.Interfaces.DBO.Documents;
using PrilaDex.Handel.Interfaces.Repositories.Sales;
using Symfonia.PL.Common.eArchive.DTO;
using System;
using System.Collections.Generic;

namespace PrilaDex.Handel.ApplicationLayer.Services.EArchive
{

    public partial class EArchiveInvoiceV1Service : IEArchiveInvoiceService
    {

        private void AssignCorrectedDocument(Faktura invoice, SaleDocumentDBO saleDocumentDTO)
        {
            // A zero correction flag leaves invoice.Korekta untouched.
            if ((xDokumentSp as dynamic).czyKorekta != 0)
            {
                // Despite its name, this flag becomes true only once a corrected document's buyer
                // differs from the current one.
                bool pierwszaIteracjaPetli = false;
                Podmiot nabywca = GetBuyerFromSaleDocument(saleDocumentDTO);
                Podmiot nabywcaBazowy = null;

                invoice.Korekta = new Korekta
                {
                    FaKorygowana = new List<Korekta.DaneFaKorygowanej>(),
                    PrzyczynaKorekty = saleDocumentDTO.Description,
                    OkresFaKorygowanej = GetDocumentOwnFieldValue("JPK_OkresFaKorygowanej")?.ToString()
                }; 
                SaleDocumentDBO innyDokument = null;
                // If the collection holds several documents, they all take precedence over the
                // single-reference fields.
                if ((xDokumentSp as dynamic).dokumentyKorygowaneKZ.Count > 0)
                {
                    // The collection is indexed from 1, so the loop runs to Count inclusive.
                    for (int i = 1; i <= (xDokumentSp as dynamic).dokumentyKorygowaneKZ.Count; i++)
                    {
                        innyDokument = saleDocumentRepository.Get((int)(xDokumentSp as dynamic).dokumentyKorygowaneKZ.Item(i).Id);
                        // Comparison stops at the first differing buyer; for example, if documents
                        // 1 and 2 share the current buyer and document 3 differs, nabywcaBazowy
                        // comes from document 3.
                        if (!pierwszaIteracjaPetli)
                        {
                            nabywcaBazowy = GetBuyerFromSaleDocument(innyDokument);
                            pierwszaIteracjaPetli = IsPodmiotChanged(nabywcaBazowy, nabywca);

                        }
                        
                        // Every listed document is added, whether or not it has a KSeF number, and
                        // each needs dataWystawieniaKsef set.
                        invoice.Korekta.FaKorygowana.Add(new Korekta.DaneFaKorygowanej
                        {
                            DataWystFaKorygowanej = innyDokument.dataWystawieniaKsef.Value,
                            NrFaKorygowanej = innyDokument.DocumentNumber,
                            NrKSeFFaKorygowanej = innyDokument.numberKsef?.ToString(),
                        });
                    }
                }
                else
                {
                    // The explicit CorrectedDocumentId is preferred, with idKorygowany from the
                    // correction flag's source object as the fallback.
                    innyDokument = saleDocumentRepository.Get((int)(saleDocumentDTO.CorrectedDocumentId ?? (xDokumentSp as dynamic).idKorygowany));
                    nabywcaBazowy = GetBuyerFromSaleDocument(innyDokument);
                    pierwszaIteracjaPetli = IsPodmiotChanged(nabywcaBazowy, nabywca);
                    // Here, unlike the loop, a document without a KSeF number adds no entry.
                    if (innyDokument.numberKsef != null)
                    {
                        invoice.Korekta.FaKorygowana.Add(new Korekta.DaneFaKorygowanej
                        {
                            DataWystFaKorygowanej = innyDokument.dataWystawieniaKsef.Value,
                            NrFaKorygowanej = innyDokument.DocumentNumber,
                            NrKSeFFaKorygowanej = innyDokument.numberKsef?.ToString(),
                        });
                    }
                    
                }
                // The original buyer is written only if it differs, and the contractor details are
                // then applied to it.
                if (pierwszaIteracjaPetli)
                {
                    invoice.Korekta.Nabywca = nabywcaBazowy;
                    AssignContractorInformation(invoice.Korekta.Nabywca, saleDocumentDTO);
                }

                // The company data date falls back from the corrected document to the sale
                // document, then to the current time.
                CompanyData companyData = companyDataService.GetCompanyData(innyDokument?.IssueDate ?? saleDocumentDTO.IssueDate ?? DateTime.Now);
                // The VIES check uses the corrected document's contractor, so after the loop it is
                // the last document's.
                bool czyTransakcjaViesKorekty = IsViesTransaction(innyDokument.Contractor.Id, companyData);

                invoice.Korekta.Sprzedawca = GetSellerFromCompanyData(companyData, czyTransakcjaViesKorekty);
            }
        }

        /// <summary>
        /// Two null subjects serialize alike and count as unchanged.
        /// </summary>
        private bool IsPodmiotChanged(Podmiot podmiot1 , Podmiot podmiot2)
        {
            string a = JsonConvert.SerializeObject(podmiot1);
            string b = JsonConvert.SerializeObject(podmiot2);

            // Any difference in any serialized property, including property order, counts as a
            // change.
            return !a.Equals(b);

        }

        private void AssignInvoiceItemsFromSaleDocument(Faktura invoice, SaleDocumentDBO saleDocumentDTO)
        {
            // Without positions, neither rows nor delivery dates are assigned.
            if (saleDocumentDTO.Positions != null)
            {
                invoice.Wiersze = GetInvoiceItems(saleDocumentDTO);
                AssignDeliveryDates(invoice, saleDocumentDTO);
            }
        }
    }

}

/*
 * Builds the list of advance invoices that a sale document settles, for the e-archive invoice
 * model. When the document is flagged as settling advances, the numbers come from the sale
 * document repository. Otherwise, if the dynamic xDokument is a final invoice or a correction of
 * one, they come from its contract history. Each entry records the advance invoice number, its
 * KSeF number and whether that KSeF number is present.
 */
using System.Collections.Generic;
using PrilaDex.Handel.ApplicationLayer.Interfaces.EArchive;
using PrilaDex.Handel.Interfaces.DBO.Documents;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Repositories.Sales;
using Symfonia.PL.Common.eArchive.DTO;

namespace PrilaDex.Handel.ApplicationLayer.Services.EArchive
{
    public partial class EArchiveInvoiceV2Service : IEArchiveInvoiceService
    {
        /// <summary>
        /// Returns null for a null document; otherwise returns a list, or null when neither branch
        /// applies.
        /// </summary>
        private List<FakturaZaliczkowaV2> GetAdvanceInvoices(SaleDocument saleDocument)
        {
            if (saleDocument == null)
            {
                return null;
            }
            List<FakturaZaliczkowaV2> result = null;
            // IsSettlementAdvances must hold a value, since .Value is read directly.
            if (saleDocument.IsSettlementAdvances.Value)
            {
                result = new List<FakturaZaliczkowaV2>();
                // Each tuple carries the advance invoice number in Item1 and its KSeF number in
                // Item2.
                foreach (var item in saleDocumentRepository.GetAdvanceInvoiceSettlementDocumentsForSaleDocument(saleDocument.Id.Value))
                {
                    var fakturaZaliczkowaV2 = new FakturaZaliczkowaV2
                    {
                        NrFaZaliczkowej = item.Item1,
                        NrKSeFFaZaliczkowej = item.Item2,
                        NrKSeFzn = !string.IsNullOrEmpty(item.Item2)
                    };

                    result.Add(fakturaZaliczkowaV2);
                }
            }
            else
            {
                dynamic dokument = xDokument;
                if (dokument.czyKoncowa != 0 || CzyKorektaKoncowejFaktury())
                {
                    result = new List<FakturaZaliczkowaV2>();
                    // For a correction of a final invoice, history entries are compared with the
                    // corrected document's number instead of the current one.
                    dynamic dokumentPorownywany = CzyKorektaKoncowejFaktury() ? xDokumentSpKorygowany : xDokument;
                    dynamic historiaKontraktu = dokument.historiaKontraktu;
                    // Iteration starts at index 1, so item 0 of the history is never read.
                    for (int i = 1; i < historiaKontraktu.count; i++)
                    {
                        if (historiaKontraktu.item(i).czyZaliczka != 0)
                        {
                            string nrFaZaliczkowej = (string)historiaKontraktu.item(i).numer;
                            // Leaves out the history entry whose number equals the compared
                            // document's own number.
                            if (nrFaZaliczkowej != (string)dokumentPorownywany.numer)
                            {
                                // A missing document or KSeF number leaves NrKSeFFaZaliczkowej
                                // null and NrKSeFzn false.
                                SaleDocumentDBO saleDocumentDBO = saleDocumentRepository.Get((int)historiaKontraktu.item(i).idDokumentu);
                                FakturaZaliczkowaV2 fakturaZaliczkowaV = new FakturaZaliczkowaV2();
                                fakturaZaliczkowaV.NrFaZaliczkowej = (string)historiaKontraktu.item(i).numer;
                                fakturaZaliczkowaV.NrKSeFFaZaliczkowej = saleDocumentDBO?.numberKsef?.ToString();
                                fakturaZaliczkowaV.NrKSeFzn = !string.IsNullOrEmpty(fakturaZaliczkowaV.NrKSeFFaZaliczkowej);
                                result.Add(fakturaZaliczkowaV);
                            }
                        }
                    }
                }
            }

            return result;
        }
    }
}

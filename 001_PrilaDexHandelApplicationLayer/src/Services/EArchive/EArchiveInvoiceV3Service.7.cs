/*
 * Builds the list of advance-invoice references (invoice number, KSeF number and a flag saying
 * whether a KSeF number exists) for an FA_3 e-invoice. Sale documents that settle advances or are
 * advance invoices get them from repository queries. Otherwise, when the current xDokument is an
 * advance invoice or a final-invoice correction, they come from walking its dynamic
 * contract-history collection. xDokument and xDokumentSpKorygowany must be set before the call.
 */
using System.Collections.Generic;
using PrilaDex.Handel.ApplicationLayer.Interfaces.EArchive;
using Symfonia.PL.Common.eArchive.DTO.FA3;

namespace PrilaDex.Handel.ApplicationLayer.Services.EArchive
{
    
    /// <summary>
    /// Serwis do wystawiania elektronicznych faktur w oparciu o schemę [FA_3].
    /// </summary>
    public partial class EArchiveInvoiceV3Service : IEArchiveInvoiceService
    {
        #region Metody do generowania obiektow typu FakturaZaliczkowaV3

        private List<FakturaZaliczkowaV3> GetAdvanceInvoices(Handel.Interfaces.Metadata.DTO.SaleDocument saleDocument)
        {
            if (saleDocument == null)
                return null;

            List<FakturaZaliczkowaV3> advanceInvoices = null;
            // Reads IsSettlementAdvances.Value, so the nullable flag must have a value here.
            if (saleDocument.IsSettlementAdvances.Value ||
                saleDocument.IsAdvanceInvoice())
            {
                advanceInvoices = new List<FakturaZaliczkowaV3>();
                // Each returned tuple carries the number in Item1 and the KSeF number in Item2.
                var documents = saleDocument.IsSettlementAdvances.Value
                    ? saleDocumentRepository.GetAdvanceInvoiceSettlementDocumentsForSaleDocument(saleDocument.Id.Value)
                    : saleDocumentRepository.GetPreviousAdvanceInvoices(
                        saleDocument.RelatedForeignOrderDocumentId.Value, saleDocument.Id.Value);
                foreach (var document in documents)
                {
                    // NrKSeFzn is true only for a non-empty KSeF number, so ("FZ/1", "") gives
                    // false.
                    advanceInvoices.Add(new FakturaZaliczkowaV3
                    {
                        NrFaZaliczkowej = document.Item1,
                        NrKSeFFaZaliczkowej = document.Item2,
                        NrKSeFzn = !string.IsNullOrEmpty(document.Item2)
                    });
                }
            }
            else if (xDokument.czyFakturaZaliczkowa != 0 || CzyKorektaKoncowejFaktury())
            {
                advanceInvoices = new List<FakturaZaliczkowaV3>();
                // For a final-invoice correction the corrected document's number is the one
                // excluded from the list.
                var historiaKontraktu = CzyKorektaKoncowejFaktury()
                    ? xDokumentSpKorygowany
                    : xDokument;
        
                // produkty tej faktury
                var produkty = ((dynamic) xDokument).historiaKontraktu;
            
                // pobranie wszystkich zalicznop na fakturze docelowej
                for (int i = 1; i < produkty.count; i++)
                {
                    // Only history entries flagged as advances count, and the one whose number
                    // matches historiaKontraktu is skipped.
                    if (produkty.item(i).czyZaliczka != 0)
                    {
                        //jezeli nie jest to ostatni brak zapisu na xml
                        if ((string)produkty.item(i).numer != (string) historiaKontraktu.numer)
                        {
                            // When no document is found, the KSeF number stays null and NrKSeFzn
                            // is false.
                            var doc = saleDocumentRepository.Get((int)produkty.item(i).idDokumentu);
                            FakturaZaliczkowaV3 fakturaZaliczkowaV3 = new FakturaZaliczkowaV3
                            {
                                NrFaZaliczkowej = (string)produkty.item(i).numer,
                                NrKSeFFaZaliczkowej = doc?.numberKsef?.ToString(),
                                NrKSeFzn = !string.IsNullOrEmpty((string)doc?.numberKsef?.ToString())
                            };
                            advanceInvoices.Add(fakturaZaliczkowaV3);
                        }
                    }
                }
            }

            // Null when neither branch applied, possibly empty when one did.
            return advanceInvoices;
        }

        #endregion
    }
}

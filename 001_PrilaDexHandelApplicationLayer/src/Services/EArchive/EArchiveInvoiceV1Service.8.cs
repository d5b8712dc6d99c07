/*
 * Gathers the numbers of advance invoices from the contract history, and checks whether a marker
 * appears in a comma-separated JPK code list.
 */
using PrilaDex.Handel.ApplicationLayer.Interfaces.EArchive;
using System;
using System.Collections.Generic;

namespace PrilaDex.Handel.ApplicationLayer.Services.EArchive
{
    /// <summary>
    /// komunikacja dla usługi wystawiania e-faktur
    /// </summary>
    public partial class EArchiveInvoiceV1Service : IEArchiveInvoiceService
    {
        private List<string> GetAdvanceInvoices()
        {
            var list = new List<string>();
            // When correcting a final invoice, the corrected document's number is excluded instead
            // of the current one's. The history itself is always read from xDokumentSp.
            var sp = CzyKorektaKoncowejFaktury() ? xDokumentSpKorygowany : xDokumentSp;
            var historiaKontraktu = xDokumentSp.historiaKontraktu;
            for (int i = 1; i < historiaKontraktu.count; i++)
            {
                if (historiaKontraktu.item(i).czyZaliczka != 0)
                {
                    if ((string)historiaKontraktu.item(i).numer != (string)sp.numer)
                    {
                        list.Add(historiaKontraktu.item(i).numer);
                    }
                }
            }
            return list;
        }

        private bool HasJPKDocumentMarker(string marker, string jpkV7)
        {
            // Wrapping both sides in commas matches whole entries only, ignoring case. For
            // example, "MPP" in "sw,mpp" gives ",sw,mpp," containing ",mpp,", but "MP" does not
            // match.
            return ("," + jpkV7.ToLower() + ",").Contains("," + marker.ToLower() + ",");

        }
    }
}

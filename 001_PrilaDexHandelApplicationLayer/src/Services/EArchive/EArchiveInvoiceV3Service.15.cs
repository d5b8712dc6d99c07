/*
 * Finds the document id that currently stands for a contract by loading it through the COM factory
 * and scanning its corrections, returning the newest qualifying correction's id or the given
 * contract id when none qualifies.
 */
using PrilaDex.Handel.ApplicationLayer.Interfaces.EArchive;
using System;
using System.Runtime.InteropServices;

namespace PrilaDex.Handel.ApplicationLayer.Services.EArchive
{
    public partial class EArchiveInvoiceV3Service : IEArchiveInvoiceService
    {
        private int FindCurrentContractId(int contractId, int advanceInvoiceId)
        {
            dynamic xDokumentSp = null;
            try
            {
                xDokumentSp = xFactory.NewObject("BDokumentSp");
                xDokumentSp.Load(string.Format("id={0}", contractId));
                if (xDokumentSp.korekty != null && xDokumentSp.korekty.Count() > 0)
                {
                    // Items are indexed from Count() down to 1, so the highest index is tried
                    // first and the loop stops at the first match.
                    for (int i = xDokumentSp.korekty.Count(); i > 0; i--)
                    {
                        int docId = xDokumentSp.korekty.item(i).id;
                        // With bufor 0 corrections at indexes 1, 2, 3 holding ids 50, 70, 90 and
                        // advanceInvoiceId 80, id 90 fails the check and 70 is returned.
                        if (xDokumentSp.korekty.item(i).bufor == 0 && docId < advanceInvoiceId)
                        {
                            contractId = docId;
                            break;
                        }
                    }
                }
            }
            finally
            {
                if (xDokumentSp != null)
                {
                    // Runs even when Load or the scan throws, so the COM object is always
                    // released.
                    Marshal.FinalReleaseComObject(xDokumentSp);
                    xDokumentSpKorygowany = null;
                }
            }
            return contractId;
        }
    }
}

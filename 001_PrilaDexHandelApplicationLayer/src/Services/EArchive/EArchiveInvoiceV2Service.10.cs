/*
 * Finds the id of the last correction in a document's korekty collection whose bufor is 0, loading
 * the document as a "BDokumentSp" object from xFactory and releasing that COM object afterwards;
 * if no such correction exists, the given id is returned unchanged.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;

namespace PrilaDex.Handel.ApplicationLayer.Services.EArchive
{
    public partial class EArchiveInvoiceV2Service : PrilaDex.Handel.ApplicationLayer.Interfaces.EArchive.IEArchiveInvoiceService
    {
        private int FindCurrentContractId(int contractId)
        {
            dynamic xBDokumentSp = null;
            try
            {
                xBDokumentSp = xFactory.NewObject("BDokumentSp");
                xBDokumentSp.Load(string.Format("id={0}", contractId));

                // With no corrections the loop is skipped and contractId stays as passed in.
                if (xBDokumentSp.korekty != null && xBDokumentSp.korekty.Count() > 0)
                {
                    // Indexes run from Count down to 1, so items are read one-based and the last
                    // match wins: with three corrections where only item 2 has bufor 0, item 3 is
                    // skipped and item 2's id is returned.
                    for (int i = xBDokumentSp.korekty.Count(); i > 0; i--)
                    {
                        if (xBDokumentSp.korekty.item(i).bufor == 0)
                        {
                            contractId = xBDokumentSp.korekty.item(i).id;
                            break;
                        }
                    }
                }
            }
            finally
            {
                if (xBDokumentSp != null)
                {
                    // Runs even if Load throws, so the COM reference is released on every path.
                    Marshal.FinalReleaseComObject(xBDokumentSp);
                    xDokumentSpKorygowany = null;
                }
            }
            return contractId;
        }
    }
}

/*
 * Maps a document id to the id of its latest correction with bufor zero, loading the document
 * through the COM factory and releasing it afterwards.
 */
using PrilaDex.Handel.ApplicationLayer.Interfaces.EArchive;
using System;

namespace PrilaDex.Handel.ApplicationLayer.Services.EArchive
{
    public partial class EArchiveInvoiceV1Service : IEArchiveInvoiceService
    {
        private int FindCurrentContractId(int contractId)
        {
            dynamic xDokumentSp = null;
            try
            {
                xDokumentSp = xFactory.NewObject("BDokumentSp");
                xDokumentSp.Load(string.Format("id={0}", contractId));

                if (xDokumentSp.korekty != null && xDokumentSp.korekty.Count() > 0)
                {
                    // Counts down from Count to 1, so the highest-indexed qualifying correction
                    // wins; with three corrections where only items 1 and 2 have bufor 0, item 2's
                    // id is used.
                    for (int i = xDokumentSp.korekty.Count(); i > 0; i--)
                    {
                        if (xDokumentSp.korekty.item(i).bufor == 0)
                        {
                            contractId = xDokumentSp.korekty.item(i).id;
                            break;
                        }
                    }
                }
            }
            finally
            {
                //Dodanie FinalReleaseComObject jest celowe
                //Zwalniamy xDokumentSp (ostatni referencja) oraz jego pochodne (rozwiązanie TFS 164901).

                if (xDokumentSp != null)
                {
                    System.Runtime.InteropServices.Marshal.FinalReleaseComObject(xDokumentSp);
                    xDokumentSpKorygowany = null;
                }
            }
            // With no qualifying correction, the input id is returned as given.
            return contractId;
        }
    }
}

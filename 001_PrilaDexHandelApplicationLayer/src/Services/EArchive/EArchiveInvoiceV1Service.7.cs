/*
 * Reports whether the current document is a correction whose corrected document has a nonzero
 * czyKoncowa flag.
 */
using PrilaDex.Handel.ApplicationLayer.Interfaces.EArchive;

namespace PrilaDex.Handel.ApplicationLayer.Services.EArchive
{
    public partial class EArchiveInvoiceV1Service : IEArchiveInvoiceService
    {
        private bool CzyKorektaKoncowejFaktury()
        {
            if (xDokumentSp.czyKorekta != 0)
            {
                // The corrected document is loaded by idKorygowany only when the shared field is
                // still null, so later calls reuse it.
                if (xDokumentSpKorygowany == null)
                {
                    xDokumentSpKorygowany = xFactory.NewObject("BDokumentSp");
                    xDokumentSpKorygowany.Load($"id={xDokumentSp.idKorygowany}");
                }

                // A loaded id of zero or less gives false even when czyKoncowa is set.
                if (xDokumentSpKorygowany.id > 0 && xDokumentSpKorygowany.czyKoncowa != 0)
                {
                   return true;
                }
            }
            return false;
        }
    }
}

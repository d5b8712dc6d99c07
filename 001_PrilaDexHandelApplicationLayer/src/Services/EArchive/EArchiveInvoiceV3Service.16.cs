/*
 * Builds a storno variant of an order row by copying it, flagging the copy with StanPrzed set to
 * true and optionally giving it a new Lp.
 */
using PrilaDex.Handel.ApplicationLayer.Interfaces.EArchive;
using static Symfonia.PL.Common.eArchive.DTO.FA3.ZamowienieV3;

namespace PrilaDex.Handel.ApplicationLayer.Services.EArchive
{
    public partial class EArchiveInvoiceV3Service : IEArchiveInvoiceService
    {
        private ZamowienieWierszV3 GetForeignOrderRowStorno(ZamowienieWierszV3 orderRow, long? lp)
        {
            var newOrderRow = orderRow.Copy();
            newOrderRow.StanPrzed = true;
            // A null lp keeps the source row's Lp; a value of 5 gives the copy Lp 5.
            newOrderRow.Lp = lp ?? orderRow.Lp;
            
            return newOrderRow;
        }
    }
}

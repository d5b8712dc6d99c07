/*
 * Builds reversal copies of invoice rows for the e-archive V2 invoice model. One method negates a
 * row's amounts and prices, and another marks a row with StanPrzed. A third, obsolete method would
 * spread per-position delivery dates from a sale document onto the invoice rows.
 */
using PrilaDex.Handel.ApplicationLayer.Interfaces.EArchive;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using static Symfonia.PL.Common.eArchive.DTO.ZamowienieV2;
using Symfonia.PL.Common.eArchive.DTO;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PrilaDex.Handel.ApplicationLayer.Services.EArchive
{
    public partial class EArchiveInvoiceV2Service : IEArchiveInvoiceService
    {
          /// <summary>
          /// Works on the row returned by Copy and multiplies six fields by -1: excise, gross
          /// value, net value, discount amount, net price and gross price. For example, a net value
          /// of 250.00 becomes -250.00. Quantity and every other field keep their copied values.
          /// </summary>
          private ZamowienieWierszV2 GetInvoiceRowStorno(
          ZamowienieWierszV2 invoiceRow)
        {
            // Sign multiplier, cast to decimal for each product.
            int num = -1;
            ZamowienieWierszV2 zamowienieWierszV2 = invoiceRow.Copy();
            ((Wiersz) zamowienieWierszV2).KwotaAkcyzy = ((Wiersz) zamowienieWierszV2).KwotaAkcyzy * (Decimal) num;
            ((Wiersz) zamowienieWierszV2).WartoscBrutto = ((Wiersz) zamowienieWierszV2).WartoscBrutto * (Decimal) num;
            ((Wiersz) zamowienieWierszV2).WartoscNetto = ((Wiersz) zamowienieWierszV2).WartoscNetto * (Decimal) num;
            ((Wiersz) zamowienieWierszV2).KwotaOpustu = ((Wiersz) zamowienieWierszV2).KwotaOpustu * (Decimal) num;
            ((Wiersz) zamowienieWierszV2).CenaNetto = ((Wiersz) zamowienieWierszV2).CenaNetto * (Decimal) num;
            ((Wiersz) zamowienieWierszV2).CenaBrutto = ((Wiersz) zamowienieWierszV2).CenaBrutto * (Decimal) num;
            return zamowienieWierszV2;
        }

        /// <summary>
        /// Unlike the invoice-row variant, the amounts are left unchanged; the copy only gets
        /// StanPrzed set to true.
        /// </summary>
        private ZamowienieWierszV2 GetForeignOrderRowStorno(ZamowienieWierszV2 orderRow)
        {
            ZamowienieWierszV2 zamowienieWierszV2 = orderRow.Copy();
            ((WierszV2) zamowienieWierszV2).StanPrzed = new bool?(true);
            return zamowienieWierszV2;
        }

        /// <summary>
        /// With the error flag set to true, any call to this method fails to compile.
        /// </summary>
        [Obsolete("Nie używamy. Uzupełnia daty P_6A na razie tego nie robimy ale zostawiam metode bo może kiedyś sie przydać zawijaniec do wyciagania dat z korekt", true)]
        private void SetDeliveryDates(FakturaV2 invoice, TradeBaseDocument tradeBaseDocument)
        {
            // Documents other than SaleDocument leave the invoice unchanged.
            if (!(tradeBaseDocument is SaleDocument))
                return;
            invoice.Naglowek.DataDostawy = tradeBaseDocument.OperationDate.Value;
            // Goes on only when more than one related document of type 33 is outside the buffer.
            if (tradeBaseDocument.RelatedDocuments.GetItems<RelatedDocumentLight>(RelatedDocumentLight.Props).Count<RelatedDocumentLight>((Func<RelatedDocumentLight, bool>) (x => !x.InBuffer && x.DocumentTypeId == 33)) <= 1)
                return;
            Dictionary<System.Guid, DateTime?> deliveryDatesForPositions = this.GetDeliveryDatesForPositions(tradeBaseDocument);
            // Keeps the single header date when any position has no date, or when all positions
            // share one date.
            if (deliveryDatesForPositions.Any<KeyValuePair<System.Guid, DateTime?>>((Func<KeyValuePair<System.Guid, DateTime?>, bool>) (x => !x.Value.HasValue)) || deliveryDatesForPositions.GroupBy<KeyValuePair<System.Guid, DateTime?>, DateTime?>((Func<KeyValuePair<System.Guid, DateTime?>, DateTime?>) (x => x.Value)).Count<IGrouping<DateTime?, KeyValuePair<System.Guid, DateTime?>>>() == 1)
                return;
            // Each row's UnikalnyNumer is parsed as a Guid and used as the key, so a row missing
            // from the dictionary throws KeyNotFoundException.
            foreach (WierszV2 wierszV2 in invoice.Wiersze)
                ((Wiersz) wierszV2).DataDostawy = deliveryDatesForPositions[new System.Guid(((Wiersz) wierszV2).UnikalnyNumer)];
            // The header date is cleared because each row now carries its own date.
            invoice.Naglowek.DataDostawy = new DateTime?();
        }
    }
}

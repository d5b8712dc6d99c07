// A piece of 001's FA(2) e-invoice service (partial class EArchiveInvoiceV2Service) that no part of the first
// commit holds: the per-position delivery dates its SetDeliveryDates reads (EArchiveInvoiceV2Service.11.cs),
// taken as the FA(1) service takes them (EArchiveInvoiceV1Service.11.cs) from the legacy sale document.
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Handel.ApplicationLayer.Interfaces.EArchive;
using PrilaDex.Handel.Interfaces.Metadata.DTO;

namespace PrilaDex.Handel.ApplicationLayer.Services.EArchive
{
    public partial class EArchiveInvoiceV2Service : IEArchiveInvoiceService
    {
        /// <summary>
        /// The delivery date of each position (by its Guid): the latest date of the release documents bound to
        /// the position in the legacy sale document (xDokument, its positions in the document's order); null when
        /// the position is not settled by quantity or has no bindings.
        /// </summary>
        private Dictionary<Guid, DateTime?> GetDeliveryDatesForPositions(TradeBaseDocument tradeBaseDocument)
        {
            var deliveryDates = new Dictionary<Guid, DateTime?>();
            var positions = tradeBaseDocument.DocumentPositions.GetItems<TradeBasePositionLight>(TradeBasePositionLight.Props).ToList();
            for (int i = 1; i <= xDokument.pozycje.count; i++)
            {
                var position = positions[i - 1];
                deliveryDates.Add(position.Guid, null);
                if (xDokument.pozycje.item(i).operacja.rozliczonaIlosciowo != 0)
                {
                    dynamic sourceDocumentBindings = xDokument.pozycje.item(i).Powiazania("BPowiazanieTw");
                    for (int j = 1; j <= sourceDocumentBindings.count; j++)
                    {
                        DateTime date = DateTime.ParseExact(sourceDocumentBindings.item(j).data, "yyyy-MM-dd", null);
                        if (deliveryDates[position.Guid] == null || deliveryDates[position.Guid] < date)
                        {
                            deliveryDates[position.Guid] = date;
                        }
                    }
                }
            }
            return deliveryDates;
        }
    }
}

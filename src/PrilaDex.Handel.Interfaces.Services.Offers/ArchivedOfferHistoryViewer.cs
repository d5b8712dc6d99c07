using System;
using PrilaDex.Handel.BusinessLayer.Entities.History;

namespace PrilaDex.Handel.Interfaces.Services.Offers
{
    /// <summary>
    /// Stand-in for the WPF host's window that shows an offer as archived in its history (the host program, which
    /// is not here): each request says so.
    /// </summary>
    public class ArchivedOfferHistoryViewer : IArchivedOfferHistoryViewer
    {
        public void Show(ChangeHistory history, bool showModal) =>
            throw new NotSupportedException("Zarchiwizowaną ofertę pokazuje okno programu głównego, którego tu nie ma.");
    }
}

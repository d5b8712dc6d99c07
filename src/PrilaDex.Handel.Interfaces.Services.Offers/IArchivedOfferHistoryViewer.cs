// Part of the trade contracts (PrilaDex.Handel.*) that no part of the first commit holds; written from
// its caller, 001 EntityHistoryService, which opens created offers from their history in this viewer.
using PrilaDex.Handel.BusinessLayer.Entities.History;

namespace PrilaDex.Handel.Interfaces.Services.Offers
{
    /// <summary>Shows the offer as archived in a change-history entry.</summary>
    public interface IArchivedOfferHistoryViewer
    {
        void Show(ChangeHistory history, bool showModal);
    }
}

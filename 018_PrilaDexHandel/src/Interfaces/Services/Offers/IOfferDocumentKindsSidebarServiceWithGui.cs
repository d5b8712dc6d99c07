/*
 * Opens the offer document kind popup, either bare or for a given id.
 */
namespace PrilaDex.Handel.Interfaces.Services.Offers
{
    public interface IOfferDocumentKindsSidebarServiceWithGui
    {
        void OpenKindPopup();
        void OpenKindPopup(int id);
    }
}

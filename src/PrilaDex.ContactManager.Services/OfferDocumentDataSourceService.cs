using Contacts.Interfaces.ViewModelsInterfaces;

namespace PrilaDex.ContactManager.Services
{
    /// <summary>
    /// Data of an offer document for its print.
    /// </summary>
    public class OfferDocumentDataSourceService : IOfferDataSourceService
    {
    }
}

namespace Contacts.Interfaces.Plugins.NewOffer
{
    /// <summary>
    /// A plug-in of the offer document service.
    /// </summary>
    public interface IOfferDocumentServicePlugin
    {
    }
}

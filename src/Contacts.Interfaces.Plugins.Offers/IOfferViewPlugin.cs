namespace Contacts.Interfaces.Plugins.Offers
{
    /// <summary>
    /// A tab of the classic offer details form.
    /// </summary>
    public interface IOfferViewPlugin
    {
    }
}

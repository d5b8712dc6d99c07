namespace Contacts.Interfaces.Print.Offers
{
    /// <summary>
    /// An extension of the classic offer print.
    /// </summary>
    public interface IOfferPrintExtension
    {
    }
}

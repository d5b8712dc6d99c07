namespace Contacts.ApplicationLayer.ApplicationServices
{
    /// <summary>
    /// Builds the print objects of a classic offer.
    /// </summary>
    public class OfferPrintObjectsGenerator
    {
    }
}

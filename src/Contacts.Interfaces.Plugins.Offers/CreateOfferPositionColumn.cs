namespace Contacts.Interfaces.Plugins.Offers
{
    /// <summary>
    /// A column of the classic offer's positions.
    /// </summary>
    public class CreateOfferPositionColumn
    {
    }
}

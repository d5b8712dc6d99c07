namespace Contacts.BusinessLayer.Model
{
    /// <summary>
    /// An offer of a contractor.
    /// </summary>
    public class ContractorOffer
    {
    }
}

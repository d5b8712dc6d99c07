namespace Contacts.BusinessLayer.DTOs.NewOffer.Report
{
    /// <summary>
    /// An offer document as its print reads it.
    /// </summary>
    public class OfferRootDtoForReport
    {
    }
}

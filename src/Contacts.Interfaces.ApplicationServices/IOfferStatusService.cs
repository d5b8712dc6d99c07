namespace Contacts.Interfaces.ApplicationServices
{
    /// <summary>
    /// Statuses of the classic offers (the offers list takes it; no member is called yet).
    /// </summary>
    public interface IOfferStatusService
    {
    }
}

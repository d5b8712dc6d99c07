namespace Contacts.Interfaces.ApplicationServices
{
    /// <summary>
    /// Countries.
    /// </summary>
    public interface ICountryService
    {
    }
}

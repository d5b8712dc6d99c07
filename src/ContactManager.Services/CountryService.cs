using Contacts.Interfaces.ApplicationServices;

namespace ContactManager.Services
{
    /// <summary>
    /// Countries.
    /// </summary>
    public class CountryService : ICountryService
    {
    }
}

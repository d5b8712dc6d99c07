using Contacts.Interfaces.Repositories;

namespace ContactManager.Services
{
    /// <summary>
    /// Countries.
    /// </summary>
    public class CountryRepository : ICountryRepository
    {
    }
}

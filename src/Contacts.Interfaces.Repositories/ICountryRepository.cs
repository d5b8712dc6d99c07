namespace Contacts.Interfaces.Repositories
{
    /// <summary>
    /// Countries.
    /// </summary>
    public interface ICountryRepository
    {
    }
}

namespace Contacts.Interfaces.Repositories
{
    /// <summary>
    /// Users.
    /// </summary>
    public interface IUserRepository
    {
    }
}

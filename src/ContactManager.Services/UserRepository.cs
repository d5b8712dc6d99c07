using Contacts.Interfaces.Repositories;

namespace ContactManager.Services
{
    /// <summary>
    /// Users.
    /// </summary>
    public class UserRepository : IUserRepository
    {
    }
}

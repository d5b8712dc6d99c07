using Contacts.Interfaces.ApplicationServices;

namespace ContactManager.Services
{
    /// <summary>
    /// Users of the program.
    /// </summary>
    public class UserService : IUsersService
    {
    }
}

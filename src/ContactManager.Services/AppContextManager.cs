using Contacts.Interfaces.Managers;

namespace ContactManager.Services
{
    /// <summary>
    /// The application context of the module.
    /// </summary>
    public class AppContextManager : IAppContextManager
    {
    }
}

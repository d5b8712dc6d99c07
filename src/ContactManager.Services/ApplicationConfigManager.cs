using Contacts.Interfaces.Managers;

namespace ContactManager.Services
{
    /// <summary>
    /// The module's application settings.
    /// </summary>
    public class ApplicationConfigManager : IApplicationConfigManager
    {
    }
}

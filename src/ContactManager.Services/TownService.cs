using Contacts.Interfaces.ApplicationServices;

namespace ContactManager.Services
{
    /// <summary>
    /// Towns.
    /// </summary>
    public class TownService : ITownService
    {
    }
}

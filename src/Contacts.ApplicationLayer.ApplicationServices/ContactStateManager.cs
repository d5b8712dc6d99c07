using Contacts.Interfaces.ApplicationServices;

namespace Contacts.ApplicationLayer.ApplicationServices
{
    /// <summary>
    /// State of the contacts shared by the module's views (one instance in the container).
    /// </summary>
    public class ContactStateManager : IContactStateManager
    {
    }
}

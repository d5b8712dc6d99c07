namespace Contacts.Interfaces.ApplicationServices
{
    /// <summary>
    /// State of the contacts shared by the module's views (one instance in the container).
    /// </summary>
    public interface IContactStateManager
    {
    }
}

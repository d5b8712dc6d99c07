namespace Contacts.Interfaces.Managers
{
    /// <summary>
    /// The application context of the module.
    /// </summary>
    public interface IAppContextManager
    {
    }
}

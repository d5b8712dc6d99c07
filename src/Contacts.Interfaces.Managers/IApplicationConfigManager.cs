namespace Contacts.Interfaces.Managers
{
    /// <summary>
    /// The module's application settings.
    /// </summary>
    public interface IApplicationConfigManager
    {
    }
}

namespace Contacts.Interfaces.ApplicationServices
{
    /// <summary>
    /// Towns.
    /// </summary>
    public interface ITownService
    {
    }
}

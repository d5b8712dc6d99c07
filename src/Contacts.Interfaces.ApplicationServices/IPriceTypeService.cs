namespace Contacts.Interfaces.ApplicationServices
{
    /// <summary>
    /// Price types.
    /// </summary>
    public interface IPriceTypeService
    {
    }
}

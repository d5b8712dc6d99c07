namespace Contacts.Interfaces.ApplicationServices
{
    /// <summary>
    /// Provinces.
    /// </summary>
    public interface IProvinceService
    {
    }
}

using Contacts.Interfaces.ApplicationServices;

namespace ContactManager.Services
{
    /// <summary>
    /// Provinces.
    /// </summary>
    public class ProvinceService : IProvinceService
    {
    }
}

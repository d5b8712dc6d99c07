using Contacts.Interfaces.ApplicationServices;

namespace Contacts.ApplicationLayer.ApplicationServices
{
    /// <summary>
    /// Price types.
    /// </summary>
    public class PriceTypeService : IPriceTypeService
    {
    }
}

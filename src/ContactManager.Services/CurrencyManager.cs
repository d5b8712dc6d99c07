using Contacts.Interfaces.Managers;

namespace ContactManager.Services
{
    /// <summary>
    /// Currencies of the offers.
    /// </summary>
    public class CurrencyManager : ICurrencyManager
    {
    }
}

namespace Contacts.Interfaces.Managers
{
    /// <summary>
    /// Currencies of the offers.
    /// </summary>
    public interface ICurrencyManager
    {
    }
}

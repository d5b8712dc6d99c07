namespace Contacts.Interfaces.ApplicationServices
{
    /// <summary>
    /// Payment types.
    /// </summary>
    public interface IPaymentTypeService
    {
    }
}

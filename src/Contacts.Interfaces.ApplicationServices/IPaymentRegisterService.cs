namespace Contacts.Interfaces.ApplicationServices
{
    /// <summary>
    /// Payment registers.
    /// </summary>
    public interface IPaymentRegisterService
    {
    }
}

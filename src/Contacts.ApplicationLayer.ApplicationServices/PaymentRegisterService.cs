using Contacts.Interfaces.ApplicationServices;

namespace Contacts.ApplicationLayer.ApplicationServices
{
    /// <summary>
    /// Payment registers.
    /// </summary>
    public class PaymentRegisterService : IPaymentRegisterService
    {
    }
}

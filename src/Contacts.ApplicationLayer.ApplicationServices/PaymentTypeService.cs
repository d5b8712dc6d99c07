using Contacts.Interfaces.ApplicationServices;

namespace Contacts.ApplicationLayer.ApplicationServices
{
    /// <summary>
    /// Payment types.
    /// </summary>
    public class PaymentTypeService : IPaymentTypeService
    {
    }
}

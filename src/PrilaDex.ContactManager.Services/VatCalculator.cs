using Contacts.Interfaces.ApplicationServices;

namespace PrilaDex.ContactManager.Services
{
    /// <summary>
    /// VAT of an offer's values.
    /// </summary>
    public class VatCalculator : IVatCalculator
    {
    }
}

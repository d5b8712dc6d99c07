namespace Contacts.Interfaces.ApplicationServices
{
    /// <summary>
    /// VAT of an offer's values.
    /// </summary>
    public interface IVatCalculator
    {
    }
}

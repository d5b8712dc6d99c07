/*
 * VAT statuses a registry reports; Acitve, listed first, is the enum's default value.
 */
namespace PrilaDex.Subjects.Interfaces.TaxPayer.Enums
{
    public enum TaxPayerStatus
    {
        Acitve,
        NonRegistered,
        Released,
    }
}

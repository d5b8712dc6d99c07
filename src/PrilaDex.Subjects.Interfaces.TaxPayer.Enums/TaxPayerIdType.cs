/*
 * Kinds of number a taxpayer is looked up by; NIP is the only one.
 */
namespace PrilaDex.Subjects.Interfaces.TaxPayer.Enums
{
    public enum TaxPayerIdType
    {
        NIP,
    }
}

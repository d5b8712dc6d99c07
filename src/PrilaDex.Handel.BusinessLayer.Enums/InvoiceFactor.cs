// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers and from the Handel DAL mappings.
namespace PrilaDex.Handel.BusinessLayer.Enums
{
    /// <summary>
    /// Kind of a KSeF bank account row (KsefAdditionalInfoBankAccountEntity.FactorBankAccount): the
    /// seller's own account or a factor's account; the numbers are those of FactorBankAccountType.
    /// </summary>
    public enum InvoiceFactor
    {
        Standard = 0,
        Factor = 1
    }
}

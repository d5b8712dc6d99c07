/*
 * Where a KSeF bank account comes from: the bank registry, the document window, custom fields, or
 * the contractor's marked account.
 */
namespace PrilaDex.Handel.Interfaces.Enums
{
    public enum KsefBankAccountSourceType
    {
        FromBankRegistry,
        FromKSefDocumentWindow,
        FromDocumentCustomFields,
        FromContractorCustomFields,
        FromContractorMarkedBankAccount

    };
}

// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers.
namespace PrilaDex.Handel.Interfaces.Models
{
    /// <summary>A contractor's active bank account marked as the default for KSeF (the columns of the query in
    /// ContractorBankAccountRepository.GetBankAccountDefaultToKsef).</summary>
    public class ContractorBankAccountDefaultToKsef
    {
        public string AccountNo { get; set; }
        public string BankName { get; set; }
        public string Swift { get; set; }
    }
}

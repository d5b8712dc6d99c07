// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers and from the Handel DAL mappings (HM.Ksef_AdditionalInfo_BankAccounts_View).
namespace PrilaDex.Handel.BusinessLayer.Entities
{
    public class KsefAdditionalInfoBankAccountEntity
    {
        public int Id { get; set; }
        public int? KsefAdditionalInfoId { get; set; }
        public int? DocumentId { get; set; }
        public string BankAccountNumber { get; set; }
        public string BankName { get; set; }
        public string SWIFT_BIC { get; set; }
        public int BankOwnAccount { get; set; }
        public string BankAccountDescription { get; set; }
        public int FactorBankAccount { get; set; }
        public int Source { get; set; }
        public bool IsFromBankRegistry { get; set; }
    }
}

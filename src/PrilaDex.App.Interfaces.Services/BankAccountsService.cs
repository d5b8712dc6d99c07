using Symfonia.Common.Subjects.BankingInfos;

namespace PrilaDex.App.Interfaces.Services
{
    /// <summary>Bank account numbers, checked as the core's banking data checks them (FBankingInfos).</summary>
    public class BankAccountsService : IBankAccountsService
    {
        public bool IsAccountNRB(string accountNumber) => !FBankingInfos.ValidateAccountIsNRB(accountNumber).Error;
    }
}

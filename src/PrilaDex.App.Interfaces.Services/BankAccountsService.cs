using Symfonia.Common.Subjects.BankingInfos;

namespace PrilaDex.App.Interfaces.Services
{
    /// <summary>Bank account numbers checked as the core's banking infos check them (the NRB's check digits, mod 97).</summary>
    public class BankAccountsService : IBankAccountsService
    {
        public bool IsAccountNRB(string accountNumber) => FBankingInfos.ValidateAccountIsNRB(accountNumber).Success;
    }
}

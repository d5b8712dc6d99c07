/*
 * Keeps the company's bank accounts as SQL rows tied to one banking-info record, whose Guid is
 * looked up in FConfigDB on every call. Adding and updating share one positional parameter list,
 * so both statements bind the same nine account fields.
 */
using System;
using System.Collections.Generic;
using System.Data;
using PrilaDex.Company.Interfaces.DTO;
using Symfonia.Common.DAL;
using Symfonia.Common.Defs;

namespace PrilaDex.Company.Interfaces.Services
{
    /// <summary>
    /// The company's bank accounts: the accounts (SSCommon.STAccounts) of the company's banking info
    /// (SSCommon.STBankingInfos), whose Guid the company database keeps under <see cref="BankingInfoKey"/>
    /// (FConfigDB); the first account added makes it.
    /// </summary>
    public class CompanyBankInfoService : ICompanyBankInfoService
    {
        /// <summary>
        /// Changing this key loses the link to stored accounts, so listing returns nothing and the
        /// next add creates a new banking-info row.
        /// </summary>
        public const string BankingInfoKey = "Company.BankingInfoGuid";

        public IEnumerable<BankAccount> GetCompanyBankAccounts()
        {
            var bankingInfo = BankingInfoGuid();
            // With no banking info stored, no account can belong to the company, so an empty list
            // is returned without querying.
            return bankingInfo == null
                ? new List<BankAccount>()
                : DALSql.Query("SELECT Id, AccountName, BankName, AccountNo, Currency, Description, SWIFT_BIC, Active, VatAccount, Electronic " +
                    "FROM SSCommon.STAccounts WHERE BankingInfosGuid = @p0 ORDER BY Id", Read, bankingInfo.Value);
        }

        /// <summary>Stores a new account of the company, which takes the Id it is stored under.</summary>
        public void AddCompanyBankAccount(BankAccount bankAccount)
        {
            var bankingInfo = BankingInfoGuid();
            if (bankingInfo == null)
            {
                // The STBankingInfos row is inserted before its Guid is saved under the key, so
                // the key is saved only once its row exists.
                bankingInfo = Guid.NewGuid();
                DALSql.Execute("INSERT INTO SSCommon.STBankingInfos (Guid) VALUES (@p0)", bankingInfo.Value);
                SCTUtility.Verify(FConfigDB.SaveData(BankingInfoKey, bankingInfo.Value, true));
            }
            // SCOPE_IDENTITY in the same batch gives the new row's identity as bankAccount.Id; the
            // row's own Guid comes from NEWID() and is not set on the object.
            bankAccount.Id = Convert.ToInt32(DALSql.Scalar("INSERT INTO SSCommon.STAccounts (AccountName, BankName, AccountNo, Currency, Description, SWIFT_BIC, Active, VatAccount, " +
                "Electronic, Guid, BankingInfosGuid) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, NEWID(), @p9); SELECT CAST(SCOPE_IDENTITY() AS int)",
                Values(bankAccount, bankingInfo.Value)));
        }

        /// <summary>
        /// Guid and BankingInfosGuid are left unchanged.
        /// </summary>
        public void ModifyCompanyBankAccount(BankAccount bankAccount) =>
            DALSql.Execute("UPDATE SSCommon.STAccounts SET AccountName = @p0, BankName = @p1, AccountNo = @p2, Currency = @p3, Description = @p4, SWIFT_BIC = @p5, " +
                "Active = @p6, VatAccount = @p7, Electronic = @p8 WHERE Id = @p9", Values(bankAccount, bankAccount.Id));

        private static Guid? BankingInfoGuid()
        {
            SCTUtility.Verify(FConfigDB.LoadData(BankingInfoKey, out object value));
            // No stored value, or a value that is not a Guid, gives null through the as-cast,
            // which callers treat as no banking info yet.
            return value as Guid?;
        }

        private static object[] Values(BankAccount a, object last) => new[]
        {
            a.AccountName, a.BankName, a.AccountNo, a.Currency, a.Description, a.Swift_Bic, a.IsActive, a.IsVatAccount, a.IsElectronic, last,
        };

        private static BankAccount Read(IDataRecord r) => new BankAccount
        {
            Id = r.Get<int>("Id"), AccountName = r.Get<string>("AccountName"), BankName = r.Get<string>("BankName"), AccountNo = r.Get<string>("AccountNo"),
            Currency = r.Get<string>("Currency"), Description = r.Get<string>("Description"), Swift_Bic = r.Get<string>("SWIFT_BIC"), IsActive = r.Get<bool>("Active"),
            IsVatAccount = r.Get<bool>("VatAccount"), IsElectronic = r.Get<bool>("Electronic"),
        };
    }
}

/*
 * Pairs an observable collection of bank accounts with one current account; the constructor stores
 * both references as given, and either can later be replaced through its settable property.
 */
using PrilaDex.Company.Interfaces.DTO;
using System.Collections.ObjectModel;


namespace PrilaDex.Company.ViewLayer.Converters
{
    public class CompanyBankAccountsData
    {
        public CompanyBankAccountsData(ObservableCollection<BankAccount> bankAccountCollection, BankAccount currentBankAccount)
        {
            this.BankAccountCollection = bankAccountCollection;
            this.BankAccount = currentBankAccount;
        }

        #region Properties
        public BankAccount BankAccount { get; set; }
        public ObservableCollection<BankAccount> BankAccountCollection { get; set; }


        #endregion
    }
}

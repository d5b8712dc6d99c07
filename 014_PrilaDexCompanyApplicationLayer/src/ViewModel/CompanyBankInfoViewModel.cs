/*
 * Supplies a view with the company's bank accounts and a localized header. The constructor takes
 * the bank-info service and two shell services, and reads the accounts from the bank-info service
 * once. It places them in an observable collection that the view binds to.
 */
using PrilaDex.App.Interfaces;
using PrilaDex.Company.ApplicationLayer.Properties;
using PrilaDex.Company.Interfaces.DTO;
using PrilaDex.Company.Interfaces.Services;
using System.Collections.ObjectModel;
using ViewModelBase = DevExpress.Mvvm.ViewModelBase;

namespace PrilaDex.Company.ApplicationLayer.ViewModel
{
    /// <summary>
    /// Класс CompanyBankInfoViewModel. Управляет информацией о банковских счетах компании, загружая данные из сервиса и
    /// предоставляя их для отображения в представлении.
    /// </summary>
    public class CompanyBankInfoViewModel : ViewModelBase
    {
        private ICompanyBankInfoService companyBankInfo;
        private IProductLineInfo productLineInfo;
        private IShellNavigator shellNavigator;
        private ObservableCollection<BankAccount> companyBankInfos;

        /// <summary>
        /// Looked up from the project's resources each time the property is read.
        /// </summary>
        public string HeaderInfo => Properties.Resources.CompanyBankInfoWindowHeader;

        public ObservableCollection<BankAccount> CompanyBankInfos
        {
            get { return companyBankInfos; }
            set { companyBankInfos = value; }
        }

        public CompanyBankInfoViewModel(ICompanyBankInfoService companyBankInfo, IProductLineInfo productLineInfo, IShellNavigator shellNavigator)
        {
            this.companyBankInfo = companyBankInfo;
            this.productLineInfo = productLineInfo;
            this.shellNavigator = shellNavigator;
            // The accounts are read from the service only here, and the ObservableCollection
            // constructor copies them. Later changes on the service side do not reach the view
            // unless this collection is refilled or replaced.
            this.companyBankInfos = new ObservableCollection<BankAccount>(this.companyBankInfo.GetCompanyBankAccounts());
        }
    }
}

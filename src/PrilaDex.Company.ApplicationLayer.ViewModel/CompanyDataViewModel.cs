/*
 * Backs the company data screen. The constructor loads the company's current data and its bank
 * accounts, and Load can be called again to refresh them. The grid layout methods store and read
 * streams at user level through the settings service, keyed by the caller's name.
 */
using System.Collections.ObjectModel;
using System.IO;
using DevExpress.Mvvm;
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Interfaces.Enums;
using PrilaDex.Company.Interfaces.DTO;
using PrilaDex.Company.Interfaces.Services;

namespace PrilaDex.Company.ApplicationLayer.ViewModel
{
    /// <summary>
    /// The company data screen: the company's current data and bank accounts, and the user's
    /// settings of its views (grid layouts, kept per view name).
    /// </summary>
    public class CompanyDataViewModel : ViewModelBase
    {
        private readonly ICompanyDataService companyDataService;
        private readonly ISettingsService settingsService;
        private CompanyData companyData;

        public CompanyDataViewModel(ICompanyDataService companyDataService, ISettingsService settingsService)
        {
            this.companyDataService = companyDataService;
            this.settingsService = settingsService;
            // Called during construction, so the service is queried as soon as the view model is
            // created.
            Load();
        }

        public CompanyData CompanyData
        {
            get => companyData;
            private set => SetProperty(ref companyData, value, nameof(CompanyData));
        }

        /// <summary>
        /// The getter returns one instance for the view model's whole life, and Load clears and
        /// refills it, so bindings to the collection stay attached.
        /// </summary>
        public ObservableCollection<BankAccount> BankAccounts { get; } = new ObservableCollection<BankAccount>();

        /// <summary>Reads the company's current data again.</summary>
        public void Load()
        {
            CompanyData = companyDataService.GetCompanyData();
            BankAccounts.Clear();
            // When there is no company data, the list is simply left empty.
            foreach (var account in CompanyData?.BankAccounts ?? new BankAccount[0])
            {
                BankAccounts.Add(account);
            }
        }

        /// <summary>
        /// The key names the view whose layout is stored, and the stream holds the layout.
        /// </summary>
        public void SaveSettings(string key, MemoryStream stream) => settingsService.SaveSettings(SettingsLevel.User, key, stream);

        public bool IsExistSettings(string key) => settingsService.IsExist(SettingsLevel.User, key);

        /// <summary>
        /// The stream is filled by the settings service. Call IsExistSettings first when the key
        /// may have nothing stored.
        /// </summary>
        public void ReadSettings(string key, out MemoryStream stream) => settingsService.ReadSettings(SettingsLevel.User, key, out stream);
    }
}

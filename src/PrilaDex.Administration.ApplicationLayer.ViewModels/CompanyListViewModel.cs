using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;
using DevExpress.Mvvm.DataAnnotations;
using PrilaDex.Administration.ApplicationLayer.Cache;
using PrilaDex.Administration.Interfaces;
using PrilaDex.Administration.Interfaces.Services;
using PrilaDex.App.Interfaces;

namespace PrilaDex.Administration.ApplicationLayer.ViewModels
{
    /// <summary>
    /// The company list of the launch window: the companies of this module, the one chosen to be
    /// opened (kept in <see cref="CompanyToOpenCache"/> when the window closes with true), and the
    /// add, edit and disconnect dialogs, after which the list is read again.
    /// </summary>
    [POCOViewModel]
    public class CompanyListViewModel
    {
        private readonly ICompanyService companyService;
        private readonly ICompanyListUIService companyListUIService;
        private readonly IApplicationInfo applicationInfo;

        public UserControl Control;

        public CompanyListViewModel(ICompanyService companyService, ICompanyListUIService companyListUIService, IApplicationInfo applicationInfo)
        {
            this.companyService = companyService;
            this.companyListUIService = companyListUIService;
            this.applicationInfo = applicationInfo;
            // As in the change-company list: the connected-systems column is hidden for KIP and STF.
            ConnectedWithSystemsColumnVisible = !(applicationInfo.ModuleCode == "KIP" || applicationInfo.ModuleCode == "STF");
        }

        public event Action<bool?> CloseWindow;

        public event EventHandler LayoutChanged;

        public ObservableCollection<ICompanyInfo> CompanyList { get; } = new ObservableCollection<ICompanyInfo>();

        public ObservableCollection<ICompanyInfo> SelectedCompanies { get; } = new ObservableCollection<ICompanyInfo>();

        public virtual ICompanyInfo SelectedCompany { get; set; }

        public virtual bool ConnectedWithSystemsColumnVisible { get; set; }

        public void UserControlLoaded()
        {
            LoadCompanies();
            LayoutChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Reads the companies again; those that list the modules they show in appear only in those modules.</summary>
        public void LoadCompanies()
        {
            CompanyList.Clear();
            SelectedCompanies.Clear();
            foreach (var company in companyService.GetCompanyInfoCollection())
            {
                if (company is ICompanyInfoVisibleModulesExt extended && extended.VisibleModules.Any()
                    && !extended.VisibleModules.Contains(applicationInfo.ModuleCode))
                {
                    continue;
                }

                CompanyList.Add(company);
            }

            CompanyListCache.AddOrRefresh(CompanyList);
        }

        public bool CanOpen() => SelectedCompany != null;

        /// <summary>Closes the list with the chosen company waiting to be opened.</summary>
        public void Open()
        {
            CompanyToOpenCache.AddOrRefresh(SelectedCompany, SelectedCompany.Status == CompanyStatus.Blocked);
            CloseWindow?.Invoke(true);
        }

        public void Add()
        {
            if (companyListUIService.ShowNewCompanyWizard() == true) LoadCompanies();
        }

        public bool CanEdit() => SelectedCompany != null;

        public void Edit()
        {
            if (companyListUIService.ShowEditDialog(SelectedCompany) == true) LoadCompanies();
        }

        public bool CanDisconnect() => SelectedCompany != null || SelectedCompanies.Count > 0;

        public void Disconnect()
        {
            var companies = SelectedCompanies.Count > 0 ? SelectedCompanies.ToList() : new[] { SelectedCompany }.ToList();
            if (companyListUIService.ShowDisconnectCompanyDialog(companies) == true) LoadCompanies();
        }

        /// <summary>Closes the list without a company to open.</summary>
        public void Cancel()
        {
            CompanyToOpenCache.Clear();
            CloseWindow?.Invoke(false);
        }
    }
}

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using DevExpress.Mvvm.DataAnnotations;
using PrilaDex.Administration.ApplicationLayer.Cache;
using PrilaDex.Administration.Interfaces;
using PrilaDex.Administration.Interfaces.Messages;
using PrilaDex.Administration.Interfaces.Services;
using PrilaDex.App.Interfaces;

namespace PrilaDex.Administration.ApplicationLayer.ViewModels
{
    /// <summary>
    /// The company list of the launch window: the companies of this module, the one chosen to be
    /// opened (kept in <see cref="CompanyToOpenCache"/> when the window closes with true), the add,
    /// edit and disconnect dialogs, after which the list is read again, and the licence switch of the
    /// chosen companies (where the program shows that group). While it is open it reads the list again
    /// when a company was added or restored (RefreshCompanyList: that company is chosen) or
    /// disconnected (DisconnectCompaniesResult: the outcome is shown).
    /// </summary>
    [POCOViewModel]
    public class CompanyListViewModel
    {
        private readonly ICompanyService companyService;
        private readonly ICompanyListUIService companyListUIService;
        private readonly IApplicationInfo applicationInfo;

        /// <summary>The list's view (010's CompanyList); kept untyped, so that the class loads where WPF is not.</summary>
        public object Control;

        public CompanyListViewModel(ICompanyService companyService, ICompanyListUIService companyListUIService, IApplicationInfo applicationInfo)
        {
            this.companyService = companyService;
            this.companyListUIService = companyListUIService;
            this.applicationInfo = applicationInfo;
            // As in the change-company list: the connected-systems column is hidden for KIP and STF.
            ConnectedWithSystemsColumnVisible = !(applicationInfo.ModuleCode == "KIP" || applicationInfo.ModuleCode == "STF");
            DevExpress.Mvvm.Messenger.Default.Register<RefreshCompanyList>(this, OnCompanyAdded);
            DevExpress.Mvvm.Messenger.Default.Register<DisconnectCompaniesResult>(this, OnCompaniesDisconnected);
        }

        public event Action<bool?> CloseWindow;

        public event EventHandler LayoutChanged;

        public ObservableCollection<ICompanyInfo> CompanyList { get; } = new ObservableCollection<ICompanyInfo>();

        public ObservableCollection<ICompanyInfo> SelectedCompanies { get; } = new ObservableCollection<ICompanyInfo>();

        public virtual ICompanyInfo SelectedCompany { get; set; }

        public virtual bool ConnectedWithSystemsColumnVisible { get; set; }

        /// <summary>Whether the licence switch is offered (ICompanyListUIService.CanChangeLicenceGroup).</summary>
        public virtual bool ChangeLicenceVisible { get; set; }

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

        /// <summary>
        /// The disconnect dialog for the chosen companies (the list is read again when it tells the
        /// outcome); one company alone is being removed (RemovingCompany), so the dialog offers to
        /// delete its database too.
        /// </summary>
        public void Disconnect()
        {
            var companies = SelectedCompanies.Count > 0 ? SelectedCompanies.ToList() : new[] { SelectedCompany }.ToList();
            var status = companies[0].Status;
            if (companies.Count == 1) companies[0].Status = CompanyStatus.RemovingCompany;
            if (companyListUIService.ShowDisconnectCompanyDialog(companies) != true) companies[0].Status = status;
        }

        public bool CanChangeLicence() => ChangeLicenceVisible && CanDisconnect();

        public void ChangeLicence()
        {
            companyListUIService.ShowChangeLicenceWindow(SelectedCompanies.Count > 0 ? SelectedCompanies.ToList() : new[] { SelectedCompany }.ToList());
        }

        /// <summary>Closes the list without a company to open.</summary>
        public void Cancel()
        {
            CompanyToOpenCache.Clear();
            CloseWindow?.Invoke(false);
        }

        private void OnCompanyAdded(RefreshCompanyList message)
        {
            LoadCompanies();
            var added = message.CompanyData?.DServerDataModel;
            SelectedCompany = CompanyList.FirstOrDefault(c => added != null && string.Equals(c.ServerName, added.ServerName, StringComparison.OrdinalIgnoreCase)
                && string.Equals(c.DatabaseName, added.DatabaseName, StringComparison.OrdinalIgnoreCase)) ?? SelectedCompany;
        }

        /// <summary>Reads the list again and shows which companies were disconnected (or deleted) and which were not.</summary>
        private void OnCompaniesDisconnected(DisconnectCompaniesResult result)
        {
            LoadCompanies();
            if (result.Disconnected.Count + result.NotDisconnected.Count == 0) return;
            string Names(IEnumerable<ICompanyInfo> companies) => string.Join(Environment.NewLine, companies.Select(c => c.CompanyName));
            string done = result.Deleted ? "Usunięto firmę wraz z bazą danych:" : "Odłączono firmy:";
            string message = result.NotDisconnected.Count == 0 ? done
                : result.Deleted ? "Nie usunięto firmy:" : "Nie odłączono firm:";
            string companies = result.NotDisconnected.Count == 0 ? Names(result.Disconnected)
                : Names(result.NotDisconnected) + (result.Disconnected.Count > 0 ? Environment.NewLine + Environment.NewLine + done + Environment.NewLine + Names(result.Disconnected) : string.Empty);
            companyListUIService.ShowDialogForResults(applicationInfo.ProductName, null, message, null, companies);
        }
    }
}

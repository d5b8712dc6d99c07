/*
 * Backs an editing view for company name, short name and NIP, and offers licence registration and
 * refresh commands. The constructor loads the company data twice. The properties edit one copy,
 * and the other is kept as a baseline that ChangeCompanyData compares against when deciding
 * whether closing should prompt to save. Save writes the edited data through the company data
 * service. For a user with the admin role it grants the data-change operation first and revokes it
 * afterwards; it then reloads the baseline and clears the licence item list. Items is created
 * lazily under a lock and is cleared on the UI dispatcher by Refresh.
 */
using DevExpress.Xpf.Core;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Unity;
using PrilaDex.App.Interfaces;
using PrilaDex.App.Interfaces.Enums;
using PrilaDex.Common.Wpf.Commands;
using PrilaDex.Common.Wpf.ViewModel;
using PrilaDex.Company.Interfaces.DTO;
using PrilaDex.Company.Interfaces.Services;
using PrilaDex.Licences;
using PrilaDex.Licences.Interfaces.DTO;
using PrilaDex.LicenceUse.Interfaces;
using PrilaDex.Users.Interfaces.Services;
using Symfonia.Common.Defs;
using Symfonia.Common.Licencing;
using Symfonia.Common.Users;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Accountancies.ApplicationServices.ViewModels
{
    public class AccountancyCompanyDataViewModel : ViewModelBase, IInformClose, IDisposable
    {
        /// <summary>
        /// Edited instance: Name, ShortName and NIP read and write straight through to it.
        /// </summary>
        private CompanyData companyData;

        /// <summary>
        /// Comparison baseline, reloaded from the service after each successful Save.
        /// </summary>
        private CompanyData copyCompanyData;

        private ICompanyDataService companyDataService;

        private IShellNavigator navigator;

        private IEventAggregator eventAggregator;
        
        private ILoginService loginService;

        private ObservableCollection<CUILicenceUse> allItems;

        private readonly IUnityContainer container;

        public AccountancyCompanyDataViewModel(IShellNavigator navigator, ICompanyDataService companyDataService, IEventAggregator eventAggregator, ILoginService loginService, IUnityContainer container)
        {
            this.container = container;
            this.navigator = navigator;
            this.companyDataService = companyDataService;
            this.eventAggregator = eventAggregator;
            this.loginService = loginService;
            // Two calls to GetCompanyData give the edited object and a second result to compare it
            // with in ChangeCompanyData.
            this.companyData = companyDataService.GetCompanyData();
            this.copyCompanyData = companyDataService.GetCompanyData();
        }

        /// <summary>
        /// Guards the lazy creation and the clearing of allItems, shared by the Items getter and
        /// the action dispatched from Refresh.
        /// </summary>
        private object lockObj = new object();

        public ObservableCollection<CUILicenceUse> Items
        {
            get
            {
                lock (lockObj)
                {
                    if (allItems == null)
                        allItems = new ObservableCollection<CUILicenceUse>();
                    return allItems;
                }
            }
        }

        public void Dispose()
        {

        }

        public void Refresh()
        {

            // BeginInvoke queues the clear on the UI thread and returns at once, so Items can
            // still hold old entries when Save returns; Application.Current must be non-null here.
            System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
           {
               lock (lockObj)
                   if (allItems == null)
                       allItems = new ObservableCollection<CUILicenceUse>();
                   else
                       allItems.Clear();

           }));
        }


        private string moduleDescription = string.Empty;

        public string HeaderInfo
        {
            get
            {
                return "Dane firmy";
            }
        }

        public event Action OnSaveSucceed;

        private void SaveSucceed()
        {
            if (this.OnSaveSucceed != null)
            {
                this.OnSaveSucceed();
            }
        }

        public ICommand SaveCommand
        {
            get
            {
                // A new RelayCommand is built on every read of the property; CanSave always allows
                // execution.
                return new RelayCommand(p => Save(), p => this.CanSave());
            }
        }


        public ICommand RegisterLicenceCommand
        {
            get
            {
                return new RelayCommand(p => RegisterLicence(), p => this.CanRegisterLicence());
            }
        }

        public ICommand RefreshLicenceCommand
        {
            get
            {
                return new RelayCommand(p => RefreshLicence(), p => true);
            }
        }

        public static Guid DataChangeOperationGuid
        {
            get
            {
                // Fixed identifier of the operation that PermissionToChangeCompanyData grants or
                // revokes.
                return new Guid("{5037FAA0-46C9-4805-9244-D25D112B73C5}");
            }
        }

        /// <summary>
        /// Looks up the operation by the string form of DataChangeOperationGuid and, for the
        /// current user's id, grants it when grantAccess is true or revokes it when false.
        /// </summary>
        public void PermissionToChangeCompanyData(bool grantAccess)
        {
            IOperation operation;
            FEKOperations.GetOperation(DataChangeOperationGuid.ToString(), out operation);
            FOPermissions.GrantAccess(new CIdentifier(this.loginService.CurrentUser.Id, Guid.Empty), new List<IOperation>() { operation }, grantAccess);
        }

        /// <summary>
        /// Resolves the current user by login, then asks whether that user id has the admin role;
        /// each lookup's result is passed through SCTUtility.Verify.
        /// </summary>
        public bool IsAdmin()
        {
            bool isAdmin;
            IUser user = null;
            SCTUtility.Verify(FUsers.GetUser(this.loginService.CurrentUser.Login, out user));

            SCTUtility.Verify(FRoles.HasAdminRole(user.Id, out isAdmin));
            return isAdmin;
        }

        /// <summary>
        /// Returns false without saving when Error is non-empty. For an admin the order is grant,
        /// modify, reload baseline, revoke, and IsAdmin is queried again before the revoke. A
        /// non-admin saves with no grant step. The catch rethrows any exception unchanged.
        /// </summary>
        public bool Save()
        {
            try
            {
                if (!string.IsNullOrWhiteSpace(Error))
                {
                    return false;
                }

                if (IsAdmin())
                    PermissionToChangeCompanyData(true);

                companyDataService.ModifyCompanyData(companyData);
                // Reloading the baseline makes later change checks compare against what was just
                // stored.
                copyCompanyData = companyDataService.GetCompanyData();

                if (IsAdmin())
                    PermissionToChangeCompanyData(false);

                navigator.ShowInfo("Dane firmy zostały zapisane pomyślnie.");
                // Clears the licence items asynchronously on the UI thread.
                Refresh();

                return true; ;
            }
            catch (Exception)
            {
                throw;
            }
        }

        public bool CanSave()
        {
            return true;
        }

        /// <summary>
        /// Only repeats the base Error, trimmed of the newline AppendLine adds. An empty base error
        /// gives an empty string, which Save and CanClose treat as valid.
        /// </summary>
        public override string Error
        {
            get
            {
                StringBuilder stringBuilder = new StringBuilder();

                if (!String.IsNullOrWhiteSpace(base.Error))
                {
                    stringBuilder.AppendLine(base.Error);
                }

                return stringBuilder.ToString().TrimEnd();
            }
        }

        private string companyDataInfo = null;

        /// <summary>
        /// Always returns the same fixed notice; the setter discards any assigned value.
        /// </summary>
        public string CompanyDataInfo
        {
            get
            {
                companyDataInfo = "Zmiana numeru NIP wymaga ponownej aktywacji danych firmy.";
                return companyDataInfo;
            }
            set
            {
            }
        }

        [PrilaDex.Common.Wpf.Validation.Attributes.RequiredAttribute(ErrorMessage = "Nazwa firmy nie może być pusta.")]
        public string Name
        {
            get
            {
                return companyData.Name;
            }

            set
            {
                companyData.Name = value;
                this.OnPropertyChanged("Name");
            }
        }

        [PrilaDex.Common.Wpf.Validation.Attributes.RequiredAttribute(ErrorMessage = "Skrót firmy nie może być pusty.")]
        public string ShortName
        {
            get
            {
                return companyData.ShortName;
            }

            set
            {
                companyData.ShortName = value;
                this.OnPropertyChanged("ShortName");
            }
        }

        [PrilaDex.Common.Wpf.Validation.Attributes.NIPAttribute(ErrorMessage = "Nieprawidłowy NIP.")]
        public string NIP
        {
            get
            {
                return companyData.Nip;
            }

            set
            {
                companyData.Nip = value;
                this.OnPropertyChanged("NIP");
            }
        }

        private bool hasChanges = false;

        /// <summary>
        /// Once ChangeCompanyData sets the flag, it stays set for the lifetime of this instance.
        /// </summary>
        public bool HasChanges
        {
            get
            {
                if (hasChanges)
                    return true;
                return false;
            }
        }

        /// <summary>
        /// Compares only Name and Nip with the baseline. If only ShortName was edited, hasChanges
        /// stays false and CanClose closes without prompting.
        /// </summary>
        public void ChangeCompanyData()
        {
            if (companyData.Name != copyCompanyData.Name || companyData.Nip != copyCompanyData.Nip)
            {
                hasChanges = true;
            }
        }

        /// <summary>
        /// Returns true to allow closing. Yes saves when Error is empty and stays open otherwise.
        /// No closes and discards the edits. Cancel, or dismissing the box, keeps the view open.
        /// </summary>
        public bool CanClose()
        {
            ChangeCompanyData();
            if (HasChanges)
            {
                MessageBoxResult messageBoxResult = DXMessageBox.Show(Accountancies.BusinessServices.Resources.StatementResource.ModifiedDateWhetherSave, Accountancies.BusinessServices.Resources.StatementResource.ApplicationName,
                     MessageBoxButton.YesNoCancel, MessageBoxImage.Question);

                if (messageBoxResult == MessageBoxResult.Yes)
                {
                    if (!String.IsNullOrWhiteSpace(Error))
                    {
                        return false;
                    }
                    this.Save();
                    return true;
                }
                if (messageBoxResult == MessageBoxResult.No)
                    return true;
                return false;
            }
            return true;
        }

        public bool CanRegisterLicence()
        {
            return true;
        }

        /// <summary>
        /// Resolves the registration control from the Unity container and shows it as a modal
        /// dialog; the as-cast gives null if the resolved object is not a UserControl.
        /// </summary>
        public void RegisterLicence()
        {          
            UserControl frm = container.Resolve<PrilaDex.OnlineLicencing.Interfaces.UI.IRegistrationControl>() as UserControl;
            navigator.ShowDialog(frm, "Rejestracja licencji", WindowLayoutType.LightContent);
            
        }

        /// <summary>
        /// Delegates to the static licencing manager; no state in this view model is updated.
        /// </summary>
        public void RefreshLicence()
        {
            FOnlineLicencing.LicencingManager.RefreshLicence();
        }
    }
}

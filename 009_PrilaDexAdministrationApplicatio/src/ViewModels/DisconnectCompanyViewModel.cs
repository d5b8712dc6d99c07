/*
 * Drives the dialog that disconnects one or more companies and, for a single company, can also
 * delete its database. The constructor stores the selected companies, resolves services from the
 * Unity container and uses CInfo's status to decide whether deletion is enabled. The two commands
 * run one of two methods. DisconnectCompany passes each selected company to the disconnect
 * service. DisconnectAndDeleteCompany checks permissions and SQL rights before disconnecting CInfo
 * and dropping its database. Both report their outcome by sending a DisconnectCompaniesResult over
 * the default DevExpress messenger.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using PrilaDex.Administration.ApplicationLayer.Properties;
using PrilaDex.Administration.Interfaces;
using PrilaDex.Administration.Interfaces.Messages;
using PrilaDex.Administration.Interfaces.Models;
using PrilaDex.Administration.Interfaces.Services;
using Unity;
using DevExpress.Mvvm;
using PrilaDex.App.Interfaces;

namespace PrilaDex.Administration.ApplicationLayer.ViewModels
{
    [ExcludeFromCodeCoverage]
    public class DisconnectCompanyViewModel : ViewModelBase, IDialogResultInform
    {
        private object selectedViewModelDisconnectCompany;
        private IDisconnectCompanyService iDisconnectCompanyService;
        private ICompanyInfo cInfo;
        private ICompanyService companyListService;
        private IUnityContainer container;
        private ICompanyListUIService compUIService;
        private bool? dialogResult;
        private bool canDeleteCompany;
        private IAdministrationStateManager administrationStateManager;
        private List<ICompanyInfo> selectedCompanies;
        private string tooltipOnDisableRemove;
        /// <summary>
        /// Raised at the end of DisconnectCompany with the outcome of the last company attempted.
        /// </summary>
        public event Action<bool> OnDisconnectSucceed;

        /// <summary>
        /// Raised from the DialogResult setter after the property-change notification, with the new
        /// value.
        /// </summary>
        public event Action<bool?> DialogResultSet;

        public bool? DialogResult
        {
            get
            {
                return dialogResult;
            }
            set
            {
                dialogResult = value;
                OnPropertyChanged("DialogResult");
                DialogResultSet?.Invoke(value);
            }
        }

        public string DisconnectedCompanyMessage { get; set; }

        public string ToolTipOnDisableRemove
        {
            get
            {
                return tooltipOnDisableRemove;
            }
            set
            {
                tooltipOnDisableRemove = value;
                OnPropertyChanged("ToolTipOnDisableRemove");
            }
        }

        /// <summary>
        /// Set to this instance by the constructor, so a binding on it sees the view model itself.
        /// </summary>
        public object SelectedViewModelDisconnectCompany
        {
            get
            {
                return selectedViewModelDisconnectCompany;
            }
            set
            {
                selectedViewModelDisconnectCompany = value;
                OnPropertyChanged("SelectedViewModelDisconnectCompany");
            }
        }

        public bool CanDeleteCompany
        {
            get
            {
                return canDeleteCompany;
            }
            set
            {
                canDeleteCompany = value;
                OnPropertyChanged("CanDeleteCompany");
            }
        }

        public ICompanyInfo CInfo
        {
            get
            {
                return cInfo;
            }
            set
            {
                cInfo = value;
                OnPropertyChanged("CInfo");
            }
        }

        public DisconnectCompanyViewModel(List<ICompanyInfo> selectedCompanies, IUnityContainer container)
        {
            // Any exception in this block is swallowed, so the remaining setup steps are skipped
            // and the object is still constructed with whatever was assigned so far.
            try
            {
                // Commands are created first, so they exist even if a later step throws.
                CreateCommands();
                this.container = container;
                this.selectedCompanies = selectedCompanies;
                iDisconnectCompanyService = container.Resolve<IDisconnectCompanyService>();
                SelectedViewModelDisconnectCompany = this;
                // With one company, it becomes CInfo and gets the singular message. With several,
                // CInfo stays unset and the plural message and disabled-remove tooltip are used.
                if (selectedCompanies.Count == 1)
                {
                    CInfo = selectedCompanies[0];
                    DisconnectedCompanyMessage = Properties.Resources.DisconnectMessageCompany;
                }
                else
                {
                    ToolTipOnDisableRemove = Properties.Resources.DisconnectingCompanyTooltip;
                    DisconnectedCompanyMessage = Properties.Resources.DisconnectMessageCompanies;
                }

                administrationStateManager = container.Resolve<IAdministrationStateManager>();

                // Deleting is enabled only when the company already has the RemovingCompany
                // status; any other status disables it and sets the tooltip.
                if (CInfo.Status != CompanyStatus.RemovingCompany)
                {
                    CanDeleteCompany = false;
                    ToolTipOnDisableRemove = Properties.Resources.DisconnectingCompanyTooltip;
                }
                else
                {
                    CanDeleteCompany = true;
                }
            }
            catch (Exception)
            {
            }
        }

        public virtual void RaisePropertyChanged(string propertyName)
        {
        }

        private void CreateCommands()
        {
            DisconnectCompanyCommand = new DelegateCommand(DisconnectCompany);
            DisconnectAndDeleteCompanyCommand = new DelegateCommand(DisconnectAndDeleteCompany);
        }

        public void DisconnectCompany()
        {
            // Overwritten on every pass, so it ends as the result for the last company in the
            // list, or false when the list is empty.
            var result = false;
            var disconnected = new List<ICompanyInfo>();
            var notDisconnected = new List<ICompanyInfo>();
            foreach (var cinfo in selectedCompanies)
            {
                result = iDisconnectCompanyService.DisconnectCompany(cinfo);
                if (result)
                {
                    disconnected.Add(cinfo);
                    
                }
                else
                {
                    notDisconnected.Add(cinfo);
                }
            }
            // Sends both lists with false as the third argument, whereas
            // DisconnectAndDeleteCompany sends true.
            var msg = new DisconnectCompaniesResult(disconnected, notDisconnected, false);
            DevExpress.Mvvm.Messenger.Default.Send(msg);
            DisconnectSucced(result);
        }

        /// <summary>
        /// Raises OnDisconnectSucceed only when it has subscribers.
        /// </summary>
        private void DisconnectSucced(bool result)
        {
            if (OnDisconnectSucceed != null)
            {
                OnDisconnectSucceed(result);
            }
        }

        /// <summary>
        /// Disconnects just CInfo and returns the service's answer without sending a message or
        /// raising an event; the delete path uses it and reports the outcome itself.
        /// </summary>
        public bool DisconnectCompanyStealth()
        {
            return iDisconnectCompanyService.DisconnectCompany(CInfo);
        }

        public void DisconnectAndDeleteCompany()
        {
            // Both services are resolved before the try block, so the catch block can use
            // compUIService to show the error.
            compUIService = container.Resolve<ICompanyListUIService>();
            companyListService = container.Resolve<ICompanyService>();

            var disconnected = new List<ICompanyInfo>();
            var notDisconnected = new List<ICompanyInfo>();

            // Stays null when the login request fails or CompanyToOpenCache is empty. Then nothing
            // is deleted and no error is shown, unlike false, which shows DbManagementError.
            bool? haveDropCompanyPermission = null;

            try
            {
                // Blocks on the login outcome through its Result, and asks for the drop-database
                // permission check only if login succeeded and the cache holds a company.
                if (administrationStateManager.FireLoginToCmnRequested(this, new LoginToCmnRequiredEventArgs(this.CInfo)).Result
                    && Cache.CompanyToOpenCache.Get() != null)
                {
                    haveDropCompanyPermission = administrationStateManager.FireCheckPermissionsToDropDB(this, new EventArgs());
                }

                // The log-off request is sent whether or not the login or permission check
                // succeeded.
                administrationStateManager.FireLogOffFromCmnRequested(this, new EventArgs());

                // Only an explicit true continues. Rights are then sought in this order: the
                // current user as sysadmin, the stored DB administrator credential, the check with
                // true as its third argument (which also sets gotAdminRole), and finally a
                // credential typed into the authentication dialog.
                if (haveDropCompanyPermission.GetValueOrDefault() == true)
                {
                    ILoginParams sqlAdmincredential = null;
                    bool gotRole = false;
                    bool gotAdminRole = false;

                    if (DBAdministrator.UserIsSysAdmin(cInfo, null, false))
                    {
                        gotRole = true;
                    }

                    if (!gotRole)
                    {
                        sqlAdmincredential = DBAdministrator.GetDBAdminCredential(container.Resolve<IDBAdmin>());
                        if (DBAdministrator.UserIsSysAdmin(cInfo, sqlAdmincredential, false))
                        {
                            gotRole = true;
                        }
                        else
                        {
                            // We should not assign credentials of a user without permissions
                            // to current logging-in user
                            // (as logging-in user might be changing db administrator's credentials
                            // while logging in as someone else)
                            sqlAdmincredential = null;
                        }
                    }

                    // Reached only when both earlier checks failed, so sqlAdmincredential is null
                    // here and DropDatabase later runs without a credential but with gotAdminRole
                    // set.
                    if (!gotRole && DBAdministrator.UserIsSysAdmin(cInfo, null, true))
                    {
                        gotAdminRole = true;
                        gotRole = true;
                    }

                    if (!gotRole)
                    {
                        // If the dialog's credential has Result false, nothing further happens and
                        // no error is shown. A confirmed credential without sysadmin rights shows
                        // the SQL rights error.
                        sqlAdmincredential = compUIService.ShowAuthenticationDialog();
                        if (sqlAdmincredential.Result)
                        {
                            if (sqlAdmincredential.Result && DBAdministrator.UserIsSysAdmin(cInfo, sqlAdmincredential, false))
                            {
                                gotRole = true;
                            }
                            else
                            {
                                compUIService.ShowErrorDialog(Properties.Resources.DisconectAndDeleteCompanySQLAdministrationRightError);
                            }
                        }
                    }
                    if (gotRole)
                    {
                        // The database is dropped only after the company is disconnected; if
                        // disconnecting fails, the company ends up in neither list.
                        if (DisconnectCompanyStealth())
                        {
                            if (DBAdministrator.DropDatabase(CInfo, sqlAdmincredential, gotAdminRole))
                            {
                                disconnected.Add(CInfo);
                                // Setting DialogResult also raises DialogResultSet. The
                                // open-company cache is cleared and ShowCompanyListOnce is set
                                // only after a successful drop.
                                DialogResult = true;
                                Cache.CompanyToOpenCache.Clear();
                                Settings.Default.ShowCompanyListOnce = true;
                            }
                            else
                            {
                                notDisconnected.Add(CInfo);
                            }
                        }
                    }
                }
                else if (haveDropCompanyPermission == false)
                {
                    compUIService.ShowErrorDialog(Properties.Resources.DbManagementError);
                }
            }
            catch (Exception ex)
            {
                // Any exception from the login, permission, rights or drop steps is shown as its
                // message in an error dialog.
                compUIService.ShowErrorDialog(ex.Message);
            }
            finally
            {
                // Runs on every path, so a result message with true as the third argument is sent
                // even when nothing was attempted or an exception occurred.
                var msg = new DisconnectCompaniesResult(disconnected, notDisconnected, true);
                DevExpress.Mvvm.Messenger.Default.Send(msg);
            }
        }

        public DelegateCommand DisconnectCompanyCommand { get; internal set; }

        public DelegateCommand DisconnectAndDeleteCompanyCommand { get; internal set; }
    }
}

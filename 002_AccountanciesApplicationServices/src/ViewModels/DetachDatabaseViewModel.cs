/*
 * Lets the user pick one of the joined companies whose SelectedModules include "ACC" and detach it
 * through IJoinedCompaniesManager. DetachDatabase first confirms with a Yes/No box. It then
 * attaches a login handler only for the duration of the detach call. On success it raises
 * OnSaveSucceed and shows a confirmation. Any exception from the detach is swallowed and reported
 * only as a false result.
 */
using Accountancies.BusinessServices.Resources;
using DevExpress.Xpf.Core;
using PrilaDex.App.Interfaces;
using PrilaDex.Common.Wpf.ViewModel;
using PrilaDex.Database.Interfaces;
using PrilaDex.Common.Wpf.Commands;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Symfonia.Common.Users;
using Symfonia.Common.Users.UI;

namespace Accountancies.ApplicationServices.ViewModels
{
    public class DetachDatabaseViewModel : ViewModelBase
    {
        List<JoinedCompanyRecord> companies;
        private IJoinedCompaniesManager joinedCompaniesManager;
        private IShellNavigator shellNavigator;

        public DetachDatabaseViewModel(IJoinedCompaniesManager joinedCompaniesManager, IShellNavigator shellNavigator)
            : base()
        {
            this.joinedCompaniesManager = joinedCompaniesManager;
            this.shellNavigator = shellNavigator;
        }

        /// <summary>
        /// Re-queries the manager on every get, so each read reflects the current list rather than
        /// a cached copy.
        /// </summary>
        public IEnumerable<JoinedCompanyRecord> Companies
        {
            get
            {
                return joinedCompaniesManager.GetJoinedCompanies().Where(x => x.SelectedModules.Contains("ACC"));
            }
        }

        public object SelectedItem { get; set; }

        public ICommand DetachDatabaseCommand
        {
            get
            {
                return new RelayCommand(
                    p => DetachDatabase(),
                    p => CanSave()
                    );
            }
        }

        private bool CanSave()
        {
            return true;
        }

        /// <summary>
        /// Returns false when nothing is selected, when the selection is not a JoinedCompanyRecord,
        /// or when the user answers No, which is also the default button.
        /// </summary>
        private object DetachDatabase()
        {
            string question = "";
            string info = "";

            if (this.SelectedItem != null)
            {
                var companyItem = this.SelectedItem as JoinedCompanyRecord;
                if (companyItem != null)
                {
                    // A blank company name falls back to a generic question and a generic
                    // confirmation text.
                    if (!String.IsNullOrEmpty(companyItem.CompanyName))
                    {
                        question = String.Format("Czy na pewno chcesz odłączyć firmę \"{0}\"?", companyItem.CompanyName);
                        info = String.Format("Firma \"{0}\" została odłączona.", companyItem.CompanyName);
                    }
                    else
                    {
                        question = "Czy na pewno chcesz odłączyć firmę?";
                        info = "Firma została odłączona.";
                    }

                    if (DXMessageBox.Show(question, StatementResource.ApplicationName, MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
                    {
                        try
                        {
                            // The handler is attached only while DetachCompany runs, so a login
                            // prompt can appear only during the detach. The finally block removes
                            // it after both success and failure. Removing it with a new delegate
                            // works because delegates to the same static method compare equal.
                            Symfonia.Common.Users.FLoginService.LoginRequired += new EventHandler<EventArgs>(FLoginService_LoginRequired);
                            joinedCompaniesManager.DetachCompany(companyItem.Location, companyItem.DatabaseName);
                            this.SaveSucceed();
                            DXMessageBox.Show(info, StatementResource.ApplicationName, MessageBoxButton.OK, MessageBoxImage.Information, MessageBoxResult.OK);
                            return true;
                        }
                        catch
                        {
                            return false;
                        }
                        finally
                        {
                            Symfonia.Common.Users.FLoginService.LoginRequired -= new EventHandler<EventArgs>(FLoginService_LoginRequired);
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Shows the login dialog. If the dialog reports true but no user ends up logged in, it
        /// asks whether to retry. The loop ends on No, when the dialog returns anything other than
        /// true, or once a user is logged in.
        /// </summary>
        static void FLoginService_LoginRequired(object sender, EventArgs e)
        {
            bool retryLogin = true;

            while (retryLogin)
            {
                retryLogin = false;

                bool? result = new LogInController().Login(false);

                if (result == true && !FLoginService.IsAnyUserLoggedIn())
                {
                    retryLogin = DXMessageBox.Show("Zalogowanie użytkownika nie powiodło się.\r\nCzy ponowić próbę logowania użytkownika?.", string.Empty, MessageBoxButton.YesNo, MessageBoxImage.Error) == MessageBoxResult.Yes;
                }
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
    }
}

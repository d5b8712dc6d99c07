/*
 * Collects online backup credentials and checks them with the backup service before the dialog
 * closes. The check runs on a worker task. A failure sets ErrorMessage, which keeps the dialog
 * open and makes the error text visible. Success closes the dialog with DialogResult true.
 */
using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Mvvm.POCO;
using PrilaDex.Administration.Interfaces.Services;
using System;
using System.Threading.Tasks;
using System.Windows;

namespace PrilaDex.Administration.ApplicationLayer.ViewModels
{
    public class BackupOnlineSettingsViewModel : ViewModelBase
    {
        IOnlineBackupService _check;
        public BackupOnlineSettingsViewModel(IOnlineBackupService provider)
        {
            _check = provider;
            UserLogin = "";
            Password = "";
        }
        public virtual string UserLogin { get; set; }
        public virtual string Password { get; set; }
        public virtual string WaitMessage { get; set; }
        public virtual bool WaitShow { get; set; }
        public virtual bool? DialogResult { get; set; }
        public virtual string ErrorMessage { get; set; }
        /// <summary>
        /// Hidden rather than Collapsed keeps the layout space reserved, so the form does not shift
        /// when an error appears.
        /// </summary>
        public virtual Visibility ErrorMessageVisibiliy
        {
            get
            {
                if (string.IsNullOrWhiteSpace(ErrorMessage)) return Visibility.Hidden;
                return Visibility.Visible;
            }
        }
        public void CheckParameters()
        {
            this.WaitMessage = "Sprawdzanie parametrów logowania...";
            // Clearing the previous error first matters: the continuation decides success solely
            // from ErrorMessage being blank.
            this.ErrorMessage = "";
            this.WaitShow = true;
            // ErrorMessageVisibiliy is computed, so it has no notification of its own. It is
            // raised by hand after each ErrorMessage change.
            this.RaisePropertyChanged(y => y.ErrorMessageVisibiliy);
           
            Task.Run(new Action(() =>
            {
                if(!_check.CheckParameters(UserLogin,Password,out string error))
                {
                    ErrorMessage = error;
                    this.RaisePropertyChanged(y => y.ErrorMessageVisibiliy);
                }
            })).ContinueWith(x =>
            {
                this.WaitShow = false;
                if(string.IsNullOrWhiteSpace(ErrorMessage))
                {
                    this.DialogResult = true;
                }
            });
        }
        public void CancelWindow()
        {
            this.DialogResult = false;
        }
    }
}

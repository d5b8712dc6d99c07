/*
 * Shows a warning before a database index operation. When the user confirms, it runs the supplied
 * afterConfirm delegate on a background task with a wait indicator. The delegate returns error
 * text, and that text is shown through IShowMessage if it is not blank. The dialog then closes
 * with DialogResult true, whether or not an error was reported.
 */
using System;
using System.Threading.Tasks;
using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;
using PrilaDex.Common.Interfaces;
using Symfonia.Common.Application.Services;

namespace PrilaDex.Administration.ApplicationLayer.ViewModels
{
    [POCOViewModel]
    public class DatabaseIndexesManagementViewModel : ViewModelBase
    {
        /// <summary>
        /// Its return value is error text. Null, empty or whitespace means the operation succeeded.
        /// </summary>
        private Func<string> afterConfirm;
        private IShowMessage showMessage;
        public bool BackupConfirmed { get; set; }
        public string WarningText { get; set; }
        public virtual bool? DialogResult { get; set; }
        public virtual string WaitShowMessage { get; set; }
        public virtual bool WaitShow { get; set; }
        public DatabaseIndexesManagementViewModel(IShowMessage showMessage, string message, string waitMessage, Func<string> afterConfirm)
        {
            WarningText = message;
            WaitShowMessage = waitMessage;
            this.afterConfirm = afterConfirm;
            this.showMessage = showMessage;
        }

        public void OnYes()
        {
            WaitShow = true;
            Task<string> t = new Task<string>(() =>
            {
                return afterConfirm();
            });
            t.Start();
            // No scheduler is given, so WaitShow and DialogResult are set from a thread-pool
            // thread. If showMessage is null, the error text is dropped.
            t.ContinueWith(t1=>
            {
                this.WaitShow = false;
                if (!string.IsNullOrWhiteSpace(t1.Result))
                {
                    showMessage?.ShowError(t1.Result);
                }
                this.DialogResult = true;
            });
        }
    }
}

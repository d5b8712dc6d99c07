/*
 * Drives a dialog that sets up attachment storage for a database. The constructor loads the stored
 * URI and symmetric key from the settings service and reads the database filestream path. If that
 * path is empty, filestream can still be enabled. If no key is stored, it generates a random
 * 64-byte key. RunAttachmentsSave validates the input, then on a background task it optionally
 * enables filestream and saves the URI and key. Back on the UI thread it reports the outcome and
 * closes the dialog. CanClose and CancelWindow stop the window closing while work runs, and ask
 * for confirmation when the URI has changed.
 */
using System;
using System.Security.Cryptography;
using System.Windows.Controls;
using PrilaDex.Administration.Interfaces.Services;
using PrilaDex.App.Interfaces;
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Styles.Generic.Validations;
using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;
using Symfonia.Common.DAL;

namespace PrilaDex.Administration.ApplicationLayer.ViewModels
{
    [POCOViewModel(ImplementIDataErrorInfo = true)]
    public class AttachmentsConfigViewModel : IAskBeforeClose
    {
        private IDBAdministrator dbaSource;
        private IAttachmentsConfigSettingsService _settings;
        private IHelpOnline _help;
        private string _product;

        public AttachmentsConfigViewModel(IDBAdministrator dbAdmin, IAttachmentsConfigSettingsService attachmentsConfigService, IHelpOnline helpService, string shortCompanyName, string productName)
        {
            dbaSource = dbAdmin;
            _product = productName;
            _settings = attachmentsConfigService;
            _help = helpService;
            // A null stored URI becomes an empty string, so the bound editor always gets a string.
            AttachmentsUri = attachmentsConfigService.GetAttachmentsUri() ?? string.Empty;
            this.SymmetricKey = attachmentsConfigService.GetAttachmentsSymmetricKey();

            // A non-empty path means filestream is already set up for the database. Configuration
            // is then switched off, and the save step skips EnableFilestreamForDatabase.
            FDatabase.GetDatabaseFilestreamPath(out string directoryPath);
            DirectoryName = directoryPath;
            this.AllowFilestreamConfiguration = true;
            if (directoryPath != null && directoryPath.Length > 0)
            {
                this.AllowFilestreamConfiguration = false;
            }
            // The generated key lives only in memory until a save succeeds. Cancelling leaves the
            // stored key absent.
            if (this.SymmetricKey == null || this.SymmetricKey.Length == 0)
            {
                this.SymmetricKey = GetNewKey(64);
            }
            DatabaseName = dbaSource.DBName;
            CompanyName = shortCompanyName;
        }

        public virtual bool AllowFilestreamConfiguration { get; set; }

        protected virtual IMessageBoxService MessageBoxService { get { return null; } }
        public virtual bool? DialogResult { get; set; }
        public virtual bool WaitIndicatorShow { get; set; }
        public virtual string WaitIndicatorText { get; set; }
        public virtual string CompanyName { get; set; }
        public virtual string DatabaseName { get; set; }
        public virtual bool FilestreamSettings { get; set; }
        public virtual string DirectoryName { get; set; }
        public virtual string AttachmentsUriError { get; set; }
        [ValidationByProperty]
        public virtual string AttachmentsUri { get; set; }
        public virtual byte[] SymmetricKey { get; set; }
        public virtual bool HasErrors { get; set; }

        public virtual string TooltipString { get; set; }

        bool UriValidation()
        {
            return false;
        }

        protected void OnFilestreamSettings()
        {
        }
        protected void OnAttachmentsUriChanged()
        {
            UriValidation();
        }
        /// <summary>
        /// Fills keySize bytes from the cryptographic random generator. For example, 64 gives a
        /// 512-bit key.
        /// </summary>
        byte[] GetNewKey(int keySize)
        {
            var ret = new byte[keySize];
            new RNGCryptoServiceProvider().GetBytes(ret);
            return ret;
        }

        public virtual Action<bool> ForceShowErrors { get; set; }

        /// <summary>
        /// ForceShowErrors is called without a null check, so the view must assign it before this
        /// command runs.
        /// </summary>
        public void RunAttachmentsSave()
        {
            ForceShowErrors(true);
            ValidateData();
            if (this.HasErrors)
                return;

            bool error = false;
            string message = string.Empty;
            WaitIndicatorShow = true;
            WaitIndicatorText = "Włączanie usług";
            // The error and message locals are written by the background task and read by the
            // continuation. The continuation starts only after the task ends.
            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {

                var result = new Symfonia.Common.Defs.CResult("AttachmentConfigOk");

                try
                {
                    if(this.AllowFilestreamConfiguration)
                        result.Check(FDatabase.EnableFilestreamForDatabase(this.DirectoryName));

                    // The URI and key are written only while result still reports success after
                    // the optional filestream step. A failed enable therefore leaves the stored
                    // settings unchanged.
                    if (result.Success)
                    {
                        _settings.SetAttachmentsUri(AttachmentsUri);
                        _settings.SetAttachmentsSymmetricKey(SymmetricKey);
                    }
                }
                catch (Exception ex)
                {
                    // Exceptions from the filestream call or the settings service are folded into
                    // result. The continuation then shows them as an error message, so the task
                    // does not fault.
                    result.Add(ex);
                }

                if (result.Success)
                {
                    error = false;
                }
                else
                {
                    error = true;
                    message = result.ToStringShort();
                }
            }).ContinueWith(t =>
            {
                WaitIndicatorShow = false;
                if (!error)
                {
                    MessageBoxService.ShowMessage("Konfiguracja zakończona powodzeniem.",
                        _product, MessageButton.OK, MessageIcon.Information);
                    DialogResult = true;
                }
                else
                {
                    MessageBoxService.ShowMessage(message, _product, MessageButton.OK, MessageIcon.Error);
                }
            }, System.Threading.Tasks.TaskScheduler.FromCurrentSynchronizationContext());
        }
        /// <summary>
        /// DialogResult stays null when closing is refused, for example while the wait indicator is
        /// shown or when the user answers No.
        /// </summary>
        public void CancelWindow()
        {
            if (CanClose())
                DialogResult = false;
            else
                DialogResult = null;
        }
        void ValidateData()
        {
            if (UriValidation())
                HasErrors = true;
        }

        /// <summary>
        /// Only the URI is compared with the stored value, so a changed key alone closes the dialog
        /// without a prompt.
        /// </summary>
        public bool CanClose()
        {
            if (WaitIndicatorShow) return false;
            if (AttachmentsUri == _settings.GetAttachmentsUri())
                return true;
            var flag = this.MessageBoxService.ShowMessage("Czy przerwać konfigurację załączników?\r\nWprowadzone dane nie zostaną zapisane.",
                _product, MessageButton.YesNo, MessageIcon.Information) == DevExpress.Mvvm.MessageResult.Yes;
            
            return  flag;
        }

        /// <summary>
        /// The help ID is attached to the sender cast as UserControl. Any other sender type passes
        /// null.
        /// </summary>
        public void UserControlLoaded(object sender)
        {
            _help.SetHelpID(sender as UserControl, 176331);
        }
    }
}

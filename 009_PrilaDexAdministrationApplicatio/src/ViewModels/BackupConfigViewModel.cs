/*
 * Drives a dialog that backs up a database and then distributes the backup file. UserControlLoaded
 * fills the default name and the server's backup folder in the background. RunBackup validates the
 * input, has the server write the backup, and then in a continuation optionally sends it to the
 * online backup service. It can also copy the file to a folder the user chose and remove the
 * server copy. Progress and results go into three shared StringBuilders (OperationLog,
 * SuccedeedOperations, FailedOperations), which are cleared at the start of every run.
 * UserControlLoaded must run before RunBackup, because it builds the regex that file names are
 * escaped with.
 */
using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Mvvm.POCO;
using PrilaDex.Administration.Interfaces;
using PrilaDex.Administration.Interfaces.Services;
using PrilaDex.App.Interfaces;
using PrilaDex.Common.Styles.Generic.Validations;
using System;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security.AccessControl;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace PrilaDex.Administration.ApplicationLayer.ViewModels
{
    /// <summary>
    /// DevExpress POCO generation turns the virtual auto-properties into change-notifying ones, and
    /// builds IDataErrorInfo from the validation attributes such as Required on BackupName.
    /// </summary>
    [POCOViewModel(ImplementIDataErrorInfo = true)]
    public class BackupConfigViewModel : IAskBeforeClose
    {
        #region fields
        private IOnlineBackupService _online;
        private IHelpOnline _help;
        private IBackupSettingsService _settings;
        private string _product;
        /// <summary>
        /// Both stay null until UserControlLoaded fills them. EscapeInvalidCharsFromFileName
        /// depends on the regex.
        /// </summary>
        protected string invalidFileChars;
        protected Regex invalidFileCharsRegex;

        #endregion

        public BackupConfigViewModel(
            IDBAdministrator dbAdmin, 
            IOnlineBackupService onlineService, 
            IHelpOnline helpService, 
            IBackupSettingsService settingsService, 
            string shortCompanyName, 
            string companyNIP,  
            string currentUser, 
            string backupDirectory, 
            string productName)
        {
            // The raw administrator is kept in dbaSource because the online backup reads its
            // DBName. Every backup and location call goes through the DBAdministrator wrapper
            // built from it.
            this._online = onlineService;
            this.dbaSource = dbAdmin;
            this.dba = new DBAdministrator(dbaSource);
            this._settings = settingsService;
            this._help = helpService;
            this._product = productName;
            this.CompanyNIP = companyNIP;

            this.OperationLog = new StringBuilder();
            this.SuccedeedOperations = new StringBuilder();
            this.FailedOperations = new StringBuilder();
            this.ShortCompanyName = shortCompanyName;
            this.CurrentUser = currentUser;
            this.BackupServerFolder = backupDirectory;
            // Starting from an empty string lets CanClose call Equals on it even before
            // UserControlLoaded has set the real default name.
            initialBackupName = string.Empty;
        }

        #region properties
        public virtual string BackupSQLFolder { get; set; }

        public virtual string BackupServerFolder { get; set; }

        [ValidationByProperty]
        public virtual string BackupLocalFolder { get; set; }

        public virtual bool IsBackupFileOnServer { get; set; }

        public virtual bool IsBackupFileLocally { get; set; }

        internal StringBuilder SuccedeedOperations { get; set; }

        internal StringBuilder FailedOperations { get; set; }

        public virtual string BackupLocalFolderError { get; set; }

        #endregion

        #region methods

        protected string EscapeInvalidCharsFromFileName(string fileName)
        {
            // Each invalid character is replaced with a single '_', so a name containing '/' and
            // ':' gets two underscores.
            return invalidFileCharsRegex.Replace(fileName, "_");
        }

        public virtual Action<bool> ForceShowErrors { get; set; }

        public event Action AfterBackupFinished;
        public event Action AfterBackupOnlineFinished;
        #endregion

        #region MVVM 

        protected ISaveFileDialogService SaveFileDialogService { get { return this.GetService<ISaveFileDialogService>(); } }
        /// <summary>
        /// The null body only applies if DevExpress POCO generation does not override this virtual
        /// service property with one that looks the service up.
        /// </summary>
        protected virtual IDispatcherService DispatcherService { get { return null; } }

        [Required(ErrorMessageResourceName = "CopyNameEmpty", ErrorMessageResourceType = typeof(Properties.Resources))]
        public virtual string BackupName { get; set; }

        public virtual bool? DialogResult { get; set; }

        protected virtual IMessageBoxService MessageBoxService
        {
            get { return null; }
        }

        private ErrorsCollection errors = new ErrorsCollection();
        private DBAdministrator dba;
        private IDBAdministrator dbaSource;

        public virtual bool UserSettings { get; set; }

        public virtual bool OtherCopyDirectory { get; set; }

        public virtual bool ServerCopyDirectory { get; set; }

        public virtual bool HasErrors { get; set; }

        public virtual string CompanyName { get; set; }

        public virtual string ShortCompanyName { get; set; }

        public virtual string CompanyNIP { get; set; }

        public virtual string CurrentUser { get; set; }

        public virtual bool UserSettingsEnabled
        {
            // Both conditions must hold: a server folder is known, and on a local server the
            // folder's access rules can be read.
            get { return (!string.IsNullOrEmpty(BackupServerFolder)) && UserSettingsEnabledLocalServer; }
        }

        public virtual bool UserSettingsEnabledLocalServer
        {
            // For a remote server, or when there is no administrator, the folder cannot be checked
            // from here, so it is treated as usable. Only a local server gets the ACL probe.
            get { return (dba == null || !dba.IsLocalServer) ? true : CheckBackupServerFolderAccess(); }
        }

        private bool CheckBackupServerFolderAccess()
        {
            bool result = true;
            try
            {
                if (!string.IsNullOrEmpty(BackupServerFolder))
                {
                    DirectoryInfo info = new DirectoryInfo(BackupServerFolder);
                    // Reading the access control list serves as the access test. Its result is
                    // discarded, and any exception marks the folder as unusable.
                    info.GetAccessControl(AccessControlSections.Access);
                }
                else
                    result = false;
            }
            catch
            {
                result = false;
            }

            return result;
        }

        public virtual bool OnlineBackup
        {
            // Reports false whenever the options are disabled, even if the service itself has
            // online backup turned on.
            get { return OnlineBackupEnabled && _online.UseOnlineBackup; }
            set
            {
                if (OnlineBackupEnabled)
                {
                    if (value)
                    {
                        // Raises the change right away so the bound control shows the new state
                        // while TurnOn runs on the thread pool.
                        this.RaisePropertyChanged(y => y.OnlineBackup);
                        this.WaitShowMessage = "Inicjalizacja Symfonia Między Firmami";
                        this.WaitShow = true;
                        Task.Run(() => { this._online.TurnOn(); }).ContinueWith(
                            x => {
                                    this.WaitShow = false;
                                    // Raises the change again after TurnOn finishes, so the getter
                                    // re-reads the service's UseOnlineBackup. That shows whether
                                    // enabling really took effect.
                                    this.RaisePropertyChanged(y => y.OnlineBackup);
                                    });
                    }
                    else
                        this._online.TurnOff();
                }
            }
        }

        public virtual bool OnlineBackupEnabled
        {
            get { return _online != null && UserSettingsEnabled; }
        }
        public virtual bool WaitShow { get; set; }

        public virtual string WaitShowMessage { get; set; }

        /// <summary>
        /// By the POCO naming convention this runs when UserSettings changes. It clears the chosen
        /// target and the request to remove the server copy, so a stale local path is never used.
        /// </summary>
        protected void OnUserSettingsChanged()
        {
            this.OtherCopyDirectory = false;
            this.BackupLocalFolder = string.Empty;
            this.RaisePropertyChanged(x => x.OtherCopyDirectory);
            this.RaisePropertyChanged(x => x.BackupLocalFolder);
        }

        public void SetUserSaveLocation()
        {
            this.SaveFileDialogService.Title = Properties.Resources.BackupCopy;
            this.SaveFileDialogService.DefaultExt = Properties.Resources.BackupSaveDialogExtension;
            this.SaveFileDialogService.DefaultFileName = this.BackupName;
            this.SaveFileDialogService.Filter = Properties.Resources.BackupOpenSaveDialogFilter;
            this.SaveFileDialogService.FilterIndex = 1;
            if (this.SaveFileDialogService.ShowDialog())
            {
                // Stores the full file path, not just a folder. RunBackup and CopyFile treat
                // BackupLocalFolder as the destination file.
                this.BackupLocalFolder = Path.Combine(this.SaveFileDialogService.File.DirectoryName, this.SaveFileDialogService.File.Name);
            }
        }

        public event Func<bool> CanCloseWindow;

        public StringBuilder OperationLog { get; set; }

        #endregion

        private CancellationTokenSource copyingCancellationToken;
        private string initialBackupName;
        
        public void CancelCopying()
        {
            // copyingCancellationToken is only created by RunBackup, so this must not be called
            // before a backup has started.
            copyingCancellationToken.Cancel();
        }

        public void RunBackup()
        {
            // Escaping again catches characters the user typed into the name after the default was
            // generated.
            this.BackupName = EscapeInvalidCharsFromFileName(this.BackupName);
            this.RaisePropertyChanged(x => x.BackupName);

            // ForceShowErrors is set from outside and must be assigned before RunBackup. Calling
            // it makes the view display validation errors before the check below.
            ForceShowErrors(true);
            if (errors.BackupNameError || errors.PassError)
                return;

            if (UserSettings)
            {
                try
                {
                    // The checks below apply only when the user picked their own target location.
                    if (string.IsNullOrEmpty(BackupLocalFolder))
                    {
                        this.MessageBoxService.ShowMessage("Ścieżka nie może być pusta.", _product, MessageButton.OK, MessageIcon.Error);
                        ValidationByPropertyAttribute.SetError(this, x => x.BackupLocalFolder, "Ścieżka nie może być pusta.");
                        return;
                    }
                    if (!Directory.Exists(Path.GetDirectoryName(BackupLocalFolder)))
                    {
                        ValidationByPropertyAttribute.SetError(this, x => x.BackupLocalFolder, "Brak możliwosci wykonania kopii do wskazanej lokalizacji.");
                        return;
                    }
                    // Handles a target that names a folder rather than a file. For "C:\Backups\"
                    // the trimmed value "C:\Backups" equals its GetDirectoryName, so the path
                    // becomes "C:\Backups\" plus BackupName. For "C:\Backups\a.bak" the two differ
                    // and the path is kept.
                    if (BackupLocalFolder.TrimEnd('\\').Equals(Path.GetDirectoryName(BackupLocalFolder)))
                    {
                        BackupLocalFolder = Path.Combine(BackupLocalFolder, BackupName);
                    }
                }
                catch (Exception ex)
                {
                    ValidationByPropertyAttribute.SetError(this, x => x.BackupLocalFolder, ex.Message);
                    return;
                }
            }

            this.WaitShow = true;
            this.WaitShowMessage = Properties.Resources.BackupInProgress;
            // A fresh source for every run. Its token is checked inside CopyFile and is also
            // passed to the continuation.
            copyingCancellationToken = new CancellationTokenSource();
            Task.Factory.StartNew(() =>
                {
                    // The builders are reset here so each run reports only its own results.
                    SuccedeedOperations.Clear();
                    FailedOperations.Clear();
                    OperationLog.Clear();
                    Stopwatch sw = new Stopwatch();
                    OperationLog.AppendLine(Properties.Resources.BackupStart + DateTime.Now.ToString());
                    try
                    {
                        sw.Start();
                        // The path is built from BackupSQLFolder, the server-side location that
                        // the database engine writes to.
                        if (dba != null & dba.BackupDB(string.Format("{0}\\{1}", BackupSQLFolder, BackupName)))
                        {
                            SuccedeedOperations.AppendLine("Tworzenie kopii bezpieczeństwa zakończone sukcesem");
                            this.WaitShowMessage = Properties.Resources.BackupOK;
                            sw.Stop();
                            OperationLog.AppendLine("Użytkownik: " + CurrentUser);
                            OperationLog.AppendLine(Properties.Resources.BackupFinish + DateTime.Now.ToString());
                            // Prints whole hours followed by minutes, seconds and hundredths. A
                            // run of 1 h 2 min 3.45 s gives "1:02:03.45".
                            OperationLog.AppendFormat("Czas tworzenia kopii bezpieczeństwa: {0}:{1}", (int)sw.Elapsed.TotalHours, sw.Elapsed.ToString(@"mm\:ss\.ff")).AppendLine();
                            _settings.SetLastBackupName(BackupName);
                            _settings.SetLastBackupPath(BackupSQLFolder);
                            // The last-backup settings are written only after the server backup
                            // succeeds. A later successful local copy overwrites the name and
                            // path.
                            _settings.SetLastBackupDate(DateTime.Now.ToShortDateString());
                        }
                        else
                        {
                            FailedOperations.AppendLine("Tworzenie kopii bezpieczeństwa nieudane");
                            // On failure the log is replaced, so only the error message remains in
                            // it.
                            OperationLog.Clear();
                            OperationLog.AppendLine("Błąd tworzenia kopii zapasowej");
                        }
                    }
                    catch (Exception ex)
                    {
                        FailedOperations.AppendLine("Tworzenie kopii bezpieczeństwa nieudane");
                        OperationLog.Clear();
                        OperationLog.AppendLine("Błąd tworzenia kopii zapasowej: " + ex.Message);
                    }
                }).ContinueWith(x =>
                    {
                        // SuccedeedOperations was cleared at the start, so a non-empty builder
                        // here means the server backup succeeded. Without a BackupServerFolder,
                        // this process has no path to the file.
                        if (!string.IsNullOrEmpty(BackupServerFolder) && SuccedeedOperations.Length > 0)
                        {
                            bool copyResult = false;
                            // The same file the server wrote, reached through BackupServerFolder.
                            // On a local server UserControlLoaded set that folder equal to
                            // BackupSQLFolder.
                            var sourceFilePath = Path.Combine(BackupServerFolder, BackupName);
                            if (OnlineBackup)
                            {
                                try
                                {
                                    this.WaitShowMessage = "Wykonywanie kopii online";
                                    string onlineResultMessage;
                                    // A failure reported through onlineResultMessage and a thrown
                                    // exception are logged the same way. Neither stops the local
                                    // copy that follows.
                                    if (_online.PerformBackupOperation(CompanyNIP, dbaSource.DBName, BackupName, BackupServerFolder, out onlineResultMessage))
                                    {
                                        this.OperationLog.AppendLine("Kopia online wykonana pomyślnie.");
                                        this.SuccedeedOperations.AppendLine("Kopia online została umieszczona w Symfonia Między Firmami");
                                        AfterBackupOnlineFinished?.Invoke();
                                    }
                                    else
                                    {
                                        this.OperationLog.AppendLine("Podczas wykonywania kopii online wystąpił błąd: " + onlineResultMessage);
                                        this.FailedOperations.AppendLine("Kopia online nie została utworzona: " + onlineResultMessage);
                                    }
                                }
                                catch (Exception ex)
                                {
                                    this.OperationLog.AppendLine("Podczas wykonywania kopii online wystąpił błąd: " + ex.Message);
                                    this.FailedOperations.AppendLine("Kopia online nie została utworzona: " + ex.Message);
                                }
                            }
                            if (!string.IsNullOrEmpty(BackupLocalFolder))
                            {
                                // The local copy runs whether or not the online step succeeded.
                                copyResult = CopyFile(sourceFilePath, BackupLocalFolder, copyingCancellationToken.Token);
                                if (copyResult)
                                {
                                    FileInfo fi = new FileInfo(BackupLocalFolder);
                                    _settings.SetLastBackupName(fi.Name);
                                    _settings.SetLastBackupPath(fi.DirectoryName);
                                }
                            }
                            // The server file is deleted only when removal was requested and the
                            // local copy succeeded. If the copy failed or was cancelled,
                            // copyResult is false and the file is kept.
                            if (OtherCopyDirectory & copyResult)
                                RemoveSourceBackup(sourceFilePath);
                        }
                        // The finish event fires whether or not the backup or copy succeeded.
                        // Listeners have to read the builders to learn the result.
                        AfterBackupFinished?.Invoke();
                        this.WaitShow = false;
                    }, copyingCancellationToken.Token);
        }

        public void CancelWindow()
        {
            // When several handlers are attached, invoking the Func returns the last handler's
            // result. With no handler, DialogResult becomes null and the window stays open.
            if (CanCloseWindow != null && CanCloseWindow())
            {
                this.DialogResult = true;
            }
            else
            {
                this.DialogResult = null;
            }
        }

        private bool CopyFile(string sourceFilePath, string destinationFilePath, CancellationToken cancellationToken)
        {
            try
            {
                // Each early exit writes to both the log and the failure list. The "wrong folder"
                // and "no access" cases also clear BackupLocalFolder, so the settings are not
                // updated with that path.
                if (File.Exists(sourceFilePath))
                {
                    if (Directory.Exists(Path.GetDirectoryName(destinationFilePath)))
                    {
                        WaitShowMessage = Properties.Resources.BackupCopyingFileInProgress;
                        // buffer for transfer the file.
                        byte[] buffer = new byte[1024 * 1024]; // 1 MB

                        using (var sourceStream = new FileStream(sourceFilePath, FileMode.Open, FileAccess.Read))
                        {
                            // gets file length
                            long fileLength = sourceStream.Length;
                            using (var destinationStream = new FileStream(destinationFilePath, FileMode.OpenOrCreate, FileAccess.Write))
                            {
                                long totalBytes = 0; // bytes copied
                                int currentBlockSize = 0; // current copy
                                var currentProgress = 0; 
                                var lastProgress = 0;

                                // Copies in 1 MB blocks so progress can be reported and
                                // cancellation checked between blocks. An empty source ends the
                                // loop at once, so the percentage division by fileLength never
                                // runs.
                                while ((currentBlockSize = sourceStream.Read(buffer, 0, buffer.Length)) > 0)
                                {
                                    // write the bytes on current block file stream
                                    destinationStream.Write(buffer, 0, currentBlockSize);

                                    // add on total bytes copied (by copied block file)
                                    totalBytes += currentBlockSize;

                                    // gets percentage
                                    currentProgress = (int)((totalBytes * 100d) / fileLength);

                                    // refresh user control on change
                                    if (currentProgress > lastProgress)
                                    {
                                        // The message changes only when the whole percentage
                                        // rises. For a 250 MB file, 1 MB gives
                                        // (1048576*100)/262144000 ≈ 0.4, which becomes 0 and is
                                        // skipped. 3 MB gives about 1.2, so the text shows 1%.
                                        lastProgress = currentProgress;

                                        WaitShowMessage = string.Format("{0}... {1}%", Properties.Resources.BackupCopyingFileInProgress, lastProgress);
                                    }
                                    if (cancellationToken.IsCancellationRequested)
                                    {
                                        OperationLog.AppendLine("Kopiowanie pliku z kopią bezpieczeństwa zostało anulowane przez użytkownika.");
                                        // Returns false right after the block in progress is
                                        // written, so the caller neither stores the path nor
                                        // removes the server file.
                                        return false;
                                    }
                                }
                            }
                            if (cancellationToken.IsCancellationRequested)
                            {
                                try
                                {
                                    // Runs only if cancellation arrives after the last block, once
                                    // the destination stream is closed. A delete failure is
                                    // ignored, and the result is still false.
                                    File.Delete(destinationFilePath);
                                }
                                catch { }
                                return false;
                            }

                            SuccedeedOperations.AppendLine("Kopiowanie pliku do katalogu lokalnego zakończone sukcesem.");
                            OperationLog.AppendLine("Kopiowanie pliku zakończone sukcesem");

                            // Only this path returns true, which lets RunBackup record the
                            // destination and possibly delete the server file.
                            return true;
                        }
                    }
                    else
                    {
                        OperationLog.AppendLine("Kopiowanie pliku z kopią bezpieczeństwa do katalogu lokalnego nie powiodło się. Błędny katalog docelowy.");
                        OperationLog.AppendLine();
                        FailedOperations.AppendLine("Kopiowanie pliku zakończone błędem: Błędny katalog docelowy.");
                        BackupLocalFolder = string.Empty;
                        return false;
                    }
                }
                else
                {
                    OperationLog.AppendLine("Kopiowanie pliku z kopią bezpieczeństwa do katalogu lokalnego nie powiodło się. Brak dostępu do pliku kopii bezpieczeństwa.");
                    OperationLog.AppendLine();
                    FailedOperations.AppendLine("Kopiowanie pliku zakończone błędem: Brak dostępu.");
                    BackupLocalFolder = string.Empty;
                    return false;
                }
            }
            catch (Exception ex)
            {
                OperationLog.AppendLine("Kopiowanie pliku z kopią bezpieczeństwa nie powiodło się.");
                OperationLog.AppendLine(ex.Message);
                OperationLog.AppendLine();
                FailedOperations.AppendLine("Kopiowanie pliku zakończone błędem: " + ex.Message);
                // Exceptions from opening, reading or writing end here. BackupLocalFolder is kept,
                // unlike in the two explicit failure branches.
                return false;
            }
        }

        /// <summary>
        /// Set to true once the server file is absent after a removal attempt, including when it
        /// was already gone. It is never reset back to false.
        /// </summary>
        public bool ServerFileRemoved { get; private set; }

        private void RemoveSourceBackup(string filePath)
        {
            try
            {
                if (File.Exists(filePath))
                    File.Delete(filePath);
            }
            catch (Exception ex)
            {
                OperationLog.AppendLine("Usuwanie pliku z kopią bezpieczeństwa z katalogu na serwerze nie powiodło się.");
                OperationLog.AppendLine(ex.Message);
                OperationLog.AppendLine();
                FailedOperations.AppendLine("Usuwanie pliku z serwera nie powiodło się: " + ex.Message);
            }
            // Checks the file system again instead of trusting the delete call, so success is
            // reported only when the file is really gone.
            if (File.Exists(filePath) == false)
            {
                ServerFileRemoved = true;
                SuccedeedOperations.AppendLine("Plik kopii bezpieczeństwa został usunięty z serwera.");
            }
        }

        public bool CanClose()
        {
            // Closing is refused outright while a backup or load is in progress.
            if (WaitShow)
                return false;
            // Closes without asking when the user neither picked their own location nor changed
            // the generated name. Anything else needs a Yes on the confirmation prompt.
            if (!UserSettings && initialBackupName.Equals(this.BackupName))
                return true;
            return MessageBoxService.ShowMessage("Czy przerwać tworzenie kopii bezpieczeństwa?\r\nWprowadzone dane nie zostaną zapisane.",
                        this._product, MessageButton.YesNo, MessageIcon.Information) == MessageResult.Yes;
        }

        public void UserControlLoaded(object sender)
        {
            // Sets the help topic on the hosting control. The number is passed as given.
            this._help.SetHelpID(sender as UserControl, 139188);
            this.WaitShow = true;
            this.WaitShowMessage = string.Empty;
            Task.Run(() =>
                {
                    try
                    {
                        // The '\0' character is left out of the set. The rest are escaped into one
                        // regex character class that EscapeInvalidCharsFromFileName uses.
                        var temp = System.IO.Path.GetInvalidFileNameChars().Where(x => x != default(char)).ToArray();
                        invalidFileChars = new string(temp);
                        invalidFileCharsRegex = new Regex(string.Format("[{0}]", Regex.Escape(invalidFileChars)));
                        // The default name joins the short company name with the current time,
                        // whose colons become '-'. Any other invalid character, such as a
                        // culture's date separator '/', becomes '_'. The same value goes into
                        // initialBackupName so that CanClose can detect edits.
                        this.BackupName = initialBackupName = EscapeInvalidCharsFromFileName(string.Format("{0}_{1}.bak", this.ShortCompanyName, DateTime.Now.ToString().Replace(":", "-")));
                        if (this.dba == null)
                            throw new Exception(Properties.Resources.ServerConnectionError);
                        // Asks the server for its default backup folder. RunBackup uses this
                        // folder to tell the server where to write.
                        this.BackupSQLFolder = dba.GetDefaultBackupLocation();

                        // jeśli połączenie z serwerem jest lokalne to przypisujemy pole BackupServerFolder
                        if (dba.IsLocalServer)
                            this.BackupServerFolder = BackupSQLFolder;

                        this.RaisePropertyChanged(y => y.BackupSQLFolder);
                        this.RaisePropertyChanged(y => y.BackupName);
                        // These properties are computed, so POCO generation does not notify about
                        // them. They are raised by hand after BackupServerFolder may have changed.
                        this.RaisePropertyChanged(y => y.UserSettingsEnabledLocalServer);
                        this.RaisePropertyChanged(y => y.UserSettingsEnabled);
                        this.RaisePropertyChanged(y => y.OnlineBackupEnabled);
                    }
                    catch (Exception ex)
                    {
                        // This code runs on a worker thread, so the dispatcher is used to show the
                        // message and set DialogResult to false on the UI thread, which closes the
                        // dialog as failed.
                        this.DispatcherService.BeginInvoke(() =>
                        {
                            this.MessageBoxService.ShowMessage(ex.Message, this._product, MessageButton.OK, MessageIcon.Information);
                            this.DialogResult = false;
                        });
                    }
                }).ContinueWith(x =>
                {
                    // Runs after success or a caught error and always hides the wait indicator
                    // that was shown at the start.
                    this.WaitShow = false;
                });
        }
    }
}

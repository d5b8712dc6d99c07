/*
 * Edits backup settings: a network location and an optional reminder with a period in days. Values
 * load from the settings service when the view model is built, with fallbacks for missing values.
 * Static CustomValidation methods check the location and the period. Save writes the values back
 * only when HasErrors is false. SelectBackupNetworkLocation fills the location from a folder
 * browser service.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.IO;
using System.Windows;
using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;
using PrilaDex.Administration.Interfaces.Services;

namespace PrilaDex.Administration.ApplicationLayer.ViewModels
{
    [POCOViewModel(ImplementIDataErrorInfo = true)]
    public class BackupSettingsViewModel : ViewModelBase
    {
        /// <summary>
        /// The reminder period used when the service has none stored.
        /// </summary>
        const int DefaultBackupRemainderPeriod = 14;

        IBackupSettingsService backupSettingsService;

        [CustomValidation(typeof(BackupSettingsViewModel), "ValidateBackupNetworkLocation")]
        public virtual string BackupNetworkLocation { get; set; }
        public virtual bool? DialogResult { get; set; }
        public virtual Action<bool> ForceShowErrors { get; set; }
        public virtual bool HasErrors { get; set; }
        public virtual bool IsBackupReminderActive { get; set; }
        [CustomValidation(typeof(BackupSettingsViewModel), "ValidateReminderPeriod")]
        [NumericMask]
        public virtual int ReminderPeriod { get; set; }
        
        public BackupSettingsViewModel(IBackupSettingsService backupSettingsService)
        {
            this.backupSettingsService = backupSettingsService;

            BackupNetworkLocation = backupSettingsService.GetBackupNetworkLocation() ?? string.Empty;
            IsBackupReminderActive = backupSettingsService.GetIsBackupReminderActive() ?? false;
            ReminderPeriod = backupSettingsService.GetBackupReminderPeriod() ?? DefaultBackupRemainderPeriod;
        }

        /// <summary>
        /// An empty location is valid and means no network location. Otherwise Path.GetFullPath
        /// must accept the text. Malformed input such as illegal characters throws and yields the
        /// error. Existence of the folder is not checked.
        /// </summary>
        public static ValidationResult ValidateBackupNetworkLocation(object value, ValidationContext context)
        {
            var model = context.ObjectInstance as BackupSettingsViewModel;
            var location = value as string;
            if (!string.IsNullOrEmpty(location))
            {
                try
                {
                    Path.GetFullPath(location);
                }
                catch
                {
                    return new ValidationResult("Nieprawidłowa ścieżka.");
                }
            }
            return ValidationResult.Success;
        }

        /// <summary>
        /// Accepts a non-negative int, or a non-empty string that parses to one. For example, 7 and
        /// "0" pass, while "-3", "abc", an empty string and null fail.
        /// </summary>
        public static ValidationResult ValidateReminderPeriod(object value, ValidationContext context)
        {
            int days;
            if ((value is int && (int)value >= 0) ||
                (value is string && !string.IsNullOrEmpty(value as string) && int.TryParse(value as string, out days) && days >= 0))
                return ValidationResult.Success;
            return new ValidationResult("Nieprawidłowa liczba dni.");
        }

        public void Cancel()
        {
            DialogResult = false;
        }
        /// <summary>
        /// The period is written only while the reminder is active. Switching the reminder off
        /// leaves the previously stored period untouched.
        /// </summary>
        public void Save()
        {
            if (HasErrors)
                return;

            backupSettingsService.SetBackupNetworkLocation(BackupNetworkLocation);
            backupSettingsService.SetIsBackupReminderActive(IsBackupReminderActive);
            if (IsBackupReminderActive)
                backupSettingsService.SetBackupReminderPeriod(ReminderPeriod);

            DialogResult = true;
        }
        public void SelectBackupNetworkLocation()
        {
            var service = GetService<IFolderBrowserDialogService>();
            service.StartPath = BackupNetworkLocation;
            service.ShowDialog();
            // The location is replaced by whatever ResultPath the folder dialog reports.
            BackupNetworkLocation = service.ResultPath;
        }
    }
}

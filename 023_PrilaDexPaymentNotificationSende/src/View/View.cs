/*
 * Two WPF user controls for a payment notification screen. SenderView builds toolbar commands over
 * its SenderVM, exports the grid to an .xlsx file, and keeps a per-user grid layout through the
 * VM's layout settings service. It restores the layout on Loaded, before records are loaded, and
 * saves it on Unloaded. Both the break button and Dispose end sending by clearing SendMode.
 * TemplatePreviewView renders the selected profile's HTML whenever the VM reports a
 * NotificationProfile change, and can save that HTML to a user-chosen file.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.IO;
using System.Text;
using System.Diagnostics;
using DevExpress.Xpf.Grid;
using PrilaDex.Common.Interfaces.Entities;
using PrilaDex.PaymentNotificationSender.ViewModel;
using PrilaDex.Common.Controls;
using System.Collections.Generic;
using PrilaDex.App.Interfaces;
using PrilaDex.App.Interfaces.Commands;
using PrilaDex.Common.Controls.Commands;
using PrilaDex.Common.Interfaces;
using DelegateCommand = DevExpress.Mvvm.DelegateCommand;

namespace PrilaDex.PaymentNotificationSender.View
{
    public partial class SenderView : UserControl, ICustomZoomAreas, IDisposable
    {
        private readonly SenderVM VM;
        public List<ICommandPlugin<object>> MenuToolbarCommands;

        public ICommand ExportExcelCommand { get; set; }
        public ICommand SendCommand { get; set; }
        public ICommand ShowMessageCommand { get; set; }
        public ICommand BreakCommand { get; set; }

        /// <summary>
        /// Wraps VM.SendCommand so the view's SendCommand can apply its own CanExecute check on
        /// NotificationsToSend.
        /// </summary>
        private void Send() { VM.SendCommand.Execute(null); }

        public SenderView(SenderVM VM)
        {
            InitializeComponent();
            this.VM = VM;
            DataContext = VM;

            MenuToolbarCommands = new List<ICommandPlugin<object>>();
            // Export needs at least one notification. Send and preview use ?. so a null
            // NotificationsToSend compares as null > 0, which is false, and both stay disabled.
            ExportExcelCommand = new DelegateCommand(ExportExcel, () => { return VM.Notifications.Count > 0; });
            SendCommand = new DelegateCommand(Send, () => { return VM.NotificationsToSend?.Count > 0; });
            ShowMessageCommand = new DelegateCommand(VM.ShowMessage, () => { return VM.NotificationsToSend?.Count > 0; });

            // The order of the Add calls sets the toolbar order: refresh, preview, send, export.
            MenuToolbarCommands.Add(new GesturedCommandWrapperPlugin<object>(VM.RefreshCommand, () => true, () => true) { ToolbarTipContent = "Odśwież", HeaderInfo = "Odśwież", ImageSourceName = "RefreshIcon2" });
            MenuToolbarCommands.Add(new GesturedCommandWrapperPlugin<object>(ShowMessageCommand, () => true, () => true) { ToolbarTipContent = "Pokaż wiadomość", HeaderInfo = "Pokaż wiadomość", ImageSourceName = "PreviewIcon" });
            MenuToolbarCommands.Add(new GesturedCommandWrapperPlugin<object>(SendCommand, () => true, () => true) { ToolbarTipContent = "Wyślij zaznaczone", HeaderInfo = "Wyślij zaznaczone", ImageSourceName = "MailIcon" });
            MenuToolbarCommands.Add(new GesturedCommandWrapperPlugin<object>(ExportExcelCommand, () => true, () => true) { ToolbarTipContent = "Eksport", HeaderInfo = "Eksport", ImageSourceName = "ExcelIcon" });
            toolbarButtons.ItemsSource = MenuToolbarCommands;

            var breakCommands = new List<ICommandPlugin<object>>();
            // Break only clears SendMode, the same step Dispose takes.
            BreakCommand = new DelegateCommand(() => { VM.SendMode = false; });
            breakCommands.Add(new GesturedCommandWrapperPlugin<object>(BreakCommand, () => true, () => true) { ToolbarTipContent = "Przerwij", HeaderInfo = "Przerwij", ImageSourceName = "CloseIcon" });
            breakButtons.ItemsSource = breakCommands;
        }

        private void ExportExcel()
        {
            Stream stream;
            // fileName stays empty if OpenFile returns null, so no file was written.
            string fileName = "";
            using (var saveDialog = new System.Windows.Forms.SaveFileDialog())
            {
                saveDialog.Filter = "*.xlsx|*.xlsx";
                saveDialog.FileName = "Powiadomienia";
                if (saveDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    if ((stream = saveDialog.OpenFile()) != null)
                    {
                        fileName = saveDialog.FileName;
                        MainGrid.View.ExportToXlsx(stream);
                        stream.Close();
                    }
                    // A registered Excel COM ProgID decides whether the user is offered to open
                    // the file; without it only a completion message is shown.
                    if (Type.GetTypeFromProgID("Excel.Application") != null)
                    {
                        if (VM.showMessageService.ShowQuestion("Zakończono eksport danych do Excela.\nCzy chcesz otworzyć plik?", null) == MessageResult.Yes)
                        {
                            // The path is wrapped in quotes so a path containing spaces reaches
                            // Excel as a single argument.
                            Process.Start("Excel.exe", "\"" + fileName + "\"");
                        }
                    }
                    else
                    {
                        VM.showMessageService.ShowMessage("Zakończono eksport danych do Excela.", null);
                    }
                }
            }
        }

        private void RestoreGridLayout()
        {
            // The layout is read under app "HMF" and this key. A missing setting or a null Value
            // becomes an empty string, which leaves the grid's default layout in place.
            string layout = VM.commonLayoutSettingsService.ReadLayoutSetting("HMF", "PaymentNotificationsModule_SenderViewGridLayout", true)?.Value ?? "";
            if (!string.IsNullOrEmpty(layout))
            {
                // The stored layout text is turned back into bytes because the grid restores from
                // a stream.
                var stream = new MemoryStream(Encoding.ASCII.GetBytes(layout));
                MainGrid.RestoreLayoutFromStream(stream);
            }
        }

        private void SaveGridLayout()
        {
            string layout = "";
            using (var stream = new MemoryStream())
            {
                MainGrid.SaveLayoutToStream(stream);
                // SaveLayoutToStream leaves the position at the end, so without this rewind the
                // reader would return an empty string and nothing would be saved.
                stream.Seek(0, SeekOrigin.Begin);
                using (var reader = new StreamReader(stream))
                {
                    layout = reader.ReadToEnd();
                }
            }

            // Saving needs a logged-in user because UserId is taken from CurrentUser. An empty
            // layout is skipped.
            if (layout != "" && VM.loginService.CurrentUser != null)
            {
                // The saved setting is marked LastUsed and named "DefaultView" under the same app
                // and key that RestoreGridLayout reads.
                var setting = new CommonUserSetting
                {
                    App = "HMF",
                    Irremovable = false,
                    LastUsed = true,
                    SettingKey = "PaymentNotificationsModule_SenderViewGridLayout",
                    SettingName = "DefaultView",
                    UserId = VM.loginService.CurrentUser.Id,
                    Value = layout
                };
                VM.commonLayoutSettingsService.SaveLayoutSetting(setting);
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The layout is restored before the records load, so the columns are set up when the
            // data arrives.
            RestoreGridLayout();
            // The returned task is not awaited, so the Loaded handler returns at once.
            VM.LoadNotificationRecordsAsync();
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            SaveGridLayout();
        }

        public void Dispose()
        {
            VM.SendMode = false;
        }

        /// <summary>
        /// true selects the company variant; the handler below passes false for a natural person.
        /// </summary>
        private void ShowChargingInterestForCompany(object sender, RoutedEventArgs e) => VM.ChargeInterests(true);
        private void ShowChargingInterestForNaturalPerson(object sender, RoutedEventArgs e) => VM.ChargeInterests(false);
    }

    public partial class TemplatePreviewView : UserControl
    {
        public TemplatePreviewVM VM;
        /// <summary>
        /// One dialog instance is kept for the view's lifetime; FileName, Title and Filter are set
        /// again on each save.
        /// </summary>
        private Microsoft.Win32.SaveFileDialog sfd;

        public TemplatePreviewView(TemplatePreviewVM VM)
        {
            InitializeComponent();
            this.VM = VM;
            DataContext = VM;

            sfd = new Microsoft.Win32.SaveFileDialog();
            VM.PropertyChanged += VM_PropertyChanged;
        }

        private void VM_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only NotificationProfile changes are handled. A change to null leaves the previously
            // rendered page in place.
            if (e.PropertyName == "NotificationProfile" && VM.NotificationProfile != null)
            {
                WebBrowser.NavigateToString(VM.NotificationProfile.TemplateHtml);
            }
        }

        private void SaveBtn_Click(object sender, RoutedEventArgs e)
        {
            sfd.FileName = VM.NotificationProfile.Name;
            sfd.Title = "Zapisz plik szablonu";
            sfd.Filter = "Pliki html|*.html;*.htm|Wszystkie pliki|*.*";
            // ShowDialog returns a nullable bool; GetValueOrDefault treats null the same as
            // cancel.
            if (sfd.ShowDialog().GetValueOrDefault())
            {
                try
                {
                    VM.paymentNotificationService.SaveTemplateToFile(sfd.FileName, VM.NotificationProfile.TemplateHtml);
                }
                catch (Exception ex)
                {
                    // Write failures are reported to the user instead of propagating out of the
                    // click handler.
                    VM.showMessage.ShowError("Błąd przy zapisywaniu pliku:\n" + ex.Message);
                }
            }
        }
    }
}

/*
 * Code-behind of the notification history screen, bound to a HistoryVM. The constructor builds
 * refresh, show-message and export commands and lists them as toolbar plugins. When the control
 * loads, the grid's saved column layout is restored from the user's settings before history
 * records are loaded; when it unloads, the current layout is serialized and saved back. Export
 * writes the grid to an xlsx file and offers to open it in Excel.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using PrilaDex.Common.Controls;
using PrilaDex.PaymentNotificationSender.ViewModel;

namespace PrilaDex.PaymentNotificationSender.View
{
    /// <summary>
    /// Interaction logic for HistoryView.xaml
    /// </summary>
    public partial class HistoryView : UserControl, ICustomZoomAreas
    {
        private readonly HistoryVM VM;
        public ICommand RefreshCommand { get; set; }
        public ICommand ShowMessageCommand { get; set; }
        public ICommand ExportExcelCommand { get; set; }

        public List<App.Interfaces.Commands.ICommandPlugin<object>> MenuToolbarCommands;

        public HistoryView(HistoryVM VM)
        {
            InitializeComponent();
            this.VM = VM;
            DataContext = VM;

            MenuToolbarCommands = new List<App.Interfaces.Commands.ICommandPlugin<object>>();

            RefreshCommand = new DevExpress.Mvvm.DelegateCommand(() => VM.RefreshData(), () => true);
            // Show message is enabled only while a notification is selected and export only when
            // the list has at least one item; refresh is always enabled.
            ShowMessageCommand = new DevExpress.Mvvm.DelegateCommand(() => VM.ShowMessage(), () => VM.SelectedNotification != null);
            ExportExcelCommand = new DevExpress.Mvvm.DelegateCommand(() => ExportExcel(), () => VM.Notifications.Count > 0);

            MenuToolbarCommands.Add(new PrilaDex.Common.Controls.Commands.GesturedCommandWrapperPlugin<object>(RefreshCommand, () => true, () => true) { ToolbarTipContent = "Odśwież", HeaderInfo = "Odśwież", ImageSourceName = "RefreshIcon2" });
            MenuToolbarCommands.Add(new PrilaDex.Common.Controls.Commands.GesturedCommandWrapperPlugin<object>(ShowMessageCommand, () => true, () => true) { ToolbarTipContent = "Pokaż wiadomość", HeaderInfo = "Pokaż wiadomość", ImageSourceName = "PreviewIcon" });
            MenuToolbarCommands.Add(new PrilaDex.Common.Controls.Commands.GesturedCommandWrapperPlugin<object>(ExportExcelCommand, () => true, () => true) { ToolbarTipContent = "Eksport", HeaderInfo = "Eksport", ImageSourceName = "ExcelIcon" });
         
            toolbarButtons.ItemsSource = MenuToolbarCommands;          
        }

        private void ExportExcel()
        {
            Stream myStream = null;
            var destinationPath = "";

            using (System.Windows.Forms.SaveFileDialog saveFileDialog1 = new System.Windows.Forms.SaveFileDialog())
            {
                saveFileDialog1.Filter = "*.xlsx|*.xlsx";
                saveFileDialog1.FileName = "PowiadomieniaHistoria";
                if (saveFileDialog1.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // OpenFile creates the chosen file; the grid's view writes its contents into
                    // it, and the stream is closed before Excel can be asked to open the file.
                    if ((myStream = saveFileDialog1.OpenFile()) != null)
                    {
                        destinationPath = saveFileDialog1.FileName;
                        MainGrid.View.ExportToXlsx(myStream);
                        myStream.Close();
                    }

                    // Excel's presence is checked through its registered COM ProgID: if found, the
                    // user is asked whether to open the file, and a Yes starts Excel.exe with the
                    // path in quotes so spaces in it survive; otherwise only a completion message
                    // is shown.
                    if (Type.GetTypeFromProgID("Excel.Application") != null)
                    {
                        if (VM.showMessageService.ShowQuestion("Zakończono eksport danych do Excela.\nCzy chcesz otworzyć plik?") == PrilaDex.Common.Interfaces.MessageResult.Yes)
                        {
                            System.Diagnostics.Process.Start("Excel.exe", "\"" + destinationPath + "\"");
                        }
                    }
                    else
                    {
                        VM.showMessageService.ShowMessage("Zakończono eksport danych do Excela.");
                    }
                }
            }
        }

        private void RestoreGridLayout()
        {
            // The layout is stored under the HMF app and a module-specific key; a missing setting
            // or null value becomes an empty string, and then nothing is restored and the grid
            // keeps its default layout.
            var layout = VM.commonLayoutSettingsService.ReadLayoutSetting("HMF", "PaymentNotificationsModule_HistoryViewGridLayout", true);
            var serializedSettings = layout?.Value ?? "";
            if (!string.IsNullOrEmpty(serializedSettings))
            {
                MemoryStream stream = new MemoryStream(Encoding.ASCII.GetBytes(serializedSettings));
                MainGrid.RestoreLayoutFromStream(stream);
            }
        }

        private void SaveGridLayout()
        {
            string serializedSettings = "";
            using (MemoryStream stream = new MemoryStream())
            {
                MainGrid.SaveLayoutToStream(stream);
                // SaveLayoutToStream leaves the position at the end, so the stream is rewound
                // before the text is read back.
                stream.Seek(0, SeekOrigin.Begin);
                using (var sr = new StreamReader(stream))
                {
                    serializedSettings = sr.ReadToEnd();
                }
            }

            // Nothing is saved when the layout came out empty or no user is logged on, since the
            // setting is keyed by the current user's id.
            if (serializedSettings != "" && VM.loginService.CurrentUser != null)
            {
                var layoutSettings = new PrilaDex.Common.Interfaces.Entities.CommonUserSetting()
                {
                    App = "HMF",
                    Irremovable = false,
                    LastUsed = true,
                    SettingKey = "PaymentNotificationsModule_HistoryViewGridLayout",
                    SettingName = "DefaultView",
                    UserId = VM.loginService.CurrentUser.Id,
                    Value = serializedSettings
                };

                VM.commonLayoutSettingsService.SaveLayoutSetting(layoutSettings);
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The layout is restored synchronously before history loading starts;
            // LoadHistoryRecordsAsync is called without awaiting its result.
            RestoreGridLayout();
            VM.LoadHistoryRecordsAsync();
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            SaveGridLayout();
        }
    }
}

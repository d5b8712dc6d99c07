/*
 * Shows a currency balance grid in a WPF user control, with an Excel export command and a refresh
 * command on its toolbar, and keeps the grid layout for each user. The view model passed to the
 * constructor supplies the export-enabled flag, the refresh command, the layout settings service
 * and the login service. When the control loads, it reads the saved layout XML and applies it to
 * the grid. When it unloads, it writes the grid's current layout back under the same app and key,
 * so changes survive between sessions.
 */
using DevExpress.Mvvm;
using DevExpress.Xpf.Editors.Helpers;
using DevExpress.Xpf.Grid;
using DevExpress.XtraPrinting;
using PrilaDex.App.Interfaces.Commands;
using PrilaDex.Common.Controls;
using PrilaDex.Common.Controls.Commands;
using PrilaDex.Common.Interfaces.Entities;
using PrilaDex.Database.Interfaces.Services;
using PrilaDex.FK.Api.BusinessLayer.Services.InventoryLogic;
using PrilaDex.FK.Api.BusinessLayer.Services.StorageLogic;
using PrilaDex.FK.Api.CurrencyStorageModule.Model;
using PrilaDex.FK.Api.CurrencyStorageModule.ViewModel;
using PrilaDex.FK.Api.Interfaces.BL;
using PrilaDex.FK.Api.Interfaces.DAL;
using PrilaDex.Navigation.Interfaces.Services;
using PrilaDex.Users.Interfaces.Services;
using Symfonia.Common.Users;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Resources;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Data.Internal;
using System.Runtime.ConstrainedExecution;
using System.Diagnostics;

namespace PrilaDex.FK.Api.CurrencyStorageModule.View
{
    public partial class BalanceView : UserControl, ICustomZoomAreas
    {
        public readonly BalanceVM VM;
        public List<ICommandPlugin<CommandModel>> Commands { get; set; }

        public ICommand ExportToExcelCommand { get; set; }

        public BalanceView(BalanceVM vm)
        {
            this.InitializeComponent();
            // The can-execute check reads the constructor's vm argument rather than the VM field,
            // because VM is only assigned further down.
            ExportToExcelCommand = new DelegateCommand(ExportToExcel, () => vm.IsExportEnabled);
            Commands = new List<ICommandPlugin<CommandModel>>();
            // Both extra delegates always return true and the gesture array is empty, so these
            // toolbar items have no keyboard shortcuts.
            Commands.Add(new GesturedCommandWrapperPlugin<CommandModel>(ExportToExcelCommand, () => true, () => true, new InputGesture[] { })
            {
                ToolbarTipContent = "Eksport do Excel",
                HeaderInfo = "Eksport",
                ImageSourceName = "ExcelIcon"
            });
            Commands.Add(new GesturedCommandWrapperPlugin<CommandModel>(vm.RefreshCommand, () => true, () => true, new InputGesture[] { })
            {
                ToolbarTipContent = "Odśwież",
                HeaderInfo = "Odśwież",
                ImageSourceName = "RefreshIcon2"
            });
            // Binds the toolbar only after both commands are in the list, so export appears before
            // refresh.
            this.commandBtnGroup.ItemsSource = Commands;
            VM = vm;
            this.DataContext = vm;
        }

        /// <summary>
        /// Each time the visible row count changes, every visible master row that is collapsed gets
        /// expanded, so detail rows always show open. This assumes the handler is attached to a
        /// GridControl; any other sender would cause a null dereference.
        /// </summary>
        private void CurrencyBalanceGridControl_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(GridControl.VisibleRowCount))
            {
                GridControl grid = sender as GridControl;
                for (int i = 0; i < grid.VisibleRowCount; i++)
                {
                    int row = grid.GetRowHandleByVisibleIndex(i);
                    if (!grid.IsMasterRowExpanded(row))
                        grid.ExpandMasterRow(row);
                }
            }
        }

        private void ExportToExcel()
        {
            System.IO.Stream myStream;
            string path = "";
            var saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            try
            {
                saveFileDialog.Filter = "*.xlsx|*.xlsx";
                saveFileDialog.FileName = "Magazyn_walut_stan";
                if (saveFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // WYSIWYG export writes the grid as it is displayed, including the current
                    // columns, grouping and filtering.
                    if ((myStream = saveFileDialog.OpenFile()) != null)
                    {
                        path = saveFileDialog.FileName;
                        CurrencyBalanceGridControl.View.ExportToXlsx(myStream, new XlsxExportOptionsEx() { ExportType = DevExpress.Export.ExportType.WYSIWYG });
                        CurrencyBalanceGridControl.RefreshData();
                        myStream.Close();
                    }
                    // Excel starts only if the Excel.Application ProgID is registered. The path is
                    // quoted so a path with spaces is passed as one argument, and an empty path is
                    // passed unquoted.
                    Type officeType = Type.GetTypeFromProgID("Excel.Application");
                    if (officeType != null)
                    {
                        System.Diagnostics.Process.Start("Excel.exe", string.IsNullOrEmpty(path) ? path : "\"" + path + "\"");
                    }
                }
                else
                    return;
            }
            finally
            {
                // Runs on both the cancel return and any exception, so the WinForms dialog is
                // always disposed.
                if (saveFileDialog != null)
                    ((IDisposable)saveFileDialog).Dispose();
            }
        }

        void RestoreGridLayout()
        {
            var settings = VM.commonLayoutSettingsService.ReadLayoutSetting("FKF", "CurrencyStorageModule_CurrencyBalanceGridLayout", true);

            // A missing setting or a null value becomes an empty string, which skips the restore
            // and leaves the layout defined in XAML.
            string gridLayout = settings?.Value ?? "";

            if (!String.IsNullOrEmpty(gridLayout))
            {
                // The stored XML string is turned back into bytes because the grid restores its
                // layout only from a stream.
                Byte[] bytes = ASCIIEncoding.ASCII.GetBytes(gridLayout);
                MemoryStream stream = new MemoryStream(bytes);

                CurrencyBalanceGridControl.RestoreLayoutFromStream(stream);
            }
        }

        void SaveGridLayout()
        {
            String xml = "";
            using (MemoryStream stream = new MemoryStream())
            {
                CurrencyBalanceGridControl.SaveLayoutToStream(stream);
                // SaveLayoutToStream leaves the position at the end of the stream, so without this
                // rewind ReadToEnd would return an empty string and nothing would be saved.
                stream.Seek(0, SeekOrigin.Begin);
                using (StreamReader reader = new StreamReader(stream))
                {
                    xml = reader.ReadToEnd();
                }
            }
            if (xml != "")
            {
                // Nothing is saved when no user is logged in. The app "FKF" and the setting key
                // match the ones RestoreGridLayout reads, so the two methods round-trip.
                if (VM.loginService.CurrentUser != null)
                {
                    CommonUserSetting setting = new CommonUserSetting
                    {
                        App = "FKF",
                        Irremovable = false,
                        LastUsed = true,
                        SettingKey = "CurrencyStorageModule_CurrencyBalanceGridLayout",
                        SettingName = "DefaultView",
                        UserId = VM.loginService.CurrentUser.Id,
                        Value = xml
                    };
                    VM.commonLayoutSettingsService.SaveLayoutSetting(setting);
                }
            }
        }

        /// <summary>
        /// Restoring on Loaded, after the grid exists, and saving on Unloaded keep the layout for
        /// each appearance of the view.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            RestoreGridLayout();
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            SaveGridLayout();
        }
    }
}

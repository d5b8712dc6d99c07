/*
 * A WPF user control that shows two DevExpress grids, fills a toolbar with command plugins that
 * wrap the view model's commands and a local Excel export, and keeps the flow grid's layout per
 * user. On load it restores the saved layout, forces the first column of both grids visible, and
 * watches column visibility so that hiding or showing a flow grid column does the same to the
 * releases grid column at that index. On unload it writes the layout back through the view model's
 * settings service. The expand-all button and the master-row-collapsed handler keep VM.IsExpanded
 * in step with the flow grid's master rows.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Mvvm;
using DevExpress.Xpf.Grid;
using PrilaDex.App.Interfaces.Commands;
using PrilaDex.Common.Controls;
using PrilaDex.Common.Controls.Commands;
using PrilaDex.Common.Interfaces.Entities;
using PrilaDex.FK.Api.CurrencyStorageModule.Model;
using PrilaDex.FK.Api.CurrencyStorageModule.ViewModel;

namespace PrilaDex.FK.Api.CurrencyStorageModule.View
{
    /// <summary>
    /// Interaction logic for RatesCorrectionView.xaml
    /// </summary>
    public partial class RatesCorrectionView : UserControl, ICustomZoomAreas
    {
        /// <summary>
        /// Assigned at the end of the constructor; the layout, expand and collapse handlers read
        /// the services and the expanded flag through it.
        /// </summary>
        public readonly RatesCorrectionVM VM;

        public List<ICommandPlugin<CommandModel>> Commands { get; set; }

        public ICommand ExportToExcelCommand { get; set; }

        public RatesCorrectionView(RatesCorrectionVM vm)
        {
            InitializeComponent();
            // The lambda reads vm.IsExportEnabled each time CanExecute is evaluated, so the export
            // button follows the view model's flag.
            ExportToExcelCommand = new DelegateCommand(ExportToExcel, () => vm.IsExportEnabled);

            Commands = new List<ICommandPlugin<CommandModel>>();
            // The wrapper's two predicates always return true and an empty gesture array is
            // passed, so these toolbar entries have no keyboard shortcuts.
            Commands.Add(new GesturedCommandWrapperPlugin<CommandModel>(vm.CalculationCommand, () => true, () => true, Array.Empty<InputGesture>())
            {
                ToolbarTipContent = "Naliczanie",
                HeaderInfo = "Naliczanie",
                ImageSourceName = "OperationsIcon"
            });
            Commands.Add(new GesturedCommandWrapperPlugin<CommandModel>(ExportToExcelCommand, () => true, () => true, Array.Empty<InputGesture>())
            {
                ToolbarTipContent = "Eksport do Excel",
                HeaderInfo = "Eksport",
                ImageSourceName = "ExcelIcon"
            });
            Commands.Add(new GesturedCommandWrapperPlugin<CommandModel>(vm.RefreshCommand, () => true, () => true, Array.Empty<InputGesture>())
            {
                ToolbarTipContent = "Odśwież",
                HeaderInfo = "Odśwież",
                ImageSourceName = "RefreshIcon2"
            });
            commandBtnGroup.ItemsSource = Commands;

            VM = vm;
            // XAML bindings resolve against the view model, not against this control.
            DataContext = vm;
        }

        /// <summary>
        /// Shows a save dialog, writes the flow grid to the chosen .xlsx file, then opens Excel on
        /// it if Excel is registered; cancelling the dialog returns without doing anything.
        /// </summary>
        private void ExportToExcel()
        {
            System.IO.Stream stream;
            string filePath = "";
            using (System.Windows.Forms.SaveFileDialog sfd = new System.Windows.Forms.SaveFileDialog())
            {
                sfd.Filter = "*.xlsx|*.xlsx";
                sfd.FileName = "Magazyn_walut_korekta";

                if (sfd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    if ((stream = sfd.OpenFile()) != null)
                    {
                        filePath = sfd.FileName;
                        // WYSIWYG export writes the grid as it is displayed, with its current
                        // columns and visible rows, rather than the raw data.
                        CurrencyFlowGridControl.View.ExportToXlsx(stream, new DevExpress.XtraPrinting.XlsxExportOptionsEx { ExportType = DevExpress.Export.ExportType.WYSIWYG });
                        CurrencyFlowGridControl.RefreshData();
                        stream.Close();
                    }
                    // GetTypeFromProgID returns null when no Excel COM server is registered, so
                    // Excel is only started on machines where it is installed.
                    Type officeType = System.Type.GetTypeFromProgID("Excel.Application");
                    if (officeType != null)
                    {
                        System.Diagnostics.Process.Start("Excel.exe", "\"" + filePath + "\"");
                    }
                }
                else
                {
                    return;
                }
            }
        }

        private void RestoreGridLayout()
        {
            // A missing setting or a null Value gives an empty string, and then the grid keeps the
            // layout defined in XAML.
            string layoutString = VM.commonLayoutSettingsService.ReadLayoutSetting("FKF", "CurrencyStorageModule_CurrencyFlowGridLayout", true)?.Value ?? "";
            if (!string.IsNullOrEmpty(layoutString))
            {
                // The layout is stored as text, so it is turned into UTF-8 bytes to feed the
                // grid's stream-based restore API.
                byte[] byteArray = Encoding.UTF8.GetBytes(layoutString);
                MemoryStream stream = new MemoryStream(byteArray);
                CurrencyFlowGridControl.RestoreLayoutFromStream(stream);
            }
        }
        private void SaveGridLayout()
        {
            string layoutString = "";
            using (MemoryStream memoryStream = new MemoryStream())
            {
                CurrencyFlowGridControl.SaveLayoutToStream(memoryStream);
                // Saving leaves the stream positioned at its end; without rewinding, the reader
                // would return an empty string and nothing would be stored.
                memoryStream.Seek(0, SeekOrigin.Begin);
                using (StreamReader reader = new StreamReader(memoryStream))
                {
                    layoutString = reader.ReadToEnd();
                }
            }
            if (layoutString != "")
            {
                // A setting needs a user id, so the layout is not saved when no user is logged in.
                if (VM.loginService.CurrentUser != null)
                {
                    // App and SettingKey match those read in RestoreGridLayout, so the next load
                    // finds this record.
                    var layout = new CommonUserSetting
                    {
                        App = "FKF",
                        Irremovable = false,
                        LastUsed = true,
                        SettingKey = "CurrencyStorageModule_CurrencyFlowGridLayout",
                        SettingName = "DefaultView",
                        UserId = VM.loginService.CurrentUser.Id,
                        Value = layoutString
                    };
                    VM.commonLayoutSettingsService.SaveLayoutSetting(layout);
                }
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            RestoreGridLayout();
            // Runs after the restore, so the first column of each grid is shown even if the saved
            // layout had hidden it.
            CurrencyFlowGridControl.Columns[0].Visible = true;
            ReleasesGridControl.Columns[0].Visible = true;
            foreach (GridColumn column in CurrencyFlowGridControl.Columns)
            {
                // GridColumn has no Visible-changed event, so a value-changed handler is attached
                // to the Visible dependency property of each flow grid column.
                DependencyPropertyDescriptor prop = DependencyPropertyDescriptor.FromProperty(BaseColumn.VisibleProperty, typeof(GridColumn));
                if (prop != null) prop.AddValueChanged(column, GridColumn_VisibleChanged);
            }
          
        }

        private void GridColumn_VisibleChanged(object sender, EventArgs args)
        {
            GridColumn column = sender as GridColumn;
            // Matches columns by position, which relies on both grids having the same column
            // order.
            int columnIndex = CurrencyFlowGridControl.Columns.IndexOf(column);
            if (columnIndex >= 0)
            {
                ReleasesGridControl.Columns[columnIndex].Visible = column.Visible;
            }          
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            SaveGridLayout();
        }

        /// <summary>
        /// Toggles on VM.IsExpanded: when false, every visible master row is expanded and the flag
        /// becomes true; otherwise every expanded row is collapsed and the flag becomes false.
        /// </summary>
        private void BtnExpandAll_Click(object sender, RoutedEventArgs e)
        {
            GridControl grid = CurrencyFlowGridControl;
            if (!VM.IsExpanded)
            {
                for (int rowIndex = 0; rowIndex < grid.VisibleRowCount; rowIndex++)
                {
                    // Visible indexes must be turned into row handles before the grid's master-row
                    // methods can be called.
                    int rowHandle = grid.GetRowHandleByVisibleIndex(rowIndex);
                    if (!grid.IsMasterRowExpanded(rowHandle))
                    {
                        grid.ExpandMasterRow(rowHandle);
                    }
                }
                VM.IsExpanded = true;
            }
            else
            {
                for (int rowIndex = 0; rowIndex < grid.VisibleRowCount; rowIndex++)
                {
                    int rowHandle = grid.GetRowHandleByVisibleIndex(rowIndex);
                    if (grid.IsMasterRowExpanded(rowHandle))
                        grid.CollapseMasterRow(rowHandle);
                }
                VM.IsExpanded = false;
            }

        }

        /// <summary>
        /// Checks every visible row after a collapse: if none are expanded the flag is cleared, if
        /// all are expanded it is set, and a mix leaves it as it was. For example, with three rows
        /// of which two are still expanded, neither check passes and the flag is unchanged.
        /// </summary>
        private void CurrencyFlowGridControl_MasterRowCollapsed(object sender, RowEventArgs e)
        {
            GridControl grid = CurrencyFlowGridControl;

            bool IsAllNotExpanded = true;
            bool IsAllExpanded = true;
            for (int rowIndex = 0; rowIndex < grid.VisibleRowCount; rowIndex++)
            {
                int rowHandle = grid.GetRowHandleByVisibleIndex(rowIndex);
                if (grid.IsMasterRowExpanded(rowHandle))
                {
                    IsAllNotExpanded = false;
                }
                else
                {
                    IsAllExpanded = false;
                }
            }
            // With no visible rows both checks stay true, so the flag is cleared and then set
            // again by the next line, ending true.
            if (IsAllNotExpanded) VM.IsExpanded = false;
            if (IsAllExpanded) VM.IsExpanded = true;
        }

    }
}

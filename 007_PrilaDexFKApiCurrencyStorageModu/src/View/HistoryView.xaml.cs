/*
 * A WPF user control that shows currency storage history in a DevExpress master-detail grid
 * (HistoryGridControl) next to a releases grid. The constructor builds toolbar commands for Excel
 * export and refresh and binds the view model. On load, the saved grid layout is restored and each
 * history column's Visible changes are mirrored onto the releases grid by column position. On
 * unload, the layout and the view model parameters are saved. The expand/collapse button and the
 * row expanded event both keep VM.IsExpanded in step with the grid's master rows.
 */
using DevExpress.Mvvm;
using DevExpress.Xpf.Grid;
using PrilaDex.App.Interfaces.Commands;
using PrilaDex.Common.Controls;
using PrilaDex.Common.Controls.Commands;
using PrilaDex.Common.Interfaces.Entities;
using PrilaDex.FK.Api.CurrencyStorageModule.Model;
using PrilaDex.FK.Api.CurrencyStorageModule.ViewModel;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using System.IO;
using DevExpress.XtraPrinting;
using DevExpress.Export;

namespace PrilaDex.FK.Api.CurrencyStorageModule.View
{
    public partial class HistoryView : UserControl, ICustomZoomAreas
    {
        /// <summary>
        /// Used by the layout methods and the expand/collapse handlers; it is assigned only after
        /// the command list has been built from the constructor parameter.
        /// </summary>
        public readonly HistoryVM VM;
        public List<ICommandPlugin<CommandModel>> Commands { get; set; }
        public ICommand ExportToExcelCommand { get; set; }

        public HistoryView(HistoryVM vm)
        {
            InitializeComponent();

            // The can-execute lambda reads vm.IsExportEnabled each time the command is queried, so
            // export availability follows the view model.
            ExportToExcelCommand = new DelegateCommand(ExportToExcel, () => vm.IsExportEnabled);

            // Both wrappers get lambdas that always return true; the list becomes the ItemsSource
            // of the toolbar button group.
            Commands = new List<ICommandPlugin<CommandModel>>()
            {
                new GesturedCommandWrapperPlugin<CommandModel>(ExportToExcelCommand, () => true, () => true)
                { ToolbarTipContent = "Eksport do Excel", HeaderInfo = "Eksport", ImageSourceName = "ExcelIcon" },

                new GesturedCommandWrapperPlugin<CommandModel>(vm.RefreshCommand, () => true, () => true)
                { ToolbarTipContent = "Zastosuj/Odśwież", HeaderInfo = "Zastosuj/Odśwież", ImageSourceName = "RefreshIcon2"},
            };

            commandBtnGroup.ItemsSource = Commands;

            VM = vm;
            // Makes the view model the binding source for the XAML.
            this.DataContext = vm;
        }

        private void ReleasesGridControl_CustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
        {
            // Rows that are not BatchModel become null, so the null-conditional comparison is
            // false and their text is left unchanged.
            var currentRow = e.Row as BatchModel;

            if (currentRow?.Type == BatchType.Correction)
            {
                // For correction batches the Rate, Amount and BalanceLeft cells show an empty
                // string; only the displayed text changes, not the row values.
                if ((e.Column.FieldName == "Rate" || e.Column.FieldName == "Amount") || e.Column.FieldName == "BalanceLeft")
                {
                    e.DisplayText = string.Empty;
                }
            }
        }

        private void ExportToExcel()
        {
            System.IO.Stream stream;
            string excelFileName = "";
            using (System.Windows.Forms.SaveFileDialog saveFileDialog = new System.Windows.Forms.SaveFileDialog())
            {
                saveFileDialog.Filter = "*.xlsx|*.xlsx";
                saveFileDialog.FileName = "Magazyn_walut_historia";

                // Cancelling the dialog returns without exporting.
                if (saveFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    if ((stream = saveFileDialog.OpenFile()) != null)
                    {
                        excelFileName = saveFileDialog.FileName;
                        // A WYSIWYG export writes the grid as the view currently shows it.
                        HistoryGridControl.View.ExportToXlsx(stream, new XlsxExportOptionsEx() { ExportType = DevExpress.Export.ExportType.WYSIWYG });
                        HistoryGridControl.RefreshData();
                        stream.Close();
                    }

                    // Excel is started only when the Excel.Application ProgID resolves on this
                    // machine; the quoted file name keeps paths with spaces together as one
                    // argument.
                    Type officeType = Type.GetTypeFromProgID("Excel.Application");
                    if (officeType != null)
                    {
                        System.Diagnostics.Process.Start("Excel.exe", "\"" + excelFileName + "\"");
                    }
                }
                else return;
            }
        }

        #region layout

        /// <summary>
        /// Restores the grid layout and subscribes to column visibility changes
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            RestoreGridLayout();

            // Each history column gets the same handler, so a visibility change in any column
            // reaches GridColumn_VisibleChanged.
            foreach (var notebook in HistoryGridControl.Columns)
            {
                var dependencyPropertyDescriptor = DependencyPropertyDescriptor.FromProperty(BaseColumn.VisibleProperty, typeof(GridColumn));
                dependencyPropertyDescriptor?.AddValueChanged(notebook, GridColumn_VisibleChanged);
            }
        }

        private void GridColumn_VisibleChanged(object sender, EventArgs args)
        {
            var currentColumn = sender as GridColumn;
            // Columns are matched by position: hiding history column 2 hides releases column 2. An
            // index outside the releases grid's column count is ignored.
            var visibleColumnIndex = HistoryGridControl.Columns.IndexOf(currentColumn);

            if (visibleColumnIndex >= 0 && visibleColumnIndex < ReleasesGridControl.Columns.Count)
            {
                ReleasesGridControl.Columns[visibleColumnIndex].Visible = currentColumn.Visible;
            }
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            SaveGridLayout();
            VM.SaveParameters();
        }

        private void RestoreGridLayout()
        {
            // Reads the same app and key that SaveGridLayout writes. A missing setting becomes an
            // empty string, and the grid then keeps its default layout.
            var result = VM.commonLayoutSettingsService.ReadLayoutSetting("FKF", "CurrencyStorageModule_HistoryGridLayout", true)?.Value
                      ?? "";

            if (!string.IsNullOrEmpty(result))
            {
                // The stored layout string is turned back into bytes with ASCII before the grid
                // reads it.
                byte[] byteArray = System.Text.Encoding.ASCII.GetBytes(result);
                MemoryStream memoryStream = new MemoryStream(byteArray);
                HistoryGridControl.RestoreLayoutFromStream(memoryStream);
            }
        }

        private void SaveGridLayout()
        {
            string result = "";

            using (System.IO.MemoryStream stream = new System.IO.MemoryStream())
            {
                HistoryGridControl.SaveLayoutToStream(stream);
                // Rewinds the stream so the reader starts at the beginning of the layout the grid
                // just wrote.
                stream.Seek(0, System.IO.SeekOrigin.Begin);
                using (var reader = new System.IO.StreamReader(stream))
                {
                    result = reader.ReadToEnd();
                }
            }


            // A layout is stored only when the grid produced one and a user is logged in;
            // otherwise nothing is saved.
            if (result != "")
            {
                if (VM.loginService.CurrentUser != null)
                {
                    // LastUsed is set to true, and RestoreGridLayout passes true when it reads the
                    // setting back.
                    CommonUserSetting commonUserSetting = new CommonUserSetting
                    {
                        App = "FKF",
                        Irremovable = false,
                        LastUsed = true,
                        SettingKey = "CurrencyStorageModule_HistoryGridLayout",
                        SettingName = "DefaultView",
                        UserId = VM.loginService.CurrentUser.Id,
                        Value = result
                    };

                    VM.commonLayoutSettingsService.SaveLayoutSetting(commonUserSetting);
                }
            }
        }
        #endregion layout

        private void HideSettledCheckBox_Changed(object sender, RoutedEventArgs e)
        {
            // A null IsChecked counts as unchecked and clears the filter. Either branch replaces
            // the whole FilterString, so any other filter is lost.
            if (HideSettledCheckBox.IsChecked.GetValueOrDefault())
            {
                HistoryGridControl.FilterString = "[Delivery.IsSettledPLN] != True";
            }
            else
            {
                HistoryGridControl.FilterString = "";
            }
        }

        private void BtnExpandAll_Click(object sender, RoutedEventArgs e)
        {
            var grid = HistoryGridControl;

            // The action is chosen from VM.IsExpanded, not from the grid: when it is false, every
            // visible master row is expanded; when it is true, every visible row is collapsed.
            if (!VM.IsExpanded)
            {
                for (int i = 0; i < grid.VisibleRowCount; i++)
                {
                    var rHandle = grid.GetRowHandleByVisibleIndex(i);
                    if (!grid.IsMasterRowExpanded(rHandle))
                    {
                        grid.ExpandMasterRow(rHandle);
                    }
                }
                VM.IsExpanded = true;
            }
            else
            {
                for (int i = 0; i < grid.VisibleRowCount; i++)
                {
                    var rHandle = grid.GetRowHandleByVisibleIndex(i);
                    if (grid.IsMasterRowExpanded(rHandle))
                    {
                        grid.CollapseMasterRow(rHandle);
                    }
                }
                VM.IsExpanded = false;
            }


        }

        /// <summary>
        /// Recomputes VM.IsExpanded from all visible rows. If every row is expanded it becomes
        /// true, and if none is it becomes false; a mix leaves the previous value. With zero
        /// visible rows both flags stay true, so the value is set to false and then to true, ending
        /// as true.
        /// </summary>
        private void HistoryGridControl_MasterRowExpandedOrCollapsed(object sender, RowEventArgs e)
        {
            var grid = HistoryGridControl;

            bool expanded = true;
            bool collapsed = true;

            for (int i = 0; i < grid.VisibleRowCount; i++)
            {
                var rHandle = grid.GetRowHandleByVisibleIndex(i);
                if (grid.IsMasterRowExpanded(rHandle))
                {
                    collapsed = false;
                }
                else
                {
                    expanded = false;
                }
            }

            if(collapsed) VM.IsExpanded = false;
            if(expanded) VM.IsExpanded = true;
        }
    }
}

/*
 * Backs the report list form: it builds and drives the parameter grids and handles the toolbar
 * actions on saved report definitions. Parameter grids get their columns through a chain of
 * AddGridColumn overloads, and their check state lives in a CHECKCOL field of the DataView bound
 * to each grid. Editing a cell writes into that field, and the check/uncheck buttons overwrite it
 * for every row. The toolbar handler previews, adds, edits, copies or hides ProductionSysReport
 * records held in xcReports and saved through the shared uow. After any dialog or copy that may
 * change the stored reports, it reloads xcReports.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using PrilaDex.Manufacturing.UI.UI;
using PrilaDex.Manufacturing.Core;
using PrilaDex.Manufacturing.Core.SystemObjects;
using PrilaDex.Manufacturing.Resources;
using PrilaDex.Manufacturing.Common;
using PrilaDex.Manufacturing.UI.UITemplates;


namespace PrilaDex.Manufacturing.UI
{
    public partial class frmReportsList : UIBaseDoc
    {
        /// <summary>
        /// Puts the edited value straight into the CHECKCOL field of the bound DataView, so the
        /// data holds the new check state while the cell is still being edited. It uses e.RowHandle
        /// directly as the DataView index and expects the grid's DataSource to be a DataView. Any
        /// exception is caught and discarded.
        /// </summary>
        public void ColumnView_CellValueChanging(Object sender, CellValueChangedEventArgs e)
        {
            try
            {
                ColumnView view = sender as ColumnView;
                if (view != null)
                {
                    DataView dv = view.GridControl.DataSource as DataView;
                    dv[e.RowHandle]["CHECKCOL"] = e.Value;
                }
            }
            catch (Exception ex) { ex.ToString(); }
        }

        public void ClearReportParameters()
        {
            this.ParametersDisplayArea.Controls.Clear();
        }

        /// <summary>
        /// This is the shortest overload. It passes a null repository item, so the column uses the
        /// grid's default editor, and then delegates down the chain.
        /// </summary>
        public void AddGridColumn(ColumnView view, String fieldName, String caption, int visibleIndex, String tag, int width, Boolean isReadOnly)
        {
            AddGridColumn(view, fieldName, caption, null, visibleIndex, tag, width, isReadOnly);
        }

        public void CommitGrid(GridControl _grid)
        {
        }

        /// <summary>
        /// Fills in an empty format string and FormatType.None before calling the full overload, so
        /// the values are shown unformatted.
        /// </summary>
        public void AddGridColumn(ColumnView view, String fieldName, String caption, DevExpress.XtraEditors.Repository.RepositoryItem item, int visibleIndex, String tag, int width, Boolean isReadOnly)
        {
            AddGridColumn(view, fieldName, caption, item, "", DevExpress.Utils.FormatType.None, visibleIndex, tag, width, isReadOnly);
        }

        /// <summary>
        /// Every other overload ends here. AddField creates a column bound to fieldName and adds it
        /// to the view, and the remaining arguments are copied onto it. For example, visibleIndex 0
        /// with width 80 places the column first and 80 pixels wide.
        /// </summary>
        public void AddGridColumn(ColumnView view, String fieldName, String caption, DevExpress.XtraEditors.Repository.RepositoryItem item, String format, DevExpress.Utils.FormatType type, int visibleIndex, String tag, int width, Boolean isReadOnly)
        {
            DevExpress.XtraGrid.Columns.GridColumn gridCol = view.Columns.AddField(fieldName);
            gridCol.Caption = caption;
            gridCol.ColumnEdit = item;
            gridCol.DisplayFormat.FormatType = type;
            gridCol.DisplayFormat.FormatString = format;
            gridCol.VisibleIndex = visibleIndex;
            gridCol.Tag = tag;
            gridCol.Width = width;
        }

        /// <summary>
        /// The sender is handled dynamically. Its Tag is used as a key into _collection and its
        /// Name chooses the action. "CheckButton" sets CHECKCOL to true on every row,
        /// "UncheckButton" sets it to false, and any other name changes nothing. The rows come from
        /// the DataView bound to _grid. Failures are shown in an error dialog with the message and
        /// stack trace.
        /// </summary>
        public void ParametersCheckUncheckAll_Click(object sender, EventArgs e)
        {
            try
            {
                dynamic tempCell = sender;
                GridControl tempGrid = _collection[tempCell.Tag];
                DataView dv = null;

                dv = _grid.DataSource as DataView;

                switch (tempCell.Name as string)
                {
                    case "CheckButton":

                        // Runs once per row, so an empty view leaves the loop without changes.
                        for (int i = 0; i <= dv.Count - 1; i++)
                        {
                            dv[i]["CHECKCOL"] = true;
                        }
                        break;
                    case "UncheckButton":

                        for (int i = 0; i <= dv.Count - 1; i++)
                        {
                            dv[i]["CHECKCOL"] = false;
                        }
                        break;
                    default:
                        break;
                }

            }
            catch (Exception ex)
            {
                UIErrorMessage errformLoad = new UIErrorMessage("Błąd podczas analizy parametrów.", ex.Message + "\n\n" + ex.StackTrace, "Błąd", MessageBoxIcon.Hand);
                errformLoad.ShowDialog();
            }

        }

        /// <summary>
        /// The int button ID is cast to ButtonID to pick the action. Preview, Edit and Remove act
        /// only when FocusedRowHandle is above -1, meaning a row is focused.
        /// </summary>
        public void frmReportsList_OtherMenuButtonClick(int buttonID, object itemKey)
        {
            switch ((ButtonID)buttonID)
            {
                case ButtonID.PreviewButton:
                    if (gvReports.FocusedRowHandle > -1)
                    {
                        GenerateReport();
                    }
                    break;
                case ButtonID.EditButton:
                    if (gvReports.FocusedRowHandle > -1)
                    {
                        Printing.UIReportDefinition definitionEdit = new Printing.UIReportDefinition(menuID);
                        // GetDataSourceRowIndex turns the focused visual row handle into the index
                        // within xcReports. This way a sorted or filtered grid still opens the
                        // matching report.
                        definitionEdit.ID = xcReports[gvReports.GetDataSourceRowIndex(gvReports.FocusedRowHandle)].ID.ToString();
                        definitionEdit.Main = UIGlobals.ManufactureMain;
                        definitionEdit.ShowDialog();
                        // Reloads after the dialog closes, so edits saved by the dialog appear in
                        // the list.
                        xcReports.Reload();
                    }
                    break;
                case ButtonID.AddButton:
                    // Opens the definition dialog without setting an ID and then reloads the list.
                    Printing.UIReportDefinition definition = new Printing.UIReportDefinition(menuID);
                    definition.Main = UIGlobals.ManufactureMain;
                    definition.ShowDialog();
                    xcReports.Reload();
                    break;
                case ButtonID.CopyButton:
                    var srcReport = xcReports[gvReports.GetDataSourceRowIndex(gvReports.FocusedRowHandle)];
                    // The pattern only binds the value, and the null check decides the case.
                    // Without a report, the user gets a message asking them to choose a template.
                    if (srcReport is var report && report != null)
                    {
                        CloneReport(report);
                    }
                    else
                    {
                        DevExpress.XtraEditors.XtraMessageBox.Show("Wybierz szablon !");
                    }

                    // Reloads in both branches, so a successful copy appears in the list.
                    xcReports.Reload();
                    break;
                case ButtonID.RemoveButton:
                    if (gvReports.FocusedRowHandle > -1)
                    {
                        DialogResult result = DevExpress.XtraEditors.XtraMessageBox.Show("Czy jesteś pewien że chcesz usunąc raport?", "", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                        if (result == DialogResult.Yes)
                        {
                            var curReport = xcReports[gvReports.GetDataSourceRowIndex(gvReports.FocusedRowHandle)];
                            // Removal only hides the report. Visible is set to false and
                            // committed, and the stored record stays. The row is then removed from
                            // the grid, and any failure there is written to the console.
                            curReport.Visible = false;
                            uow.CommitChanges();
                            try
                            {
                                gvReports.DeleteRow(gvReports.FocusedRowHandle);
                            }
                            catch (Exception ex)
                            {
                                Console.WriteLine(ex);
                            }
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Builds a new report in the same uow and copies the scalar fields, adding "_*" to the
        /// caption, so "Sales" becomes "Sales_*". Each query and criterion is copied into a new
        /// child object and added to the new report's collections. A null source does nothing, and
        /// exceptions are shown in an error dialog.
        /// </summary>
        private void CloneReport(PrilaDex.Manufacturing.Core.SystemObjects.ProductionSysReport sourceReport)
        {
            try
            {
                if (sourceReport is var src && src != null)
                {
                    var newReport = new PrilaDex.Manufacturing.Core.SystemObjects.ProductionSysReport(uow);
                    newReport.Caption = src.Caption + "_*";
                    newReport.ReportName = src.ReportName;
                    newReport.Menu = src.Menu;
                    newReport.Sequence = src.Sequence;
                    newReport.Visible = src.Visible;
                    newReport.DescriptionAdmin = src.DescriptionAdmin;
                    newReport.DescriptionUser = src.DescriptionUser;

                    // Creates new query objects instead of reusing the source's, so the copy and
                    // the original each own separate rows.
                    for (int j = 0; j < src.ProductionSysReportQueries.Count; j++)
                    {
                        var from = src.ProductionSysReportQueries[j];
                        var to = new ProductionSysReportQuery(uow);
                        to.SQLQuery = from.SQLQuery;
                        to.TableName = from.TableName;
                        to.IsExternal = from.IsExternal;
                        newReport.ProductionSysReportQueries.Add(to);
                    }

                    for (int j = 0; j < src.ProductionSysReportCriterias.Count; j++)
                    {
                        var from = src.ProductionSysReportCriterias[j];
                        var to = new ProductionSysReportCriteria(uow);
                        to.Report = from.Report;
                        to.Field = from.Field;
                        to.Caption = from.Caption;
                        to.FieldType = from.FieldType;
                        to.FieldQuery = from.FieldQuery;
                        to.Required = from.Required;
                        to.Sequence = from.Sequence;
                        to.LookupDisplayNameColumn = from.LookupDisplayNameColumn;
                        to.LookupKeyNameColumn = from.LookupKeyNameColumn;
                        to.DefaultValue = from.DefaultValue;
                        newReport.ProductionSysReportCriterias.Add(to);
                    }



                    // A single commit saves the new report together with all of its copied queries
                    // and criteria.
                    uow.CommitChanges();

                }


            }
            catch (Exception ex)
            {
                UIErrorMessage errmsg = new UIErrorMessage("Wystąpił błąd podczas kopiowania.", ex.Message + "\n\n" + ex.StackTrace, "Błąd", MessageBoxIcon.Hand);
                errmsg.ShowDialog();
            }
        }
    }
}

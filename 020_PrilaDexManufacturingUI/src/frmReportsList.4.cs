/*
 * Turns the user's entries in the report criteria controls into a list of report parameters, then
 * builds and shows a report preview from them. GenerateReport walks _collection and
 * _report.ProductionSysReportCriterias in step by index, so the two must hold matching items in
 * the same order. Each control's value is formatted by its runtime type, missing input stops the
 * run with a message, and Printing.Reporting then builds the preview with the form's uow. The
 * status bar is set busy at the start and reset in the finally block on every exit path.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using PrilaDex.Manufacturing.Core;
using PrilaDex.Manufacturing.Core.Enums;
using PrilaDex.Manufacturing.Core.Printing;
using PrilaDex.Manufacturing.Core.SystemObjects;
using PrilaDex.Manufacturing.UI.Printing;
using PrilaDex.Manufacturing.UI.UI;
using PrilaDex.Manufacturing.UI.UITemplates;
using PrilaDex.Manufacturing.UIBase;

namespace PrilaDex.Manufacturing.UI
{
    public partial class frmReportsList : UIBaseDoc
    {
        /// <summary>
        /// Builds one ReportParameters per criteria control, then hands the list to
        /// Reporting.GeneratePreview and switches the main window to the resulting preview.
        /// </summary>
        public void GenerateReport()
        {
            try
            {
                dynamic preview = null;
                UIGlobals.UISession.Status("Proszę czekać...", true);
                List<ReportParameters> reportParameterList = new List<ReportParameters>();
                ReportParameters param = null;
                string val = null;
                // isGridInDataset and isAnyparamDefined span all controls, so the grid check is
                // made once after the loop and passes if any grid has a ticked row.
                bool isGridInDataset = false;
                bool isAnyparamDefined = false;
                for (int i = 0; i < _collection.Count; i++)
                {
                    param = new ReportParameters();
                    dynamic control = _collection[i];
                    // The criteria row is taken at the same index as the control; a shorter
                    // criteria list throws and ends in the catch block below.
                    ProductionSysReportCriteria rRow = this._report.ProductionSysReportCriterias[i];

                    param.Caption = rRow.Caption;
                    param.FieldID = rRow.Field;

                    dynamic selectedRow = null;
                    // The cast to GridLookUpEdit throws for every other control type, and the
                    // empty catch lets those controls continue to the switch.
                    try
                    {
                        control.DoValidate();
                        selectedRow = ((GridLookUpEdit)control).GetSelectedDataRow();
                    }
                    catch { }

                    // Matching uses the exact runtime type name, so a subclass falls to default
                    // and its parameter is still added with only Caption and FieldID set.
                    switch (control.GetType().Name as string)
                    {
                        case "GridLookUpEdit":
                            // Returning here skips the report entirely; the finally block still
                            // clears the status.
                            if (control.EditValue == null) { XtraMessageBox.Show("Musisz najpierw wybrać kryteria!"); return; }
                            param.Value = control.EditValue.ToString();
                            param.Type = ReportParameters.ParameterType.Option;
                            break;
                        case "TextEdit":
                            if (string.IsNullOrEmpty(control.Text)) { XtraMessageBox.Show("Musisz najpierw wybrać kryteria!"); return; }
                            param.Value = control.Text;
                            param.Type = ReportParameters.ParameterType.Option;
                            break;
                        case "DateEdit":
                            if (control.EditValue == null) { XtraMessageBox.Show("Musisz najpierw wybrać datę!"); return; }
                            // The short date string depends on the current culture and is wrapped
                            // in single quotes in Value, while DateTime keeps it unquoted.
                            param.Value = "'" + Convert.ToDateTime(control.EditValue).ToShortDateString() + "'";
                            param.Type = ReportParameters.ParameterType.Date;
                            param.DateTime = Convert.ToDateTime(control.EditValue).ToShortDateString();
                            break;
                        case "NumericEdit":
                            param.Value = control.value;
                            param.Type = ReportParameters.ParameterType.Option;
                            break;
                        case "GridControl":
                            isGridInDataset = true;
                            val = "";
                            // Column 2 of each grid row is read as a tick box and column 0 as the
                            // key. With keys 5 and 7 ticked, val becomes "~#5~#, ~#7~#, ", is
                            // trimmed to "~#5~#, ~#7~#" and is stored as "(~#5~#, ~#7~#)". With
                            // nothing ticked it is "()".
                            for (int j = 0; j <= control.DefaultView.RowCount - 1; j++)
                            {
                                if (!DBNull.Value.Equals(control.DefaultView.GetRow(j).Row[2]))
                                {
                                    if (Convert.ToBoolean(control.DefaultView.GetRow(j).Row[2]) == true)
                                    {
                                        isAnyparamDefined = true;
                                        val += string.Format("~#{0}~#, ", control.DefaultView.GetRow(j).Row[0]);
                                    }
                                }
                            }
                            // Removes the trailing ", " left after the last ticked key.
                            if (!string.IsNullOrEmpty(val)) val = val.Substring(0, val.Length - 2);
                            val = string.Format("({0})", val);
                            param.Value = val;
                            param.Type = ReportParameters.ParameterType.GridBind;
                            break;
                        default:
                            break;
                    }
                    reportParameterList.Add(param);
                }
                if (isGridInDataset && !isAnyparamDefined)
                {
                    XtraMessageBox.Show("Musisz najpierw wybrać kryteria!");
                    return;
                }
                // tworzymy obiekt do generowania i wyświetlania raportu
                Printing.Reporting wyg = new Printing.Reporting(PrintType.PrintTypeReports, uow) { ReportName = this._report.ReportName };
                DataSet parametersGrids = null;
                // parametersGrids is filled by the call.
                wyg.GeneratePreview(this._report.ID.ToString(), this._report.Caption, reportParameterList, out parametersGrids);
                preview = wyg.Preview;

                // With no preview from GeneratePreview, nothing is shown.
                if (preview != null)
                {
                    //wywołanie okna pokazującego raport
                    preview.ID = this._report.ID.ToString();

                    UIGlobals.ManufactureMain.SwitchFormInstance(preview);
                }
            }
            catch (Exception exc)
            {
                // Any failure in the method is shown with its message and stack trace instead of
                // being rethrown.
                UIErrorMessage msg = new UIErrorMessage("Błąd podczas analizy parametrów.", String.Format("{0}\n\n{1}", exc.Message, exc.StackTrace), "Błąd", MessageBoxIcon.Hand);

                msg.ShowDialog();
                return;
            }
            finally
            {
                UIGlobals.UISession.StopProgress();
                UIGlobals.UISession.Status("", true);
            }
        }
    }
}

/*
 * Builds, for the report focused in the reports grid, a panel of input controls with one row per
 * report criterion, stacked top to bottom in ParametersDisplayArea. Criteria are read in Sequence
 * order, and each criterion's FieldType character picks the control: plain text, numeric text,
 * date, a checkable list grid filled by SQL, or a lookup filled by SQL. Each control gets a
 * caption label on its left and an optional default value, either literal or the first cell of an
 * SQL query. It is then registered in _collection under the criterion's Field. The report's user
 * description, if any, is shown read-only below the last row.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using Symfonia.Common.Users;
using PrilaDex.Manufacturing.Core;
using PrilaDex.Manufacturing.Core.SystemObjects;
using PrilaDex.Manufacturing.UIBase;
using PrilaDex.Manufacturing.UI.History;
using PrilaDex.Manufacturing.UI.Navigation;
using PrilaDex.Manufacturing.UI.UITemplates;
using PrilaDex.Manufacturing.Core.Application;

namespace PrilaDex.Manufacturing.UI
{
  public partial class frmReportsList : UIBaseDoc
  {
        

        /// <summary>
        /// Metoda generuje kontrolki do dynamicznego wprowadzania parametrów dla wskazanego raportu 
        /// </summary>
        public void GenerateReportParameters()
        {
            ClearReportParameters();
            dynamic parameterControl = null;
            Label parameterControlLabel = null;
            // Layout state: controlTopPosition is the top of the current row and controlHeight the
            // height of the row before it, so each new row starts 10 px below the previous row's
            // bottom.
            int controlTopPosition = 10;
            int controlHeight = 0;

            // With no row focused (a negative handle) no report is read and no parameters are shown.
            if (gvReports.FocusedRowHandle < 0) return;
            // FocusedRowHandle is a view row handle; GetDataSourceRowIndex turns it into an index
            // into xcReports, so the right report is read even when the view is sorted or
            // filtered.
            _report = (ProductionSysReport)xcReports[gvReports.GetDataSourceRowIndex(gvReports.FocusedRowHandle)];

            Navigation.BarMenuManager.MenuButonEnable(BarManagerDoc,
                "ToolbarMG",
                68, true);

            // Sorting by Sequence sets the top-to-bottom order of the generated rows.
            _report.ProductionSysReportCriterias.Sorting.Add(new DevExpress.Xpo.SortProperty("Sequence", DevExpress.Xpo.DB.SortingDirection.Ascending));
            // Emptied so that _collection holds only the controls of the report being built.
            _collection.Clear();
            
            for (int i = 0; i <= _report.ProductionSysReportCriterias.Count - 1; i += 1)
            {
                ProductionSysReportCriteria fieldC = _report.ProductionSysReportCriterias[i];

                switch ((char)fieldC.FieldType)
                {
                    case 'T':
                        parameterControl = new TextEdit();
                        // Worked example: the first row gets top 10 + 0 + 10 = 20; if a TextEdit
                        // is h px high, the next row starts at 20 + h + 10.
                        controlTopPosition = controlTopPosition + controlHeight + 10;
                        controlHeight = parameterControl.Height;
                        break;
                    case 'N':
                        parameterControl = new TextEdit();
                        parameterControl.Properties.Appearance.Options.UseTextOptions = true;
                        parameterControl.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
                        // The numeric mask restricts input to numbers, and the text is
                        // right-aligned like a number column.
                        parameterControl.Properties.Mask.EditMask = "n";
                        parameterControl.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
                        controlTopPosition = controlTopPosition + controlHeight + 10;
                        controlHeight = parameterControl.Height;
                        break;
                    case 'D':
                        parameterControl = new DateEdit();
                        // Today is only the starting value; a DefaultValue applied below replaces
                        // it.
                        parameterControl.EditValue = DateTime.Today;
                        parameterControl.Visible = true;
                        controlTopPosition = controlTopPosition + controlHeight + 10;
                        controlHeight =  parameterControl.Height;
                        break;
                    case 'L':
                        _grid = new GridControl();
                        _gridView = new GridView();

                        // Both BeginInit calls are matched by EndInit calls once the view is bound
                        // to the grid.
                        _grid.BeginInit();
                        _gridView.BeginInit();
                        // Bind the grid.
                        _grid.MainView = _gridView;
                        _grid.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { _gridView});
                        _gridView.GridControl = _grid;
                        _gridView.Name = "GridViewData";
                        _grid.EndInit();
                        _gridView.EndInit();
                        _grid.Height = 200; 

                        // The list grid is 200 px high, so the row after it starts 210 px below
                        // this row's top.
                        controlTopPosition = controlTopPosition + controlHeight + 10;
                        controlHeight = _grid.Height;
                        // This width is replaced by the fixed 700 px assigned further down, once
                        // the control is placed.
                        _grid.Width = ParametersDisplayArea.Width - _grid.Left - 30;
                        _gridView.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;

                        DataSet gridViewDataSet = new DataSet();
                        // FieldQuery runs on the session's database connection, and each result
                        // row becomes a row of the list.
                        SqlDataAdapter gridViewAdapter = new SqlDataAdapter(fieldC.FieldQuery, UIGlobals.UISession.DBConnection);
                        gridViewAdapter.Fill(gridViewDataSet);
                        // A Boolean column is appended to the query result as the per-row check
                        // mark, starting unchecked (default 0).
                        DataColumn checkBoxCol = new DataColumn
                        {
                            ColumnName = "CHECKCOL",
                            Caption = "",
                            DataType = Type.GetType("System.Boolean"),
                            DefaultValue = 0
                        };
                        gridViewDataSet.Tables[0].Columns.Add(checkBoxCol);                        
                        _grid.DataSource = gridViewDataSet.Tables[0].DefaultView;

                        PrilaDex.Manufacturing.UI.Application.CommonFunctions.ConfigureGrid(_grid, false, false, true, false, false);
                        // Columns created from the data source are dropped, so only the three
                        // columns added below take part: the check box, the key column at position
                        // -1 and the display column, half the area wide, at position 1.
                        _gridView.Columns.Clear();
                        
                        ColumnView.CellValueChanging += new DevExpress.XtraGrid.Views.Base.CellValueChangedEventHandler(ColumnView_CellValueChanging);
                        AddGridColumn(ColumnView, "CHECKCOL", "", 0, "ColumnCheckBox", 10, false);

                        AddGridColumn(ColumnView, fieldC.LookupKeyNameColumn, "", -1, "ColumnValueMember", 0, true);
                        AddGridColumn(ColumnView, fieldC.LookupDisplayNameColumn, "", 1, "ColumnDisplayMember", ParametersDisplayArea.Width/2, true);

                        // With sorting turned off, the list keeps the row order returned by
                        // FieldQuery.
                        _gridView.OptionsCustomization.AllowSort = false;

                        parameterControl = _grid;
                        break;
                    case 'C':
                        parameterControl = new GridLookUpEdit();
                        controlTopPosition = controlTopPosition + controlHeight + 10;
                        controlHeight = parameterControl.Height;

                        SqlDataAdapter lookUpEdit1LookUpViewAdapter = new SqlDataAdapter(fieldC.FieldQuery, UIGlobals.UISession.DBConnection);
                        DataSet lookUpEdit1LookupViewDataSet = new DataSet();

                        try
                        {
                            // If the query fails, the error is shown and break leaves the switch.
                            // parameterControl still refers to the new lookup, so it is placed
                            // below without a data source.
                            lookUpEdit1LookUpViewAdapter.Fill(lookUpEdit1LookupViewDataSet);
                        }
                        catch (Exception e)
                        {                            
                            PrilaDex.Manufacturing.UI.UI.UIErrorMessage fmErrorVAT = new PrilaDex.Manufacturing.UI.UI.UIErrorMessage("Błąd podczas analizy parametrów.",  (e.Message + "\n\n" + e.StackTrace), "Błąd", MessageBoxIcon.Error);
                            fmErrorVAT.ShowDialog();
                            break; 
                        }
                        // Specify a grid's common lookup source.
                        if (!string.IsNullOrEmpty(fieldC.LookupKeyNameColumn))
                            parameterControl.Properties.ValueMember = fieldC.LookupKeyNameColumn;
                        else
                            parameterControl.Properties.ValueMember = lookUpEdit1LookupViewDataSet.Tables[0].Columns[0].ColumnName;

                        if (!string.IsNullOrEmpty(fieldC.LookupDisplayNameColumn))
                            parameterControl.Properties.DisplayMember = fieldC.LookupDisplayNameColumn;
                        else
                            parameterControl.Properties.DisplayMember = lookUpEdit1LookupViewDataSet.Tables[0].Columns[0].ColumnName;

                        parameterControl.Properties.DataSource = lookUpEdit1LookupViewDataSet.Tables[0];

                        // Bind the grid.
                        parameterControl.Properties.View.OptionsView.ShowAutoFilterRow = true;

                        // The popup is 650 px wide, wider than the 300 px edit box it opens from.
                        parameterControl.Properties.PopupFormWidth = 650;
                        parameterControl.Properties.View.OptionsView.EnableAppearanceOddRow = true;

                        ((DevExpress.XtraEditors.Repository.RepositoryItemTextEdit)parameterControl.Properties).NullValuePrompt = "Wybierz wartość...";

                        break;
                }                

                if (parameterControl != null)
                {
                    // The control's Tag carries the criterion's Required flag, so the required
                    // state travels with the control itself.
                    parameterControl.Tag = fieldC.Required;
                    parameterControlLabel = new Label();
                    parameterControlLabel.Text = fieldC.Caption;
                    parameterControlLabel.Height = 14;
                    parameterControlLabel.Top = controlTopPosition;
                    parameterControlLabel.Left = 10;
                    parameterControlLabel.Width = 100;
                    // The label is 100 px wide starting at x = 10 and aligned bottom-right, so its
                    // text ends about 30 px before the control at x = 140 and sits on the
                    // control's baseline.
                    parameterControlLabel.TextAlign = System.Drawing.ContentAlignment.BottomRight;

                    ParametersDisplayArea.Controls.Add(parameterControlLabel);

                    parameterControl.Top = controlTopPosition;
                    parameterControl.Left = 140;
                    // List grids get 700 px; every other control gets 300 px.
                    if (fieldC.FieldType != 'L')
                        parameterControl.Width = 300;
                    else
                        parameterControl.Width = 700;

                    if (fieldC.FieldType == 'L')
                    {                    
                        DevExpress.XtraEditors.SimpleButton unCheckButton = new DevExpress.XtraEditors.SimpleButton();
                        unCheckButton.Width = 110;
                        unCheckButton.Text = "Odznacz wszystko";
                        unCheckButton.Name = "UncheckButton";
                        // The uncheck button's bottom lines up with the grid's bottom edge, and
                        // the check button sits 30 px above it.
                        unCheckButton.Top = parameterControl.Location.Y + parameterControl.Height - unCheckButton.Height;
                        unCheckButton.Left = 10;
                        // Both buttons share one click handler. They differ by Name and carry the
                        // criterion's loop index in Tag, which tells the handler which criterion
                        // they belong to.
                        unCheckButton.Tag = i;
                        unCheckButton.Click += ParametersCheckUncheckAll_Click;
                        ParametersDisplayArea.Controls.Add(unCheckButton);

                        DevExpress.XtraEditors.SimpleButton checkButton = new DevExpress.XtraEditors.SimpleButton();
                        checkButton.Width = 110;
                        checkButton.Text = "Zaznacz wszystko";
                        checkButton.Name = "CheckButton";
                        checkButton.Top = unCheckButton.Top - 30;
                        checkButton.Left = 10;
                        checkButton.Tag = i;
                        checkButton.Click += ParametersCheckUncheckAll_Click;
                        ParametersDisplayArea.Controls.Add(checkButton);
                    }

                    if (!string.IsNullOrEmpty(fieldC.DefaultValue))
                    {
                        #region Default SQL Value
                        // A default starting with "SQL" in any letter case is a query. The length
                        // test keeps Substring(0, 3) from throwing on shorter defaults.
                        if (fieldC.DefaultValue.Length >= 3 && fieldC.DefaultValue.Substring(0, 3).ToUpper() == "SQL")
                        {
                            // Substring(4) skips the three prefix letters and one separator
                            // character. For example, "SQL:SELECT GETDATE()" runs "SELECT
                            // GETDATE()".
                            SqlDataAdapter defaultValueAdapter = new SqlDataAdapter(fieldC.DefaultValue.Substring(4), UIGlobals.UISession.DBConnection);
                            DataSet defaultValueDataSet = new DataSet();
                            try
                            {
                                // A failing query is ignored here. The DataSet then has no table,
                                // so Tables[0] in the next block throws and the error dialog is
                                // shown.
                                defaultValueAdapter.Fill(defaultValueDataSet);
                            }
                            catch
                            {                            
                            }
                            try
                            {
                                // Only text, date and lookup controls take an SQL default, always
                                // from the first column of the first row; numeric and list
                                // controls keep their initial state.
                                switch (fieldC.FieldType)
                                {
                                    case 'T':
                                        // For a text control, a null cell becomes an empty string;
                                        // DBNull also converts to an empty string through
                                        // ToString.
                                        parameterControl.Text = defaultValueDataSet.Tables[0].Rows[0][0]?.ToString() ?? "";
                                        break;
                                    case 'D':
                                        parameterControl.EditValue = defaultValueDataSet.Tables[0].Rows[0][0];
                                        break;
                                    case 'C':
                                        // A lookup receives the value as a string, which is then
                                        // compared with its ValueMember column.
                                        parameterControl.EditValue = defaultValueDataSet.Tables[0].Rows[0][0].ToString();
                                        break;                              
                                }
                                
                            }
                            catch (Exception e)
                            {
                                PrilaDex.Manufacturing.UI.UI.UIErrorMessage fmErrorVAT = new PrilaDex.Manufacturing.UI.UI.UIErrorMessage("Błąd podczas analizy parametrów.", (e.Message + "\n\n" + e.StackTrace), "Błąd", MessageBoxIcon.Error);
                                fmErrorVAT.ShowDialog();                            
                            }
                        }
                        #endregion
                        else
                        {                     
                            try
                            {
                                // Literal defaults follow the same split: text and lookup take the
                                // string as is.
                                switch (fieldC.FieldType)
                                {
                                    case 'T':
                                        parameterControl.EditValue = fieldC.DefaultValue;
                                        break;
                                    case 'D':
                                        // Convert.ToDateTime parses with the current culture; text
                                        // that does not parse throws, and the catch below shows
                                        // the error.
                                        parameterControl.EditValue = Convert.ToDateTime(fieldC.DefaultValue);
                                        break;
                                    case 'C':
                                        parameterControl.EditValue = fieldC.DefaultValue;
                                        break;
                                }
                            }
                            catch (Exception e)
                            {
                                PrilaDex.Manufacturing.UI.UI.UIErrorMessage fmErrorVAT = new PrilaDex.Manufacturing.UI.UI.UIErrorMessage("Błąd podczas analizy parametrów.", (e.Message + "\n\n" + e.StackTrace), "Błąd", MessageBoxIcon.Error);
                                fmErrorVAT.ShowDialog();
                            }
                        }
                    }

                    // The control is added after its label and any buttons, and after its default
                    // is set.
                    ParametersDisplayArea.Controls.Add(parameterControl);
                }
                // The control is registered under the criterion's Field.
                _collection.Add(fieldC.Field, parameterControl);                
            }           


            // The description starts 15 px below the bottom of the last row, using the height of
            // the last control placed.
            controlTopPosition = controlTopPosition + controlHeight + 15;

            // The description box is built only when DescriptionUser has text. It is read-only,
            // 200 px high, and spans the area width less 15 px on each side.
            if (!string.IsNullOrEmpty(_report.DescriptionUser))
            {
                DevExpress.XtraEditors.MemoEdit reportUserDescriptionControl = new DevExpress.XtraEditors.MemoEdit();
                reportUserDescriptionControl.Properties.ReadOnly = true;
                reportUserDescriptionControl.Top = controlTopPosition;
                reportUserDescriptionControl.Left = 15;
                reportUserDescriptionControl.Width = ParametersDisplayArea.Width - 30;
                reportUserDescriptionControl.Height = 200;
                reportUserDescriptionControl.Text = _report.DescriptionUser;
                ParametersDisplayArea.Controls.Add(reportUserDescriptionControl);
            }
        }        
    }
}

using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;

namespace PrilaDex.Manufacturing.UI
{
    public partial class frmReportsList
    {
        /// <summary>
        /// The list of a menu's reports on the left (order, caption, layout file) and, on the right, the
        /// area where the focused report's criteria inputs are built.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            splitContainerControl1 = new SplitContainerControl { Name = nameof(splitContainerControl1), Dock = DockStyle.Fill };
            groupControl1 = new GroupControl { Name = nameof(groupControl1), Text = "Raporty", Dock = DockStyle.Fill };
            grdReports = new GridControl { Name = nameof(grdReports), Dock = DockStyle.Fill };
            gvReports = new GridView { Name = nameof(gvReports) };
            gridColumn1 = new GridColumn { Name = nameof(gridColumn1), FieldName = "Sequence", Caption = "Lp.", Width = 40, Visible = true, VisibleIndex = 0 };
            gridColumn2 = new GridColumn { Name = nameof(gridColumn2), FieldName = "Caption", Caption = "Nazwa raportu", Width = 220, Visible = true, VisibleIndex = 1 };
            gridColumn3 = new GridColumn { Name = nameof(gridColumn3), FieldName = "ReportName", Caption = "Plik raportu", Width = 120, Visible = true, VisibleIndex = 2 };
            ParametersDisplayArea = new GroupControl { Name = nameof(ParametersDisplayArea), Text = "Parametry raportu", Dock = DockStyle.Fill };

            grdReports.MainView = gvReports;
            grdReports.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { gvReports });
            gvReports.GridControl = grdReports;
            gvReports.Columns.Add(gridColumn1);
            gvReports.Columns.Add(gridColumn2);
            gvReports.Columns.Add(gridColumn3);

            groupControl1.Controls.Add(grdReports);
            splitContainerControl1.Panel1.Controls.Add(groupControl1);
            splitContainerControl1.Panel2.Controls.Add(ParametersDisplayArea);
            splitContainerControl1.SplitterPosition = 420;
            UserPanel.Controls.Add(splitContainerControl1);

            Name = nameof(frmReportsList);
            Text = "Lista raportów";
        }
    }
}

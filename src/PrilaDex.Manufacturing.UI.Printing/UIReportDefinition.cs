/*
 * Edits one report definition in a dialog that holds its own unit of work. On load it either
 * fetches the report by ID or creates a new visible one in the given menu. It then binds the text
 * fields and the two grids to the report and its query and criteria collections. Grid edits,
 * additions and deletions change objects in that unit of work only until OK commits them all
 * together. Cancel, or closing without OK, commits nothing, and disposing the form disposes the
 * unit of work.
 */
using System;
using System.Windows.Forms;
using DevExpress.Xpo;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using PrilaDex.Manufacturing.Core.SystemObjects;

namespace PrilaDex.Manufacturing.UI.Printing
{
    /// <summary>
    /// Definition of a report of a report menu: caption, layout file, order, visibility, descriptions, the
    /// SQL queries that fill its tables and the criteria asked before it runs. It works in its own unit of
    /// work: OK saves the report with its queries and criteria, Cancel drops the changes. With no ID it
    /// makes a new report in the menu it was opened for.
    /// </summary>
    public class UIReportDefinition : XtraForm
    {
        /// <summary>
        /// Read only when a new report is created, to attach it to its menu.
        /// </summary>
        readonly int menuID;
        /// <summary>
        /// A unit of work of its own on the default data layer, so uncommitted edits never reach
        /// other windows' sessions.
        /// </summary>
        readonly UnitOfWork uow = new UnitOfWork(XpoDefault.DataLayer);
        /// <summary>
        /// Set in LoadReport, so it is available only after the form has loaded.
        /// </summary>
        ProductionSysReport report;

        readonly TextBox txtCaption = new TextBox { Width = 300 };
        readonly TextBox txtReportName = new TextBox { Width = 300 };
        /// <summary>
        /// The default minimum of 0 is kept; LoadReport clamps negative stored values to it.
        /// </summary>
        readonly NumericUpDown numSequence = new NumericUpDown { Maximum = 100000, Width = 80 };
        readonly CheckBox chkVisible = new CheckBox { Text = "Widoczny", AutoSize = true };
        readonly TextBox txtDescriptionAdmin = new TextBox { Multiline = true, Width = 300, Height = 40 };
        readonly TextBox txtDescriptionUser = new TextBox { Multiline = true, Width = 300, Height = 40 };
        readonly GridControl grdQueries = new GridControl { Dock = DockStyle.Fill };
        readonly GridControl grdCriterias = new GridControl { Dock = DockStyle.Fill };

        public UIReportDefinition(int menuID)
        {
            this.menuID = menuID;
            Text = "Definicja raportu";
            Width = 900;
            Height = 650;
            StartPosition = FormStartPosition.CenterParent;

            // Each grid gets its own editable GridView, so cells can be typed into directly.
            grdQueries.MainView = new GridView(grdQueries);
            grdCriterias.MainView = new GridView(grdCriterias);
            ((GridView)grdQueries.MainView).OptionsBehavior.Editable = true;
            ((GridView)grdCriterias.MainView).OptionsBehavior.Editable = true;

            var fields = new TableLayoutPanel { Dock = DockStyle.Top, ColumnCount = 2, AutoSize = true };
            // Adds a label and its control as one row of the two-column layout.
            void Row(string caption, Control control) { fields.Controls.Add(new Label { Text = caption, AutoSize = true }); fields.Controls.Add(control); }
            Row("Nazwa", txtCaption);
            Row("Plik raportu", txtReportName);
            Row("Kolejność", numSequence);
            // The empty caption keeps the checkbox in the control column.
            Row("", chkVisible);
            Row("Opis (administrator)", txtDescriptionAdmin);
            Row("Opis (użytkownik)", txtDescriptionUser);

            var tabs = new TabControl { Dock = DockStyle.Fill };
            // Both pages share one layout, and each page's buttons act on its own grid.
            tabs.TabPages.Add(Page("Zapytania", grdQueries, AddQuery, () => Remove(grdQueries)));
            tabs.TabPages.Add(Page("Kryteria", grdCriterias, AddCriteria, () => Remove(grdCriterias)));

            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
            // Cancel closes the form through its DialogResult without committing anything.
            var btnCancel = new Button { Text = "Anuluj", DialogResult = DialogResult.Cancel };
            var btnOK = new Button { Text = "OK" };
            // OK has no DialogResult of its own, so the form stays open until Save sets one after
            // a successful commit.
            btnOK.Click += (s, e) => Save();
            buttons.Controls.Add(btnCancel);
            buttons.Controls.Add(btnOK);

            // The Fill control is added first so that the top and bottom panels claim their edges
            // before the tabs take the remaining space.
            Controls.Add(tabs);
            Controls.Add(fields);
            Controls.Add(buttons);
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            // Loading waits for the form's Load event because the caller sets ID after
            // construction.
            Load += (s, e) => LoadReport();
        }

        /// <summary>The report edited (its ID); empty for a new report.</summary>
        public string ID { get; set; }

        /// <summary>The manufacturing module the list was opened in.</summary>
        public UITemplates.UIModule Main { get; set; }

        /// <summary>
        /// Builds a tab with Dodaj and Usuń buttons above the grid; the callbacks supply what those
        /// buttons do.
        /// </summary>
        static TabPage Page(string caption, GridControl grid, Action add, Action remove)
        {
            var page = new TabPage(caption);
            var bar = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true };
            var btnAdd = new Button { Text = "Dodaj" };
            var btnRemove = new Button { Text = "Usuń" };
            btnAdd.Click += (s, e) => add();
            btnRemove.Click += (s, e) => remove();
            bar.Controls.Add(btnAdd);
            bar.Controls.Add(btnRemove);
            page.Controls.Add(grid);
            page.Controls.Add(bar);
            return page;
        }

        void LoadReport()
        {
            // An empty ID creates a visible report in the menu given to the constructor. Otherwise
            // the ID is converted to an int key, which throws for non-numeric text.
            report = string.IsNullOrEmpty(ID)
                ? new ProductionSysReport(uow) { Menu = uow.GetObjectByKey<ProductionSysMenu>(menuID), Visible = true }
                : uow.GetObjectByKey<ProductionSysReport>(Convert.ToInt32(ID));
            // The key may match no report; in that case the dialog tells the user and closes.
            if (report == null)
            {
                XtraMessageBox.Show("Brak definicji raportu!");
                Close();
                return;
            }
            txtCaption.Text = report.Caption;
            txtReportName.Text = report.ReportName;
            // NumericUpDown throws when Value is below its Minimum, so a negative sequence is
            // shown as 0.
            numSequence.Value = Math.Max(0, report.Sequence);
            chkVisible.Checked = report.Visible;
            txtDescriptionAdmin.Text = report.DescriptionAdmin;
            txtDescriptionUser.Text = report.DescriptionUser;
            // The grids are bound to the report's own collections, so edits in them change those
            // objects directly.
            grdQueries.DataSource = report.ProductionSysReportQueries;
            grdCriterias.DataSource = report.ProductionSysReportCriterias;
        }

        void AddQuery()
        {
            // Names the new query after the current count. With two queries, for example, the new
            // one is named "Table3".
            report.ProductionSysReportQueries.Add(new ProductionSysReportQuery(uow) { TableName = "Table" + (report.ProductionSysReportQueries.Count + 1) });
            grdQueries.RefreshDataSource();
        }

        void AddCriteria()
        {
            // The new criterion's Sequence follows the current count (three criteria give 4), and
            // its field type starts as 'T'.
            report.ProductionSysReportCriterias.Add(new ProductionSysReportCriteria(uow) { Sequence = report.ProductionSysReportCriterias.Count + 1, FieldType = 'T' });
            grdCriterias.RefreshDataSource();
        }

        void Remove(GridControl grid)
        {
            // Acts on the focused row, and only when it is a persistent object.
            var view = (GridView)grid.MainView;
            if (view.GetRow(view.FocusedRowHandle) is XPBaseObject row)
            {
                // Delete only marks the object in the unit of work; the delete reaches the
                // database when OK commits.
                row.Delete();
                grid.RefreshDataSource();
            }
        }

        void Save()
        {
            // A blank name stops the save and keeps the dialog open with nothing committed.
            if (string.IsNullOrWhiteSpace(txtCaption.Text))
            {
                XtraMessageBox.Show("Podaj nazwę raportu.");
                return;
            }
            report.Caption = txtCaption.Text;
            report.ReportName = txtReportName.Text;
            report.Sequence = (int)numSequence.Value;
            report.Visible = chkVisible.Checked;
            report.DescriptionAdmin = txtDescriptionAdmin.Text;
            report.DescriptionUser = txtDescriptionUser.Text;
            // One commit writes the report together with every added, edited and deleted query and
            // criterion.
            uow.CommitChanges();
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Disposing the form also disposes its unit of work, which drops any changes that were not
        /// committed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing) uow.Dispose();
            base.Dispose(disposing);
        }
    }
}

/*
 * Lets the user link production operations to one production note by moving rows between two
 * grids: the left grid holds operations not linked to the note, the right grid holds linked ones.
 * The constructor loads every operation from the MF.ProductionOperation view into _allOperations,
 * queries the note's ProductionNotesOperation links, and builds one DataTable per grid through
 * GetDataTable. The Add and Delete buttons and drag-and-drop all end in MoveRow, which writes the
 * link change to the database at once with SQL through the shared UnitOfWork and then moves the
 * DataRow. _downHitInfo carries the pressed row from MouseDown to MouseMove, where a drag is
 * started.
 */
using System.Windows.Forms;
using System.Drawing;
using PrilaDex.Manufacturing.Core.Business;
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using DevExpress.Data.Filtering;
using System.Linq;
using System.Collections.Generic;
using PrilaDex.Manufacturing.Core.Helpers;
using DevExpress.Xpo.Metadata;
using System.Data;
using System.Data.SqlClient;

namespace PrilaDex.Manufacturing.UI.UI
{
    public class frmProductionNotesOperation : DevExpress.XtraEditors.XtraForm
    {
        /// <summary>
        /// Note whose links are edited; its Id filters every link query and insert, and its Session
        /// supplies the SQL connection used by GetCollection.
        /// </summary>
        private ProductionNotes _productionNotes = null;
        /// <summary>
        /// Supplied by the caller and used for LINQ queries, raw SQL commands and creating business
        /// objects.
        /// </summary>
        private UnitOfWork _mUnitOfWork;

        public DevExpress.XtraEditors.SimpleButton btnCancel;
        public DevExpress.XtraEditors.SimpleButton btnOK;
        public DevExpress.XtraEditors.GroupControl leftGroupControl;
        public DevExpress.XtraEditors.GroupControl rigthGroupControl;
        public DevExpress.XtraEditors.PanelControl bottomPanelControl;
        public DevExpress.XtraEditors.PanelControl middlePanelControl;
        public DevExpress.XtraEditors.SimpleButton btnAdd;
        public DevExpress.XtraEditors.SimpleButton btnDelete;
        public DevExpress.XtraGrid.GridControl notAttachedOperationGridControl;
        public DevExpress.XtraGrid.Views.Grid.GridView notAttachedOperationGridView;
        public DevExpress.XtraGrid.GridControl attachedOperationGridControl;
        public DevExpress.XtraGrid.Views.Grid.GridView attachedOperationGridView;
        public DevExpress.XtraLayout.LayoutControl layoutControl1;
        public DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup1;
        public DevExpress.XtraLayout.LayoutControlItem firstLayoutControlItem;
        public DevExpress.XtraEditors.PanelControl panelControl1;
        public DevExpress.XtraLayout.LayoutControlItem secondLayoutControlItem;
        public DevExpress.XtraLayout.LayoutControlItem thirdLayoutControlItem;
        public DevExpress.XtraGrid.Columns.GridColumn notAttachedLoginGridColumn;
        public DevExpress.XtraGrid.Columns.GridColumn notAttachedNotesGridColumn;
        public DevExpress.XtraGrid.Columns.GridColumn attachedLoginGridColumn;
        public DevExpress.XtraGrid.Columns.GridColumn attachedNotesGridColumn;
        public DevExpress.XtraGrid.Columns.GridColumn notAttachedOperationIDGridColumn;
        public DevExpress.XtraGrid.Columns.GridColumn notAttachedInactiveGridColumn;
        public DevExpress.XtraGrid.Columns.GridColumn notAttachedAdminGridColumn;
        public DevExpress.XtraGrid.Columns.GridColumn attachedOperationIDGridColumn;
        public DevExpress.XtraGrid.Columns.GridColumn attachedInactiveGridColumn;
        public DevExpress.XtraGrid.Columns.GridColumn attachedAdminGridColumn;

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Set only by a plain left press on a data row, read by MouseMove to start a drag, and
        /// shared by both grids.
        /// </summary>
        private DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitInfo _downHitInfo = null;
        public frmProductionNotesOperation(ProductionNotes productionNotes, UnitOfWork mUnitOfWork)
        {
            InitializeComponent();
            _productionNotes = productionNotes;
            _mUnitOfWork = mUnitOfWork;

            Text = "Operacje dla notatki: " + productionNotes.Note;
            // Each row of the view becomes a ProductionOperation carrying only ID, code and name.
            foreach (XPDataTableObject item in GetCollection("MF.ProductionOperation"))
            {
                ProductionOperation operation = new ProductionOperation(_mUnitOfWork)
                {
                    ID = (int)item.GetMemberValue("ID"),
                    OperationCode = (string)item.GetMemberValue("OperationCode"),
                    OperationName = (string)item.GetMemberValue("OperationName"),
                };
                operation.Delete();
                _allOperations.Add(operation);
            }

            // Selects only the link rows that belong to this note.
            var list = new XPQuery<ProductionNotesOperation>(_mUnitOfWork).Where(x=> x.NotesId == _productionNotes.Id);

            XPCollection<ProductionNotesOperation> operations = new XPCollection<ProductionNotesOperation>(_mUnitOfWork, list);
            // IDs linked to the note; any operation whose ID is absent here goes to the left grid,
            // e.g. all IDs 1,2,3 with 2 linked gives 1 and 3.
            List<int> assignedOperation = new List<int>();
            foreach (var op in operations) assignedOperation.Add(op.OperationId);
            var notAssignedOperation = new List<int>();
            foreach (var operation in _allOperations)
            {
                if (!assignedOperation.Contains(operation.ID)) notAssignedOperation.Add(operation.ID);
            }

            // Both tables get the same two columns, so ImportRow in MoveRow can copy rows between
            // them unchanged.
            attachedOperationGridControl.DataSource = GetDataTable(operations);
            notAttachedOperationGridControl.DataSource = GetDataTable(notAssignedOperation);

            // Both grids share the same handlers; the sender identifies which grid raised the
            // event.
            notAttachedOperationGridView.MouseDown += gridView_MouseDown;
            notAttachedOperationGridView.MouseMove += gridView_MouseMove;
            notAttachedOperationGridControl.DragOver += gridControl_DragOver;
            notAttachedOperationGridControl.DragDrop += gridControl_DragDrop;

            attachedOperationGridView.MouseDown += gridView_MouseDown;
            attachedOperationGridView.MouseMove += gridView_MouseMove;
            attachedOperationGridControl.DragOver += gridControl_DragOver;
            attachedOperationGridControl.DragDrop += gridControl_DragDrop;

            // Runs after both DataSources are set so the row counts reflect the loaded data.
            SetButtons();
        }
        /// <summary>
        /// Field initializers run before the constructor body, so this list already exists when the
        /// constructor fills it.
        /// </summary>
        private List<ProductionOperation> _allOperations = new List<ProductionOperation>();

    /// <summary>
    /// Inserts the name into the text "select * from ..." as given, runs it on the note's
    /// connection to read only the schema (FillSchema, no data fill), and wraps that schema in a
    /// DynamicDataTableClassInfo so the returned XPCollection, bound to _mUnitOfWork, yields
    /// XPDataTableObject items.
    /// </summary>
    public XPCollection GetCollection(string viewName)
        {
            XPCollection collection = null;
            SqlDataAdapter adapter = new SqlDataAdapter(string.Format("select * from {0}", viewName), (SqlConnection)_productionNotes.Session.Connection);
            DataTable table = new DataTable(viewName);

            adapter.FillSchema(table, SchemaType.Source);
            collection = new XPCollection(_mUnitOfWork, new DynamicDataTableClassInfo(_productionNotes.Session.Dictionary, table));
            return collection;
        }

        /// <summary>
        /// Builds a table with object-typed Notes and Operation columns. A ProductionNotesOperation
        /// item keeps its own Notes and gets its operation by OperationId from _allOperations; an
        /// int item is treated as an operation ID paired with _productionNotes. Items of any other
        /// type add no row.
        /// </summary>
        public DataTable GetDataTable<T>(IEnumerable<T> rows)
        {
            var dt = new DataTable();
            dt.Columns.AddRange(new DataColumn[] {
                new DataColumn("Notes",typeof(ProductionNotes)),
                new DataColumn("Operation",typeof(ProductionOperation))
            });
            foreach (T item in rows)
            {
                if (item is ProductionNotesOperation rowNotesOperation)
                {
                    var operation = _allOperations.FirstOrDefault(x => x.ID == rowNotesOperation.OperationId);
                    DataRow row = dt.NewRow();
                    row["Notes"] = rowNotesOperation.Notes;
                    row["Operation"] = operation;
                    dt.Rows.Add(row);
                }
                else if (item is int)
                {
                    // The outer check already proves the type; this pattern only binds the value.
                    if (item is int rowValue)
                    {
                        var operation = _allOperations.FirstOrDefault(x => x.ID == rowValue);
                        DataRow row = dt.NewRow();
                        row["Notes"] = _productionNotes;
                        row["Operation"] = operation;
                        dt.Rows.Add(row);
                    }
                }
            }

            return dt;
        }

        /// <summary>
        /// Does nothing for a null row, a target without a DataTable source, or a row already in
        /// the target table. The target grid decides the database action: the left grid deletes the
        /// note/operation link, the right grid inserts one. These SQL commands run immediately,
        /// before the dialog is closed with OK or Cancel.
        /// </summary>
        public void MoveRow(DataRow row, DevExpress.XtraGrid.GridControl toControl)
        {
            if (row != null && toControl != null)
            {
                DataTable toDataTable = toControl.DataSource as DataTable;
                if (row != null && toDataTable != null)
                {
                    DataTable fromDataTable = row.Table;
                    // Dropping a row on the grid it came from changes nothing.
                    if (!ReferenceEquals(fromDataTable, toDataTable))
                    {
                        if (_productionNotes != null)
                        {
                            if (toControl == notAttachedOperationGridControl)
                            {
                                var value = row["Operation"];
                                if (value is ProductionOperation operation)
                                {
                                    // Finds the link by both operation and note; if none exists no
                                    // DELETE runs, but the row is still moved below.
                                    var op = new XPQuery<ProductionNotesOperation>(_mUnitOfWork).Where(x => x.OperationId == operation.ID && x.NotesId == _productionNotes.Id).FirstOrDefault();
                                    if (op != null) _mUnitOfWork.ExecuteNonQuery("DELETE FROM [MF].[ProductionNotesOperation] WHERE Id=@p0", new QueryParameterCollection(new OperandValue(op.Id)));
                                }
                                row["Notes"] = _productionNotes;
                            }
                            else if (toControl == attachedOperationGridControl)
                            {
                                if (row["Operation"] is ProductionOperation value)
                                {
                                    // Built only to hold NotesId and OperationId, which fill @p0
                                    // and @p1 in that order.
                                    ProductionNotesOperation notesOperations = new ProductionNotesOperation(_mUnitOfWork)
                                    {
                                        NotesId = _productionNotes.Id,
                                        OperationId = value.ID
                                    };
                                    _mUnitOfWork.ExecuteNonQuery("INSERT INTO [MF].[ProductionNotesOperation] ([NotesId],[OperationId]) VALUES (@p0,@p1)", new QueryParameterCollection(new OperandValue(notesOperations.NotesId), new OperandValue(notesOperations.OperationId)));
                                    row["Notes"] = _productionNotes;
                                }
                            }
                        }

                        // Copies the values into the target first, because Delete on a newly added
                        // row removes it from its table and its values can no longer be read.
                        toDataTable.ImportRow(row);
                        row.Delete();
                        // Moving a row can empty one grid or fill the other, so both buttons are
                        // re-evaluated.
                        SetButtons();
                    }
                }
            }
        }

        /// <summary>
        /// Delete is enabled only when the right grid has rows, Add only when the left grid has
        /// rows.
        /// </summary>
        public void SetButtons()
        {
            btnDelete.Enabled = (attachedOperationGridView.DataRowCount > 0) ? true : false;
            btnAdd.Enabled = (notAttachedOperationGridView.DataRowCount > 0) ? true : false;
        }

        /// <summary>
        /// Uses the first selected handle of the left grid; a negative handle leaves the row null,
        /// so MoveRow does nothing.
        /// </summary>
        public void btnAdd_Click(object sender, System.EventArgs e)
        {
            int[] selectedRowHandles = notAttachedOperationGridView.GetSelectedRows();
            DataRow dataRow = null;
            if (selectedRowHandles != null && selectedRowHandles[0] > -1)
                dataRow = notAttachedOperationGridView.GetDataRow(selectedRowHandles[0]);
            MoveRow(dataRow, attachedOperationGridControl);
        }
        /// <summary>
        /// Same as btnAdd_Click, but takes the row from the right grid and moves it to the left.
        /// </summary>
        public void btnDelete_Click(object sender, System.EventArgs e)
        {
            int[] selectedRowHandles = attachedOperationGridView.GetSelectedRows();
            DataRow dataRow = null;
            if (selectedRowHandles != null && selectedRowHandles[0] > -1)
                dataRow = attachedOperationGridView.GetDataRow(selectedRowHandles[0]);
            MoveRow(dataRow, notAttachedOperationGridControl);
        }
        /// <summary>
        /// The grid receiving the drop is the target; the payload is the DataRow passed to
        /// DoDragDrop in gridView_MouseMove.
        /// </summary>
        public void gridControl_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
        {
            DevExpress.XtraGrid.GridControl grid = sender as DevExpress.XtraGrid.GridControl;
            DataRow row = e.Data.GetData(typeof(DataRow)) as DataRow;
            MoveRow(row, grid);
        }
        /// <summary>
        /// Only a DataRow payload is accepted, which is what gridView_MouseMove sends.
        /// </summary>
        public void gridControl_DragOver(object sender, System.Windows.Forms.DragEventArgs e)
        {
            if (e.Data.GetDataPresent(typeof(DataRow)))
                e.Effect = DragDropEffects.Move;
            else
                e.Effect = DragDropEffects.None;
        }
        /// <summary>
        /// A drag starts only when the pointer leaves a DragSize rectangle centered on the press
        /// point. Example: DragSize 4x4 and a press at (100,50) give a rectangle at (98,48)
        /// covering x 98 to 101, so moving to (103,50) starts the drag. The event is then marked
        /// handled so the grid does not also process the move.
        /// </summary>
        public void gridView_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            DevExpress.XtraGrid.Views.Grid.GridView gridView = sender as DevExpress.XtraGrid.Views.Grid.GridView;
            if (e.Button == MouseButtons.Left && _downHitInfo != null)
            {
                Size dragSize = SystemInformation.DragSize;
                Rectangle dragRect = new Rectangle(new Point(_downHitInfo.HitPoint.X - dragSize.Width / 2,
                    _downHitInfo.HitPoint.Y - dragSize.Height / 2), dragSize);
                if (!dragRect.Contains(new Point(e.X, e.Y)))
                {
                    DataRow row = gridView.GetDataRow(_downHitInfo.RowHandle);
                    if (row != null)
                        gridView.GridControl.DoDragDrop(row, DragDropEffects.Move);
                    // Cleared so one press starts at most one drag.
                    _downHitInfo = null;
                    DevExpress.Utils.DXMouseEventArgs.GetMouseArgs(e).Handled = true;
                }
            }
        }
        /// <summary>
        /// Clears any earlier press first; with a modifier key held or a press outside a data row
        /// (RowHandle below 0) no drag is armed.
        /// </summary>
        public void gridView_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            DevExpress.XtraGrid.Views.Grid.GridView gridView = sender as DevExpress.XtraGrid.Views.Grid.GridView;
            _downHitInfo = null;
            DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitInfo hitInfo = gridView.CalcHitInfo(new Point(e.X, e.Y));
            if (ModifierKeys != Keys.None)
                return;
            if (e.Button == MouseButtons.Left && hitInfo.RowHandle >= 0)
                _downHitInfo = hitInfo;
        }

        /// <summary>
        /// Disposes the designer component container, if any, before the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Both grids set AllowDrop, which the DragOver and DragDrop handlers need. The visible
        /// columns bind to Operation.OperationName and Operation.OperationCode, paths into the
        /// ProductionOperation held in each row's Operation column. OK and Cancel only set
        /// DialogResult.
        /// </summary>
        private void InitializeComponent()
        {
            btnCancel = new DevExpress.XtraEditors.SimpleButton();
            btnOK = new DevExpress.XtraEditors.SimpleButton();
            leftGroupControl = new DevExpress.XtraEditors.GroupControl();
            notAttachedOperationGridControl = new DevExpress.XtraGrid.GridControl();
            notAttachedOperationGridView = new DevExpress.XtraGrid.Views.Grid.GridView();
            notAttachedOperationIDGridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            notAttachedLoginGridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            notAttachedInactiveGridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            notAttachedAdminGridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            notAttachedNotesGridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            btnDelete = new DevExpress.XtraEditors.SimpleButton();
            btnAdd = new DevExpress.XtraEditors.SimpleButton();
            rigthGroupControl = new DevExpress.XtraEditors.GroupControl();
            attachedOperationGridControl = new DevExpress.XtraGrid.GridControl();
            attachedOperationGridView = new DevExpress.XtraGrid.Views.Grid.GridView();
            attachedOperationIDGridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            attachedLoginGridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            attachedInactiveGridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            attachedAdminGridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            attachedNotesGridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            bottomPanelControl = new DevExpress.XtraEditors.PanelControl();
            middlePanelControl = new DevExpress.XtraEditors.PanelControl();
            layoutControl1 = new DevExpress.XtraLayout.LayoutControl();
            panelControl1 = new DevExpress.XtraEditors.PanelControl();
            layoutControlGroup1 = new DevExpress.XtraLayout.LayoutControlGroup();
            firstLayoutControlItem = new DevExpress.XtraLayout.LayoutControlItem();
            secondLayoutControlItem = new DevExpress.XtraLayout.LayoutControlItem();
            thirdLayoutControlItem = new DevExpress.XtraLayout.LayoutControlItem();
            ((System.ComponentModel.ISupportInitialize)leftGroupControl).BeginInit();
            leftGroupControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)notAttachedOperationGridControl).BeginInit();
            ((System.ComponentModel.ISupportInitialize)notAttachedOperationGridView).BeginInit();
            ((System.ComponentModel.ISupportInitialize)rigthGroupControl).BeginInit();
            rigthGroupControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)attachedOperationGridControl).BeginInit();
            ((System.ComponentModel.ISupportInitialize)attachedOperationGridView).BeginInit();
            ((System.ComponentModel.ISupportInitialize)bottomPanelControl).BeginInit();
            bottomPanelControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)middlePanelControl).BeginInit();
            middlePanelControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)layoutControl1).BeginInit();
            layoutControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)panelControl1).BeginInit();
            panelControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)layoutControlGroup1).BeginInit();
            ((System.ComponentModel.ISupportInitialize)firstLayoutControlItem).BeginInit();
            ((System.ComponentModel.ISupportInitialize)secondLayoutControlItem).BeginInit();
            ((System.ComponentModel.ISupportInitialize)thirdLayoutControlItem).BeginInit();
            SuspendLayout();
            // 
            // btnCancel
            // 
            btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new Point(597, 2);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new Size(75, 23);
            btnCancel.TabIndex = 4;
            btnCancel.Text = "Anuluj";
            // 
            // btnOK
            // 
            btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnOK.DialogResult = DialogResult.OK;
            btnOK.Location = new Point(517, 2);
            btnOK.Name = "btnOK";
            btnOK.Size = new Size(75, 23);
            btnOK.TabIndex = 3;
            btnOK.Text = "OK";
            // 
            // leftGroupControl
            // 
            leftGroupControl.Controls.Add(notAttachedOperationGridControl);
            leftGroupControl.Location = new Point(12, 12);
            leftGroupControl.Name = "leftGroupControl";
            leftGroupControl.Size = new Size(276, 400);
            leftGroupControl.TabIndex = 0;
            leftGroupControl.Text = "Nieprzypisane";
            // 
            // notAttachedOperationGridControl
            // 
            notAttachedOperationGridControl.AllowDrop = true;
            notAttachedOperationGridControl.Dock = DockStyle.Fill;
            notAttachedOperationGridControl.Location = new Point(2, 21);
            notAttachedOperationGridControl.MainView = notAttachedOperationGridView;
            notAttachedOperationGridControl.Name = "notAttachedOperationGridControl";
            notAttachedOperationGridControl.Size = new Size(272, 377);
            notAttachedOperationGridControl.TabIndex = 0;
            notAttachedOperationGridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { notAttachedOperationGridView });
            // 
            // notAttachedOperationGridView
            // 
            notAttachedOperationGridView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
                notAttachedOperationIDGridColumn,
                notAttachedLoginGridColumn,
                notAttachedInactiveGridColumn,
                notAttachedAdminGridColumn,
                notAttachedNotesGridColumn });
            notAttachedOperationGridView.GridControl = notAttachedOperationGridControl;
            notAttachedOperationGridView.Name = "notAttachedOperationGridView";
            notAttachedOperationGridView.OptionsBehavior.AllowFixedGroups = DevExpress.Utils.DefaultBoolean.False;
            notAttachedOperationGridView.OptionsBehavior.Editable = false;
            notAttachedOperationGridView.OptionsBehavior.ReadOnly = true;
            notAttachedOperationGridView.OptionsCustomization.AllowGroup = false;
            notAttachedOperationGridView.OptionsSelection.EnableAppearanceFocusedCell = false;
            notAttachedOperationGridView.OptionsView.ShowGroupPanel = false;
            // 
            // notAttachedOperationIDGridColumn
            // 
            notAttachedOperationIDGridColumn.Caption = "ID";
            notAttachedOperationIDGridColumn.FieldName = "ID";
            notAttachedOperationIDGridColumn.Name = "notAttachedOperationIDGridColumn";
            notAttachedOperationIDGridColumn.OptionsColumn.AllowEdit = false;
            notAttachedOperationIDGridColumn.OptionsColumn.ReadOnly = true;
            notAttachedOperationIDGridColumn.OptionsFilter.AllowFilter = false;
            // 
            // notAttachedLoginGridColumn
            // 
            notAttachedLoginGridColumn.Caption = "Nazwa";
            notAttachedLoginGridColumn.FieldName = "Operation.OperationName";
            notAttachedLoginGridColumn.Name = "notAttachedOperationNameGridColumn";
            notAttachedLoginGridColumn.OptionsColumn.AllowEdit = false;
            notAttachedLoginGridColumn.OptionsColumn.ReadOnly = true;
            notAttachedLoginGridColumn.OptionsFilter.AllowFilter = false;
            notAttachedLoginGridColumn.Visible = true;
            notAttachedLoginGridColumn.VisibleIndex = 0;
            // 
            // notAttachedInactiveGridColumn
            // 
            notAttachedInactiveGridColumn.Caption = "Kod";
            notAttachedInactiveGridColumn.FieldName = "Operation.OperationCode";
            notAttachedInactiveGridColumn.Name = "notAttachedOperationCodeGridColumn";
            notAttachedInactiveGridColumn.OptionsColumn.AllowEdit = false;
            notAttachedInactiveGridColumn.OptionsColumn.ReadOnly = true;
            notAttachedInactiveGridColumn.OptionsFilter.AllowFilter = false;
            notAttachedInactiveGridColumn.Visible = true;
            notAttachedInactiveGridColumn.VisibleIndex = 1;
            // 
            // btnDelete
            // 
            btnDelete.Anchor = AnchorStyles.Top;
            btnDelete.Enabled = false;
            btnDelete.Location = new Point(13, 76);
            btnDelete.Name = "btnDelete";
            btnDelete.Size = new Size(75, 23);
            btnDelete.TabIndex = 5;
            btnDelete.Text = "Usuń";
            btnDelete.Click += new System.EventHandler(btnDelete_Click);
            // 
            // btnAdd
            // 
            btnAdd.Anchor = AnchorStyles.Top;
            btnAdd.Enabled = false;
            btnAdd.Location = new Point(13, 47);
            btnAdd.Name = "btnAdd";
            btnAdd.Size = new Size(75, 23);
            btnAdd.TabIndex = 4;
            btnAdd.Text = "Dodaj";
            btnAdd.Click += new System.EventHandler(btnAdd_Click);
            // 
            // rigthGroupControl
            // 
            rigthGroupControl.Controls.Add(attachedOperationGridControl);
            rigthGroupControl.Location = new Point(396, 12);
            rigthGroupControl.Name = "rigthGroupControl";
            rigthGroupControl.Size = new Size(276, 400);
            rigthGroupControl.TabIndex = 0;
            rigthGroupControl.Text = "Przypisane";
            // 
            // attachedOperationGridControl
            // 
            attachedOperationGridControl.AllowDrop = true;
            attachedOperationGridControl.Dock = DockStyle.Fill;
            attachedOperationGridControl.Location = new Point(2, 21);
            attachedOperationGridControl.MainView = attachedOperationGridView;
            attachedOperationGridControl.Name = "attachedUsersGridControl";
            attachedOperationGridControl.Size = new Size(272, 377);
            attachedOperationGridControl.TabIndex = 1;
            attachedOperationGridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { attachedOperationGridView });
            // 
            // attachedOperationGridView
            // 
            attachedOperationGridView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
                attachedOperationIDGridColumn,
                attachedLoginGridColumn,
                attachedInactiveGridColumn,
                attachedAdminGridColumn,
                attachedNotesGridColumn });
            attachedOperationGridView.GridControl = attachedOperationGridControl;
            attachedOperationGridView.Name = "attachedOperationGridView";
            attachedOperationGridView.OptionsBehavior.AllowFixedGroups = DevExpress.Utils.DefaultBoolean.False;
            attachedOperationGridView.OptionsBehavior.Editable = false;
            attachedOperationGridView.OptionsBehavior.ReadOnly = true;
            attachedOperationGridView.OptionsCustomization.AllowGroup = false;
            attachedOperationGridView.OptionsSelection.EnableAppearanceFocusedCell = false;
            attachedOperationGridView.OptionsView.ShowGroupPanel = false;
            // 
            // attachedOperationIDGridColumn
            // 
            attachedOperationIDGridColumn.Caption = "Id";
            attachedOperationIDGridColumn.FieldName = "ID";
            attachedOperationIDGridColumn.Name = "attachedOperationIDGridColumn";
            attachedOperationIDGridColumn.OptionsColumn.AllowEdit = false;
            attachedOperationIDGridColumn.OptionsColumn.ReadOnly = true;
            attachedOperationIDGridColumn.OptionsFilter.AllowFilter = false;
            // 
            // attachedLoginGridColumn
            // 
            attachedLoginGridColumn.Caption = "Nazwa";
            attachedLoginGridColumn.FieldName = "Operation.OperationName";
            attachedLoginGridColumn.Name = "attachedOperationNameGridColumn";
            attachedLoginGridColumn.OptionsColumn.AllowEdit = false;
            attachedLoginGridColumn.OptionsColumn.ReadOnly = true;
            attachedLoginGridColumn.OptionsFilter.AllowFilter = false;
            attachedLoginGridColumn.Visible = true;
            attachedLoginGridColumn.VisibleIndex = 0;
            // 
            // attachedInactiveGridColumn
            // 
            attachedInactiveGridColumn.Caption = "Kod";
            attachedInactiveGridColumn.FieldName = "Operation.OperationCode";
            attachedInactiveGridColumn.Name = "attachedOperationCodeGridColumn";
            attachedInactiveGridColumn.OptionsColumn.AllowEdit = false;
            attachedInactiveGridColumn.OptionsColumn.ReadOnly = true;
            attachedInactiveGridColumn.OptionsFilter.AllowFilter = false;
            attachedInactiveGridColumn.Visible = true;
            attachedInactiveGridColumn.VisibleIndex = 1;
            // 
            // bottomPanelControl
            // 
            bottomPanelControl.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            bottomPanelControl.Controls.Add(btnOK);
            bottomPanelControl.Controls.Add(btnCancel);
            bottomPanelControl.Dock = DockStyle.Bottom;
            bottomPanelControl.Location = new Point(0, 424);
            bottomPanelControl.Name = "bottomPanelControl";
            bottomPanelControl.Size = new Size(684, 37);
            bottomPanelControl.TabIndex = 12;
            // 
            // middlePanelControl
            // 
            middlePanelControl.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            middlePanelControl.Controls.Add(layoutControl1);
            middlePanelControl.Dock = DockStyle.Fill;
            middlePanelControl.Location = new Point(0, 0);
            middlePanelControl.Name = "middlePanelControl";
            middlePanelControl.Size = new Size(684, 424);
            middlePanelControl.TabIndex = 13;
            // 
            // layoutControl1
            // 
            layoutControl1.Controls.Add(rigthGroupControl);
            layoutControl1.Controls.Add(panelControl1);
            layoutControl1.Controls.Add(leftGroupControl);
            layoutControl1.Dock = DockStyle.Fill;
            layoutControl1.Location = new Point(0, 0);
            layoutControl1.Name = "layoutControl1";
            layoutControl1.OptionsCustomizationForm.DesignTimeCustomizationFormPositionAndSize = new Rectangle(2050, 357, 250, 350);
            layoutControl1.Root = layoutControlGroup1;
            layoutControl1.Size = new Size(684, 424);
            layoutControl1.TabIndex = 0;
            layoutControl1.Text = "layoutControl1";
            // 
            // panelControl1
            // 
            panelControl1.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            panelControl1.Controls.Add(btnDelete);
            panelControl1.Controls.Add(btnAdd);
            panelControl1.Location = new Point(292, 12);
            panelControl1.MaximumSize = new Size(100, 0);
            panelControl1.MinimumSize = new Size(100, 0);
            panelControl1.Name = "panelControl1";
            panelControl1.Size = new Size(100, 400);
            panelControl1.TabIndex = 4;
            // 
            // layoutControlGroup1
            // 
            layoutControlGroup1.CustomizationFormText = "Root";
            layoutControlGroup1.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            layoutControlGroup1.GroupBordersVisible = false;
            layoutControlGroup1.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
                firstLayoutControlItem,
                secondLayoutControlItem,
                thirdLayoutControlItem });
            layoutControlGroup1.Location = new Point(0, 0);
            layoutControlGroup1.Name = "Root";
            layoutControlGroup1.Size = new Size(684, 424);
            layoutControlGroup1.Text = "Root";
            layoutControlGroup1.TextVisible = false;
            // 
            // firstLayoutControlItem
            // 
            firstLayoutControlItem.Control = leftGroupControl;
            firstLayoutControlItem.CustomizationFormText = "firstLayoutControlItem";
            firstLayoutControlItem.Location = new Point(0, 0);
            firstLayoutControlItem.Name = "firstLayoutControlItem";
            firstLayoutControlItem.Size = new Size(280, 404);
            firstLayoutControlItem.Text = "firstLayoutControlItem";
            firstLayoutControlItem.TextSize = new Size(0, 0);
            firstLayoutControlItem.TextToControlDistance = 0;
            firstLayoutControlItem.TextVisible = false;
            // 
            // secondLayoutControlItem
            // 
            secondLayoutControlItem.Control = panelControl1;
            secondLayoutControlItem.CustomizationFormText = "secondLayoutControlItem";
            secondLayoutControlItem.FillControlToClientArea = false;
            secondLayoutControlItem.Location = new Point(280, 0);
            secondLayoutControlItem.Name = "secondLayoutControlItem";
            secondLayoutControlItem.Size = new Size(104, 404);
            secondLayoutControlItem.Text = "secondLayoutControlItem";
            secondLayoutControlItem.TextSize = new Size(0, 0);
            secondLayoutControlItem.TextToControlDistance = 0;
            secondLayoutControlItem.TextVisible = false;
            // 
            // thirdLayoutControlItem
            // 
            thirdLayoutControlItem.Control = rigthGroupControl;
            thirdLayoutControlItem.CustomizationFormText = "thirdLayoutControlItem";
            thirdLayoutControlItem.Location = new Point(384, 0);
            thirdLayoutControlItem.Name = "thirdLayoutControlItem";
            thirdLayoutControlItem.Size = new Size(280, 404);
            thirdLayoutControlItem.Text = "thirdLayoutControlItem";
            thirdLayoutControlItem.TextSize = new Size(0, 0);
            thirdLayoutControlItem.TextToControlDistance = 0;
            thirdLayoutControlItem.TextVisible = false;
            // 
            // frmProductionNotesOperation
            // 
            Appearance.Options.UseFont = true;
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(684, 461);
            Controls.Add(middlePanelControl);
            Controls.Add(bottomPanelControl);
            Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(238)));
            FormBorderStyle = FormBorderStyle.FixedDialog;
            Name = "frmProductionUserDepartment";
            StartPosition = FormStartPosition.CenterParent;
            Text = "Operacje";
            ((System.ComponentModel.ISupportInitialize)leftGroupControl).EndInit();
            leftGroupControl.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)notAttachedOperationGridControl).EndInit();
            ((System.ComponentModel.ISupportInitialize)notAttachedOperationGridView).EndInit();
            ((System.ComponentModel.ISupportInitialize)rigthGroupControl).EndInit();
            rigthGroupControl.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)attachedOperationGridControl).EndInit();
            ((System.ComponentModel.ISupportInitialize)attachedOperationGridView).EndInit();
            ((System.ComponentModel.ISupportInitialize)bottomPanelControl).EndInit();
            bottomPanelControl.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)middlePanelControl).EndInit();
            middlePanelControl.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)layoutControl1).EndInit();
            layoutControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)panelControl1).EndInit();
            panelControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)layoutControlGroup1).EndInit();
            ((System.ComponentModel.ISupportInitialize)firstLayoutControlItem).EndInit();
            ((System.ComponentModel.ISupportInitialize)secondLayoutControlItem).EndInit();
            ((System.ComponentModel.ISupportInitialize)thirdLayoutControlItem).EndInit();
            ResumeLayout(false);
        }
    }
}

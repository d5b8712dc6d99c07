/*
 * Lets the user choose which system users belong to a production department, showing unassigned
 * users in the left grid and assigned ones in the right. The constructor reads every user from a
 * database view into _allUsers and removes department links whose user is no longer listed,
 * committing that removal at once. It then splits the users into two DataTables bound to the
 * grids. The Add and Delete buttons and drag and drop all end in MoveRow, which adds or removes
 * ProductionUserDepartment links in the shared unit of work and moves the row between tables. The
 * form commits only the pruning step.
 */
using DevExpress.Utils;
using DevExpress.Xpo;
using DevExpress.Xpo.Metadata;
using PrilaDex.Manufacturing.Core.Application;
using PrilaDex.Manufacturing.Core.Business;
using PrilaDex.Manufacturing.Core.Helpers;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.DXErrorProvider;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid;
using DevExpress.XtraBars;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace PrilaDex.Manufacturing.UI.UI
{
    public class frmProductionUserDepartment : DevExpress.XtraEditors.XtraForm
    {
        #region Definicje controlek

        /// <summary>
        /// Shared unit of work from the caller: GetCollection binds the view collection to it, and
        /// MoveRow creates new links in it.
        /// </summary>
        private DevExpress.Xpo.UnitOfWork _mUnitOfWork;

        public SimpleButton btnCancel;
        public SimpleButton btnOK;
        public GroupControl leftGroupControl;
        public GroupControl rigthGroupControl;
        public PanelControl bottomPanelControl;
        public PanelControl middlePanelControl;
        public SimpleButton btnAdd;
        public SimpleButton btnDelete;
        public DevExpress.XtraGrid.GridControl notAttachedUsersGridControl;
        public DevExpress.XtraGrid.Views.Grid.GridView notAttachedUsersGridView;
        public DevExpress.XtraGrid.GridControl attachedUsersGridControl;
        public DevExpress.XtraGrid.Views.Grid.GridView attachedUsersGridView;
        public DevExpress.XtraLayout.LayoutControl layoutControl1;
        public DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup1;
        public DevExpress.XtraLayout.LayoutControlItem firstLayoutControlItem;
        public DevExpress.XtraEditors.PanelControl panelControl1;
        public DevExpress.XtraLayout.LayoutControlItem secondLayoutControlItem;
        public DevExpress.XtraLayout.LayoutControlItem thirdLayoutControlItem;
        public DevExpress.XtraGrid.Columns.GridColumn notAttachedLoginGridColumn;
        public DevExpress.XtraGrid.Columns.GridColumn notAttachedDepartmentGridColumn;
        public DevExpress.XtraGrid.Columns.GridColumn attachedLoginGridColumn;
        public DevExpress.XtraGrid.Columns.GridColumn attachedDepartmentGridColumn;
        public DevExpress.XtraGrid.Columns.GridColumn notAttachedUserIDGridColumn;
        public DevExpress.XtraGrid.Columns.GridColumn notAttachedInactiveGridColumn;
        public DevExpress.XtraGrid.Columns.GridColumn notAttachedAdminGridColumn;
        public DevExpress.XtraGrid.Columns.GridColumn attachedUserIDGridColumn;
        public DevExpress.XtraGrid.Columns.GridColumn attachedInactiveGridColumn;
        public DevExpress.XtraGrid.Columns.GridColumn attachedAdminGridColumn;
        /// <summary>
        /// Hit info from the last plain left press on a data row. MouseDown sets it and MouseMove
        /// consumes it to start a drag; null means no drag is pending.
        /// </summary>
        private GridHitInfo _downHitInfo = null;
        private ProductionDepartment _productionDepartment = null;
        /// <summary>
        /// Users read from the view, minus the service login. GetDataTable and MoveRow use it as
        /// the lookup by UserID, so it must be filled before either runs.
        /// </summary>
        private List<ProductionSysUser> _allUsers = new List<ProductionSysUser>();
        #endregion Definicje controlek

        #region Konstruktor
        public frmProductionUserDepartment(ProductionDepartment productionDepartment, UnitOfWork mUnitOfWork)
        {
            InitializeComponent();
            this.Text = "Użytkownicy wydziału: " + productionDepartment.Name;
            _productionDepartment = productionDepartment;
            _mUnitOfWork = mUnitOfWork;

            // Enumerating the collection loads its rows. The view must supply LoginName, Disabled,
            // Id and IsAdmin with these types or the casts throw; IsAdmin counts as true only when
            // it equals 1.
            foreach (XPDataTableObject user in GetCollection("MF.vMFProductionUsers"))
            {
                ProductionSysUser newUser = new ProductionSysUser()
                {
                    Name = (string)user.GetMemberValue("LoginName"),
                    Inactive = (bool)user.GetMemberValue("Disabled"),
                    UserID = (int)user.GetMemberValue("Id"),
                    Admin = (int)user.GetMemberValue("IsAdmin") == 1
                };

                // The service login is left out, so it never appears in either grid, and any link
                // to it is pruned below.
                if (newUser.Name != "PMFSerwis")
                {
                    _allUsers.Add(newUser);
                }
            }

            XPCollection<ProductionUserDepartment> attachedUsersCollection = productionDepartment.ProductionUserDepartments;
            // With this flag, removing a link from the collection also deletes the link object,
            // both in the pruning below and in MoveRow.
            attachedUsersCollection.DeleteObjectOnRemove = true;

            // Stale links are gathered first because removing them while the foreach walks the
            // same collection would change it mid-enumeration.
            List<ProductionUserDepartment> toDeleteUsers = new List<ProductionUserDepartment>();
            foreach (ProductionUserDepartment user in attachedUsersCollection)
            {
                if (!_allUsers.Exists(u => u.UserID == user.User)) toDeleteUsers.Add(user);
            }
            if (toDeleteUsers.Count > 0)
            {
                foreach (ProductionUserDepartment user in toDeleteUsers)
                    _productionDepartment.ProductionUserDepartments.Remove(user);
                // This commit happens before the dialog is shown, so the pruning persists even if
                // the user then cancels.
                mUnitOfWork.CommitChanges();
            }

            // IDs are taken after pruning, so each one exists in _allUsers. Example: users 1, 2, 3
            // and links to 2 and 9 leave link 9 pruned, attached {2} and not attached {1, 3}.
            List<int> attachedIDs = new List<int>();
            foreach (ProductionUserDepartment user in attachedUsersCollection) attachedIDs.Add(user.User);

            List<int> notAttachedIDs = new List<int>();

            foreach (ProductionSysUser user in _allUsers)
            {
                if (!attachedIDs.Contains(user.UserID)) notAttachedIDs.Add(user.UserID);
            }

            // Passing link objects puts each link in the Department column; the ID list gives rows
            // with a null Department.
            attachedUsersGridControl.DataSource = this.GetDataTable<ProductionUserDepartment>(attachedUsersCollection);
            notAttachedUsersGridControl.DataSource = this.GetDataTable<int>(notAttachedIDs);

            // Both grids share the same handlers; the sender decides which grid is the source or
            // drop target.
            notAttachedUsersGridView.MouseDown += new MouseEventHandler(gridView_MouseDown);
            notAttachedUsersGridView.MouseMove += new MouseEventHandler(gridView_MouseMove);
            notAttachedUsersGridControl.DragOver += new DragEventHandler(gridControl_DragOver);
            notAttachedUsersGridControl.DragDrop += new DragEventHandler(gridControl_DragDrop);
            attachedUsersGridView.MouseDown += new MouseEventHandler(gridView_MouseDown);
            attachedUsersGridView.MouseMove += new MouseEventHandler(gridView_MouseMove);
            attachedUsersGridControl.DragOver += new DragEventHandler(gridControl_DragOver);
            attachedUsersGridControl.DragDrop += new DragEventHandler(gridControl_DragDrop);

            // Sets the button states from the starting row counts.
            this.SetButtons();
        }


        #endregion Konstruktor

        #region Metody
        /// <summary>
        /// Builds an XPO class from the view's schema and returns an unloaded collection of it.
        /// Each dot-separated part is quoted, so "MF.vMFProductionUsers" becomes
        /// [MF].[vMFProductionUsers]. FillSchema reads only the columns; rows are fetched when the
        /// collection is enumerated. _productionDepartment must already be set, because its session
        /// supplies the connection.
        /// </summary>
        public XPCollection GetCollection(string viewName)
        {
            XPCollection xpCollection = null;

            SqlCommandBuilder commandBuilder = new SqlCommandBuilder();
            string quotedViewName = String.Join(".", viewName.Split('.').Select(part => commandBuilder.QuoteIdentifier(part)));

            SqlDataAdapter sqlDataAdapter = new SqlDataAdapter(String.Format("select * from {0}", quotedViewName),
                (SqlConnection)_productionDepartment.Session.Connection);
            DataTable t = new DataTable(viewName);
            sqlDataAdapter.FillSchema(t, SchemaType.Source);

            DynamicDataTableClassInfo dynamicInfo = new DynamicDataTableClassInfo(_productionDepartment.Session.Dictionary, t);

            xpCollection = new XPCollection(_mUnitOfWork, dynamicInfo);

            return xpCollection;
        }

        /// <summary>
        /// Builds a grid table from either link objects or plain user IDs; items of any other type
        /// produce no row. IDs not found in _allUsers are skipped, so a user missing from the view
        /// never reaches a grid.
        /// </summary>
        public DataTable GetDataTable<T>(IEnumerable<T> rows)
        {
            DataTable listData = new DataTable();
            listData.Columns.AddRange(new DataColumn[]{
                new DataColumn("UserID", typeof(int)),
                new DataColumn("Login"),
                new DataColumn("Inactive", typeof(bool)),
                new DataColumn("Admin", typeof(bool)),
                new DataColumn("Department", typeof(ProductionUserDepartment))});

            foreach (var item in rows)
            {
                ProductionUserDepartment department = item as ProductionUserDepartment;
                // A link contributes its User value; for an int item the nullable cast yields the
                // ID, and for anything else it yields null.
                int? userID = department != null ? department.User : item as int?;
                if (userID.HasValue)
                {
                    ProductionSysUser user = _allUsers.Find(u => u.UserID == userID.Value);
                    if (user != null)
                    {
                        DataRow newRow = listData.NewRow();
                        newRow["UserID"] = user.UserID;
                        newRow["Login"] = user.Name;
                        newRow["Inactive"] = user.Inactive;
                        newRow["Admin"] = user.Admin;
                        newRow["Department"] = department;
                        listData.Rows.Add(newRow);
                    }
                }
            }

            return listData;
        }

        /// <summary>
        /// Moves a row to the other grid and keeps the department's links in step. Moving to the
        /// left grid removes the row's link, which is deleted through DeleteObjectOnRemove. Moving
        /// to the right grid creates a link with User set to the row's ID. Department is set before
        /// ImportRow so that the copied row carries the current link.
        /// </summary>
        public void MoveRow(DataRow row, GridControl toControl)
        {
            if (row == null || toControl == null) return;

            DataTable toTable = toControl.DataSource as DataTable;
            // A drop onto the row's own grid is ignored, because its table equals the target
            // table.
            if (row != null && toTable != null && row.Table != toTable)
            {
                if (_productionDepartment != null)
                {
                    if (toControl == notAttachedUsersGridControl)
                    {
                        ProductionUserDepartment productionUserDepartment = row["Department"] as ProductionUserDepartment;
                        if (productionUserDepartment != null) _productionDepartment.ProductionUserDepartments.Remove(productionUserDepartment);
                        row["Department"] = null;
                    }
                    else if (toControl == attachedUsersGridControl)
                    {
                        int userID = (int)row["UserID"];
                        ProductionSysUser user = _allUsers.Find(u => u.UserID == userID);
                        ProductionUserDepartment productionUserDepartment = null;
                        if (user != null)
                        {
                            productionUserDepartment = new ProductionUserDepartment(_mUnitOfWork) { User = userID };
                            productionUserDepartment.Save();
                            _productionDepartment.ProductionUserDepartments.Add(productionUserDepartment);
                        }
                        row["Department"] = productionUserDepartment;
                    }
                }

                // Move the row
                toTable.ImportRow(row);
                // The source row is deleted only after ImportRow has copied its values.
                row.Delete();
                // Row counts have changed, so the buttons are refreshed.
                this.SetButtons();
            }
        }

        /// <summary>
        /// Each button is enabled only when its source grid has rows to move.
        /// </summary>
        public void SetButtons()
        {
            btnDelete.Enabled = attachedUsersGridView.DataRowCount > 0;
            btnAdd.Enabled = notAttachedUsersGridView.DataRowCount > 0;
        }
        #endregion Metody

        #region Eventy
        public void btnAdd_Click(object sender, EventArgs e)
        {
            int[] selectedRowHandles = notAttachedUsersGridView.GetSelectedRows();
            DataRow selectedRow = null;
            // Only the first selected handle is used; negative handles, which are not data rows,
            // leave selectedRow null and MoveRow returns.
            if (selectedRowHandles != null && selectedRowHandles[0] > -1) selectedRow = notAttachedUsersGridView.GetDataRow(selectedRowHandles[0]);
            this.MoveRow(selectedRow, attachedUsersGridControl);
        }

        public void btnDelete_Click(object sender, EventArgs e)
        {
            int[] selectedRowHandles = attachedUsersGridView.GetSelectedRows();
            DataRow selectedRow = null;
            if (selectedRowHandles != null && selectedRowHandles[0] > -1) selectedRow = attachedUsersGridView.GetDataRow(selectedRowHandles[0]);
            this.MoveRow(selectedRow, notAttachedUsersGridControl);
        }

        public void gridControl_DragDrop(object sender, DragEventArgs e)
        {
            GridControl targetGrid = sender as GridControl;
            // The payload is the DataRow passed to DoDragDrop in gridView_MouseMove. If sender is
            // not a GridControl, targetGrid is null and MoveRow does nothing.
            DataRow selectedRow = e.Data.GetData(typeof(DataRow)) as DataRow;

            this.MoveRow(selectedRow, targetGrid);
        }

        /// <summary>
        /// Only DataRow payloads are accepted, and only as a move.
        /// </summary>
        public void gridControl_DragOver(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(typeof(DataRow)))
                e.Effect = DragDropEffects.Move;
            else e.Effect = DragDropEffects.None;
        }

        /// <summary>
        /// A drag starts once the pointer leaves a DragSize rectangle centered on the press point.
        /// Example: with a 4x4 size and a press at (100,50), the rectangle covers x 98 to 101, so
        /// moving to (103,50) starts the drag.
        /// </summary>
        public void gridView_MouseMove(object sender, MouseEventArgs e)
        {
            GridView view = sender as GridView;
            if (e.Button == MouseButtons.Left && _downHitInfo != null)
            {
                Size dragSize = SystemInformation.DragSize;
                Rectangle dragRect = new Rectangle(new Point(_downHitInfo.HitPoint.X - dragSize.Width / 2,
                    _downHitInfo.HitPoint.Y - dragSize.Height / 2), dragSize);

                if (!dragRect.Contains(new Point(e.X, e.Y)))
                {
                    DataRow item = view.GetDataRow(_downHitInfo.RowHandle);
                    // DoDragDrop runs until the drop ends. The hit info is then cleared so that
                    // later moves do not start a second drag.
                    if (item != null) view.GridControl.DoDragDrop(item, DragDropEffects.Move);
                    _downHitInfo = null;
                    DXMouseEventArgs.GetMouseArgs(e).Handled = true;
                }
            }
        }

        public void gridView_MouseDown(object sender, MouseEventArgs e)
        {
            GridView view = sender as GridView;

            // Cleared first, so any press that does not qualify cancels a pending drag.
            _downHitInfo = null;
            GridHitInfo hitInfo = view.CalcHitInfo(new Point(e.X, e.Y));
            // A press with any modifier key held never starts a drag.
            if (ModifierKeys != Keys.None) return;
            // Only non-negative handles are data rows; group rows and headers do not start a drag.
            if (e.Button == MouseButtons.Left && hitInfo.RowHandle >= 0)
                _downHitInfo = hitInfo;
        }
        #endregion Eventy

        #region Designer generated code

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Disposes designer-created components before the base form cleanup.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Wymagana metoda obsługi projektanta — nie należy modyfikować 
        /// jej zawartości w edytorze kodu.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.btnOK = new DevExpress.XtraEditors.SimpleButton();
            this.leftGroupControl = new DevExpress.XtraEditors.GroupControl();
            this.notAttachedUsersGridControl = new DevExpress.XtraGrid.GridControl();
            this.notAttachedUsersGridView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.notAttachedUserIDGridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.notAttachedLoginGridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.notAttachedInactiveGridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.notAttachedAdminGridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.notAttachedDepartmentGridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.btnDelete = new DevExpress.XtraEditors.SimpleButton();
            this.btnAdd = new DevExpress.XtraEditors.SimpleButton();
            this.rigthGroupControl = new DevExpress.XtraEditors.GroupControl();
            this.attachedUsersGridControl = new DevExpress.XtraGrid.GridControl();
            this.attachedUsersGridView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.attachedUserIDGridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.attachedLoginGridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.attachedInactiveGridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.attachedAdminGridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.attachedDepartmentGridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.bottomPanelControl = new DevExpress.XtraEditors.PanelControl();
            this.middlePanelControl = new DevExpress.XtraEditors.PanelControl();
            this.layoutControl1 = new DevExpress.XtraLayout.LayoutControl();
            this.panelControl1 = new DevExpress.XtraEditors.PanelControl();
            this.layoutControlGroup1 = new DevExpress.XtraLayout.LayoutControlGroup();
            this.firstLayoutControlItem = new DevExpress.XtraLayout.LayoutControlItem();
            this.secondLayoutControlItem = new DevExpress.XtraLayout.LayoutControlItem();
            this.thirdLayoutControlItem = new DevExpress.XtraLayout.LayoutControlItem();
            ((System.ComponentModel.ISupportInitialize)(this.leftGroupControl)).BeginInit();
            this.leftGroupControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.notAttachedUsersGridControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.notAttachedUsersGridView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rigthGroupControl)).BeginInit();
            this.rigthGroupControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.attachedUsersGridControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.attachedUsersGridView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bottomPanelControl)).BeginInit();
            this.bottomPanelControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.middlePanelControl)).BeginInit();
            this.middlePanelControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl1)).BeginInit();
            this.layoutControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).BeginInit();
            this.panelControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.firstLayoutControlItem)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.secondLayoutControlItem)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.thirdLayoutControlItem)).BeginInit();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(597, 2);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "Anuluj";
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(517, 2);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 3;
            this.btnOK.Text = "OK";
            // 
            // leftGroupControl
            // 
            this.leftGroupControl.Controls.Add(this.notAttachedUsersGridControl);
            this.leftGroupControl.Location = new System.Drawing.Point(12, 12);
            this.leftGroupControl.Name = "leftGroupControl";
            this.leftGroupControl.Size = new System.Drawing.Size(276, 400);
            this.leftGroupControl.TabIndex = 0;
            this.leftGroupControl.Text = "Nieprzypisani";
            // 
            // notAttachedUsersGridControl
            // 
            this.notAttachedUsersGridControl.AllowDrop = true;
            this.notAttachedUsersGridControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.notAttachedUsersGridControl.Location = new System.Drawing.Point(2, 21);
            this.notAttachedUsersGridControl.MainView = this.notAttachedUsersGridView;
            this.notAttachedUsersGridControl.Name = "notAttachedUsersGridControl";
            this.notAttachedUsersGridControl.Size = new System.Drawing.Size(272, 377);
            this.notAttachedUsersGridControl.TabIndex = 0;
            this.notAttachedUsersGridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.notAttachedUsersGridView});
            // 
            // notAttachedUsersGridView
            // 
            this.notAttachedUsersGridView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.notAttachedUserIDGridColumn,
            this.notAttachedLoginGridColumn,
            this.notAttachedInactiveGridColumn,
            this.notAttachedAdminGridColumn,
            this.notAttachedDepartmentGridColumn});
            this.notAttachedUsersGridView.GridControl = this.notAttachedUsersGridControl;
            this.notAttachedUsersGridView.Name = "notAttachedUsersGridView";
            this.notAttachedUsersGridView.OptionsBehavior.AllowFixedGroups = DefaultBoolean.False;
            this.notAttachedUsersGridView.OptionsBehavior.Editable = false;
            this.notAttachedUsersGridView.OptionsBehavior.ReadOnly = true;
            this.notAttachedUsersGridView.OptionsCustomization.AllowGroup = false;
            this.notAttachedUsersGridView.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.notAttachedUsersGridView.OptionsView.ShowGroupPanel = false;
            // 
            // notAttachedUserIDGridColumn
            // 
            this.notAttachedUserIDGridColumn.Caption = "ID";
            this.notAttachedUserIDGridColumn.FieldName = "UserID";
            this.notAttachedUserIDGridColumn.Name = "notAttachedUserIDGridColumn";
            this.notAttachedUserIDGridColumn.OptionsColumn.AllowEdit = false;
            this.notAttachedUserIDGridColumn.OptionsColumn.ReadOnly = true;
            this.notAttachedUserIDGridColumn.OptionsFilter.AllowFilter = false;
            // 
            // notAttachedLoginGridColumn
            // 
            this.notAttachedLoginGridColumn.Caption = "Użytkownik";
            this.notAttachedLoginGridColumn.FieldName = "Login";
            this.notAttachedLoginGridColumn.Name = "notAttachedLoginGridColumn";
            this.notAttachedLoginGridColumn.OptionsColumn.AllowEdit = false;
            this.notAttachedLoginGridColumn.OptionsColumn.ReadOnly = true;
            this.notAttachedLoginGridColumn.OptionsFilter.AllowFilter = false;
            this.notAttachedLoginGridColumn.Visible = true;
            this.notAttachedLoginGridColumn.VisibleIndex = 0;
            // 
            // notAttachedInactiveGridColumn
            // 
            this.notAttachedInactiveGridColumn.Caption = "Nieaktywny";
            this.notAttachedInactiveGridColumn.FieldName = "Inactive";
            this.notAttachedInactiveGridColumn.Name = "notAttachedInactiveGridColumn";
            this.notAttachedInactiveGridColumn.OptionsColumn.AllowEdit = false;
            this.notAttachedInactiveGridColumn.OptionsColumn.ReadOnly = true;
            this.notAttachedInactiveGridColumn.OptionsFilter.AllowFilter = false;
            this.notAttachedInactiveGridColumn.Visible = true;
            this.notAttachedInactiveGridColumn.VisibleIndex = 1;
            // 
            // notAttachedAdminGridColumn
            // 
            this.notAttachedAdminGridColumn.Caption = "Admin";
            this.notAttachedAdminGridColumn.FieldName = "Admin";
            this.notAttachedAdminGridColumn.Name = "notAttachedAdminGridColumn";
            this.notAttachedAdminGridColumn.OptionsColumn.AllowEdit = false;
            this.notAttachedAdminGridColumn.OptionsColumn.ReadOnly = true;
            this.notAttachedAdminGridColumn.OptionsFilter.AllowFilter = false;
            this.notAttachedAdminGridColumn.Visible = true;
            this.notAttachedAdminGridColumn.VisibleIndex = 2;
            // 
            // notAttachedDepartmentGridColumn
            // 
            this.notAttachedDepartmentGridColumn.Caption = "Department";
            this.notAttachedDepartmentGridColumn.FieldName = "Department";
            this.notAttachedDepartmentGridColumn.Name = "notAttachedDepartmentGridColumn";
            this.notAttachedDepartmentGridColumn.OptionsColumn.AllowEdit = false;
            this.notAttachedDepartmentGridColumn.OptionsColumn.ReadOnly = true;
            this.notAttachedDepartmentGridColumn.OptionsFilter.AllowFilter = false;
            // 
            // btnDelete
            // 
            this.btnDelete.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.btnDelete.Enabled = false;
            this.btnDelete.Location = new System.Drawing.Point(13, 76);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(75, 23);
            this.btnDelete.TabIndex = 5;
            this.btnDelete.Text = "Usuń";
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // btnAdd
            // 
            this.btnAdd.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.btnAdd.Enabled = false;
            this.btnAdd.Location = new System.Drawing.Point(13, 47);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(75, 23);
            this.btnAdd.TabIndex = 4;
            this.btnAdd.Text = "Dodaj";
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // rigthGroupControl
            // 
            this.rigthGroupControl.Controls.Add(this.attachedUsersGridControl);
            this.rigthGroupControl.Location = new System.Drawing.Point(396, 12);
            this.rigthGroupControl.Name = "rigthGroupControl";
            this.rigthGroupControl.Size = new System.Drawing.Size(276, 400);
            this.rigthGroupControl.TabIndex = 0;
            this.rigthGroupControl.Text = "Przypisani";
            // 
            // attachedUsersGridControl
            // 
            this.attachedUsersGridControl.AllowDrop = true;
            this.attachedUsersGridControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.attachedUsersGridControl.Location = new System.Drawing.Point(2, 21);
            this.attachedUsersGridControl.MainView = this.attachedUsersGridView;
            this.attachedUsersGridControl.Name = "attachedUsersGridControl";
            this.attachedUsersGridControl.Size = new System.Drawing.Size(272, 377);
            this.attachedUsersGridControl.TabIndex = 1;
            this.attachedUsersGridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.attachedUsersGridView});
            // 
            // attachedUsersGridView
            // 
            this.attachedUsersGridView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.attachedUserIDGridColumn,
            this.attachedLoginGridColumn,
            this.attachedInactiveGridColumn,
            this.attachedAdminGridColumn,
            this.attachedDepartmentGridColumn});
            this.attachedUsersGridView.GridControl = this.attachedUsersGridControl;
            this.attachedUsersGridView.Name = "attachedUsersGridView";
            this.attachedUsersGridView.OptionsBehavior.AllowFixedGroups = DefaultBoolean.False;
            this.attachedUsersGridView.OptionsBehavior.Editable = false;
            this.attachedUsersGridView.OptionsBehavior.ReadOnly = true;
            this.attachedUsersGridView.OptionsCustomization.AllowGroup = false;
            this.attachedUsersGridView.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.attachedUsersGridView.OptionsView.ShowGroupPanel = false;
            // 
            // attachedUserIDGridColumn
            // 
            this.attachedUserIDGridColumn.Caption = "ID";
            this.attachedUserIDGridColumn.FieldName = "UserID";
            this.attachedUserIDGridColumn.Name = "attachedUserIDGridColumn";
            this.attachedUserIDGridColumn.OptionsColumn.AllowEdit = false;
            this.attachedUserIDGridColumn.OptionsColumn.ReadOnly = true;
            this.attachedUserIDGridColumn.OptionsFilter.AllowFilter = false;
            // 
            // attachedLoginGridColumn
            // 
            this.attachedLoginGridColumn.Caption = "Użytkownik";
            this.attachedLoginGridColumn.FieldName = "Login";
            this.attachedLoginGridColumn.Name = "attachedLoginGridColumn";
            this.attachedLoginGridColumn.OptionsColumn.AllowEdit = false;
            this.attachedLoginGridColumn.OptionsColumn.ReadOnly = true;
            this.attachedLoginGridColumn.OptionsFilter.AllowFilter = false;
            this.attachedLoginGridColumn.Visible = true;
            this.attachedLoginGridColumn.VisibleIndex = 0;
            // 
            // attachedInactiveGridColumn
            // 
            this.attachedInactiveGridColumn.Caption = "Nieaktywny";
            this.attachedInactiveGridColumn.FieldName = "Inactive";
            this.attachedInactiveGridColumn.Name = "attachedInactiveGridColumn";
            this.attachedInactiveGridColumn.OptionsColumn.AllowEdit = false;
            this.attachedInactiveGridColumn.OptionsColumn.ReadOnly = true;
            this.attachedInactiveGridColumn.OptionsFilter.AllowFilter = false;
            this.attachedInactiveGridColumn.Visible = true;
            this.attachedInactiveGridColumn.VisibleIndex = 1;
            // 
            // attachedAdminGridColumn
            // 
            this.attachedAdminGridColumn.Caption = "Admin";
            this.attachedAdminGridColumn.FieldName = "Admin";
            this.attachedAdminGridColumn.Name = "attachedAdminGridColumn";
            this.attachedAdminGridColumn.OptionsColumn.AllowEdit = false;
            this.attachedAdminGridColumn.OptionsColumn.ReadOnly = true;
            this.attachedAdminGridColumn.OptionsFilter.AllowFilter = false;
            this.attachedAdminGridColumn.Visible = true;
            this.attachedAdminGridColumn.VisibleIndex = 2;
            // 
            // attachedDepartmentGridColumn
            // 
            this.attachedDepartmentGridColumn.Caption = "Department";
            this.attachedDepartmentGridColumn.FieldName = "Department";
            this.attachedDepartmentGridColumn.Name = "attachedDepartmentGridColumn";
            this.attachedDepartmentGridColumn.OptionsColumn.AllowEdit = false;
            this.attachedDepartmentGridColumn.OptionsColumn.ReadOnly = true;
            this.attachedDepartmentGridColumn.OptionsFilter.AllowFilter = false;
            // 
            // bottomPanelControl
            // 
            this.bottomPanelControl.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.bottomPanelControl.Controls.Add(this.btnOK);
            this.bottomPanelControl.Controls.Add(this.btnCancel);
            this.bottomPanelControl.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.bottomPanelControl.Location = new System.Drawing.Point(0, 424);
            this.bottomPanelControl.Name = "bottomPanelControl";
            this.bottomPanelControl.Size = new System.Drawing.Size(684, 37);
            this.bottomPanelControl.TabIndex = 12;
            // 
            // middlePanelControl
            // 
            this.middlePanelControl.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.middlePanelControl.Controls.Add(this.layoutControl1);
            this.middlePanelControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.middlePanelControl.Location = new System.Drawing.Point(0, 0);
            this.middlePanelControl.Name = "middlePanelControl";
            this.middlePanelControl.Size = new System.Drawing.Size(684, 424);
            this.middlePanelControl.TabIndex = 13;
            // 
            // layoutControl1
            // 
            this.layoutControl1.Controls.Add(this.rigthGroupControl);
            this.layoutControl1.Controls.Add(this.panelControl1);
            this.layoutControl1.Controls.Add(this.leftGroupControl);
            this.layoutControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.layoutControl1.Location = new System.Drawing.Point(0, 0);
            this.layoutControl1.Name = "layoutControl1";
            this.layoutControl1.OptionsCustomizationForm.DesignTimeCustomizationFormPositionAndSize = new System.Drawing.Rectangle(2050, 357, 250, 350);
            this.layoutControl1.Root = this.layoutControlGroup1;
            this.layoutControl1.Size = new System.Drawing.Size(684, 424);
            this.layoutControl1.TabIndex = 0;
            this.layoutControl1.Text = "layoutControl1";
            // 
            // panelControl1
            // 
            this.panelControl1.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelControl1.Controls.Add(this.btnDelete);
            this.panelControl1.Controls.Add(this.btnAdd);
            this.panelControl1.Location = new System.Drawing.Point(292, 12);
            this.panelControl1.MaximumSize = new System.Drawing.Size(100, 0);
            this.panelControl1.MinimumSize = new System.Drawing.Size(100, 0);
            this.panelControl1.Name = "panelControl1";
            this.panelControl1.Size = new System.Drawing.Size(100, 400);
            this.panelControl1.TabIndex = 4;
            // 
            // layoutControlGroup1
            // 
            this.layoutControlGroup1.CustomizationFormText = "Root";
            this.layoutControlGroup1.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            this.layoutControlGroup1.GroupBordersVisible = false;
            this.layoutControlGroup1.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.firstLayoutControlItem,
            this.secondLayoutControlItem,
            this.thirdLayoutControlItem});
            this.layoutControlGroup1.Location = new System.Drawing.Point(0, 0);
            this.layoutControlGroup1.Name = "Root";
            this.layoutControlGroup1.Size = new System.Drawing.Size(684, 424);
            this.layoutControlGroup1.Text = "Root";
            this.layoutControlGroup1.TextVisible = false;
            // 
            // firstLayoutControlItem
            // 
            this.firstLayoutControlItem.Control = this.leftGroupControl;
            this.firstLayoutControlItem.CustomizationFormText = "firstLayoutControlItem";
            this.firstLayoutControlItem.Location = new System.Drawing.Point(0, 0);
            this.firstLayoutControlItem.Name = "firstLayoutControlItem";
            this.firstLayoutControlItem.Size = new System.Drawing.Size(280, 404);
            this.firstLayoutControlItem.Text = "firstLayoutControlItem";
            this.firstLayoutControlItem.TextSize = new System.Drawing.Size(0, 0);
            this.firstLayoutControlItem.TextToControlDistance = 0;
            this.firstLayoutControlItem.TextVisible = false;
            // 
            // secondLayoutControlItem
            // 
            this.secondLayoutControlItem.Control = this.panelControl1;
            this.secondLayoutControlItem.CustomizationFormText = "secondLayoutControlItem";
            this.secondLayoutControlItem.FillControlToClientArea = false;
            this.secondLayoutControlItem.Location = new System.Drawing.Point(280, 0);
            this.secondLayoutControlItem.Name = "secondLayoutControlItem";
            this.secondLayoutControlItem.Size = new System.Drawing.Size(104, 404);
            this.secondLayoutControlItem.Text = "secondLayoutControlItem";
            this.secondLayoutControlItem.TextSize = new System.Drawing.Size(0, 0);
            this.secondLayoutControlItem.TextToControlDistance = 0;
            this.secondLayoutControlItem.TextVisible = false;
            // 
            // thirdLayoutControlItem
            // 
            this.thirdLayoutControlItem.Control = this.rigthGroupControl;
            this.thirdLayoutControlItem.CustomizationFormText = "thirdLayoutControlItem";
            this.thirdLayoutControlItem.Location = new System.Drawing.Point(384, 0);
            this.thirdLayoutControlItem.Name = "thirdLayoutControlItem";
            this.thirdLayoutControlItem.Size = new System.Drawing.Size(280, 404);
            this.thirdLayoutControlItem.Text = "thirdLayoutControlItem";
            this.thirdLayoutControlItem.TextSize = new System.Drawing.Size(0, 0);
            this.thirdLayoutControlItem.TextToControlDistance = 0;
            this.thirdLayoutControlItem.TextVisible = false;
            // 
            // frmProductionUserDepartment
            // 
            this.Appearance.Options.UseFont = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(684, 461);
            this.Controls.Add(this.middlePanelControl);
            this.Controls.Add(this.bottomPanelControl);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "frmProductionUserDepartment";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Użytkownicy";
            ((System.ComponentModel.ISupportInitialize)(this.leftGroupControl)).EndInit();
            this.leftGroupControl.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.notAttachedUsersGridControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.notAttachedUsersGridView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rigthGroupControl)).EndInit();
            this.rigthGroupControl.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.attachedUsersGridControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.attachedUsersGridView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bottomPanelControl)).EndInit();
            this.bottomPanelControl.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.middlePanelControl)).EndInit();
            this.middlePanelControl.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl1)).EndInit();
            this.layoutControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).EndInit();
            this.panelControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.firstLayoutControlItem)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.secondLayoutControlItem)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.thirdLayoutControlItem)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}

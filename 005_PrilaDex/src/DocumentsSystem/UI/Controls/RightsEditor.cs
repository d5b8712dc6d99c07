/*
 * Loads one user's permission rows into a typed table, renders them as stacked RightsGroupPanel
 * controls, and saves or rolls back the edits. Setting UserId fetches the table through
 * ListedUserService, and _DisplayTable then rebuilds every child panel from it. Grouped mode makes
 * one panel per ElementKindName; the other mode makes a single headerless panel. Bulk check,
 * uncheck and reverse commands are passed to the group panels. SaveRights writes _table back
 * through the service, and RejectChanges restores _table and redraws it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Symfonia.Common.Defs;

using PrilaDex.DocumentsSystem.Services.Facades;
using PrilaDex.DocumentsSystem;
using Symfonia.Common.Users;
using static Symfonia.Common.Users.DSDefPermissions;
using Symfonia.Common.Users.UI.Properties;

namespace PrilaDex.DocumentsSystem.UI.Controls
{
    /// <summary>
    /// Uses one auto-sized column, and each table row holds exactly one group panel.
    /// </summary>
    public class RightsEditor : TableLayoutPanel
    {
        /// <summary>
        /// Sort expression given to DataTable.Select, so rows arrive ordered by SetName and then
        /// OperationName, both ascending, before they are split into groups.
        /// </summary>
        string _sortOrder = "SetName asc, OperationName asc";
        private IIdentifier _userId;
        /// <summary>
        /// The panels receive the table's own DataRow objects from Select, not copies, so
        /// SaveRights and RejectChanges act on the same rows the panels show.
        /// </summary>
        private DefPermissionsDataTable _table;
        /// <summary>
        /// True groups rows by ElementKindName; false puts every row in one panel without a header.
        /// </summary>
        private bool _displayInGroups = true;

        Color _groupHeaderColor = Color.DarkBlue;
        Color _groupHeaderForeColor = Color.White;
        Font _groupHeaderFont = Control.DefaultFont;
        /// <summary>
        /// The sizes below are copied into each new group panel by _CreateNewGroupPanel.
        /// </summary>
        float _groupIndentionSize = 20;
        float _operationCellSize = 300;
        float _checkBoxCellSize = 20;
        Color _rowBackColor=Color.Azure;
        Color _rowForeColor=Color.Black;
        Color _marginColor=Color.FromArgb(224,224,224);
        float _rowHeight = 20;                

        private ContextMenuStrip cmsRightPanel;
        private ToolStripMenuItem CheckAllItem;
        private ToolStripMenuItem UncheckAllItem;
        private IContainer components = null;

        /// <summary>
        /// Raised each time any group panel reports a row edit.
        /// </summary>
        public event NotifyEventHandler PermisionChanged;



        #region konstruktors

        /// <summary>
        /// Konstruujemy edytor uprawnień z podwójnym buforowaniem
        /// </summary>
        public RightsEditor()
            : base()
        {
            // Double buffering cuts flicker when _DisplayTable clears and re-adds all child
            // controls.
            this.DoubleBuffered = true;
            InitializeComponent();
            // The 1-pixel bottom padding leaves room for the border line drawn in
            // OnPaintBackground.
            Padding = new Padding(0, 0, 0, 1);

            // Replaces any column styles with a single auto-sized column for the stacked panels.
            this.ColumnStyles.Clear();            
            ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
        }
        #endregion


        #region Rysowanie dolnej krawędzi ramki
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            base.OnPaintBackground(e);            
            // Draws a 1-pixel ControlDark line along the bottom edge, on top of the normal
            // background.
            e.Graphics.DrawLine(new Pen(SystemColors.ControlDark), 0, Height - 1, Width - 1, Height - 1);
        }
        #endregion

        private void SetEnability()
        {

        }
        /// <summary>
        /// zachowuje tabelę uprawnień użytkownika edytowaną w komponencie.
        /// </summary>
        internal IResult SaveRights()
        {
            // Errors are gathered in the result and returned, not thrown.
            CResult result = new CResult("RightsEditor.SaveRights");

            try
            {
                // Check merges the service's result into this one, so the caller sees its errors
                // under this result.
                if (result.Check(ListedUserService.SetPermissionForUser(UserId, _table)).Error)
                    return result;                
            }
            catch (Exception e)
            {
                // An exception from the service is added to the result instead of escaping to the
                // caller.
                result.Add(e);
            }
            return result;
        }

        internal IResult RejectChanges()
        {
            CResult result = new CResult("RightsEditor.RejectChanges");
            try
            {                                
                // GetChanges returns null when no row was added, modified or deleted, so the
                // rebuild runs only when there is something to undo.
                if (_table != null && _table.GetChanges()!=null)
                {
                    this.SuspendLayout();
                    // Restores every row's original values. The rebuild after it makes the panels
                    // show the restored state, and suspended layout lets the new controls lay out
                    // once.
                    _table.RejectChanges();
                    _DisplayTable();
                    this.ResumeLayout();
                }
            }
            catch (Exception e)
            {
                result.Add(e);
            }
            return result;
        }

        internal void CheckAllRights()
        {
            // With no table or no rows there is nothing to check, so the method returns at once.
            if (_table == null || _table.Count==0)
                return;

            // Only RightsGroupPanel children get the command; any other child control is skipped.
            foreach (Control rightsGP in Controls)
                if (rightsGP is RightsGroupPanel)
                    ((RightsGroupPanel)rightsGP).CheckAllRights();
         
        }

        internal void UncheckAllRights()
        {
            if (_table == null || _table.Count == 0)
                return;

            foreach (Control rightsGP in Controls)
                if (rightsGP is RightsGroupPanel)
                    ((RightsGroupPanel)rightsGP).UncheckAllRights();            
        }

        internal void ReverseCheckRights()
        {
            if (_table == null || _table.Count == 0)
                return;

            foreach (Control rightsGP in Controls)
                if (rightsGP is RightsGroupPanel)
                    ((RightsGroupPanel)rightsGP).ReverseCheckRights();
        }

        /// <summary>
        /// Rebuilds from scratch: it drops all row styles and child panels, then adds new panels
        /// for the current _table. A null table leaves the editor empty.
        /// </summary>
        private void _DisplayTable()
        {
            SetEnability();
            this.RowStyles.Clear();           
                        
            this.Controls.Clear();
            if (_table != null)
            {                
                if (_displayInGroups)
                {
                    // Maps each ElementKindName to its rows in sorted order; rows of kinds A, B, A
                    // give two entries, with A holding two rows.
                    Dictionary<string, List<DefPermissionsRow>> map = new Dictionary<string, List<DefPermissionsRow>>();
                    foreach (DataRow rightRow in _table.Select("",_sortOrder))
                    {
                        DefPermissionsRow r = (DefPermissionsRow)rightRow;
                        if (!map.ContainsKey(r.ElementKindName))
                            map.Add(r.ElementKindName, new List<DefPermissionsRow>());
                        map[r.ElementKindName].Add(r);
                    }
                    foreach (KeyValuePair<string, List<DefPermissionsRow>> kvp in map)
                    {
                        RightsGroupPanel rg = _CreateNewGroupPanel(kvp.Key, kvp.Value, true);
                        this.RowStyles.Add(new RowStyle(SizeType.AutoSize));
                        // The panel goes into column 0 of the row style just added, so the third
                        // panel lands in row 2.
                        this.Controls.Add(rg, 0, RowStyles.Count - 1);
                    }                    
                }
                else
                {
                    List<DefPermissionsRow> list = new List<DefPermissionsRow>();                    
                    foreach (DataRow rightRow in _table.Select("", _sortOrder))
                    {
                        DefPermissionsRow r = (DefPermissionsRow)rightRow;
                        list.Add(r);
                    }
                    // One panel holds all rows, so the group name is empty and the header is
                    // hidden.
                    RightsGroupPanel rg = _CreateNewGroupPanel("", list, true);
                    rg.ShowHeader = false;                    

                    this.RowStyles.Add(new RowStyle(SizeType.AutoSize));
                    this.Controls.Add(rg, 0, RowStyles.Count - 1);                    
                }
            }
        }

        /// <summary>
        /// Copies the editor's current size settings into the new panel and subscribes to its
        /// events, so size changes reach panels only when they are rebuilt.
        /// </summary>
        private RightsGroupPanel _CreateNewGroupPanel(string groupName, List<DefPermissionsRow> rightsList, bool showRows)
        {
            RightsGroupPanel rgp = new RightsGroupPanel();
            rgp.GroupIndentionSize = _groupIndentionSize;
            rgp.OperationCellSize = _operationCellSize;
            rgp.CheckBoxColumnSize = _checkBoxCellSize;
            rgp.RowHeight = RowHeight;
            rgp.ShowRows = showRows;
            rgp.GroupName = groupName;
            rgp.OperationRights = rightsList;
            rgp.HeightChanged += OnGroupPanelHeightChangedNotifyEventHandler;
            rgp.RowEdited += OnGroupPanelRowEditedNotifyEventHandler;
            return rgp;
        }

        private void OnGroupPanelRowEditedNotifyEventHandler()
        {
            // Checked for null because the event may have no subscribers.
            if (PermisionChanged != null)
                this.PermisionChanged();
        }
        private void OnGroupPanelHeightChangedNotifyEventHandler()
        {
        }


        private void CheckAllItem_Click(object sender, EventArgs e)
        {
            CheckAllRights();            
        }

        private void UncheckAllItem_Click(object sender, EventArgs e)
        {
            UncheckAllRights();
        }



        #region propertisy

        public UserRightEditorState SelectionState
        {
            get {
                // With no table or no rows the state is unknown.
                if (_table == null || _table.Count == 0)
                    return UserRightEditorState.unknown;
                int checkedCount = 0;
                int uCheckedCount = 0;
                foreach (DefPermissionsRow def in _table)
                {
                    // A PermissionGranted of zero counts as unchecked, and any other value counts
                    // as checked.
                    if (def.PermissionGranted == 0)
                        uCheckedCount++;
                    else 
                        checkedCount++;
                    // Stops at the first point where both kinds have been seen; for values 1, 0, 1
                    // it returns mixed after the second row.
                    if (checkedCount > 0 && uCheckedCount > 0)
                        return UserRightEditorState.mixed;
                }
                if (checkedCount > 0)
                    return UserRightEditorState.allChecked;
                return UserRightEditorState.noneChecked;
            }
            set
            {
                // Only allChecked and noneChecked trigger an action; assigning mixed or unknown
                // changes nothing.
                if (value == UserRightEditorState.allChecked)
                    CheckAllRights();
                if (value == UserRightEditorState.noneChecked)
                    UncheckAllRights();                
            }
        }

        public IIdentifier UserId
        {
            get { return _userId; }
            set 
            {
                _userId = value;
                if (value != null)
                {
                    // The service fills _table through the out parameter. On error a message is
                    // shown and the display is not rebuilt.
                    if (ListedUserService.GetPermissionForUser(_userId, out _table).Error)
                    { 
                        Messenger.ShowError("Wystąpił błąd podczas pobierania uprawnień użytkownika");
                        return;
                    }
                }
                else
                    _table = null;
                _DisplayTable(); 
            }
        }

        public DefPermissionsDataTable Table
        {
            get { return _table; }
            set 
            { 
                // Assigning a table directly skips the service and rebuilds the display from the
                // given rows.
                _table = value;
                _DisplayTable();
            }
        }


        public bool DisplayInGroups
        {
            get { return _displayInGroups; }
            set 
            {
                // Rebuilds only when the mode actually changes.
                if (_displayInGroups != value)
                {
                    this.SuspendLayout();
                    _displayInGroups = value;
                    _DisplayTable();
                    this.ResumeLayout();
                }
            }
        }


        #region wizualne

        [Category("Fonts")]
        public Font GroupHeaderFont
        {
            get { return _groupHeaderFont; }
            set { _groupHeaderFont = value; }
        }

        [Category("Size")]
        public float GroupIndentionSize
        {
            get { return _groupIndentionSize; }
            set { _groupIndentionSize = value; }
        }


        [Category("Size")]
        public float OperationCellSize
        {
            get { return _operationCellSize; }
            set { _operationCellSize = value; }
        }

        [Category("Size")]
        public float RowHeight
        {
            get { return _rowHeight; }
            set { _rowHeight = value; }
        }


        [Category("Size")]
        public float CheckBoxColumnSize
        {
            get { return _checkBoxCellSize; }
            set { _checkBoxCellSize = value; }
        }


        [Category("Colors")]
        public Color RowBackColor
        {
            get { return _rowBackColor; }
            set { _rowBackColor = value; }
        }

        [Category("Colors")]
        public Color RowForeColor
        {
            get { return _rowForeColor; }
            set { _rowForeColor = value; }
        }

        [Category("Colors")]
        public Color MarginColor
        {
            get { return _marginColor; }
            set { _marginColor = value; }
        }

        [Category("Colors")]
        public Color GroupHeaderColor
        {
            get { return _groupHeaderColor; }
            set { 
                // Every assignment rebuilds the whole display, even when the color is unchanged.
                this.SuspendLayout();
                _groupHeaderColor = value;
                _DisplayTable();
                this.ResumeLayout();
            }
        }

        [Category("Colors")]
        public Color GroupHeaderForeColor
        {
            get { return _groupHeaderForeColor; }
            set
            {
                this.SuspendLayout();
                _groupHeaderForeColor = value;
                _DisplayTable();
                this.ResumeLayout();
            }
        }

        #endregion


        #endregion


        #region Visual

        protected override void Dispose(bool disposing)
        {
            // Disposing the container also disposes the context menu created with it.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the context menu that is attached as this control's ContextMenuStrip, with Ctrl+A
        /// for check all and Ctrl+Shift+A for uncheck all.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.cmsRightPanel = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.CheckAllItem = new System.Windows.Forms.ToolStripMenuItem();
            this.UncheckAllItem = new System.Windows.Forms.ToolStripMenuItem();
            this.cmsRightPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // cmsRightPanel
            // 
            this.cmsRightPanel.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.CheckAllItem,
            this.UncheckAllItem});
            this.cmsRightPanel.Name = "cmsRightPanel";
            this.cmsRightPanel.Size = new System.Drawing.Size(246, 48);
            // 
            // CheckAllItem
            // 
            this.CheckAllItem.Name = "CheckAllItem";
            this.CheckAllItem.ShortcutKeys = System.Windows.Forms.Keys.A | System.Windows.Forms.Keys.Control;
            this.CheckAllItem.Size = new System.Drawing.Size(245, 22);
            this.CheckAllItem.Text = "Zaznacz wszystkie";
            this.CheckAllItem.Click += new System.EventHandler(this.CheckAllItem_Click);
            // 
            // UncheckAllItem
            // 
            this.UncheckAllItem.Name = "UncheckAllItem";
            this.UncheckAllItem.ShortcutKeys = System.Windows.Forms.Keys.A | System.Windows.Forms.Keys.Shift 
            | System.Windows.Forms.Keys.Control;
            this.UncheckAllItem.Size = new System.Drawing.Size(245, 22);
            this.UncheckAllItem.Text = "Odznacz wszystkie";
            this.UncheckAllItem.Click += new System.EventHandler(this.UncheckAllItem_Click);
            // 
            // RightsEditor
            // 
            this.ContextMenuStrip = this.cmsRightPanel;
            this.cmsRightPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}

/*
 * A collapsible panel for one group of permissions: a header with a plus/minus toggle and the
 * group name, and below it a two-column table with an operation label and a checkbox for each row.
 * Assigning OperationRights clears the table and rebuilds one table row per DefPermissionsRow
 * through _AddOperation. Each checkbox keeps its row in Tag, so ticking it writes
 * PermissionGranted back into that same row object and raises RowEdited. The header toggle and
 * ShowRows hide or show the table and adjust the margin padding, and the size properties keep the
 * inner table's column widths in step with the outer layout.
 */
namespace PrilaDex.DocumentsSystem.UI.Controls
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using Symfonia.Common.Users;
    using PrilaDex.UI.Controls;
    using PrilaDex.UI.Presentation;
    using DefPermissionsRow = Symfonia.Common.Users.DSDefPermissions.DefPermissionsRow;
    
    public partial class RightsGroupPanel : UserControl
    {
        private String groupByPropertyName;
        private String descriptionPropertyName;
        private String valuePropertyName;
        /// <summary>
        /// Read only while rows are being built, so a new value affects only rows added by a later
        /// OperationRights assignment.
        /// </summary>
        private float rowHeight = 20;
        /// <summary>
        /// Stays null until OperationRights is assigned; the control holds the caller's list
        /// itself, and checkbox edits change its rows in place.
        /// </summary>
        private List<DefPermissionsRow> _operationsRights = null;


        /// <summary>
        /// Constructor.
        /// </summary>
        public RightsGroupPanel()
        {
            _InitializeControlStyle();
            // With AddRows, placing a control in a row index past the current RowCount makes the
            // table grow instead of failing, which _AddOperation relies on.
            this.tabRights.GrowStyle = TableLayoutPanelGrowStyle.AddRows;
        }

        /// <summary>
        /// Initializes form components and it's controls style.
        /// </summary>
        private void _InitializeControlStyle()
        {
            // Must run first, because the presentation calls below need pHeader, tabRights and
            // pMargin to exist.
            InitializeComponent();

            ControlPresentationManager.PerformSimplePresentation(pHeader, SpecificAppElementKind.GridContainer_GroupHeader);
            ControlPresentationManager.PerformSimplePresentation(tabRights, SpecificAppElementKind.GridContainer_RowsTable);
            ControlPresentationManager.PerformSimplePresentation(pMargin, SpecificAppElementKind.GridContainer_GroupMargin);
        }

        /// <summary>
        /// Appends a row style and then places the label in column 0 and the checkbox in column 1
        /// of that new last row. The setter clears RowStyles beforehand, so the first call uses row
        /// 0 and the third call uses row 2.
        /// </summary>
        private void _AddOperation(DefPermissionsRow r)
        {
            tabRights.RowStyles.Add(new RowStyle(SizeType.Absolute, rowHeight));

            var lbOperationName = new System.Windows.Forms.Label();
            lbOperationName.Dock = DockStyle.Fill;
            lbOperationName.Text = r.OperationName;
            lbOperationName.TextAlign = ContentAlignment.MiddleLeft;
            // Each label gets its own ToolTip, which shows OperationDesc when the label is
            // hovered.
            var toolTip = new ToolTip();
            toolTip.BackColor = Color.Yellow;          // tlo dymka
            toolTip.SetToolTip(lbOperationName, r.OperationDesc);


            tabRights.Controls.Add(lbOperationName, 0, tabRights.RowStyles.Count - 1);

            var cbCheckBox = new CheckBox();
            cbCheckBox.Tag = r;
            // Any nonzero value counts as granted. Checked is set before the handler is attached,
            // so the initial state does not raise RowEdited.
            cbCheckBox.Checked = r.PermissionGranted != 0;
            cbCheckBox.Text = "";
            cbCheckBox.CheckedChanged += OnCheckBoxCheckedChangedEventArgs;
            cbCheckBox.GotFocus += OnCheckBoxGotFocusEventArgs;
            cbCheckBox.LostFocus += OnCheckBoxLostFocusEventArgs;
            cbCheckBox.Dock = DockStyle.Fill;
            // The admin check is evaluated once per row when the row is built. Later role changes
            // do not affect checkboxes that already exist.
            cbCheckBox.Enabled = FRoles.HasAdminRole().Success;
            tabRights.Controls.Add(cbCheckBox, 1, tabRights.RowStyles.Count - 1);

            tabRights.Refresh();
        }
        
        /// <summary>
        /// Ticks every checkbox in the table, including disabled ones. CheckedChanged, and so
        /// RowEdited, fires only for boxes whose state actually changes.
        /// </summary>
        internal void CheckAllRights()
        {
            foreach (Control ctrl in tabRights.Controls)
            {
                if (ctrl is CheckBox)
                {
                    ((CheckBox)ctrl).Checked = true;
                }
            }
        }
        
        internal void UncheckAllRights()
        {
            foreach (Control ctrl in tabRights.Controls)
            {
                if (ctrl is CheckBox)
                {
                    ((CheckBox)ctrl).Checked = false;
                }
            }
        }

        /// <summary>
        /// Every checkbox flips, so each one updates its row and raises RowEdited once.
        /// </summary>
        internal void ReverseCheckRights()
        {
            foreach (Control ctrl in tabRights.Controls)
                if (ctrl is CheckBox)
                    ((CheckBox)ctrl).Checked = !((CheckBox)ctrl).Checked;
        }

        /// <summary>
        /// Writes the checkbox state back to the row stored in Tag as exactly 1 or 0. Controls
        /// without a DefPermissionsRow tag are ignored.
        /// </summary>
        private void OnCheckBoxCheckedChangedEventArgs(Object sender, EventArgs e)
        {
            CheckBox cb = sender as CheckBox;
            if (cb == null)
                return;
            DefPermissionsRow row = cb.Tag as DefPermissionsRow;
            if (row != null)
            {
                row.PermissionGranted = cb.Checked ? (byte)1 : (byte)0;
                // RowEdited fires after the row has been updated, so handlers already see the new
                // PermissionGranted value.
                if (RowEdited != null)
                    RowEdited();
            }
        }
        
        /// <summary>
        /// Collapses or expands the rows depending on the current toggle state. Layout is suspended
        /// so that the visibility and padding changes are applied in one pass.
        /// </summary>
        private void plusMinusButton_Click(Object sender, EventArgs e)
        {
            tlpMain.SuspendLayout();
            if (plusMinusButton.State == PlusMinusSquareState.Plus)
            {
                // The expanded state re-enables tab stops and restores the 1-pixel top padding,
                // which lets the ControlDark border panel show as a line above the margin.
                TabStop = true;
                tabRights.Visible = true;
                plusMinusButton.State = PlusMinusSquareState.Minus;
                if (HeightChanged != null)
                    HeightChanged();
                this.pMarginBorder.Padding = new Padding(0, 1, 0, 0);
            }
            else
            {
                // The collapsed state removes the tab stop and the top padding, so no separator
                // line is left under the header.
                TabStop = false;
                tabRights.Visible = false;
                plusMinusButton.State = PlusMinusSquareState.Plus;
                if (HeightChanged != null)
                    HeightChanged();
                this.pMarginBorder.Padding = new Padding(0, 0, 0, 0);
            }
            tlpMain.ResumeLayout();
        }
        
        /// <summary>
        /// Highlights the focused checkbox. On losing focus the back colour is set to white, not to
        /// whatever it was before.
        /// </summary>
        private void OnCheckBoxGotFocusEventArgs(Object sender, EventArgs e)
        {
            CheckBox cb = sender as CheckBox;
            if (cb != null)
                cb.BackColor = SystemColors.Highlight;
        }
        
        private void OnCheckBoxLostFocusEventArgs(Object sender, EventArgs e)
        {
            CheckBox cb = sender as CheckBox;
            if (cb != null)
                cb.BackColor = Color.White;
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            base.OnPaintBackground(e);
        }

        #region Properties

        [Category("Colors")]
        public Color RowBackColor
        {
            get
            {
                return tabRights.BackColor;
            }
            set
            {
                tabRights.BackColor = value;
            }
        }
        
        [Category("Colors")]
        public Color RowForeColor
        {
            get
            {
                return tabRights.ForeColor;
            }
            set
            {
                tabRights.ForeColor = value;
            }
        }
        
        [Category("Colors")]
        public Color MarginColor
        {
            get
            {
                return pMargin.BackColor;
            }
            set
            {
                pMargin.BackColor = value;
            }
        }
        
        [Category("Colors")]
        public Color GroupHeaderColor
        {
            get
            {
                return pHeader.BackColor;
            }
            set
            {
                pHeader.BackColor = value;
            }
        }
        
        [Category("Colors")]
        public Color GroupHeaderForeColor
        {
            get
            {
                return pHeader.ForeColor;
            }
            set
            {
                pHeader.ForeColor = value;
            }
        }
        
        public Image GroupHederImage
        {
            get
            {
                return pHeader.BackgroundImage;
            }
            set
            {
                pHeader.BackgroundImage = value;
            }
        }
        
        /// <summary>
        /// Only rows built after this is set use the new height; existing row styles keep their old
        /// height.
        /// </summary>
        [Category("Size")]
        public float RowHeight
        {
            get
            {
                return rowHeight;
            }
            set
            {
                rowHeight = value;
            }
        }
        
        /// <summary>
        /// Width of the outer layout's left indent column, which holds the coloured margin strip
        /// (20 by default).
        /// </summary>
        [Category("Size")]
        public float GroupIndentionSize
        {
            get
            {
                return tlpMain.ColumnStyles[0].Width;
            }
            set
            {
                tlpMain.ColumnStyles[0].Width = value;
            }
        }
        
        /// <summary>
        /// Besides the inner column, this also resizes the outer content column to the operation
        /// width plus the checkbox width plus 3. For example, 400 and 92 give 495.
        /// </summary>
        [Category("Size")]
        public float OperationCellSize
        {
            get
            {
                return tabRights.ColumnStyles[0].Width;
            }
            set
            {
                tabRights.ColumnStyles[0].SizeType = SizeType.Absolute;
                tabRights.ColumnStyles[0].Width = value;
                tlpMain.ColumnStyles[1].Width = value + CheckBoxColumnSize + 3;
            }
        }
        
        /// <summary>
        /// Uses the same sum as OperationCellSize, so setting either property recomputes the outer
        /// column from both widths.
        /// </summary>
        [Category("Size")]
        public float CheckBoxColumnSize
        {
            get
            {
                return tabRights.ColumnStyles[1].Width;
            }
            set
            {
                tabRights.ColumnStyles[1].Width = value;
                tlpMain.ColumnStyles[1].Width = value + OperationCellSize + 3;
            }
        }
        
        [Category("Font")]
        public Font GroupHeaderFont
        {
            get
            {
                return pHeader.Font;
            }
            set
            {
                pHeader.Font = value;
            }
        }
        
        /// <summary>
        /// Hiding the header also removes the toggle, so the rows are forced visible and the toggle
        /// is reset to Minus, which stops the rows from staying collapsed with no way to reopen
        /// them.
        /// </summary>
        public Boolean ShowHeader
        {
            get
            {
                return pHeader.Visible;
            }
            set
            {
                pHeader.Visible = value;
                if (value == false)
                {
                    plusMinusButton.State = PlusMinusSquareState.Minus;
                    tabRights.Visible = true;
                }
            }
        }
        
        /// <summary>
        /// Mirrors the toggle's visibility, state and padding changes, but does not raise
        /// HeightChanged or change TabStop.
        /// </summary>
        public Boolean ShowRows
        {
            get
            {
                return tabRights.Visible;
            }
            set
            {
                tabRights.Visible = value;
                if (value == true)
                {
                    plusMinusButton.State = PlusMinusSquareState.Minus;
                    pMarginBorder.Padding = new Padding(0, 1, 0, 0);
                }
                else
                {
                    plusMinusButton.State = PlusMinusSquareState.Plus;
                    pMarginBorder.Padding = new Padding(0, 0, 0, 0);
                }
            }
        }
        
        public String GroupByPropertyName
        {
            get
            {
                return groupByPropertyName;
            }
            set
            {
                groupByPropertyName = value;
            }
        }
        
        public String DescriptionPropertyName
        {
            get
            {
                return descriptionPropertyName;
            }
            set
            {
                descriptionPropertyName = value;
            }
        }
        
        public String ValuePropertyName
        {
            get
            {
                return valuePropertyName;
            }
            set
            {
                valuePropertyName = value;
            }
        }
        
        public String GroupName
        {
            get
            {
                return lbGroupName.Text;
            }
            set
            {
                lbGroupName.Text = value;
            }
        }
        
        /// <summary>
        /// Assigning a list removes every existing row style and control, then rebuilds the rows
        /// from the list. Null leaves an empty table. The getter returns the same list, with rows
        /// updated by any checkbox edits.
        /// </summary>
        public List<DefPermissionsRow> OperationRights
        {
            get
            {
                return _operationsRights;
            }
            set
            {
                _operationsRights = value;
                tabRights.RowStyles.Clear();
                tabRights.Controls.Clear();
                if (value != null)
                {
                    foreach (DefPermissionsRow r in _operationsRights)
                        _AddOperation(r);
                }
                this.Refresh();
            }    
        }
        #endregion
        
        #region Events
        
        /// <summary>
        /// Raised by the header toggle while the layout is still suspended, so the owner can
        /// re-arrange panels after a collapse or expand.
        /// </summary>
        public event NotifyEventHandler HeightChanged;

        /// <summary>
        /// Raised after a checkbox change has been written into its DefPermissionsRow.
        /// </summary>
        public event NotifyEventHandler RowEdited;

        #endregion

    }
}

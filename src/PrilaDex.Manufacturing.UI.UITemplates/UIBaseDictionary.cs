using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;

namespace PrilaDex.Manufacturing.UI.UITemplates
{
    /// <summary>
    /// Dictionary window: one grid (DictGrid/DictView) of the objects of MainObjectType, edited in
    /// place and run by its UIManagerDict (oManager) from the ribbon.
    /// </summary>
    public class UIBaseDictionary : UIBaseTemplate
    {
        public delegate void MenuButtonClickEventHandler(ref string menuName, BarItem Button);

        /// <summary>Told of every ribbon button, with the button's name.</summary>
        public event MenuButtonClickEventHandler MenuButtonClick;

        /// <summary>The column being set up (SetBindings: oManager.AddColumn then its settings).</summary>
        protected UIColumn uiColumn;

        public UIBaseDictionary()
        {
            DictView = new GridView();
            DictGrid = new GridControl { Dock = DockStyle.Fill, MainView = DictView };
            UserPanel.Controls.Add(DictGrid);
            RibbonControlDoc = new RibbonControl { Dock = DockStyle.Top };
            Controls.Add(UserPanel);
            Controls.Add(RibbonControlDoc);
            RibbonControlDoc.ItemClick += (s, e) =>
            {
                string name = e.Item?.Name;
                MenuButtonClick?.Invoke(ref name, e.Item);
            };
        }

        public DevExpress.XtraEditors.PanelControl UserPanel { get; } = new DevExpress.XtraEditors.PanelControl { Dock = DockStyle.Fill };

        public GridControl DictGrid { get; }

        public GridView DictView { get; }

        public RibbonControl RibbonControlDoc { get; }

        /// <summary>Runs the grid, the columns and the ribbon buttons of the dictionary.</summary>
        public UIManagerDict oManager { get; set; }

        /// <summary>True when the window is opened to choose an object (MainFormObject) for another window.</summary>
        public bool DictionaryMode { get; set; }

        /// <summary>In dictionary mode, true when the objects may still be edited.</summary>
        public bool DictionaryWihtEditMode { get; set; }

        /// <summary>The object chosen in dictionary mode.</summary>
        public dynamic MainFormObject { get; set; }

        /// <summary>In dictionary mode, the objects of the rows the user selected (the focused row's when none is selected).</summary>
        public System.Collections.Generic.List<object> SelectedElements
        {
            get
            {
                var handles = DictView.GetSelectedRows();
                if (handles.Length == 0 && DictView.FocusedRowHandle >= 0)
                    handles = new[] { DictView.FocusedRowHandle };
                var elements = new System.Collections.Generic.List<object>();
                foreach (int handle in handles)
                {
                    var row = DictView.GetRow(handle);
                    if (row != null) elements.Add(row);
                }
                return elements;
            }
        }

        protected override void OnLoad(System.EventArgs e)
        {
            base.OnLoad(e);
            if (oManager != null && oManager.Grid == null)
                oManager.Grid = DictGrid;
        }

        /// <summary>The column takes at most that many characters (its text editor's length).</summary>
        protected void SetLengthMaskToTextGridColumn(DevExpress.XtraGrid.Columns.GridColumn column, int length)
        {
            var edit = column.ColumnEdit as DevExpress.XtraEditors.Repository.RepositoryItemTextEdit ?? new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            edit.MaxLength = length;
            column.ColumnEdit = edit;
        }

        /// <summary>Shows the grid's filter row and lets every column be filtered.</summary>
        protected void TornOnFilteringForAllColumns()
        {
            DictView.OptionsView.ShowAutoFilterRow = true;
            foreach (DevExpress.XtraGrid.Columns.GridColumn column in DictView.Columns)
                column.OptionsFilter.AllowFilter = true;
        }
    }
}

using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors;

namespace PrilaDex.Manufacturing.UI.UITemplates
{
    /// <summary>Document window with bar menus (BarManagerDoc): technology card, order, plan, reports.</summary>
    public class UIBaseDoc : UIBaseGridTemplate
    {
        public UIBaseDoc()
        {
            BarManagerDoc = new BarManager { Form = this };
            BarManagerDoc.ItemClick += (s, e) => MenuItemClick(e);
        }

        public BarManager BarManagerDoc { get; }

        /// <summary>A document asks the module to show a further printout window (the sender).</summary>
        public static event System.EventHandler ShowAdditionalPrintout;

        /// <summary>Runs the bar item's button (the ButtonID it was made with, else its Tag); the click is the item key.</summary>
        private void MenuItemClick(ItemClickEventArgs e)
        {
            var id = Navigation.BarMenuManager.ButtonIDOf(e.Item);
            if (id.HasValue)
                MenuButton((int)id.Value, e);
        }

        /// <summary>Enables or disables every bar item; with grids also the registered grids.</summary>
        public void EnableAllToolbars(bool enabled, bool withGrids)
        {
            foreach (BarItem item in BarManagerDoc.Items)
                item.Enabled = enabled && !FormReadOnly;
            if (withGrids)
                EnableAllGrids(enabled);
        }

        /// <summary>The planning window's form: its bars follow the plan's state the same way.</summary>
        public void EnableAllToolbarsPlanning(bool enabled, bool withGrids)
        {
            EnableAllToolbars(enabled, withGrids);
        }

        /// <summary>
        /// Binds an editor to an additional field (definition fieldId) of the document: to the Value of the
        /// document's record of that field, which the document adds (AddAdditionalField) when it has none yet.
        /// The caption becomes the editor's tooltip; a read-only window leaves the editor read-only.
        /// </summary>
        public void BindControlAditionalFields(Control control, int fieldId, string caption, PrilaDex.Manufacturing.Core.Enums.ControlState state)
        {
            object document = MainObject;
            if (control == null || document == null) return;
            var records = document.GetType().GetProperties()
                .Where(p => p.PropertyType.IsGenericType && p.PropertyType.GetGenericTypeDefinition() == typeof(DevExpress.Xpo.XPCollection<>)
                    && p.PropertyType.GetGenericArguments()[0].GetProperty("AdditionalFieldsID") != null)
                .Select(p => (System.Collections.IEnumerable)p.GetValue(document))
                .FirstOrDefault();
            if (records == null) return;
            object record = records.Cast<dynamic>().FirstOrDefault(r => r.AdditionalFieldsID != null && (int)r.AdditionalFieldsID.ID == fieldId)
                ?? ((dynamic)document).AddAdditionalField(fieldId);
            control.DataBindings.Clear();
            control.DataBindings.Add(control is BaseEdit ? "EditValue" : "Text", record, "Value", true, DataSourceUpdateMode.OnPropertyChanged);
            if (control is BaseEdit edit)
            {
                edit.ToolTip = caption;
                if (FormReadOnly) edit.Properties.ReadOnly = true;
            }
        }
    }

    /// <summary>Document window with a ribbon (RibbonControlDoc): schedule, MM transfer, item card, work cards.</summary>
    public class UIBaseRibbonDoc : UIBaseGridTemplate
    {
        public UIBaseRibbonDoc()
        {
            RibbonControlDoc = new RibbonControl { Dock = DockStyle.Top };
            Controls.Add(RibbonControlDoc);
            RibbonControlDoc.ItemClick += (s, e) =>
            {
                var id = Navigation.BarMenuManager.ButtonIDOf(e.Item);
                if (id.HasValue)
                    MenuButton((int)id.Value, e);
            };
        }

        /// <summary>The window's ribbon; a field, as the menu builders take it by reference.</summary>
        public RibbonControl RibbonControlDoc;

        /// <summary>Name of the window's saved layouts (their folder under the layouts directory).</summary>
        public string ListID { get; set; }

        /// <summary>Told after the window's layout of that name was saved, loaded, restored or deleted.</summary>
        public virtual void AfterSaveDefaultLayout(string layoutName) { }
        public virtual void AfterSaveLayout(string layoutName) { }
        public virtual void AfterLoadLayout(string layoutName) { }
        public virtual void AfterRestoreLayout(string layoutName) { }
        public virtual void AfterDeleteLayout(string layoutName) { }

        /// <summary>A ribbon window whose layouts are kept under the list ID.</summary>
        public UIBaseRibbonDoc(string listId) : this()
        {
            ListID = listId;
        }
    }
}

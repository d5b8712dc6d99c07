using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;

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

        public RibbonControl RibbonControlDoc { get; }

        /// <summary>Name of the window's saved layouts (their folder under the layouts directory).</summary>
        public string ListID { get; set; }

        /// <summary>Told after the window's layout of that name was saved, loaded, restored or deleted.</summary>
        public virtual void AfterSaveDefaultLayout(string layoutName) { }
        public virtual void AfterSaveLayout(string layoutName) { }
        public virtual void AfterLoadLayout(string layoutName) { }
        public virtual void AfterRestoreLayout(string layoutName) { }
        public virtual void AfterDeleteLayout(string layoutName) { }

        /// <summary>A window whose layouts are saved under that name.</summary>
        public UIBaseRibbonDoc(string listID) : this()
        {
            ListID = listID;
        }
    }
}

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
            BarManagerDoc.ItemClick += (s, e) => MenuItemClick(e.Item);
        }

        public BarManager BarManagerDoc { get; }

        /// <summary>Runs the bar item's button (its Tag holds the ButtonID).</summary>
        private void MenuItemClick(BarItem item)
        {
            if (item?.Tag is Resources.ButtonID id)
                MenuButton((int)id, item);
            else if (item?.Tag is int number)
                MenuButton(number, item);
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
                if (e.Item?.Tag is Resources.ButtonID id)
                    MenuButton((int)id, e);
            };
        }

        public RibbonControl RibbonControlDoc { get; }
    }
}

using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;

namespace PrilaDex.Manufacturing.UI.UITemplates
{
    /// <summary>
    /// List window (orders, technology cards, plans, item cards ...): a ribbon whose buttons (Tag =
    /// ButtonID) are told to the list's handlers (MenuButtonClick, OnOtherMenuButtonClick).
    /// </summary>
    public class UIDocList : UIBaseTemplate
    {
        public delegate void ListMenuButtonClickEventHandler(Resources.ButtonID buttonID, object sender, ItemClickEventArgs e);

        public event ListMenuButtonClickEventHandler MenuButtonClick;

        public event ListMenuButtonClickEventHandler OnOtherMenuButtonClick;

        public UIDocList()
        {
            RibbonControlDoc = new RibbonControl { Dock = DockStyle.Top };
            Controls.Add(RibbonControlDoc);
            RibbonControlDoc.ItemClick += (s, e) =>
            {
                if (!(e.Item?.Tag is Resources.ButtonID id)) return;
                MenuButtonClick?.Invoke(id, s, e);
                OnOtherMenuButtonClick?.Invoke(id, s, e);
            };
        }

        public RibbonControl RibbonControlDoc { get; }
    }
}

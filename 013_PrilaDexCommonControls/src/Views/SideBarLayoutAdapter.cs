/*
 * Resolves every dock layout item to the fixed SideBarGroup name.
 */
using DevExpress.Xpf.Docking;

namespace PrilaDex.Common.Controls.Views
{
    public class SideBarLayoutAdapter : ILayoutAdapter
    {
        public string Resolve(DockLayoutManager owner, object item)
            => "SideBarGroup";
    }
}

/*
 * Turns on a grid's always-visible find panel and reshapes its inner layout. It caps the panel's
 * height, sets the root's top padding, recalculates the grid's view info, then inserts an empty
 * space item and the static lookUpEditLayoutList editor to the right of items from the find
 * button's layout. All layout edits run between BeginUpdate and EndUpdate, and EndUpdate sits in
 * finally, so it runs even if a step throws.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Controls;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraLayout;
using DevExpress.XtraLayout.Utils;
using PrilaDex.Manufacturing.UI;
using System.Drawing;
using System.Linq;

namespace PrilaDex.Manufacturing.UI
{
    public static class CustomizeFindPanelHelper
    {
        public static void CustomizeFindPanel(GridControl gridControl, int height, int paddingTop)
        {
            GridView v = gridControl.DefaultView as GridView;
            v.OptionsFind.AllowFindPanel = true;
            v.OptionsFind.AlwaysVisible = true;
            v.OptionsFind.FindPanelLocation = GridFindPanelLocation.Panel;
            FindControl c = gridControl.Controls.OfType<FindControl>().FirstOrDefault();
            // Searches child controls recursively by name; the method returns early when the match
            // is not a LayoutControl.
            LayoutControl l = c.Controls.Find("findLayoutControl", true)[0] as LayoutControl;
            if (l == null)
                return;
            try
            {
                l.BeginUpdate();
                l.AllowCustomization = true;
                var p = l.Root.Padding;
                c.MaximumSize = new Size(c.MaximumSize.Width, height);
                p.Top = paddingTop;
                l.Root.Padding = p;
                // View info is recalculated against the grid bounds with a temporary Graphics,
                // disposed by the using block.
                GridViewInfo i = v.GetViewInfo() as GridViewInfo;
                using (Graphics graphics = gridControl.CreateGraphics())
                {
                    i.Calc(graphics, gridControl.Bounds);
                }
                LayoutControl f = c.FindButton.Parent as LayoutControl;
                var space = new EmptySpaceItem();
                space.Name = "emptySpace";
                space.TextSize = new Size(0, 0);
                space.SizeConstraintsType = SizeConstraintsType.Custom;
                var si = l.Root.AddItem(space, f.Root.Items[2], InsertType.Right);
                lookUpEditLayoutList.Name = "lookUpEditPreviewLayoutList";
                var previewLayoutList = l.Root.AddItem(string.Empty, lookUpEditLayoutList, f.Root.Items[3], InsertType.Right);
                previewLayoutList.SizeConstraintsType = SizeConstraintsType.SupportHorizontalAlignment;
                previewLayoutList.TextVisible = false;
                // Equal min and max sizes with Custom constraints pin the editor at 180 px wide
                // and the find button's height.
                var s = new Size(180, c.FindButton.Size.Height);
                previewLayoutList.MaxSize = s;
                previewLayoutList.MinSize = s;
                previewLayoutList.SizeConstraintsType = SizeConstraintsType.Custom;
            }
            finally
            {
                l.EndUpdate();
            }
        }
        /// <summary>
        /// One editor instance, shared by every call to CustomizeFindPanel and renamed on each.
        /// </summary>
        public static LookUpEdit lookUpEditLayoutList = new LookUpEdit();
    }
}

/*
 * Creates the DevExpress bar and ribbon items of the manufacturing windows, and later finds and
 * enables them by ButtonID or by name. Every creation method goes through Make, which fills in the
 * item, registers it with the form's BarManager and records its options in a static weak table
 * keyed by the item. Place then links the item into a sub menu, a bar or a ribbon group. Ribbon
 * groups made by GetGroup remember their ribbon in a second weak table, so buttons created before
 * the group reaches a page still find the ribbon's manager. Lookups walk a bar's links depth-first
 * into its sub items, and both tables are shared by every window.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using PrilaDex.Manufacturing.Resources;
using ApiAction = PrilaDex.Manufacturing.Api.Action;

namespace PrilaDex.Manufacturing.UI.Navigation
{
    /// <summary>
    /// Builds the menus of the manufacturing windows: bars of a form's BarManager and groups of its
    /// ribbon, their buttons, sub menus and context menu items, and enables them by ButtonID. A
    /// button's Tag holds its ButtonID (an extension action's button holds the action); the id of
    /// every button made here is kept beside it (ButtonIDOf), so a window knows which button ran.
    /// </summary>
    public static class BarMenuManager
    {
        /// <summary>What a menu button was made with.</summary>
        public class MenuButtonInfo
        {
            /// <summary>
            /// The id passed to Make, kept even when the item's Tag holds an extension action
            /// instead of the id.
            /// </summary>
            public ButtonID ButtonID { get; set; }
            /// <summary>Shown in browse mode / in edit mode / after a save / for a new object.</summary>
            public bool KindFind { get; set; }
            /// <summary>
            /// Read together with KindFind: each flag is stored exactly as the caller passed it.
            /// </summary>
            public bool KindInsert { get; set; }
            public bool KindSave { get; set; }
            public bool KindNew { get; set; }
            /// <summary>
            /// Stored as given; Make only records it.
            /// </summary>
            public string Code { get; set; }
            /// <summary>
            /// For extension buttons this is the same action object that Make put into the item's
            /// Tag.
            /// </summary>
            public ApiAction Api { get; set; }
            /// <summary>
            /// Copied from the action's LookUpType at creation; MenuRibbonButtonCreateApi
            /// overwrites it only when it is given a non-null type.
            /// </summary>
            public Type LookUpType { get; set; }
            /// <summary>
            /// Only the first MenuRibbonButtonCreate overload sets this; items made by every other
            /// method leave it null.
            /// </summary>
            public string OwnerUIView { get; set; }
        }

        /// <summary>
        /// A ConditionalWeakTable holds its keys weakly, so an item's info is dropped when the item
        /// is collected, and the table never keeps a discarded menu alive.
        /// </summary>
        private static readonly ConditionalWeakTable<BarItem, MenuButtonInfo> infos = new ConditionalWeakTable<BarItem, MenuButtonInfo>();
        /// <summary>
        /// A group from GetGroup has no Page until the caller adds it to a page, and that page
        /// joins the ribbon even later. Buttons are created before then, so this table is the only
        /// route from such a group to its ribbon's manager.
        /// </summary>
        private static readonly ConditionalWeakTable<RibbonPageGroup, RibbonControl> groupRibbons = new ConditionalWeakTable<RibbonPageGroup, RibbonControl>();

        /// <summary>What the item was made with; null for an item not made here.</summary>
        public static MenuButtonInfo GetInfo(BarItem item)
        {
            // The null check comes first because ConditionalWeakTable rejects a null key.
            return item != null && infos.TryGetValue(item, out var info) ? info : null;
        }

        /// <summary>The ButtonID of an item: the one it was made with, else its Tag.</summary>
        public static ButtonID? ButtonIDOf(BarItem item)
        {
            // The recorded info wins over the Tag, because an extension button's Tag holds its
            // action rather than an id.
            var info = GetInfo(item);
            if (info != null) return info.ButtonID;
            if (item?.Tag is ButtonID id) return id;
            // A boxed int does not match the ButtonID pattern above, so an item whose Tag is a
            // plain number is cast here. For example, a Tag of 5 gives (ButtonID)5.
            if (item?.Tag is int number) return (ButtonID)number;
            return null;
        }

        #region Bars and groups

        /// <summary>The bar of that name in the manager; made (docked at row/column) when it is missing.</summary>
        public static Bar GetBar(ref BarManager manager, string barName, int dockRow = 0, int dockCol = 0, bool visible = true, BarDockStyle dockStyle = BarDockStyle.Top, bool useWholeRow = false)
        {
            // With no manager there is no bar. The create methods accept a null bar: Make skips
            // registration and Place skips linking, so the buttons exist but are never shown.
            if (manager == null) return null;
            // The code treats a null result as "no bar of that name" and then makes one.
            Bar bar = manager.Bars[barName];
            if (bar == null)
            {
                // The dock row, column, style and whole-row option apply only to a newly made bar;
                // an existing bar keeps its docking.
                bar = new Bar(manager, barName) { Text = barName, DockRow = dockRow, DockCol = dockCol, DockStyle = dockStyle };
                bar.OptionsBar.UseWholeRow = useWholeRow;
            }
            // Visibility is applied to an existing bar too, so calling again with the default true
            // shows a bar that was hidden.
            bar.Visible = visible;
            return bar;
        }

        /// <summary>A new ribbon page group under that name, whose buttons belong to the ribbon.</summary>
        public static RibbonPageGroup GetGroup(ref RibbonControl ribbon, string groupName, bool visible = true)
        {
            // A new group is made on every call and none is looked up by name, so two calls with
            // the same name give two separate groups.
            var group = new RibbonPageGroup { Name = groupName, Visible = visible };
            if (ribbon != null)
                groupRibbons.Add(group, ribbon);
            return group;
        }

        #endregion

        #region Bar buttons

        /// <summary>
        /// Fills in any kind of BarItem in the same way and returns it, so the create methods
        /// differ only in the options they pass and in where they place the item.
        /// </summary>
        private static T Make<T>(T item, BarManager manager, string caption, ButtonID buttonID, object tag, bool kindFind, bool kindInsert, bool kindSave, bool kindNew,
            string text, int imageIndex, string description, string additionalDescription, string code, ApiAction api = null) where T : BarItem
        {
            // A null caption becomes empty.
            item.Caption = caption ?? string.Empty;
            // The name is the id's enum name, which is what the string overload of MenuButonEnable
            // compares against.
            item.Name = buttonID.ToString();
            // An explicit tag (an extension action) replaces the boxed id; otherwise the Tag holds
            // the ButtonID itself.
            item.Tag = tag ?? buttonID;
            item.ImageIndex = imageIndex;
            item.Description = description;
            // The hint falls back to the description when no text is given. For example, text ""
            // with description "Zapisz" gives the hint "Zapisz".
            item.Hint = string.IsNullOrEmpty(text) ? description : text;
            // A SuperToolTip is made only when either part is filled. An empty part is set to null
            // so the tooltip shows just the filled one: title only, contents only, or both.
            if (!string.IsNullOrEmpty(description) || !string.IsNullOrEmpty(additionalDescription))
            {
                var tip = new SuperToolTip();
                var args = new SuperToolTipSetupArgs();
                args.Title.Text = string.IsNullOrEmpty(description) ? null : description;
                args.Contents.Text = string.IsNullOrEmpty(additionalDescription) ? null : additionalDescription;
                tip.Setup(args);
                item.SuperTip = tip;
            }
            // The Contains check stops one item from being added to the manager twice if it goes
            // through Make again.
            if (manager != null && !manager.Items.Contains(item))
                manager.Items.Add(item);
            // ConditionalWeakTable.Add throws on a key that is already present, so any earlier
            // info is removed first and the newest options win.
            infos.Remove(item);
            infos.Add(item, new MenuButtonInfo
            {
                ButtonID = buttonID, KindFind = kindFind, KindInsert = kindInsert, KindSave = kindSave, KindNew = kindNew,
                Code = code, Api = api, LookUpType = api?.LookUpType
            });
            return item;
        }

        /// <summary>Links the item into its parent sub menu, else into the bar.</summary>
        private static void Place(Bar bar, BarItem item, BarItem parent, bool beginGroup)
        {
            // A parent that is a BarSubItem takes the link. Any other parent is ignored and the
            // item goes onto the bar. beginGroup starts a new group (a separator) before the item.
            if (parent is BarSubItem sub)
                sub.ItemLinks.Add(item, beginGroup);
            else
                bar?.ItemLinks.Add(item, beginGroup);
        }

        /// <summary>
        /// The image is chosen by ButtonID, whose numeric value is used as the image index.
        /// kindSeparator becomes the link's begin-group flag.
        /// </summary>
        public static BarButtonItem MenuButtonCreate(ref Bar bar, string caption, ButtonID buttonID, bool kindFind = true, bool kindInsert = true, bool kindSave = false,
            BarItem parent = null, string submenu = "", bool kindNew = false, bool kindSeparator = false, string text = "", ButtonID imageId = ButtonID.Empty,
            string description = "", string additionalDescription = "", string code = "")
        {
            var item = Make(new BarButtonItem(), bar?.Manager, caption, buttonID, null, kindFind, kindInsert, kindSave, kindNew, text, (int)imageId, description, additionalDescription, code);
            Place(bar, item, parent, kindSeparator);
            return item;
        }

        /// <summary>A button put into the popUp sub menu (else into the parent, else the bar).</summary>
        public static BarButtonItem MenuButtonCreate(ref Bar bar, string caption, ButtonID buttonID, bool kindFind, bool kindInsert, bool kindSave,
            BarItem parent, BarSubItem popUp, string submenu, bool kindNew, bool kindSeparator, string text, int imageId,
            string description, string additionalDescription, string code)
        {
            // Takes the image index as a plain int, unlike the first overload.
            var item = Make(new BarButtonItem(), bar?.Manager, caption, buttonID, null, kindFind, kindInsert, kindSave, kindNew, text, imageId, description, additionalDescription, code);
            // popUp takes precedence over parent; the cast gives both sides of ?? the same type.
            Place(bar, item, (BarItem)popUp ?? parent, kindSeparator);
            return item;
        }

        /// <summary>A button of an extension action: its Tag holds the action that it runs.</summary>
        public static BarButtonItem MenuButtonCreateApi(ref Bar bar, string caption, ButtonID buttonID, bool kindFind, bool kindInsert, bool kindSave,
            BarItem parent, string submenu, ApiAction api, bool kindNew = false, bool kindSeparator = false, string text = "", ButtonID imageId = ButtonID.Empty,
            string description = "", string additionalDescription = "", string code = "")
        {
            // The action is both the Tag and the recorded Api. ButtonIDOf still returns buttonID
            // because the recorded info is consulted before the Tag.
            var item = Make(new BarButtonItem(), bar?.Manager, caption, buttonID, api, kindFind, kindInsert, kindSave, kindNew, text, (int)imageId, description, additionalDescription, code, api);
            Place(bar, item, parent, kindSeparator);
            return item;
        }

        /// <summary>
        /// Sub menus are always recorded as shown in browse and edit mode.
        /// </summary>
        public static BarSubItem MenuSubItemCreate(ref Bar bar, ButtonID buttonID, string caption, int imageId = -1, bool beginGroup = false,
            string text = "", string description = "", string code = "")
        {
            var item = Make(new BarSubItem(), bar?.Manager, caption, buttonID, null, true, true, false, false, text, imageId, description, string.Empty, code);
            // Sub menus are linked straight onto the bar and never into another sub menu.
            bar?.ItemLinks.Add(item, beginGroup);
            return item;
        }

        /// <summary>A button in the popUp sub menu (a print template, a report ...).</summary>
        public static BarButtonItem PopUpMenuButtonCreate(ref Bar bar, string caption, ButtonID buttonID, bool kindFind = true, bool kindInsert = true,
            BarItem parent = null, BarSubItem popUp = null, string submenu = "", bool kindNew = false, bool kindSeparator = false, string text = "",
            int imageId = -1, string description = "", string additionalDescription = "", string code = "")
        {
            // Pop-up buttons are never marked as shown after a save.
            var item = Make(new BarButtonItem(), bar?.Manager, caption, buttonID, null, kindFind, kindInsert, false, kindNew, text, imageId, description, additionalDescription, code);
            Place(bar, item, (BarItem)popUp ?? parent, kindSeparator);
            return item;
        }

        /// <summary>
        /// Shorthand for a button in popUpMenu. imageText ends up as the item's hint, since it is
        /// passed as text.
        /// </summary>
        public static BarButtonItem PopUpMenuButtonCreate(ref Bar bar, string caption, ButtonID buttonID, bool kindFind, BarSubItem popUpMenu, string imageText, int imageID)
        {
            return PopUpMenuButtonCreate(ref bar, caption, buttonID, kindFind, true, null, popUpMenu, string.Empty, false, false, imageText, imageID);
        }

        /// <summary>
        /// Forwards unchanged and returns the created button, not a menu.
        /// </summary>
        public static BarButtonItem PopUpMenuCreate(ref Bar bar, string caption, ButtonID buttonID, bool kindFind, bool kindInsert, BarItem parent, BarSubItem popUp,
            string submenu, bool kindNew, bool kindSeparator, string text, int imageId)
        {
            return PopUpMenuButtonCreate(ref bar, caption, buttonID, kindFind, kindInsert, parent, popUp, submenu, kindNew, kindSeparator, text, imageId);
        }

        /// <summary>An item of a grid's context menu; an extension action's item holds the action in its Tag.</summary>
        public static BarButtonItem ContextMenuItemCreate(PopupMenu menu, string caption, ButtonID buttonID, bool kindFind, bool kindInsert, bool kindSave,
            BarItem parent, bool beginGroup = false, ApiAction api = null)
        {
            // Context menu items are registered with the menu's manager and have no image, hint or
            // tooltip, because every text argument is empty and the image index is -1.
            var item = Make(new BarButtonItem(), menu?.Manager, caption, buttonID, api, kindFind, kindInsert, kindSave, false, string.Empty, -1, string.Empty, string.Empty, string.Empty, api);
            if (parent is BarSubItem sub)
                sub.ItemLinks.Add(item, beginGroup);
            else
                menu?.ItemLinks.Add(item, beginGroup);
            return item;
        }

        #endregion

        #region Ribbon buttons

        /// <summary>
        /// Resolves a group's BarManager: first the ribbon registered by GetGroup, then the ribbon
        /// reached through the group's page. It returns null when neither is known.
        /// </summary>
        private static BarManager ManagerOf(RibbonPageGroup group)
        {
            if (group == null) return null;
            if (groupRibbons.TryGetValue(group, out var ribbon)) return ribbon.Manager;
            // This covers groups that were not made by GetGroup but are already on a ribbon page.
            return group.Page?.Ribbon?.Manager;
        }

        /// <summary>
        /// Same rule as the bar version: a BarSubItem parent takes the link, otherwise the group
        /// does.
        /// </summary>
        private static void Place(RibbonPageGroup group, BarItem item, BarItem parent, bool beginGroup)
        {
            if (parent is BarSubItem sub)
                sub.ItemLinks.Add(item, beginGroup);
            else
                group?.ItemLinks.Add(item, beginGroup);
        }

        /// <summary>
        /// Non-empty overrides replace their base values: tooltip replaces text (the hint),
        /// headerText replaces description (the tooltip title) and hintText replaces
        /// additionalDescription (the tooltip body). For example, text "A" with tooltip "B" gives
        /// the hint "B".
        /// </summary>
        public static BarButtonItem MenuRibbonButtonCreate(ref RibbonPageGroup group, string caption, ButtonID buttonID, bool kindFind = true, bool kindInsert = true,
            bool kindSave = false, BarItem parent = null, string submenu = "", bool kindNew = false, bool kindSeparator = false, string text = "",
            ButtonID imageId = ButtonID.Empty, string description = "", string additionalDescription = "", string code = "", bool accessLevel = true,
            bool visibleCaption = true, bool beginGroup = false, string tooltip = "", BarSubItem subItem = null, string ownerUIView = "",
            string headerText = "", string hintText = "")
        {
            var item = Make(new BarButtonItem(), ManagerOf(group), caption, buttonID, null, kindFind, kindInsert, kindSave, kindNew,
                string.IsNullOrEmpty(tooltip) ? text : tooltip, (int)imageId,
                string.IsNullOrEmpty(headerText) ? description : headerText, string.IsNullOrEmpty(hintText) ? additionalDescription : hintText, code);
            // GetInfo cannot be null here, because Make has just recorded this item.
            GetInfo(item).OwnerUIView = ownerUIView;
            // Without a visible caption the item is switched to the Standard paint style.
            if (!visibleCaption) item.PaintStyle = BarItemPaintStyle.Standard;
            // Restriction comes after Make, so a hidden button is still registered and can still
            // be found by its id.
            Restrict(item, accessLevel);
            // Both kindSeparator and beginGroup start a new group. subItem takes precedence over
            // parent.
            Place(group, item, (BarItem)subItem ?? parent, kindSeparator || beginGroup);
            return item;
        }

        public static BarButtonItem MenuRibbonButtonCreate(ref RibbonPageGroup group, string caption, ButtonID buttonID, bool kindFind, bool kindInsert, bool kindSave,
            BarItem parent, BarSubItem popUp, string submenu, bool kindNew, bool kindSeparator, string text, int imageId,
            string description = "", string additionalDescription = "", string code = "", ApiAction api = null, bool accessLevel = true)
        {
            // This overload may carry an extension action and takes popUp as the sub menu, but it
            // has no caption or tooltip overrides.
            var item = Make(new BarButtonItem(), ManagerOf(group), caption, buttonID, api, kindFind, kindInsert, kindSave, kindNew, text, imageId, description, additionalDescription, code, api);
            Restrict(item, accessLevel);
            Place(group, item, (BarItem)popUp ?? parent, kindSeparator);
            return item;
        }

        public static BarButtonItem MenuRibbonButtonCreateApi(ref RibbonPageGroup group, string caption, ButtonID buttonID, bool kindFind = true, bool kindInsert = true,
            bool kindSave = false, BarItem parent = null, string submenu = "", ApiAction api = null, bool kindNew = false, bool kindSeparator = false, string text = "",
            ButtonID imageId = ButtonID.Empty, string description = "", string additionalDescription = "", string code = "", bool visibleCaption = true,
            bool beginGroup = false, Type lookUpType = null)
        {
            var item = Make(new BarButtonItem(), ManagerOf(group), caption, buttonID, api, kindFind, kindInsert, kindSave, kindNew, text, (int)imageId, description, additionalDescription, code, api);
            // The override is applied only when given, so otherwise the action's own LookUpType,
            // copied by Make, is kept.
            if (lookUpType != null) GetInfo(item).LookUpType = lookUpType;
            if (!visibleCaption) item.PaintStyle = BarItemPaintStyle.Standard;
            Place(group, item, parent, kindSeparator || beginGroup);
            return item;
        }

        public static BarSubItem MenuRibbonSubItemCreate(ref RibbonPageGroup group, ButtonID buttonID, string caption, int imageId = -1, bool beginGroup = false)
        {
            // Sub menus go straight into the group.
            var item = Make(new BarSubItem(), ManagerOf(group), caption, buttonID, null, true, true, false, false, string.Empty, imageId, string.Empty, string.Empty, string.Empty);
            group?.ItemLinks.Add(item, beginGroup);
            return item;
        }

        /// <summary>A caption in the group (e.g. before the filter editors of a list).</summary>
        public static BarItem MenuRibbonStaticTextCreate(RibbonPageGroup group, string text)
        {
            // Static text bypasses Make, so it has no recorded info and a null Tag. ButtonIDOf
            // returns null for it, and the id-based finders never match it.
            var item = new BarItem { Caption = text ?? string.Empty, PaintStyle = BarItemPaintStyle.Caption };
            ManagerOf(group)?.Items.Add(item);
            group?.ItemLinks.Add(item);
            return item;
        }

        /// <summary>A user without the right does not get the button: it stays hidden and disabled.</summary>
        private static void Restrict(BarItem item, bool accessLevel)
        {
            // With the right, nothing is changed.
            if (accessLevel) return;
            item.Enabled = false;
            item.Visibility = BarItemVisibility.Never;
        }

        #endregion

        #region Finding and enabling

        /// <summary>The item of that ButtonID on the bar (or in its sub menus); null when absent.</summary>
        public static BarItem GetMenuItem(ref Bar bar, ButtonID buttonID)
        {
            // Returns the first match in depth-first order: an item is tested before the contents
            // of its sub menu. When two items share an id, the one reached first wins.
            return bar == null ? null : Find(bar.ItemLinks, item => ButtonIDOf(item) == buttonID);
        }

        /// <summary>
        /// Tests the link's item first, then descends into a BarSubItem. The search stops at the
        /// first match anywhere below.
        /// </summary>
        private static BarItem Find(BarItemLinkCollection links, Func<BarItem, bool> match)
        {
            foreach (var link in links)
            {
                if (match(link.Item)) return link.Item;
                if (link.Item is BarSubItem sub)
                {
                    var found = Find(sub.ItemLinks, match);
                    if (found != null) return found;
                }
            }
            return null;
        }

        /// <summary>Enables or disables the button of that id on the named bar of the manager.</summary>
        public static void MenuButonEnable(BarManager manager, string barName, ButtonID buttonID, bool enabled)
        {
            // Only the named bar of that manager is searched, including its sub menus.
            Enable(manager, barName, item => ButtonIDOf(item) == buttonID, enabled);
        }

        public static void MenuButonEnable(BarManager manager, string barName, int buttonID, bool enabled)
        {
            // The number is cast to ButtonID, so 5 looks for the button of (ButtonID)5.
            MenuButonEnable(manager, barName, (ButtonID)buttonID, enabled);
        }

        /// <summary>Enables or disables the button of that name (the name of its ButtonID).</summary>
        public static void MenuButonEnable(BarManager manager, string barName, string buttonName, bool enabled)
        {
            // Compares against Name, which Make sets to the ButtonID's enum name. Items made
            // elsewhere match only if they carry the same Name.
            Enable(manager, barName, item => item.Name == buttonName, enabled);
        }

        /// <summary>
        /// Changes only the first matching item. A missing bar or item is ignored without error.
        /// </summary>
        private static void Enable(BarManager manager, string barName, Func<BarItem, bool> match, bool enabled)
        {
            var bar = manager?.Bars[barName];
            if (bar == null) return;
            var item = Find(bar.ItemLinks, match);
            if (item != null) item.Enabled = enabled;
        }

        /// <summary>Enables or disables every item of the bar.</summary>
        public static void MenuBarEnable(Bar bar, bool enabled)
        {
            // Only the bar's top-level links are changed, not the items inside its sub menus.
            // ToList takes a snapshot of the items before setting them.
            if (bar == null) return;
            foreach (var item in bar.ItemLinks.Select(l => l.Item).ToList())
                item.Enabled = enabled;
        }

        #endregion
    }
}

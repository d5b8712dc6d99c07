// Stand-in for DevExpress.XtraBars (bar manager, bars, bar items, popup menus), DevExpress.XtraBars.Ribbon
// and DevExpress.XtraNavBar: bars are shown as ToolStrips in their dock controls, a ribbon as tab pages of
// ToolStrips, a popup menu as a ContextMenuStrip, a navigation bar as a TreeView; clicking an item raises its
// ItemClick / LinkClicked events.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Menu;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraBars
{
    public enum BarItemVisibility { Always, Never, OnlyInCustomizing, OnlyInRuntime }
    public enum BarItemPaintStyle { Standard, Caption, CaptionInMenu, CaptionGlyph }
    public enum BarItemLinkAlignment { Default, Left, Right }
    public enum BarDockStyle { None, Left, Top, Right, Bottom, Standalone }
    [Flags] public enum BarCanDockStyle { Floating = 1, Left = 2, Top = 4, Right = 8, Bottom = 16, Standalone = 32, All = 63 }
    public enum BarLinkUserDefines { None = 0, Caption = 1, PaintStyle = 2, Width = 4, KeyTip = 8 }
    public enum RibbonItemStyles { Default = 0, Large = 1, SmallWithText = 2, SmallWithoutText = 4, All = 7 }
    public enum ButtonStyle { Default, DropDown, Check, CheckDropDown }

    public class ItemClickEventArgs : EventArgs
    {
        public ItemClickEventArgs(BarItem item, BarItemLink link) { Item = item; Link = link; }
        public BarItem Item { get; }
        public BarItemLink Link { get; }
    }
    public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);

    public class BarItemLink
    {
        public BarItemLink(BarItem item) { Item = item; }
        public BarItem Item { get; }
        public bool BeginGroup { get; set; }
        public string Caption => Item.Caption;
        public bool Visible { get; set; } = true;
        public BarItemPaintStyle PaintStyle { get; set; }
        /// <summary>The link collection (bar, menu or ribbon group) that holds the link.</summary>
        public object LinkedObject { get; internal set; }
    }

    public class BarButtonItemLink : BarItemLink
    {
        public BarButtonItemLink(BarButtonItem item) : base(item) { }
    }

    /// <summary>A link of an item in a bar or menu (designer: LinksPersistInfo).</summary>
    public class LinkPersistInfo
    {
        public LinkPersistInfo(BarItem item) { Item = item; }
        public LinkPersistInfo(BarItem item, bool beginGroup) { Item = item; BeginGroup = beginGroup; }
        public LinkPersistInfo(BarLinkUserDefines userDefine, BarItem item, BarItemPaintStyle paintStyle) { Item = item; PaintStyle = paintStyle; }
        public LinkPersistInfo(BarLinkUserDefines userDefine, BarItem item, bool beginGroup, BarItemPaintStyle paintStyle) { Item = item; BeginGroup = beginGroup; PaintStyle = paintStyle; }
        /// <summary>
        /// Only the item, BeginGroup and PaintStyle are kept in this stub. The user define flags,
        /// caption, visibility, most-recently-used flag, width and glyph passed here are dropped,
        /// while the library's LinkPersistInfo stores them for the link.
        /// </summary>
        public LinkPersistInfo(BarLinkUserDefines userDefine, BarItem item, string caption, bool beginGroup, bool visible, bool mostRecentlyUsed, int width, Image glyph, BarItemPaintStyle paintStyle)
        { Item = item; BeginGroup = beginGroup; PaintStyle = paintStyle; }
        public BarItem Item { get; }
        public bool BeginGroup { get; set; }
        public BarItemPaintStyle PaintStyle { get; set; }
    }

    public class LinksInfo : Collection<LinkPersistInfo>
    {
        internal Action Changed;
        public void AddRange(LinkPersistInfo[] links) { foreach (var l in links) Add(l); }
        protected override void InsertItem(int index, LinkPersistInfo item) { base.InsertItem(index, item); Changed?.Invoke(); }
        protected override void RemoveItem(int index) { base.RemoveItem(index); Changed?.Invoke(); }
        protected override void ClearItems() { base.ClearItems(); Changed?.Invoke(); }
    }

    /// <summary>The item links of a bar, menu, sub item or ribbon group.</summary>
    public class BarItemLinkCollection : Collection<BarItemLink>
    {
        internal Action Changed;
        public BarItemLink Add(BarItem item) { var l = item is BarButtonItem b ? new BarButtonItemLink(b) : new BarItemLink(item); Add(l); return l; }
        public BarItemLink Add(BarItem item, bool beginGroup) { var l = Add(item); l.BeginGroup = beginGroup; return l; }
        public void AddRange(BarItem[] items) { foreach (var i in items) Add(i); }
        public void Remove(BarItem item) { foreach (var l in this.Where(l => l.Item == item).ToList()) Remove(l); }
        public BarItemLink Insert(int index, BarItem item) { var l = new BarItemLink(item); Insert(index, l); return l; }
        protected override void InsertItem(int index, BarItemLink item) { item.LinkedObject = this; item.Item.Links.Add(item); base.InsertItem(index, item); Changed?.Invoke(); }
        protected override void RemoveItem(int index) { this[index].Item.Links.Remove(this[index]); base.RemoveItem(index); Changed?.Invoke(); }
        protected override void ClearItems() { foreach (var l in this) l.Item.Links.Remove(l); base.ClearItems(); Changed?.Invoke(); }
    }

    public class BarItemImageOptions : ImageOptions
    {
        public new DefaultBoolean AllowGlyphSkinning { get; set; }
    }

    /// <summary>A command of bars, menus and ribbons; it keeps the tool strip items made for it in step with its state.</summary>
    public class BarItem : Component
    {
        string caption;
        bool enabled = true;
        BarItemVisibility visibility;
        readonly List<ToolStripItem> shown = new List<ToolStripItem>();

        public string Name { get; set; }
        public int Id { get; set; }
        public string Caption { get => caption; set { caption = value; Update(); } }
        public bool Enabled { get => enabled; set { enabled = value; Update(); } }
        public BarItemVisibility Visibility { get => visibility; set { visibility = value; Update(); } }
        public BarItemImageOptions ImageOptions { get; } = new BarItemImageOptions();
        public Image Glyph { get => ImageOptions.Image; set => ImageOptions.Image = value; }
        public int ImageIndex { get; set; } = -1;
        public BarItemPaintStyle PaintStyle { get; set; }
        public BarItemLinkAlignment Alignment { get; set; }
        public RibbonItemStyles RibbonStyle { get; set; }
        public string Hint { get; set; }
        public SuperToolTip SuperTip { get; set; }
        public object Tag { get; set; }
        public string Description { get; set; }
        public BarManager Manager { get; set; }
        public int Width { get; set; }
        public bool AllowHtmlText { get; set; }
        public List<BarItemLink> Links { get; } = new List<BarItemLink>();
        public event ItemClickEventHandler ItemClick;
        /// <summary>
        /// Nothing in this stub raises ItemDoubleClick, whereas in the library a double click on
        /// one of the item's links raises it.
        /// </summary>
        public event ItemClickEventHandler ItemDoubleClick;

        /// <summary>Acts as if the user clicked the item.</summary>
        public void PerformClick()
        {
            if (!enabled) return;
            var a = new ItemClickEventArgs(this, Links.FirstOrDefault());
            ItemClick?.Invoke(this, a);
            Manager?.RaiseItemClick(a);
        }

        internal virtual ToolStripItem CreateToolStripItem(bool inMenu)
        {
            ToolStripItem t = inMenu ? new ToolStripMenuItem() : (ToolStripItem)new ToolStripButton();
            t.Click += (s, e) => PerformClick();
            return Track(t);
        }

        protected ToolStripItem Track(ToolStripItem t)
        {
            shown.Add(t);
            Show(t);
            return t;
        }

        void Update() { foreach (var t in shown) Show(t); }

        protected virtual void Show(ToolStripItem t)
        {
            t.Text = caption;
            t.Enabled = enabled;
            t.Visible = visibility != BarItemVisibility.Never && visibility != BarItemVisibility.OnlyInCustomizing;
            t.Image = ImageOptions.Image ?? ImageOptions.LargeImage;
            t.ToolTipText = SuperTip?.ToString() ?? Hint;
            t.DisplayStyle = PaintStyle == BarItemPaintStyle.Caption || t.Image == null ? ToolStripItemDisplayStyle.Text : ToolStripItemDisplayStyle.ImageAndText;
            t.Alignment = Alignment == BarItemLinkAlignment.Right ? ToolStripItemAlignment.Right : ToolStripItemAlignment.Left;
        }

        public void Refresh() => Update();
    }

    public class BarButtonItem : BarItem
    {
        bool down;
        public BarButtonItem() { }
        public BarButtonItem(BarManager manager, string caption) { Manager = manager; Caption = caption; manager?.Items.Add(this); }
        public BarButtonItem(BarManager manager, string caption, int imageIndex) : this(manager, caption) { ImageIndex = imageIndex; }
        /// <summary>
        /// In this stub a click never changes Down, whatever ButtonStyle and GroupIndex hold. In
        /// the library a Check-style button toggles Down when clicked, and buttons that share a
        /// nonzero GroupIndex release one another.
        /// </summary>
        public ButtonStyle ButtonStyle { get; set; }
        public bool Down { get => down; set { down = value; Refresh(); } }
        public int GroupIndex { get; set; }
        public bool ActAsDropDown { get; set; }
        protected override void Show(ToolStripItem t)
        {
            base.Show(t);
            if (t is ToolStripButton b) b.Checked = down;
        }
        /// <summary>The border drawn round the item's editor.</summary>
        public DevExpress.XtraEditors.Controls.BorderStyles Border { get; set; }
    }

    /// <summary>A sub menu of items.</summary>
    public class BarSubItem : BarItem
    {
        public BarSubItem() { LinksPersistInfo.Changed = () => { foreach (var l in LinksPersistInfo) ItemLinks.Add(l.Item, l.BeginGroup); }; }
        public BarSubItem(BarManager manager, string caption) : this() { Manager = manager; Caption = caption; manager?.Items.Add(this); }
        public BarItemLinkCollection ItemLinks { get; } = new BarItemLinkCollection();
        public LinksInfo LinksPersistInfo { get; } = new LinksInfo();
        public event EventHandler Popup;
        public event EventHandler CloseUp;
        public BarItemLink AddItem(BarItem item) => ItemLinks.Add(item);
        public void AddItems(BarItem[] items) => ItemLinks.AddRange(items);
        internal override ToolStripItem CreateToolStripItem(bool inMenu)
        {
            ToolStripDropDownItem t = inMenu ? new ToolStripMenuItem() : (ToolStripDropDownItem)new ToolStripDropDownButton();
            t.DropDownOpening += (s, e) =>
            {
                Popup?.Invoke(this, EventArgs.Empty);
                t.DropDownItems.Clear();
                foreach (var l in ItemLinks) { if (l.BeginGroup && t.DropDownItems.Count > 0) t.DropDownItems.Add(new ToolStripSeparator()); t.DropDownItems.Add(l.Item.CreateToolStripItem(true)); }
            };
            t.DropDownClosed += (s, e) => CloseUp?.Invoke(this, EventArgs.Empty);
            t.DropDownItems.Add(new ToolStripMenuItem());
            return Track(t);
        }
    }

    /// <summary>An editor in a bar: its value is the editor's value.</summary>
    public class BarEditItem : BarItem
    {
        object editValue;
        public RepositoryItem Edit { get; set; }
        public int EditWidth { get; set; } = 100;
        public int Width { get => EditWidth; set => EditWidth = value; }
        public object EditValue { get => editValue; set { if (Equals(editValue, value)) return; editValue = value; foreach (var e in editors) e.EditValue = value; EditValueChanged?.Invoke(this, EventArgs.Empty); } }
        public event EventHandler EditValueChanged;
        public event EventHandler ShowingEditor;
        public event EventHandler ShownEditor;
        readonly List<BaseEdit> editors = new List<BaseEdit>();
        internal override ToolStripItem CreateToolStripItem(bool inMenu)
        {
            var editor = Edit != null ? Edit.CreateEditor() : new TextEdit();
            editor.Width = EditWidth;
            editor.EditValue = editValue;
            editor.EditValueChanged += (s, e) => EditValue = editor.EditValue;
            editors.Add(editor);
            return Track(new ToolStripControlHost(editor));
        }
        protected override void Show(ToolStripItem t)
        {
            var text = t.Text;
            base.Show(t);
            t.Text = text;
        }
    }

    public class BarItems : Collection<BarItem>
    {
        readonly BarManager manager;
        public BarItems(BarManager manager) { this.manager = manager; }
        public void AddRange(BarItem[] items) { foreach (var i in items) Add(i); }
        public BarItem this[string name] => this.FirstOrDefault(i => i.Name == name);
        protected override void InsertItem(int index, BarItem item) { if (item.Manager == null) item.Manager = manager; base.InsertItem(index, item); }
    }

    public class OptionsBar
    {
        public bool UseWholeRow { get; set; }
        public bool AllowQuickCustomization { get; set; } = true;
        public bool DisableCustomization { get; set; }
        public bool DisableClose { get; set; }
        public bool DrawDragBorder { get; set; } = true;
        public bool AllowRename { get; set; }
        public bool AllowDelete { get; set; }
    }

    /// <summary>A tool bar: its item links, shown as a ToolStrip in its dock control.</summary>
    public class Bar
    {
        public Bar() { LinksPersistInfo.Changed = () => { ItemLinks.Clear(); foreach (var l in LinksPersistInfo) ItemLinks.Add(l.Item, l.BeginGroup); }; ItemLinks.Changed = () => Rebuild(); }
        public Bar(BarManager manager, string name) : this() { Manager = manager; BarName = name; manager?.Bars.Add(this); }
        public string BarName { get; set; }
        public string Text { get; set; }
        public object Tag { get; set; }
        public BarManager Manager { get; set; }
        public BarDockStyle DockStyle { get; set; } = BarDockStyle.Top;
        public BarCanDockStyle CanDockStyle { get; set; } = BarCanDockStyle.All;
        public int DockCol { get; set; }
        public int DockRow { get; set; }
        public Point FloatLocation { get; set; }
        public bool Visible { get => strip.Visible; set => strip.Visible = value; }
        public StandaloneBarDockControl StandaloneBarDockControl { get; set; }
        public OptionsBar OptionsBar { get; } = new OptionsBar();
        public LinksInfo LinksPersistInfo { get; } = new LinksInfo();
        public BarItemLinkCollection ItemLinks { get; } = new BarItemLinkCollection();
        public BarItemLink AddItem(BarItem item) => ItemLinks.Add(item);
        public void AddItems(BarItem[] items) => ItemLinks.AddRange(items);

        internal readonly ToolStrip strip = new ToolStrip { GripStyle = ToolStripGripStyle.Hidden, Dock = System.Windows.Forms.DockStyle.Top };
        internal void Rebuild()
        {
            strip.Items.Clear();
            foreach (var l in ItemLinks)
            {
                if (l.BeginGroup && strip.Items.Count > 0) strip.Items.Add(new ToolStripSeparator());
                strip.Items.Add(l.Item.CreateToolStripItem(false));
            }
        }
    }

    public class Bars : Collection<Bar>
    {
        readonly BarManager manager;
        public Bars(BarManager manager) { this.manager = manager; }
        public void AddRange(Bar[] bars) { foreach (var b in bars) Add(b); }
        public Bar this[string name] => this.FirstOrDefault(b => b.BarName == name);
        protected override void InsertItem(int index, Bar item) { item.Manager = manager; base.InsertItem(index, item); }
    }

    /// <summary>The place a bar docks to: holds the bars' ToolStrips.</summary>
    public class BarDockControl : Panel
    {
        public BarDockControl() { AutoSize = true; AutoSizeMode = AutoSizeMode.GrowAndShrink; }
        public BarManager Manager { get; set; }
        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            Manager?.Place(this);
        }
    }

    public class StandaloneBarDockControl : BarDockControl
    {
    }

    public class BarDockControls : Collection<BarDockControl>
    {
        public void AddRange(BarDockControl[] controls) { foreach (var c in controls) Add(c); }
    }

    /// <summary>The bars and items of a form.</summary>
    public partial class BarManager : Component, IDXMenuManager, ISupportInitialize
    {
        public BarManager() { Items = new BarItems(this); Bars = new Bars(this); }
        public BarManager(IContainer container) : this() { container?.Add(this); }
        public Bars Bars { get; }
        public BarItems Items { get; }
        public BarDockControls DockControls { get; } = new BarDockControls();
        public Control Form { get; set; }
        public int MaxItemId { get; set; }
        public bool AllowCustomization { get; set; } = true;
        public bool AllowQuickCustomization { get; set; } = true;
        public bool AllowShowToolbarsPopup { get; set; } = true;
        public bool AllowMoveBarOnToolbar { get; set; } = true;
        public object Images { get; set; }
        public object Controller { get; set; }
        public Bar MainMenu { get; set; }
        public Bar StatusBar { get; set; }
        public RepositoryItemCollection RepositoryItems { get; } = new RepositoryItemCollection();
        public event ItemClickEventHandler ItemClick;
        internal void RaiseItemClick(ItemClickEventArgs e) => ItemClick?.Invoke(this, e);
        /// <summary>
        /// BeginInit, EndInit and BeginUpdate do nothing in this stub, so each link change rebuilds
        /// its bar's ToolStrip at once. The library defers layout updates until the matching
        /// EndInit or EndUpdate.
        /// </summary>
        public void BeginInit() { }
        public void EndInit() { }
        public void BeginUpdate() { }
        public void EndUpdate() { foreach (var b in Bars) b.Rebuild(); }
        public void ForceInitialize() { foreach (var c in DockControls) Place(c); }

        /// <summary>Puts into a dock control the bars that dock there.</summary>
        internal void Place(BarDockControl dock)
        {
            foreach (var b in Bars)
            {
                var here = b.StandaloneBarDockControl != null ? b.StandaloneBarDockControl == dock
                    : dock.Dock == DockStyle.Top && b.DockStyle == BarDockStyle.Top || dock.Dock == DockStyle.Bottom && b.DockStyle == BarDockStyle.Bottom
                      || dock.Dock == DockStyle.Left && b.DockStyle == BarDockStyle.Left || dock.Dock == DockStyle.Right && b.DockStyle == BarDockStyle.Right;
                if (!here || b.strip.Parent == dock) continue;
                b.Rebuild();
                dock.Controls.Add(b.strip);
            }
        }
    }

    /// <summary>A context menu of bar items, shown as a ContextMenuStrip.</summary>
    public class PopupMenu : Component, IDXMenuManager, ISupportInitialize
    {
        public void BeginInit() { }
        public void EndInit() { }
        public PopupMenu() { LinksPersistInfo.Changed = () => { foreach (var l in LinksPersistInfo) ItemLinks.Add(l.Item, l.BeginGroup); }; }
        public PopupMenu(IContainer container) : this() { container?.Add(this); }
        public PopupMenu(BarManager manager) : this() { Manager = manager; }
        public string Name { get; set; }
        public BarManager Manager { get; set; }
        public object Ribbon { get; set; }
        public BarItemLinkCollection ItemLinks { get; } = new BarItemLinkCollection();
        public LinksInfo LinksPersistInfo { get; } = new LinksInfo();
        /// <summary>
        /// MenuCaption and ShowCaption are only stored here: ShowPopup adds no caption row in this
        /// stub. The library shows MenuCaption above the items when ShowCaption is true.
        /// </summary>
        public string MenuCaption { get; set; }
        public bool ShowCaption { get; set; }
        public bool Visible { get; private set; }
        public event CancelEventHandler BeforePopup;
        public event EventHandler Popup;
        public event EventHandler CloseUp;
        public BarItemLink AddItem(BarItem item) => ItemLinks.Add(item);
        public void AddItems(BarItem[] items) => ItemLinks.AddRange(items);

        public void ShowPopup(Point screenPoint)
        {
            var a = new CancelEventArgs();
            BeforePopup?.Invoke(this, a);
            if (a.Cancel) return;
            var strip = new ContextMenuStrip();
            foreach (var l in ItemLinks)
            {
                if (l.BeginGroup && strip.Items.Count > 0) strip.Items.Add(new ToolStripSeparator());
                strip.Items.Add(l.Item.CreateToolStripItem(true));
            }
            strip.Closed += (s, e) => { Visible = false; CloseUp?.Invoke(this, EventArgs.Empty); };
            Visible = true;
            Popup?.Invoke(this, EventArgs.Empty);
            strip.Show(screenPoint);
        }
        public void ShowPopup(BarManager manager, Point screenPoint) { Manager = manager; ShowPopup(screenPoint); }
    }

}

namespace DevExpress.XtraBars.Ribbon
{
    using DevExpress.XtraBars;

    public enum RibbonControlStyle { Default, Office2007, Office2010, Office2013, MacOffice, TabletOffice, Office2019, OfficeUniversal }
    public enum ShowPageHeadersMode { Default, Show, Hide, ShowOnMultiplePages }

    public class RibbonPageGroupItemLinkCollection : BarItemLinkCollection
    {
        public RibbonPageGroupItemLinkCollection(RibbonPageGroup group) { PageGroup = group; }
        public RibbonPageGroup PageGroup { get; }
    }

    public class RibbonPageGroup : Component
    {
        public RibbonPageGroup() { ItemLinks = new RibbonPageGroupItemLinkCollection(this); }
        public RibbonPageGroup(string text) : this() { Text = text; }
        public string Name { get; set; }
        public string Text { get; set; }
        public bool Visible { get; set; } = true;
        public object Tag { get; set; }
        public ImageOptions ImageOptions { get; } = new ImageOptions();
        public RibbonPageGroupItemLinkCollection ItemLinks { get; }
        public RibbonPage Page { get; internal set; }
    }

    public class RibbonPageGroupCollection : Collection<RibbonPageGroup>
    {
        readonly RibbonPage page;
        public RibbonPageGroupCollection(RibbonPage page) { this.page = page; }
        public void AddRange(RibbonPageGroup[] groups) { foreach (var g in groups) Add(g); }
        public RibbonPageGroup this[string text] => this.FirstOrDefault(g => g.Text == text || g.Name == text);
        protected override void InsertItem(int index, RibbonPageGroup item) { item.Page = page; base.InsertItem(index, item); page.Changed(); }
        protected override void RemoveItem(int index) { base.RemoveItem(index); page.Changed(); }
    }

    public class RibbonPage : Component
    {
        public RibbonPage() { Groups = new RibbonPageGroupCollection(this); }
        public RibbonPage(string text) : this() { Text = text; }
        public string Name { get; set; }
        public string Text { get; set; }
        public bool Visible { get; set; } = true;
        public object Tag { get; set; }
        public RibbonPageGroupCollection Groups { get; }
        public RibbonControl Ribbon { get; internal set; }
        public ImageOptions ImageOptions { get; } = new ImageOptions();
        internal void Changed() => Ribbon?.Rebuild();
    }

    public class RibbonPageCollection : Collection<RibbonPage>
    {
        readonly RibbonControl ribbon;
        public RibbonPageCollection(RibbonControl ribbon) { this.ribbon = ribbon; }
        public void AddRange(RibbonPage[] pages) { foreach (var p in pages) Add(p); }
        public RibbonPage this[string text] => this.FirstOrDefault(p => p.Text == text || p.Name == text);
        protected override void InsertItem(int index, RibbonPage item) { item.Ribbon = ribbon; base.InsertItem(index, item); ribbon.Rebuild(); }
        protected override void RemoveItem(int index) { base.RemoveItem(index); ribbon.Rebuild(); }
        protected override void ClearItems() { base.ClearItems(); ribbon.Rebuild(); }
    }

    public class RibbonBarManager : BarManager
    {
        public RibbonBarManager(RibbonControl ribbon) { Ribbon = ribbon; }
        public RibbonControl Ribbon { get; }
    }

    public class RibbonQuickAccessToolbar
    {
        public BarItemLinkCollection ItemLinks { get; } = new BarItemLinkCollection();
    }

    public class RibbonSearchEditItem : BarItem
    {
        public string AccessibleName { get; set; }
        public int EditWidth { get; set; }
    }

    /// <summary>The ribbon: one tab page per ribbon page, the groups' items in a ToolStrip on it.</summary>
    public class RibbonControl : TabControl, IDXMenuManager, ISupportInitialize
    {
        public RibbonControl()
        {
            Pages = new RibbonPageCollection(this);
            Items = new BarItems(Manager = new RibbonBarManager(this));
            PageHeaderItemLinks.Changed = Rebuild;
            Toolbar.ItemLinks.Changed = Rebuild;
            Dock = DockStyle.Top;
            Height = 90;
            SelectedIndexChanged += (s, e) => SelectedPageChanged?.Invoke(this, EventArgs.Empty);
        }
        public RibbonPageCollection Pages { get; }
        public BarItems Items { get; }
        public RibbonBarManager Manager { get; }
        public int MaxItemId { get; set; }
        public BarButtonItem ExpandCollapseItem { get; } = new BarButtonItem();
        public RibbonSearchEditItem SearchEditItem { get; } = new RibbonSearchEditItem();
        /// <summary>
        /// These display options are stored only. This stub lays out the ribbon the same way
        /// whatever they hold, unlike the library, which changes the ribbon's look according to
        /// them.
        /// </summary>
        public DefaultBoolean ShowApplicationButton { get; set; }
        public DefaultBoolean ShowExpandCollapseButton { get; set; }
        public bool ShowToolbarCustomizeItem { get; set; }
        public ShowPageHeadersMode ShowPageHeadersMode { get; set; }
        public RibbonControlStyle RibbonStyle { get; set; }
        public bool AllowCustomization { get; set; }
        public DefaultBoolean DrawGroupCaptions { get; set; }
        public RibbonStatusBar StatusBar { get; set; }
        public object Images { get; set; }
        public RibbonQuickAccessToolbar Toolbar { get; } = new RibbonQuickAccessToolbar();
        public BarItemLinkCollection PageHeaderItemLinks { get; } = new BarItemLinkCollection();
        public RepositoryItemCollection RepositoryItems { get; } = new RepositoryItemCollection();
        public event EventHandler SelectedPageChanged;
        public event ItemClickEventHandler ItemClick { add => Manager.ItemClick += value; remove => Manager.ItemClick -= value; }

        public RibbonPage SelectedPage
        {
            get => SelectedTab?.Tag as RibbonPage;
            set { foreach (TabPage t in TabPages) if (t.Tag == value) SelectedTab = t; }
        }

        public void BeginInit() { }
        public void EndInit() => Rebuild();
        public void ForceInitialize() => Rebuild();

        protected override void OnCreateControl() { base.OnCreateControl(); Rebuild(); }

        /// <summary>Rebuilds the tab pages from the ribbon pages, groups and item links.</summary>
        internal void Rebuild()
        {
            if (!IsHandleCreated) return;
            var selected = SelectedPage;
            SuspendLayout();
            TabPages.Clear();
            foreach (var p in Pages.Where(p => p.Visible))
            {
                var tab = new TabPage(p.Text) { Tag = p };
                var strip = new ToolStrip { Dock = DockStyle.Fill, GripStyle = ToolStripGripStyle.Hidden, ImageScalingSize = new Size(24, 24) };
                foreach (var g in p.Groups.Where(g => g.Visible))
                {
                    if (strip.Items.Count > 0) strip.Items.Add(new ToolStripSeparator());
                    foreach (var l in g.ItemLinks)
                    {
                        if (l.BeginGroup && strip.Items.Count > 0) strip.Items.Add(new ToolStripSeparator());
                        var t = l.Item.CreateToolStripItem(false);
                        t.TextImageRelation = TextImageRelation.ImageAboveText;
                        strip.Items.Add(t);
                    }
                }
                foreach (var l in PageHeaderItemLinks.Concat(Toolbar.ItemLinks)) { var t = l.Item.CreateToolStripItem(false); t.Alignment = ToolStripItemAlignment.Right; strip.Items.Add(t); }
                tab.Controls.Add(strip);
                TabPages.Add(tab);
            }
            if (selected != null) SelectedPage = selected;
            ResumeLayout();
        }
    }

    public class RibbonStatusBar : StatusStrip
    {
        public RibbonControl Ribbon { get; set; }
        public BarItemLinkCollection ItemLinks { get; } = new BarItemLinkCollection();
        public RibbonStatusBar() { ItemLinks.Changed = () => { Items.Clear(); foreach (var l in ItemLinks) Items.Add(l.Item.CreateToolStripItem(false)); }; }
    }

}

namespace DevExpress.XtraNavBar
{
    public enum NavBarViewKind { Default, ExplorerBar, NavigationPane, SideBar }

    public class NavBarItem : Component
    {
        public NavBarItem() { }
        public NavBarItem(string caption) { Caption = caption; }
        public string Name { get; set; }
        public string Caption { get; set; }
        public string Hint { get; set; }
        public bool Enabled { get; set; } = true;
        public bool Visible { get; set; } = true;
        public object Tag { get; set; }
        public Image LargeImage { get; set; }
        public ImageOptions ImageOptions { get; } = new ImageOptions();
        public event NavBarLinkEventHandler LinkClicked;
        internal void Click(NavBarItemLink link) { if (!Enabled) return; var a = new NavBarLinkEventArgs(link); LinkClicked?.Invoke(this, a); }
    }

    public class NavBarItemLink
    {
        public NavBarItemLink(NavBarItem item) { Item = item; }
        public NavBarItem Item { get; }
        public string Caption => Item.Caption;
        public NavBarGroup Group { get; internal set; }
    }

    public class NavLinkCollection : Collection<NavBarItemLink>
    {
        readonly NavBarGroup group;
        public NavLinkCollection(NavBarGroup group) { this.group = group; }
        public NavBarItemLink Add(NavBarItem item) { var l = new NavBarItemLink(item); Add(l); return l; }
        public void AddRange(NavBarItemLink[] links) { foreach (var l in links) Add(l); }
        protected override void InsertItem(int index, NavBarItemLink item) { item.Group = group; base.InsertItem(index, item); group.NavBar?.Rebuild(); }
    }

    public class NavBarGroup : Component
    {
        public NavBarGroup() { ItemLinks = new NavLinkCollection(this); }
        public NavBarGroup(string caption) : this() { Caption = caption; }
        public string Name { get; set; }
        public string Caption { get; set; }
        /// <summary>
        /// In this stub, setting Expanded does not expand or collapse the node. The value is read
        /// only at the next Rebuild, whereas in the library the group opens or closes at once.
        /// </summary>
        public bool Expanded { get; set; }
        public bool Visible { get; set; } = true;
        public object Tag { get; set; }
        public Image LargeImage { get; set; }
        public ImageOptions ImageOptions { get; } = new ImageOptions();
        public NavLinkCollection ItemLinks { get; }
        public NavBarControl NavBar { get; internal set; }
    }

    public class NavGroupCollection : Collection<NavBarGroup>
    {
        readonly NavBarControl bar;
        public NavGroupCollection(NavBarControl bar) { this.bar = bar; }
        public void AddRange(NavBarGroup[] groups) { foreach (var g in groups) Add(g); }
        public NavBarGroup Add() { var g = new NavBarGroup(); Add(g); return g; }
        public NavBarGroup this[string caption] => this.FirstOrDefault(g => g.Caption == caption);
        protected override void InsertItem(int index, NavBarGroup item) { item.NavBar = bar; base.InsertItem(index, item); bar.Rebuild(); }
        protected override void RemoveItem(int index) { this[index].NavBar = null; base.RemoveItem(index); bar.Rebuild(); }
        protected override void ClearItems() { base.ClearItems(); bar.Rebuild(); }
    }

    public class NavItemCollection : Collection<NavBarItem>
    {
        public void AddRange(NavBarItem[] items) { foreach (var i in items) Add(i); }
        public NavBarItem Add(string caption) { var i = new NavBarItem(caption); Add(i); return i; }
    }

    public class OptionsNavPane
    {
        public int ExpandedWidth { get; set; }
        public bool ShowGroupImageInHeader { get; set; } = true;
        public bool ShowOverflowButton { get; set; } = true;
        public NavPaneState NavPaneState { get; set; }
    }
    public enum NavPaneState { Expanded, Collapsed }

    /// <summary>The navigation bar: groups as root nodes, their links as child nodes; a click raises LinkClicked.</summary>
    public class NavBarControl : TreeView, ISupportInitialize
    {
        public void BeginInit() { }
        public void EndInit() => Rebuild();
        NavBarGroup activeGroup;
        bool building;
        public NavBarControl()
        {
            Groups = new NavGroupCollection(this);
            HideSelection = false;
            FullRowSelect = true;
            ShowLines = false;
            NodeMouseClick += (s, e) =>
            {
                if (e.Node.Tag is NavBarItemLink l) { ActiveGroup = l.Group; l.Item.Click(l); }
                else if (e.Node.Tag is NavBarGroup g) ActiveGroup = g;
            };
            AfterExpand += (s, e) => { if (!building && e.Node.Tag is NavBarGroup g) ActiveGroup = g; };
        }
        public NavGroupCollection Groups { get; }
        public NavItemCollection Items { get; } = new NavItemCollection();
        public NavBarViewKind PaintStyleKind { get; set; }
        public NavBarViewKind View { get; set; }
        public OptionsNavPane OptionsNavPane { get; } = new OptionsNavPane();
        public event NavBarGroupEventHandler ActiveGroupChanged;
        public event NavBarLinkEventHandler LinkClicked;

        public NavBarGroup ActiveGroup
        {
            get => activeGroup;
            set
            {
                if (activeGroup == value) return;
                activeGroup = value;
                if (value != null) { value.Expanded = true; Rebuild(); }
                ActiveGroupChanged?.Invoke(this, new NavBarGroupEventArgs(value));
            }
        }

        internal void Rebuild()
        {
            building = true;
            BeginUpdate();
            Nodes.Clear();
            foreach (var g in Groups.Where(g => g.Visible))
            {
                var n = Nodes.Add(g.Caption);
                n.Tag = g;
                foreach (var l in g.ItemLinks.Where(l => l.Item.Visible))
                {
                    var c = n.Nodes.Add(l.Caption);
                    c.Tag = l;
                    var link = l;
                    l.Item.LinkClicked -= Forward;
                    l.Item.LinkClicked += Forward;
                }
                if (g.Expanded || g == activeGroup) n.Expand();
            }
            EndUpdate();
            building = false;
        }

        void Forward(object sender, NavBarLinkEventArgs e) => LinkClicked?.Invoke(this, e);

        public NavBarHitInfo CalcHitInfo(Point pt)
        {
            var n = GetNodeAt(pt);
            return new NavBarHitInfo { Group = n?.Tag as NavBarGroup ?? (n?.Tag as NavBarItemLink)?.Group, Link = n?.Tag as NavBarItemLink };
        }
    }

    public class NavBarHitInfo
    {
        public NavBarGroup Group { get; set; }
        public NavBarItemLink Link { get; set; }
        public bool InLink => Link != null;
        public bool InGroupCaption => Link == null && Group != null;
    }

    public class NavBarLinkEventArgs : EventArgs
    {
        public NavBarLinkEventArgs(NavBarItemLink link) { Link = link; }
        public NavBarItemLink Link { get; }
    }
    public delegate void NavBarLinkEventHandler(object sender, NavBarLinkEventArgs e);

    public class NavBarGroupEventArgs : EventArgs
    {
        public NavBarGroupEventArgs(NavBarGroup group) { Group = group; }
        public NavBarGroup Group { get; }
    }
    public delegate void NavBarGroupEventHandler(object sender, NavBarGroupEventArgs e);
}

namespace DevExpress.XtraNavBar.Info { internal static class Namespace { } }

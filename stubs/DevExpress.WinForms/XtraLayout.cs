// Stand-in for DevExpress.XtraLayout and DevExpress.XtraTab: the layout control is a panel whose controls keep
// the bounds the designer gives them; it paints each item's caption beside its control, hides the controls of
// hidden items and of unselected tabbed groups. The tab control is a TabControl.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraLayout.Utils;

namespace DevExpress.XtraLayout.Utils
{
    public enum LayoutVisibility { Always, Never, OnlyInCustomization, OnlyInRuntime }
    public enum LayoutType { Horizontal, Vertical }

    public struct Padding
    {
        public Padding(int all) { Left = Right = Top = Bottom = all; }
        public Padding(int left, int right, int top, int bottom) { Left = left; Right = right; Top = top; Bottom = bottom; }
        public int Left { get; set; }
        public int Right { get; set; }
        public int Top { get; set; }
        public int Bottom { get; set; }
        public int All { set { Left = Right = Top = Bottom = value; } }
    }

    public class LayoutGroupEventArgs : EventArgs
    {
        public LayoutGroupEventArgs(LayoutGroup group) { Group = group; }
        public LayoutGroup Group { get; }
    }
    public delegate void LayoutGroupEventHandler(object sender, LayoutGroupEventArgs e);
}

namespace DevExpress.XtraLayout
{
    public enum SizeConstraintsType { Default, Custom, SupportHorizontalAlignment }
    public enum TextAlignModeItem { UseParentOptions, AutoSize, CustomSize, AutoSizeInLayoutControl }
    public enum TextAlignModeGroup { UseParentOptions, AlignLocal, AlignWithChildren, AutoSize, CustomSize }
    public enum InsertType { Left, Right, Top, Bottom }
    public enum TextAlignMode { AlignInLayoutControl, AlignInGroups, AlignInGroupsRecursive, AutoSize, CustomSize }

    public class LayoutAppearance
    {
        public AppearanceObject Control { get; } = new AppearanceObject();
    }

    /// <summary>Base of layout items: caption, bounds, visibility.</summary>
    public class BaseLayoutItem : Component, ISupportInitialize
    {
        LayoutVisibility visibility;
        public string Name { get; set; }
        public string Text { get; set; }
        public string CustomizationFormText { get; set; }
        public bool TextVisible { get; set; } = true;
        public Point Location { get; set; }
        public Size Size { get; set; }
        public int Width { get => Size.Width; set => Size = new Size(value, Size.Height); }
        public int Height { get => Size.Height; set => Size = new Size(Size.Width, value); }
        public Size TextSize { get; set; }
        public int TextToControlDistance { get; set; }
        public Locations TextLocation { get; set; }
        public Utils.Padding Padding { get; set; }
        public Utils.Padding Spacing { get; set; }
        public object Tag { get; set; }
        public bool AllowHotTrack { get; set; }
        public bool AllowHtmlStringInCaption { get; set; }
        public bool ShowInCustomizationForm { get; set; } = true;
        public AppearanceObject AppearanceItemCaption { get; } = new AppearanceObject();
        public LayoutGroup Parent { get; internal set; }
        /// <summary>
        /// Setting Expanded changes nothing on screen here, because Shown never reads it, while in
        /// DevExpress a collapsed group hides its items.
        /// </summary>
        public bool Expanded { get; set; } = true;
        public LayoutVisibility Visibility { get => visibility; set { visibility = value; VisibilityChanged(); } }
        public bool Visible => visibility != LayoutVisibility.Never && visibility != LayoutVisibility.OnlyInCustomization;
        internal virtual void VisibilityChanged() { }
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class LayoutControlItem : BaseLayoutItem
    {
        Control control;
        public LayoutControlItem() { }
        public LayoutControlItem(LayoutControl layout, Control control) { Control = control; layout?.Root.Items.Add(this); }
        public Control Control { get => control; set { control = value; VisibilityChanged(); } }
        public Size MinSize { get; set; }
        public Size MaxSize { get; set; }
        public SizeConstraintsType SizeConstraintsType { get; set; }
        public TextAlignModeItem TextAlignMode { get; set; }
        public ContentAlignment ControlAlignment { get; set; }
        public VertAlignment ContentVertAlignment { get; set; }
        public bool Enabled { get => control?.Enabled ?? true; set { if (control != null) control.Enabled = value; } }
        public bool FillControlToClientArea { get; set; } = true;
        public DevExpress.XtraEditors.ImageOptions ImageOptions { get; } = new DevExpress.XtraEditors.ImageOptions();
        public Image Image { get; set; }
        internal override void VisibilityChanged() { if (control != null) control.Visible = Visible && (Parent == null || Parent.Shown); }
    }

    public class EmptySpaceItem : BaseLayoutItem
    {
        public Size MinSize { get; set; }
        public Size MaxSize { get; set; }
        public SizeConstraintsType SizeConstraintsType { get; set; }
        public TextAlignModeItem TextAlignMode { get; set; }
    }

    public class SimpleSeparator : BaseLayoutItem { }
    public class SplitterItem : BaseLayoutItem
    {
    }

    public class SimpleLabelItem : BaseLayoutItem
    {
        public Size MinSize { get; set; }
        public Size MaxSize { get; set; }
        public SizeConstraintsType SizeConstraintsType { get; set; }
        public TextAlignModeItem TextAlignMode { get; set; }
    }

    public class LayoutGroupItemCollection : Collection<BaseLayoutItem>
    {
        readonly LayoutGroup group;
        public LayoutGroupItemCollection(LayoutGroup group) { this.group = group; }
        public void AddRange(BaseLayoutItem[] items) { foreach (var i in items) Add(i); }
        protected override void InsertItem(int index, BaseLayoutItem item) { item.Parent = group; base.InsertItem(index, item); item.VisibilityChanged(); }
    }

    public class OptionsItemText
    {
        public int TextToControlDistance { get; set; } = 5;
        public TextAlignModeGroup TextAlignMode { get; set; }
    }

    /// <summary>A group of layout items (the root of a layout control, a group box or a tab page).</summary>
    public class LayoutGroup : BaseLayoutItem
    {
        public LayoutGroup() { Items = new LayoutGroupItemCollection(this); }
        public LayoutGroupItemCollection Items { get; }
        public bool GroupBordersVisible { get; set; } = true;
        public DefaultBoolean EnableIndentsWithoutBorders { get; set; }
        public bool ExpandButtonVisible { get; set; }
        public DevExpress.Utils.Controls.ExpandButtonMode ExpandButtonMode { get; set; }
        public OptionsItemText OptionsItemText { get; } = new OptionsItemText();
        public LayoutType LayoutMode { get; set; }
        public GroupElementLocation HeaderButtonsLocation { get; set; }
        public AppearanceObject AppearanceGroup { get; } = new AppearanceObject();
        public int Count => Items.Count;
        public bool ExpandOnDoubleClick { get; set; }
        public bool Enabled { get; set; } = true;
        public DevExpress.XtraEditors.ImageOptions ContentImageOptions { get; } = new DevExpress.XtraEditors.ImageOptions();
        public event EventHandler Click;
        public TextAlignModeGroup TextAlignMode { get; set; }
        /// <summary>Whether the group's controls are on screen (false on an unselected tab page).</summary>
        internal bool Shown => Visible && (Parent == null || Parent.Shown) && !(Parent is TabbedGroup t && t.SelectedTabPage != this);
        internal override void VisibilityChanged() { foreach (var i in Items) i.VisibilityChanged(); }
        public LayoutControlItem AddItem(string text, Control control) { var i = new LayoutControlItem { Text = text, Control = control }; Items.Add(i); return i; }
        /// <summary>Adds an item beside another (placed after it in the group).</summary>
        public BaseLayoutItem AddItem(BaseLayoutItem item, BaseLayoutItem baseItem, InsertType insertType) { var i = baseItem == null ? -1 : Items.IndexOf(baseItem); if (i < 0) Items.Add(item); else Items.Insert(insertType == InsertType.Left || insertType == InsertType.Top ? i : i + 1, item); return item; }
        public LayoutControlItem AddItem(string text, Control control, BaseLayoutItem baseItem, InsertType insertType) { var item = new LayoutControlItem { Text = text, Control = control }; AddItem(item, baseItem, insertType); return item; }
        public LayoutControlItem AddItem() { var i = new LayoutControlItem(); Items.Add(i); return i; }
        public LayoutControlGroup AddGroup(string text) { var g = new LayoutControlGroup { Text = text }; Items.Add(g); return g; }
        public IEnumerable<BaseLayoutItem> AllItems() { foreach (var i in Items) { yield return i; if (i is LayoutGroup g) foreach (var x in g.AllItems()) yield return x; } }
    }

    public class LayoutControlGroup : LayoutGroup { }

    public class TabbedGroup : LayoutGroup
    {
        LayoutGroup selected;
        public LayoutGroupItemCollection TabPages => Items;
        public LayoutGroup SelectedTabPage
        {
            get => selected ?? Items.OfType<LayoutGroup>().FirstOrDefault();
            set
            {
                var prev = SelectedTabPage;
                if (prev == value) return;
                var a = new LayoutTabPageChangingEventArgs(prev, value);
                SelectedPageChanging?.Invoke(this, a);
                if (a.Cancel) return;
                selected = value;
                VisibilityChanged();
                SelectedPageChanged?.Invoke(this, new LayoutTabPageChangedEventArgs(prev, value));
            }
        }
        public event LayoutTabPageChangingEventHandler SelectedPageChanging;
        public event LayoutTabPageChangedEventHandler SelectedPageChanged;
    }

    public class TabbedControlGroup : TabbedGroup { }

    public class LayoutTabPageChangingEventArgs : CancelEventArgs
    {
        public LayoutTabPageChangingEventArgs(LayoutGroup prevPage, LayoutGroup page) { PrevPage = prevPage; Page = page; }
        public LayoutGroup PrevPage { get; }
        public LayoutGroup Page { get; }
    }
    public delegate void LayoutTabPageChangingEventHandler(object sender, LayoutTabPageChangingEventArgs e);

    public class LayoutTabPageChangedEventArgs : EventArgs
    {
        public LayoutTabPageChangedEventArgs(LayoutGroup prevPage, LayoutGroup page) { PrevPage = prevPage; Page = page; }
        public LayoutGroup PrevPage { get; }
        public LayoutGroup Page { get; }
    }
    public delegate void LayoutTabPageChangedEventHandler(object sender, LayoutTabPageChangedEventArgs e);

    public class OptionsCustomizationForm
    {
        public Rectangle DesignTimeCustomizationFormPositionAndSize { get; set; }
    }

    public class OptionsView
    {
        public bool UseDefaultDragAndDropRendering { get; set; } = true;
        public DefaultBoolean IsReadOnly { get; set; }
        public bool AllowHotTrack { get; set; }
    }

    public class OptionsFocus
    {
    }

    /// <summary>The layout control: a panel of controls placed by the designer; items give the captions and visibility.</summary>
    public class LayoutControl : Panel, ISupportInitialize
    {
        LayoutControlGroup root;
        public LayoutControl() { Root = new LayoutControlGroup { Name = "Root" }; }
        public LayoutControlGroup Root { get => root; set { root = value; Invalidate(); } }
        public OptionsCustomizationForm OptionsCustomizationForm { get; } = new OptionsCustomizationForm();
        public OptionsView OptionsView { get; } = new OptionsView();
        public OptionsFocus OptionsFocus { get; } = new OptionsFocus();
        public DevExpress.LookAndFeel.UserLookAndFeel LookAndFeel { get; } = new DevExpress.LookAndFeel.UserLookAndFeel();
        public LayoutAppearance Appearance { get; } = new LayoutAppearance();
        public bool AllowCustomization { get; set; } = true;
        public List<BaseLayoutItem> Items => root.AllItems().ToList();
        public void BeginInit() { }
        public void EndInit() { }
        public void BeginUpdate() => SuspendLayout();
        public void EndUpdate() { ResumeLayout(); Invalidate(); }
        /// <summary>
        /// BestFit only repaints here, while DevExpress resizes the items to fit their contents.
        /// </summary>
        public void BestFit() => Invalidate();
        public event DevExpress.XtraLayout.Utils.LayoutGroupEventHandler GroupExpandChanged;
        /// <summary>
        /// The empty body shows nothing, unlike DevExpress, which opens a print preview of the
        /// layout.
        /// </summary>
        public void ShowRibbonPrintPreview() { }
        /// <summary>
        /// The empty body opens no window, unlike DevExpress, which shows the customization form.
        /// </summary>
        public void ShowCustomizationForm() { }
        /// <summary>
        /// Nothing is written to the path in this stub, whereas DevExpress saves the layout to that
        /// XML file.
        /// </summary>
        public void SaveLayoutToXml(string path) { }
        /// <summary>
        /// Nothing is read from the path in this stub, whereas DevExpress restores the layout from
        /// that XML file.
        /// </summary>
        public void RestoreLayoutFromXml(string path) { }

        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            AutoScroll = true;
            foreach (var t in root.AllItems().OfType<TabbedGroup>()) AddTabHeaders(t);
            root.VisibilityChanged();
        }

        /// <summary>Puts a row of page buttons above the controls of a tabbed group; a button shows its page.</summary>
        void AddTabHeaders(TabbedGroup tabs)
        {
            var controls = tabs.AllItems().OfType<LayoutControlItem>().Select(i => i.Control).Where(c => c != null && c.Parent == this).ToList();
            if (controls.Count == 0) return;
            var strip = new FlowLayoutPanel { AutoSize = true, WrapContents = false, Location = new Point(controls.Min(c => c.Left), Math.Max(0, controls.Min(c => c.Top) - 28)) };
            foreach (var page in tabs.Items.OfType<LayoutGroup>())
            {
                var button = new RadioButton { Text = page.Text, Appearance = System.Windows.Forms.Appearance.Button, AutoSize = true, Checked = page == tabs.SelectedTabPage };
                button.CheckedChanged += (s, e) => { if (button.Checked) tabs.SelectedTabPage = page; };
                strip.Controls.Add(button);
            }
            Controls.Add(strip);
        }

        /// <summary>Paints the caption of each visible item left of (or above) its control.</summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            foreach (var i in root.AllItems().OfType<LayoutControlItem>())
            {
                var c = i.Control;
                if (c == null || !c.Visible || !i.TextVisible || string.IsNullOrEmpty(i.Text) || c.Parent != this) continue;
                var font = i.AppearanceItemCaption.Font ?? Font;
                var size = TextRenderer.MeasureText(i.Text, font);
                var w = i.TextSize.Width > 0 ? i.TextSize.Width : size.Width;
                var r = i.TextLocation == Locations.Top ? new Rectangle(c.Left, c.Top - size.Height - 2, Math.Max(w, c.Width), size.Height)
                    : new Rectangle(c.Left - w - 5, c.Top, w, Math.Max(c.Height, size.Height));
                TextRenderer.DrawText(e.Graphics, i.Text, font, r, i.AppearanceItemCaption.ForeColor.IsEmpty ? ForeColor : i.AppearanceItemCaption.ForeColor, TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
            }
        }
    }
}

namespace DevExpress.XtraLayout.Helpers { public class LayoutGroupHandlerHelper { } }
namespace DevExpress.XtraLayout.Customization { public class CustomizationForm : Form { } }

namespace DevExpress.XtraTab
{

    public class XtraTabPage : TabPage
    {
        public XtraTabPage() { }
        public XtraTabPage(string text) : base(text) { }
        /// <summary>
        /// A page not yet inside an XtraTabControl always reads as visible and drops any value set,
        /// unlike DevExpress, which keeps PageVisible on the page itself.
        /// </summary>
        public bool PageVisible { get => (Parent as XtraTabControl)?.IsShown(this) ?? true; set => (Parent as XtraTabControl)?.SetShown(this, value); }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public DevExpress.XtraEditors.ImageOptions ImageOptions { get; } = new DevExpress.XtraEditors.ImageOptions();
        public string Tooltip { get; set; }
    }

    public class XtraTabPageCollection
    {
        readonly XtraTabControl tab;
        public XtraTabPageCollection(XtraTabControl tab) { this.tab = tab; }
        public int Count => tab.Pages.Count;
        public XtraTabPage this[int index] => tab.Pages[index];
        public void Add(XtraTabPage page) { tab.Pages.Add(page); tab.TabPages.Add(page); }
        public XtraTabPage Add(string text) { var p = new XtraTabPage(text); Add(p); return p; }
        public void AddRange(XtraTabPage[] pages) { foreach (var p in pages) Add(p); }
        public void Remove(XtraTabPage page) { tab.Pages.Remove(page); tab.TabPages.Remove(page); }
        public void Clear() { tab.Pages.Clear(); tab.TabPages.Clear(); }
        public int IndexOf(XtraTabPage page) => tab.Pages.IndexOf(page);
        public bool Contains(XtraTabPage page) => tab.Pages.Contains(page);
        public IEnumerator<XtraTabPage> GetEnumerator() => tab.Pages.GetEnumerator();
    }

    /// <summary>A TabControl whose pages can be hidden (PageVisible) and whose selection raises the page events.</summary>
    public class XtraTabControl : TabControl, ISupportInitialize
    {
        internal readonly List<XtraTabPage> Pages = new List<XtraTabPage>();
        readonly HashSet<XtraTabPage> hidden = new HashSet<XtraTabPage>();
        XtraTabPage previous;
        public XtraTabControl()
        {
            TabPages2 = new XtraTabPageCollection(this);
            Selecting += (s, e) =>
            {
                var a = new TabPageChangingEventArgs(previous, e.TabPage as XtraTabPage);
                SelectedPageChanging?.Invoke(this, a);
                e.Cancel = a.Cancel;
            };
            SelectedIndexChanged += (s, e) => { var p = previous; previous = SelectedTabPage; SelectedPageChanged?.Invoke(this, new TabPageChangedEventArgs(p, previous)); };
        }
        public new XtraTabPageCollection TabPages => TabPages2;
        XtraTabPageCollection TabPages2 { get; }
        public XtraTabPage SelectedTabPage { get => SelectedTab as XtraTabPage; set => SelectedTab = value; }
        public event TabPageChangedEventHandler SelectedPageChanged;
        public event TabPageChangingEventHandler SelectedPageChanging;
        public void BeginInit() { }
        public void EndInit() { }
        internal bool IsShown(XtraTabPage p) => !hidden.Contains(p);
        internal void SetShown(XtraTabPage p, bool show)
        {
            if (show == IsShown(p)) return;
            if (!show) { hidden.Add(p); base.TabPages.Remove(p); return; }
            hidden.Remove(p);
            var at = Pages.Where(x => !hidden.Contains(x)).ToList().IndexOf(p);
            base.TabPages.Insert(at, p);
        }
        protected override void OnControlAdded(ControlEventArgs e) { base.OnControlAdded(e); if (e.Control is XtraTabPage p && !Pages.Contains(p)) Pages.Add(p); }
    }

    public class TabPageChangedEventArgs : EventArgs
    {
        public TabPageChangedEventArgs(XtraTabPage prevPage, XtraTabPage page) { PrevPage = prevPage; Page = page; }
        public XtraTabPage PrevPage { get; }
        public XtraTabPage Page { get; }
    }
    public delegate void TabPageChangedEventHandler(object sender, TabPageChangedEventArgs e);

    public class TabPageChangingEventArgs : CancelEventArgs
    {
        public TabPageChangingEventArgs(XtraTabPage prevPage, XtraTabPage page) { PrevPage = prevPage; Page = page; }
        public XtraTabPage PrevPage { get; }
        public XtraTabPage Page { get; }
    }
    public delegate void TabPageChangingEventHandler(object sender, TabPageChangingEventArgs e);
}

namespace DevExpress.XtraTab.ViewInfo { internal static class Namespace { } }

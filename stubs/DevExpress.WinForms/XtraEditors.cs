// Stand-in for DevExpress.XtraEditors (forms, editors, buttons, panels, message box): each editor hosts a
// System.Windows.Forms control, edits through it and reports its value (EditValue, Text, EditValueChanged).
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Menu;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public class XtraForm : Form
    {
        /// <summary>
        /// LookAndFeel and Appearance are only stored in this stub, so the form keeps the standard
        /// Windows look. DevExpress XtraForm paints its skin and title bar from these settings.
        /// </summary>
        public DevExpress.LookAndFeel.UserLookAndFeel LookAndFeel { get; } = new DevExpress.LookAndFeel.UserLookAndFeel();
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        /// <summary>The form's icon options: ShowIcon and Icon act on the form's own.</summary>
        public FormIconOptions IconOptions { get; }
        public XtraForm() { IconOptions = new FormIconOptions(this); }
    }

    public class FormIconOptions
    {
        readonly Form form;
        public FormIconOptions(Form form) { this.form = form; }
        public bool ShowIcon { get => form.ShowIcon; set => form.ShowIcon = value; }
        public System.Drawing.Icon Icon { get => form.Icon; set => form.Icon = value; }
        public System.Drawing.Image Image { get; set; }
        public System.Drawing.Image LargeImage { get; set; }
    }

    public class XtraUserControl : UserControl { }

    public class PanelControl : Panel, ISupportInitialize
    {
        public void BeginInit() { }
        public void EndInit() { }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public new BorderStyles BorderStyle { get; set; }
    }

    public class GroupControl : GroupBox, ISupportInitialize
    {
        public void BeginInit() { }
        public void EndInit() { }
        /// <summary>
        /// ShowCaption is only stored in this stub, so the GroupBox caption stays visible when it
        /// is set to false. DevExpress GroupControl hides its caption bar in that case.
        /// </summary>
        public bool ShowCaption { get; set; } = true;
    }

    public class SidePanel : Panel { }

    public enum SplitPanelVisibility { Both, Panel1, Panel2 }

    public class SplitGroupPanel : Panel, ISupportInitialize
    {
        public void BeginInit() { }
        public void EndInit() { }
    }

    /// <summary>Two panels with a splitter between them (side by side when Horizontal).</summary>
    public class SplitContainerControl : Panel, ISupportInitialize
    {
        readonly Splitter splitter = new Splitter();
        bool horizontal = true;
        SplitPanelVisibility visibility;
        public SplitContainerControl()
        {
            Panel2.Dock = DockStyle.Fill;
            Controls.Add(Panel2);
            Controls.Add(splitter);
            Controls.Add(Panel1);
            Arrange();
        }
        public SplitGroupPanel Panel1 { get; } = new SplitGroupPanel { Width = 200, Height = 100 };
        public SplitGroupPanel Panel2 { get; } = new SplitGroupPanel();
        public bool Horizontal { get => horizontal; set { horizontal = value; Arrange(); } }
        public int SplitterPosition { get => horizontal ? Panel1.Width : Panel1.Height; set { if (horizontal) Panel1.Width = value; else Panel1.Height = value; } }
        public SplitPanelVisibility PanelVisibility { get => visibility; set { visibility = value; Arrange(); } }
        void Arrange()
        {
            Panel1.Dock = splitter.Dock = horizontal ? DockStyle.Left : DockStyle.Top;
            Panel1.Visible = visibility != SplitPanelVisibility.Panel2;
            Panel2.Visible = visibility != SplitPanelVisibility.Panel1;
            splitter.Visible = visibility == SplitPanelVisibility.Both;
            Panel2.Dock = Panel1.Visible ? DockStyle.Fill : DockStyle.Fill;
            if (!Panel1.Visible) { Panel2.BringToFront(); }
        }
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class LabelControl : Label
    {
        public LabelControl() { AutoSize = true; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        /// <summary>
        /// AutoSizeMode is only stored here, and the label auto-sizes as a WinForms Label with
        /// AutoSize true whatever the mode. In DevExpress, LabelAutoSizeMode.None turns the label's
        /// auto-sizing off.
        /// </summary>
        public LabelAutoSizeMode AutoSizeMode { get; set; }
    }
    public enum LabelAutoSizeMode { Default, None, Horizontal, Vertical }

    public class ImageOptions
    {
        public Image Image { get; set; }
        public Image LargeImage { get; set; }
        public Image DisabledImage { get; set; }
        public Image DisabledLargeImage { get; set; }
        public DevExpress.Utils.Svg.SvgImage SvgImage { get; set; }
        public Size SvgImageSize { get; set; }
        public ImageLocation Location { get; set; }
        public ContentAlignment Alignment { get; set; }
        public bool AllowGlyphSkinning { get; set; }
        public int ImageIndex { get; set; } = -1;
        public object Images { get; set; }
    }
    public enum ImageLocation { Default, TopCenter, TopLeft, TopRight, MiddleCenter, MiddleLeft, MiddleRight, BottomCenter, BottomLeft, BottomRight }

    public class SimpleButton : Button
    {
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public new ImageOptions ImageOptions { get; } = new ImageOptions();
        public SuperToolTip SuperTip { get; set; }
        public string ToolTip { get; set; }
        public new Image Image { get => base.Image; set => base.Image = value; }
        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            // The stub copies ImageOptions.Image to the button only once, when the control is
            // created, and only if no Image was set. An image assigned to ImageOptions after that
            // is not shown, whereas a DevExpress SimpleButton repaints with it.
            if (base.Image == null && ImageOptions.Image != null) base.Image = ImageOptions.Image;
        }
        /// <summary>The layout control whose look the button takes.</summary>
        public object StyleController { get; set; }
    }

    public class CheckButton : CheckBox
    {
        public CheckButton() { Appearance = System.Windows.Forms.Appearance.Button; }
        public ImageOptions ImageOptions { get; } = new ImageOptions();
    }

    /// <summary>Base of the DX controls: tool tips and the style controller.</summary>
    public class BaseControl : Control
    {
        public object StyleController { get; set; }
        public string ToolTip { get; set; }
        public ToolTipIconType ToolTipIconType { get; set; }
        public SuperToolTip SuperTip { get; set; }
        public ToolTipController ToolTipController { get; set; }
    }

    /// <summary>An anchor type of the editors' assembly (scripts reference the assembly through it).</summary>
    public class HotTrackFrame { }

    /// <summary>An anchor type of the charts' range-control client (scripts reference the assembly through it).</summary>
    public class AreaChartRangeControlClientView { }

    /// <summary>Base of the editors: hosts one System.Windows.Forms control (<see cref="Inner"/>) and keeps the edit value.</summary>
    public class BaseEdit : BaseControl
    {
        object editValue;
        bool showing;
        RepositoryItem properties;

        public BaseEdit()
        {
            Inner = CreateInner();
            if (Inner != null)
            {
                Inner.Dock = DockStyle.Fill;
                Controls.Add(Inner);
                Inner.GotFocus += (s, e) => OnGotFocus(e);
                Inner.KeyDown += (s, e) => OnKeyDown(e);
                Inner.KeyPress += (s, e) => OnKeyPress(e);
                Inner.KeyUp += (s, e) => OnKeyUp(e);
                Inner.Click += (s, e) => OnClick(e);
                Inner.DoubleClick += (s, e) => OnDoubleClick(e);
                Inner.MouseDown += (s, e) => OnMouseDown(e);
                Inner.MouseUp += (s, e) => OnMouseUp(e);
                Inner.Validating += (s, e) => OnValidating(e);
                Inner.Leave += (s, e) => OnLeave(e);
            }
            Size = new Size(100, 20);
        }

        protected Control Inner { get; }
        protected virtual Control CreateInner() => null;
        protected virtual RepositoryItem CreateRepositoryItem() => new RepositoryItem();

        public RepositoryItem Properties
        {
            get
            {
                if (properties == null)
                {
                    properties = CreateRepositoryItem();
                    properties.Owner = this;
                    properties.Changed += (s, e) => ApplyProperties();
                }
                return properties;
            }
        }

        public virtual object EditValue
        {
            get => editValue;
            set
            {
                if (Equals(editValue, value)) { ShowValue(); return; }
                var a = new ChangingEventArgs(editValue, value);
                OnEditValueChanging(a);
                if (a.Cancel) { ShowValue(); return; }
                editValue = a.NewValue;
                ShowValue();
                OnEditValueChanged();
            }
        }

        public object OldEditValue { get; private set; }
        public bool IsModified { get; set; }
        public bool ReadOnly { get => Properties.ReadOnly; set => Properties.ReadOnly = value; }
        public IDXMenuManager MenuManager { get; set; }
        public bool EnterMoveNextControl { get; set; }
        public string ErrorText { get; set; }

        public event EventHandler EditValueChanged;
        public event ChangingEventHandler EditValueChanging;
        public event EventHandler Modified;
        public event ConvertEditValueEventHandler ParseEditValue;
        public event CustomDisplayTextEventHandler CustomDisplayText;

        protected virtual void OnEditValueChanging(ChangingEventArgs e)
        {
            EditValueChanging?.Invoke(this, e);
            Properties.RaiseEditValueChanging(this, e);
        }

        protected virtual void OnEditValueChanged()
        {
            IsModified = true;
            EditValueChanged?.Invoke(this, EventArgs.Empty);
            Properties.RaiseEditValueChanged(this);
        }

        /// <summary>Takes a value the user entered in the hosted control.</summary>
        protected void SetFromInner(object value)
        {
            if (showing) return;
            OldEditValue = editValue;
            if (ParseEditValue != null)
            {
                var a = new ConvertEditValueEventArgs(value);
                ParseEditValue(this, a);
                if (a.Handled) value = a.Value;
            }
            Modified?.Invoke(this, EventArgs.Empty);
            showing = true;
            try { EditValue = value; } finally { showing = false; }
        }

        void ShowValue()
        {
            if (showing) return;
            showing = true;
            try { ShowValueCore(editValue); } finally { showing = false; }
        }

        /// <summary>Puts the edit value into the hosted control.</summary>
        protected virtual void ShowValueCore(object value) { if (Inner != null) Inner.Text = DisplayText; }

        protected virtual void ApplyProperties()
        {
            if (Inner is TextBoxBase t) t.ReadOnly = Properties.ReadOnly;
            else if (Inner != null) Inner.Enabled = !Properties.ReadOnly;
            if (Properties.Appearance.Options.UseFont && Properties.Appearance.Font != null) Font = Properties.Appearance.Font;
            if (Properties.Appearance.Options.UseForeColor) ForeColor = Properties.Appearance.ForeColor;
            if (Properties.Appearance.Options.UseBackColor && Inner != null) Inner.BackColor = Properties.Appearance.BackColor;
            ShowValue();
        }

        protected override void OnCreateControl() { base.OnCreateControl(); ApplyProperties(); }

        /// <summary>The text shown for the edit value (display format, null text, custom display text).</summary>
        public virtual string DisplayText
        {
            get
            {
                var text = editValue == null || editValue == DBNull.Value ? (Properties.NullText ?? "") : Properties.GetDisplayText(editValue);
                if (CustomDisplayText != null)
                {
                    var a = new CustomDisplayTextEventArgs(editValue, text);
                    CustomDisplayText(this, a);
                    text = a.DisplayText;
                }
                return text;
            }
        }

        public override string Text
        {
            get => Inner != null ? Inner.Text : base.Text;
            set { if (Inner != null) EditValue = TextToValue(value); else base.Text = value; }
        }

        /// <summary>The edit value for a text set in code.</summary>
        protected virtual object TextToValue(string text) => text;

        public virtual void Reset() => EditValue = null;
        public void SelectAll() { if (Inner is TextBoxBase t) t.SelectAll(); }
        public bool DoValidate() => Validate();
        public bool Validate() { var a = new CancelEventArgs(); OnValidating(a); if (!a.Cancel) OnValidated(EventArgs.Empty); return !a.Cancel; }
        public void ShowPopup() { if (Inner is ComboBox c && c.IsHandleCreated) c.DroppedDown = true; }
        public void ClosePopup() { if (Inner is ComboBox c) c.DroppedDown = false; }
        public new bool Focus() => Inner != null ? Inner.Focus() : base.Focus();
        public override bool Focused => Inner != null ? Inner.Focused : base.Focused;
    }

    public class TextEdit : BaseEdit
    {
        protected override Control CreateInner() => new TextBox();
        protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemTextEdit();
        public new RepositoryItemTextEdit Properties => (RepositoryItemTextEdit)base.Properties;

        public TextEdit()
        {
            if (Inner is TextBox t) t.TextChanged += (s, e) => SetFromInner(ParseText(t.Text));
        }

        /// <summary>Turns typed text into the edit value (numbers for a numeric mask, null for empty).</summary>
        protected override object TextToValue(string text) => ParseText(text);

        protected virtual object ParseText(string text)
        {
            text = text ?? string.Empty;
            if (text.Length == 0 && (Properties.AllowNullInput != DefaultBoolean.False)) return EditValue is string ? "" : null;
            if (Properties.Mask.MaskType == DevExpress.XtraEditors.Mask.MaskType.Numeric) return decimal.TryParse(text, out var d) ? (object)d : EditValue;
            if (Properties.Mask.MaskType == DevExpress.XtraEditors.Mask.MaskType.DateTime) return DateTime.TryParse(text, out var t) ? (object)t : EditValue;
            return text;
        }

        protected override void ApplyProperties()
        {
            if (Inner is TextBox t)
            {
                t.MaxLength = Properties.MaxLength > 0 ? Properties.MaxLength : 32767;
                if (Properties.PasswordChar != '\0') t.PasswordChar = Properties.PasswordChar;
                if (Properties.CharacterCasing != CharacterCasing.Normal) t.CharacterCasing = Properties.CharacterCasing;
                t.TextAlign = Properties.Appearance.TextOptions.HAlignment == HorzAlignment.Far ? HorizontalAlignment.Right
                    : Properties.Appearance.TextOptions.HAlignment == HorzAlignment.Center ? HorizontalAlignment.Center : HorizontalAlignment.Left;
            }
            base.ApplyProperties();
        }

        protected override void ShowValueCore(object value)
        {
            if (Inner is TextBox t && !t.Focused) t.Text = DisplayText;
            else if (Inner is TextBox f && ParseText(f.Text) is var v && !Equals(v, value)) f.Text = Convert.ToString(value);
        }

        public int SelectionLength { get => ((TextBoxBase)Inner).SelectionLength; set => ((TextBoxBase)Inner).SelectionLength = value; }
        public void DeselectAll() => ((TextBoxBase)Inner).DeselectAll();
        public void Copy() => ((TextBoxBase)Inner).Copy();
    }

    public class MemoEdit : TextEdit
    {
        protected override Control CreateInner() => new TextBox { Multiline = true, ScrollBars = ScrollBars.Vertical, AcceptsReturn = true };
        protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemMemoEdit();
        public new RepositoryItemMemoEdit Properties => (RepositoryItemMemoEdit)base.Properties;
        public string[] Lines { get => ((TextBox)Inner).Lines; set => ((TextBox)Inner).Lines = value; }
    }

    public class MemoExEdit : PopupBaseEdit
    {
        protected override Control CreateInner() => new TextBox { Multiline = true, ScrollBars = ScrollBars.Vertical, AcceptsReturn = true };
        public DefaultBoolean AllowDropDownWhenReadOnly { get; set; }
        protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemMemoExEdit();
        public new RepositoryItemMemoExEdit Properties => (RepositoryItemMemoExEdit)base.Properties;
    }

    /// <summary>A text editor with buttons beside it; a button raises ButtonClick and ButtonPressed.</summary>
    public class ButtonEdit : TextEdit
    {
        readonly FlowLayoutPanel buttonPanel = new FlowLayoutPanel { Dock = DockStyle.Right, AutoSize = true, WrapContents = false, Margin = Padding.Empty };
        public ButtonEdit()
        {
            Controls.Add(buttonPanel);
            Properties.Buttons.CollectionChanged += (s, e) => BuildButtons();
            BuildButtons();
        }
        protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemButtonEdit();
        public new RepositoryItemButtonEdit Properties => (RepositoryItemButtonEdit)base.Properties;
        public event ButtonPressedEventHandler ButtonClick;
        public event ButtonPressedEventHandler ButtonPressed;

        /// <summary>The kinds of button the hosted control shows itself (the drop-down arrow of a list).</summary>
        protected virtual bool OwnButton(EditorButton b) => false;

        void BuildButtons()
        {
            buttonPanel.Controls.Clear();
            foreach (EditorButton b in Properties.Buttons)
            {
                if (!b.Visible || OwnButton(b)) continue;
                var btn = new Button { Text = string.IsNullOrEmpty(b.Caption) ? ButtonText(b.Kind) : b.Caption, Width = 26, Height = 20, Margin = Padding.Empty, Padding = Padding.Empty, Font = new Font(FontFamily.GenericSansSerif, 7f), Enabled = b.Enabled, Tag = b, Image = b.ImageOptions.Image };
                btn.Click += (s, e) => PerformClick(b);
                buttonPanel.Controls.Add(btn);
            }
        }

        static string ButtonText(ButtonPredefines kind)
        {
            switch (kind)
            {
                case ButtonPredefines.Delete: case ButtonPredefines.Close: return "x";
                case ButtonPredefines.Plus: return "+";
                case ButtonPredefines.Minus: return "-";
                case ButtonPredefines.Glyph: return "";
                case ButtonPredefines.Combo: case ButtonPredefines.DropDown: case ButtonPredefines.Down: return "v";
                case ButtonPredefines.Up: return "^";
                case ButtonPredefines.Left: return "<";
                case ButtonPredefines.Right: return ">";
                case ButtonPredefines.OK: return "OK";
                case ButtonPredefines.Search: return "?";
                default: return "...";
            }
        }

        /// <summary>Acts as if the user clicked the button.</summary>
        public void PerformClick(EditorButton button)
        {
            if (Properties.ReadOnly && button.Kind != ButtonPredefines.Glyph) return;
            // In this stub one click raises ButtonPressed and then ButtonClick. In DevExpress,
            // ButtonPressed fires when the mouse goes down on the editor button, and ButtonClick
            // fires after it is released.
            var a = new ButtonPressedEventArgs(button);
            ButtonPressed?.Invoke(this, a);
            ButtonClick?.Invoke(this, a);
            Properties.RaiseButtonClick(this, a);
            button.RaiseClick();
        }
    }

    public class PopupBaseEdit : ButtonEdit
    {
        public event EventHandler Popup;
        public event ClosedEventHandler Closed;
        public event CloseUpEventHandler CloseUp;
        protected void RaisePopup() { Popup?.Invoke(this, EventArgs.Empty); }
        protected void RaiseClosed() { CloseUp?.Invoke(this, new CloseUpEventArgs(EditValue)); Closed?.Invoke(this, new ClosedEventArgs(PopupCloseMode.Normal)); }
    }

    /// <summary>An editable text with a drop-down list of <see cref="RepositoryItemComboBox.Items"/>.</summary>
    public class ComboBoxEdit : PopupBaseEdit
    {
        protected override Control CreateInner()
        {
            var c = new ComboBox { DropDownStyle = ComboBoxStyle.DropDown };
            c.TextChanged += (s, e) => SetFromInner(c.SelectedIndex >= 0 ? ItemValue(c.SelectedIndex) : (object)c.Text);
            c.DropDown += (s, e) => { Fill(); RaisePopup(); };
            c.DropDownClosed += (s, e) => RaiseClosed();
            return c;
        }
        protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemComboBox();
        public new RepositoryItemComboBox Properties => (RepositoryItemComboBox)base.Properties;
        protected override bool OwnButton(EditorButton b) => b.Kind == ButtonPredefines.Combo || b.Kind == ButtonPredefines.DropDown;
        protected ComboBox Combo => (ComboBox)Inner;
        protected virtual object ItemValue(int index) => Properties.Items[index] is ImageComboBoxItem i ? i.Value : Properties.Items[index];
        protected virtual void Fill()
        {
            Combo.Items.Clear();
            foreach (var i in Properties.Items) Combo.Items.Add(i is ImageComboBoxItem ic ? ic.Description : Convert.ToString(i));
        }
        protected override void ApplyProperties()
        {
            Combo.DropDownStyle = Properties.TextEditStyle == TextEditStyles.Standard ? ComboBoxStyle.DropDown : ComboBoxStyle.DropDownList;
            Fill();
            base.ApplyProperties();
        }
        protected override void ShowValueCore(object value)
        {
            if (Combo.Items.Count != Properties.Items.Count) Fill();
            var idx = -1;
            for (var i = 0; i < Properties.Items.Count; i++) if (Equals(ItemValue(i), value)) { idx = i; break; }
            if (idx >= 0) Combo.SelectedIndex = idx;
            else if (Combo.DropDownStyle == ComboBoxStyle.DropDown) Combo.Text = DisplayText;
            else Combo.SelectedIndex = -1;
        }
        public int SelectedIndex
        {
            get { for (var i = 0; i < Properties.Items.Count; i++) if (Equals(ItemValue(i), EditValue)) return i; return -1; }
            set => EditValue = value >= 0 && value < Properties.Items.Count ? ItemValue(value) : null;
        }
        public object SelectedItem
        {
            get => SelectedIndex >= 0 ? Properties.Items[SelectedIndex] : null;
            set => EditValue = value is ImageComboBoxItem i ? i.Value : value;
        }
        public event EventHandler SelectedIndexChanged { add => EditValueChanged += value; remove => EditValueChanged -= value; }
    }

    public class ImageComboBoxEdit : ComboBoxEdit
    {
        protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemImageComboBox();
        public new RepositoryItemImageComboBox Properties => (RepositoryItemImageComboBox)base.Properties;
    }

    /// <summary>A list of the rows of <c>Properties.DataSource</c>, shown by DisplayMember, valued by ValueMember.</summary>
    public class LookUpEditBase : PopupBaseEdit
    {
        List<object> rows = new List<object>();
        protected override Control CreateInner()
        {
            var c = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
            c.SelectedIndexChanged += (s, e) => SetFromInner(c.SelectedIndex >= 0 && c.SelectedIndex < rows.Count ? Properties.ValueOf(rows[c.SelectedIndex]) : null);
            c.DropDown += (s, e) => { if (rows.Count == 0) Fill(); RaisePopup(); };
            c.DropDownClosed += (s, e) => RaiseClosed();
            return c;
        }
        protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemLookUpEditBase();
        public new RepositoryItemLookUpEditBase Properties => (RepositoryItemLookUpEditBase)base.Properties;
        protected override bool OwnButton(EditorButton b) => b.Kind == ButtonPredefines.Combo || b.Kind == ButtonPredefines.DropDown;
        ComboBox Combo => (ComboBox)Inner;

        void Fill()
        {
            rows = Properties.Rows();
            Combo.BeginUpdate();
            Combo.Items.Clear();
            foreach (var r in rows) Combo.Items.Add(Properties.DisplayOf(r));
            Combo.EndUpdate();
        }

        protected override void ApplyProperties() { Fill(); base.ApplyProperties(); }

        protected override void ShowValueCore(object value)
        {
            if (rows.Count == 0) Fill();
            var idx = rows.FindIndex(r => RepositoryItemLookUpEditBase.SameValue(Properties.ValueOf(r), value));
            if (Combo.SelectedIndex != idx) Combo.SelectedIndex = idx;
        }

        public override string DisplayText { get { var r = GetSelectedDataRow(); return r != null ? Properties.DisplayOf(r) : Properties.NullText ?? ""; } }
        public override string Text { get => DisplayText; set => EditValue = Properties.GetKeyValueByDisplayText(value); }
        public object GetSelectedDataRow() => Properties.GetDataSourceRowByKeyValue(EditValue);
        /// <summary>Re-reads the data source.</summary>
        public void RefreshData() { Fill(); ShowValueCore(EditValue); }
        public new event EventHandler TextChanged { add => EditValueChanged += value; remove => EditValueChanged -= value; }
    }

    public class LookUpEdit : LookUpEditBase
    {
        protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemLookUpEdit();
        public new RepositoryItemLookUpEdit Properties => (RepositoryItemLookUpEdit)base.Properties;
    }

    public class GridLookUpEditBase : LookUpEditBase
    {
        protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemGridLookUpEdit();
        public new RepositoryItemGridLookUpEdit Properties => (RepositoryItemGridLookUpEdit)base.Properties;
    }

    public class GridLookUpEdit : GridLookUpEditBase { }

    /// <summary>A date editor on a DateTimePicker; the edit value is a DateTime or null.</summary>
    public class DateEdit : PopupBaseEdit
    {
        protected override Control CreateInner()
        {
            // The stub's DateEdit is a DateTimePicker with a check box, and clearing that check
            // box is what gives a null edit value. DevExpress DateEdit is a text editor with a
            // calendar drop-down and shows no check box.
            var p = new DateTimePicker { Format = DateTimePickerFormat.Short, ShowCheckBox = true };
            p.ValueChanged += (s, e) => SetFromInner(p.Checked ? (object)p.Value : null);
            return p;
        }
        protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemDateEdit();
        public new RepositoryItemDateEdit Properties => (RepositoryItemDateEdit)base.Properties;
        protected override bool OwnButton(EditorButton b) => b.Kind == ButtonPredefines.Combo || b.Kind == ButtonPredefines.DropDown;
        DateTimePicker Picker => (DateTimePicker)Inner;
        protected override void ApplyProperties()
        {
            var f = Properties.EditFormat.FormatString;
            if (string.IsNullOrEmpty(f)) f = Properties.DisplayFormat.FormatString;
            if (!string.IsNullOrEmpty(f) && f.Length > 1) { Picker.Format = DateTimePickerFormat.Custom; Picker.CustomFormat = f; }
            if (Properties.MinValue > DateTimePicker.MinimumDateTime) Picker.MinDate = Properties.MinValue;
            if (Properties.MaxValue > DateTime.MinValue && Properties.MaxValue < DateTimePicker.MaximumDateTime) Picker.MaxDate = Properties.MaxValue;
            base.ApplyProperties();
        }
        protected override void ShowValueCore(object value)
        {
            if (value is DateTime d && d >= Picker.MinDate && d <= Picker.MaxDate) { Picker.Value = d; Picker.Checked = true; }
            else Picker.Checked = false;
        }
        public DateTime DateTime
        {
            get => EditValue is DateTime d ? d : DateTime.MinValue;
            set => EditValue = value;
        }
    }

    public class TimeEdit : DateEdit
    {
        public TimeEdit() { ((DateTimePicker)Inner).Format = DateTimePickerFormat.Time; ((DateTimePicker)Inner).ShowUpDown = true; }
        public DateTime Time { get => DateTime; set => DateTime = value; }
    }

    /// <summary>A number editor on a NumericUpDown; the edit value is a decimal.</summary>
    public class BaseSpinEdit : PopupBaseEdit
    {
        protected override Control CreateInner()
        {
            var n = new NumericUpDown { Minimum = decimal.MinValue, Maximum = decimal.MaxValue, DecimalPlaces = 2, TextAlign = HorizontalAlignment.Right };
            n.ValueChanged += (s, e) => SetFromInner(n.Value);
            return n;
        }
        protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemSpinEdit();
        public new RepositoryItemSpinEdit Properties => (RepositoryItemSpinEdit)base.Properties;
        protected override bool OwnButton(EditorButton b) => b.Kind == ButtonPredefines.Combo || b.Kind == ButtonPredefines.SpinUp || b.Kind == ButtonPredefines.SpinDown;
        NumericUpDown Number => (NumericUpDown)Inner;
        protected override void ApplyProperties()
        {
            if (Properties.MinValue != 0 || Properties.MaxValue != 0) { Number.Minimum = Properties.MinValue; Number.Maximum = Properties.MaxValue; }
            Number.DecimalPlaces = Properties.IsFloatValue ? Math.Max(0, Properties.Precision) : 0;
            Number.Increment = Properties.Increment;
            Number.ReadOnly = Properties.ReadOnly;
            Number.Enabled = !Properties.ReadOnly || true;
            base.ApplyProperties();
        }
        protected override void ShowValueCore(object value)
        {
            decimal d;
            try { d = value == null || value == DBNull.Value ? 0 : Convert.ToDecimal(value); } catch (FormatException) { d = 0; }
            d = Math.Max(Number.Minimum, Math.Min(Number.Maximum, d));
            if (Number.Value != d) Number.Value = d;
        }
        public decimal Value { get => EditValue == null || EditValue == DBNull.Value ? 0 : Convert.ToDecimal(EditValue); set => EditValue = value; }
    }

    public class SpinEdit : BaseSpinEdit { }

    public class CalcEdit : BaseSpinEdit
    {
        protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemCalcEdit();
        public new RepositoryItemCalcEdit Properties => (RepositoryItemCalcEdit)base.Properties;
    }

    /// <summary>A check box; the edit value is a bool (or the checked/unchecked values of the properties).</summary>
    public class CheckEdit : BaseEdit
    {
        protected override Control CreateInner()
        {
            var c = new CheckBox { AutoCheck = true };
            c.CheckStateChanged += (s, e) =>
            {
                SetFromInner(c.Checked ? Properties.ValueChecked : Properties.ValueUnchecked);
                CheckedChanged?.Invoke(this, EventArgs.Empty);
                CheckStateChanged?.Invoke(this, EventArgs.Empty);
            };
            return c;
        }
        protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemCheckEdit();
        public new RepositoryItemCheckEdit Properties => (RepositoryItemCheckEdit)base.Properties;
        CheckBox Box => (CheckBox)Inner;
        public CheckEdit() { EditValue = false; }
        protected override void ApplyProperties()
        {
            Box.Text = Properties.Caption ?? "";
            Box.AutoCheck = !Properties.ReadOnly;
            if (Properties.Appearance.Options.UseFont && Properties.Appearance.Font != null) Font = Properties.Appearance.Font;
            ShowValueCore(EditValue);
        }
        protected override void ShowValueCore(object value)
        {
            Box.CheckState = Equals(value, Properties.ValueChecked) || value is bool b && b ? System.Windows.Forms.CheckState.Checked : System.Windows.Forms.CheckState.Unchecked;
        }
        public bool Checked { get => Box.Checked; set => EditValue = value ? Properties.ValueChecked : Properties.ValueUnchecked; }
        public System.Windows.Forms.CheckState CheckState
        {
            get => Box.CheckState;
            set => EditValue = value == System.Windows.Forms.CheckState.Checked ? Properties.ValueChecked : Properties.ValueUnchecked;
        }
        public override string Text { get => Properties.Caption ?? ""; set => Properties.Caption = value; }
        public event EventHandler CheckedChanged;
        public event EventHandler CheckStateChanged;
    }

    /// <summary>Radio buttons for <c>Properties.Items</c>; the edit value is the chosen item's value.</summary>
    public class RadioGroup : BaseEdit
    {
        protected override Control CreateInner() => new FlowLayoutPanel { AutoScroll = true };
        protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemRadioGroup();
        public new RepositoryItemRadioGroup Properties => (RepositoryItemRadioGroup)base.Properties;
        protected override void ApplyProperties()
        {
            Inner.Controls.Clear();
            foreach (RadioGroupItem item in Properties.Items)
            {
                var r = new RadioButton { Text = item.Description, AutoSize = true, Tag = item, Enabled = item.Enabled && !Properties.ReadOnly };
                r.CheckedChanged += (s, e) => { if (r.Checked) SetFromInner(item.Value); };
                Inner.Controls.Add(r);
            }
            ShowValueCore(EditValue);
        }
        protected override void ShowValueCore(object value)
        {
            foreach (RadioButton r in Inner.Controls) r.Checked = Equals(((RadioGroupItem)r.Tag).Value, value);
        }
        public int SelectedIndex
        {
            get { for (var i = 0; i < Properties.Items.Count; i++) if (Equals(Properties.Items[i].Value, EditValue)) return i; return -1; }
            set => EditValue = value >= 0 && value < Properties.Items.Count ? Properties.Items[value].Value : null;
        }
        public event EventHandler SelectedIndexChanged { add => EditValueChanged += value; remove => EditValueChanged -= value; }
    }

    /// <summary>A picture; the edit value is the image bytes or an Image.</summary>
    public class PictureEdit : BaseEdit
    {
        protected override Control CreateInner() => new PictureBox { SizeMode = PictureBoxSizeMode.Zoom };
        protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemPictureEdit();
        public new RepositoryItemPictureEdit Properties => (RepositoryItemPictureEdit)base.Properties;
        protected override void ShowValueCore(object value)
        {
            ((PictureBox)Inner).Image = value as Image ?? (value is byte[] b && b.Length > 0 ? ImageOf(b) : null);
        }
        static Image ImageOf(byte[] b) { try { return Image.FromStream(new System.IO.MemoryStream(b)); } catch (ArgumentException) { return null; } }
        public Image Image { get => ((PictureBox)Inner).Image; set => EditValue = value; }
    }

    public class ProgressBarControl : BaseEdit
    {
        protected override Control CreateInner() => new ProgressBar();
        protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemProgressBar();
        public new RepositoryItemProgressBar Properties => (RepositoryItemProgressBar)base.Properties;
        protected override void ApplyProperties() { var p = (ProgressBar)Inner; p.Minimum = Properties.Minimum; p.Maximum = Math.Max(Properties.Minimum, Properties.Maximum); p.Step = Properties.Step; ShowValueCore(EditValue); }
        protected override void ShowValueCore(object value) { var p = (ProgressBar)Inner; p.Value = Math.Max(p.Minimum, Math.Min(p.Maximum, value == null ? 0 : Convert.ToInt32(value))); }
        public int Position { get => EditValue == null ? 0 : Convert.ToInt32(EditValue); set => EditValue = value; }
        public void PerformStep() => Position += Properties.Step;
    }

    public class BarCodeControl : Control
    {
        public object Symbology { get; set; }
        public bool ShowText { get; set; } = true;
        public bool AutoModule { get; set; }
        public double Module { get; set; }
        public HorzAlignment HorizontalAlignment { get; set; }
        /// <summary>
        /// This stub paints only Text, centred at the bottom, and draws it even when ShowText is
        /// false. It draws no bars and ignores Symbology, Module and AutoModule, whereas DevExpress
        /// BarCodeControl renders the barcode for the chosen symbology.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            TextRenderer.DrawText(e.Graphics, Text, Font, ClientRectangle, ForeColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.Bottom);
        }
        protected override void OnTextChanged(EventArgs e) { base.OnTextChanged(e); Invalidate(); }
    }

    /// <summary>The value check of a grid cell editor (also reachable from DevExpress.XtraEditors).</summary>
    public class BaseContainerValidateEditorEventArgs : DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventArgs
    {
        public BaseContainerValidateEditorEventArgs(object value) : base(value) { }
    }
    public delegate void BaseContainerValidateEditorEventHandler(object sender, BaseContainerValidateEditorEventArgs e);

    public class InvalidValueExceptionEventArgs : DevExpress.XtraEditors.Controls.InvalidValueExceptionEventArgs
    {
        public InvalidValueExceptionEventArgs(string errorText, Exception exception, object value) : base(errorText, exception, value) { }
    }
    public delegate void InvalidValueExceptionEventHandler(object sender, InvalidValueExceptionEventArgs e);

    /// <summary>The message box: shows a System.Windows.Forms MessageBox.</summary>
    public static class XtraMessageBox
    {
        /// <summary>
        /// AllowHtmlText is only stored in this stub. In DevExpress it turns on HTML-style
        /// formatting tags in XtraMessageBox text, but here the text always goes unchanged to the
        /// plain System.Windows.Forms MessageBox.
        /// </summary>
        public static bool AllowHtmlText { get; set; }
        /// <summary>
        /// Each Show overload here opens the standard System.Windows.Forms MessageBox with the same
        /// arguments. DevExpress instead shows its own skinned message box form.
        /// </summary>
        public static DialogResult Show(string text) => MessageBox.Show(text);
        public static DialogResult Show(string text, string caption) => MessageBox.Show(text, caption);
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons) => MessageBox.Show(text, caption, buttons);
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon) => MessageBox.Show(text, caption, buttons, icon);
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton) => MessageBox.Show(text, caption, buttons, icon, defaultButton);
        public static DialogResult Show(IWin32Window owner, string text) => MessageBox.Show(owner, text);
        public static DialogResult Show(IWin32Window owner, string text, string caption) => MessageBox.Show(owner, text, caption);
        public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons) => MessageBox.Show(owner, text, caption, buttons);
        public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon) => MessageBox.Show(owner, text, caption, buttons, icon);
        public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton) => MessageBox.Show(owner, text, caption, buttons, icon, defaultButton);
    }

    public class XtraOpenFileDialog : Component
    {
        public XtraOpenFileDialog() { }
        public XtraOpenFileDialog(IContainer container) { container?.Add(this); }
        public string FileName { get; set; } = "";
        public string[] FileNames { get; private set; } = new string[0];
        public string Filter { get; set; } = "";
        public string Title { get; set; } = "";
        public string InitialDirectory { get; set; } = "";
        public bool Multiselect { get; set; }
        public int FilterIndex { get; set; } = 1;
        public DialogResult ShowDialog()
        {
            // This stub opens the standard WinForms OpenFileDialog, passing the settings in and
            // copying FileName and FileNames back. DevExpress XtraOpenFileDialog shows its own
            // skinned dialog.
            using (var d = new OpenFileDialog { FileName = FileName, Filter = Filter, Title = Title, InitialDirectory = InitialDirectory, Multiselect = Multiselect, FilterIndex = FilterIndex })
            {
                var r = d.ShowDialog();
                FileName = d.FileName; FileNames = d.FileNames;
                return r;
            }
        }
    }

    public class XtraSaveFileDialog : Component
    {
        public XtraSaveFileDialog() { }
        public XtraSaveFileDialog(IContainer container) { container?.Add(this); }
        public string FileName { get; set; } = "";
        public string Filter { get; set; } = "";
        public string Title { get; set; } = "";
        public string DefaultExt { get; set; } = "";
        public string InitialDirectory { get; set; } = "";
        public int FilterIndex { get; set; } = 1;
        public DialogResult ShowDialog()
        {
            // This stub opens the standard WinForms SaveFileDialog and copies only FileName back.
            // DevExpress XtraSaveFileDialog shows its own skinned dialog.
            using (var d = new SaveFileDialog { FileName = FileName, Filter = Filter, Title = Title, DefaultExt = DefaultExt, InitialDirectory = InitialDirectory, FilterIndex = FilterIndex })
            {
                var r = d.ShowDialog();
                FileName = d.FileName;
                return r;
            }
        }
    }

    public enum FindPanelBehavior { Default, Filter, Search }

    public class SearchControl : TextEdit
    {
        public object Client { get; set; }
    }
}

namespace DevExpress.XtraEditors.Mask
{
    public enum MaskType { None, DateTime, DateTimeAdvancingCaret, Numeric, RegEx, Regular, Simple, Custom, DateOnly, TimeOnly, TimeSpan }

    public class MaskProperties
    {
        public MaskType MaskType { get; set; }
        public string EditMask { get; set; } = "";
        public bool UseMaskAsDisplayFormat { get; set; }
        public bool ShowPlaceHolders { get; set; } = true;
    }

    public class MaskSettings
    {
        public class Numeric
        {
            public string MaskExpression { get; set; } = "";
            public bool AutoHideDecimalSeparator { get; set; }
            public bool HideInsignificantZeros { get; set; }
        }
    }

    /// <summary>Sets an editor's mask from typed settings.</summary>
    public class MaskSettingsSet
    {
        readonly MaskProperties mask;
        public MaskSettingsSet(MaskProperties mask) { this.mask = mask; }
        public void Configure<T>(Action<T> configure) where T : new()
        {
            var settings = new T();
            configure(settings);
            // Only MaskSettings.Numeric changes the mask in this stub, and it sets just MaskType
            // and EditMask. Any other settings type is created and configured but then dropped,
            // unlike DevExpress, where Configure applies each supported mask settings type to the
            // editor.
            if (settings is MaskSettings.Numeric n) { mask.MaskType = MaskType.Numeric; mask.EditMask = n.MaskExpression; }
        }
    }
}

// Stand-in for DevExpress.XtraEditors.Repository and DevExpress.XtraEditors.Controls: the settings of an editor
// (shared by a standalone editor and a grid column), editor buttons, look-up columns and the editors' event args.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Repository
{
    /// <summary>The settings of one editor; a change raises <see cref="Changed"/> so that the editor shows it.</summary>
    public class RepositoryItem : Component, ISupportInitialize
    {
        public void BeginInit() { }
        public void EndInit() => OnChanged();
        bool readOnly;
        string nullText;
        internal BaseEdit Owner;
        internal event EventHandler Changed;
        protected void OnChanged() => Changed?.Invoke(this, EventArgs.Empty);

        public string Name { get; set; }
        public bool ReadOnly { get => readOnly; set { readOnly = value; OnChanged(); } }
        public bool AutoHeight { get; set; } = true;
        public string NullText { get => nullText; set { nullText = value; OnChanged(); } }
        public object Tag { get; set; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public AppearanceObject AppearanceReadOnly { get; } = new AppearanceObject();
        public AppearanceObject AppearanceDisabled { get; } = new AppearanceObject();
        public AppearanceObject AppearanceFocused { get; } = new AppearanceObject();
        public FormatInfo DisplayFormat { get; } = new FormatInfo();
        public FormatInfo EditFormat { get; } = new FormatInfo();
        public BorderStyles BorderStyle { get; set; }
        public ExportMode ExportMode { get; set; }

        public event EventHandler EditValueChanged;
        public event ChangingEventHandler EditValueChanging;
        public event KeyEventHandler KeyDown;
        public event KeyPressEventHandler KeyPress;
        public event EventHandler Click;
        public event CustomDisplayTextEventHandler CustomDisplayText;
        public event ConvertEditValueEventHandler ParseEditValue;
        public event EventHandler Leave;
        public event CancelEventHandler Validating;

        internal void RaiseEditValueChanged(object sender) => EditValueChanged?.Invoke(sender, EventArgs.Empty);
        internal void RaiseEditValueChanging(object sender, ChangingEventArgs e) => EditValueChanging?.Invoke(sender, e);

        /// <summary>The text shown for a value (used by the editors and by grid cells).</summary>
        public virtual string GetDisplayText(object editValue)
        {
            var text = editValue == null || editValue == DBNull.Value ? NullText ?? "" : DisplayFormat.GetDisplayText(editValue);
            if (CustomDisplayText != null) { var a = new CustomDisplayTextEventArgs(editValue, text); CustomDisplayText(this, a); text = a.DisplayText; }
            return text;
        }

        public string GetDisplayText(FormatInfo format, object editValue) => format.GetDisplayText(editValue);

        /// <summary>A new editor with these settings.</summary>
        public virtual BaseEdit CreateEditor()
        {
            var e = NewEditor();
            e.Properties.Assign(this);
            return e;
        }

        protected virtual BaseEdit NewEditor() => new BaseEdit();

        /// <summary>
        /// Only the read-only flag, null text, auto height, both formats, Appearance and the
        /// EditValueChanged, EditValueChanging, KeyDown and CustomDisplayText handlers are taken
        /// over. DevExpress Assign copies the item's other settings and events as well.
        /// </summary>
        public virtual void Assign(RepositoryItem item)
        {
            readOnly = item.ReadOnly; nullText = item.NullText; AutoHeight = item.AutoHeight;
            DisplayFormat.FormatType = item.DisplayFormat.FormatType; DisplayFormat.FormatString = item.DisplayFormat.FormatString;
            EditFormat.FormatType = item.EditFormat.FormatType; EditFormat.FormatString = item.EditFormat.FormatString;
            Appearance.Assign(item.Appearance);
            EditValueChanged += item.EditValueChanged; EditValueChanging += item.EditValueChanging; KeyDown += item.KeyDown;
            CustomDisplayText += item.CustomDisplayText;
            OnChanged();
        }

        /// <summary>
        /// Empty in this stub, so each setter still raises Changed at once; EndUpdate then raises
        /// it one more time. In DevExpress, changes made between BeginUpdate and EndUpdate are
        /// announced once, at EndUpdate.
        /// </summary>
        public void BeginUpdate() { }
        public void EndUpdate() => OnChanged();
    }

    public class RepositoryItemTextEdit : RepositoryItem
    {
        int maxLength;
        public DevExpress.XtraEditors.Mask.MaskProperties Mask { get; } = new DevExpress.XtraEditors.Mask.MaskProperties();
        public DevExpress.XtraEditors.Mask.MaskSettingsSet MaskSettings => new DevExpress.XtraEditors.Mask.MaskSettingsSet(Mask);
        public int MaxLength { get => maxLength; set { maxLength = value; OnChanged(); } }
        public char PasswordChar { get; set; }
        public CharacterCasing CharacterCasing { get; set; }
        public DefaultBoolean AllowNullInput { get; set; } = DefaultBoolean.Default;
        public string EditMask { get => Mask.EditMask; set => Mask.EditMask = value; }
        public bool UseMaskAsDisplayFormat { get => Mask.UseMaskAsDisplayFormat; set => Mask.UseMaskAsDisplayFormat = value; }
        public bool ValidateOnEnterKey { get; set; }
        public string NullValuePrompt { get; set; }
        public bool AllowFocused { get; set; } = true;
        public bool HideSelection { get; set; } = true;
        public NullStyle NullStyle { get; set; }
        public TextEditStyles TextEditStyle { get; set; }
        public DevExpress.XtraEditors.Controls.EditValueChangedFiringMode EditValueChangedFiringMode { get; set; }
        public override string GetDisplayText(object editValue)
        {
            // Only a numeric mask is used as the display format here, and only for an IFormattable
            // value. In DevExpress, UseMaskAsDisplayFormat also formats values with other mask
            // types, such as date-time masks.
            if (Mask.UseMaskAsDisplayFormat && Mask.MaskType == DevExpress.XtraEditors.Mask.MaskType.Numeric && editValue is IFormattable f && Mask.EditMask.Length > 0)
                try { return f.ToString(Mask.EditMask, null); } catch (FormatException) { }
            return base.GetDisplayText(editValue);
        }
        protected override BaseEdit NewEditor() => new TextEdit();
        public override void Assign(RepositoryItem item)
        {
            if (item is RepositoryItemTextEdit t) { maxLength = t.MaxLength; Mask.MaskType = t.Mask.MaskType; Mask.EditMask = t.Mask.EditMask; Mask.UseMaskAsDisplayFormat = t.Mask.UseMaskAsDisplayFormat; }
            base.Assign(item);
        }
    }

    public class RepositoryItemMemoEdit : RepositoryItemTextEdit
    {
        public ScrollBars ScrollBars { get; set; }
        public bool WordWrap { get; set; } = true;
        protected override BaseEdit NewEditor() => new MemoEdit();
    }

    public class RepositoryItemButtonEdit : RepositoryItemTextEdit
    {
        public EditorButtonCollection Buttons { get; } = new EditorButtonCollection();
        public RepositoryItemButtonEdit() { Buttons.Add(new EditorButton()); }
        public event ButtonPressedEventHandler ButtonClick;
        public event ButtonPressedEventHandler ButtonPressed;
        internal void RaiseButtonClick(object sender, ButtonPressedEventArgs e) { ButtonPressed?.Invoke(sender, e); ButtonClick?.Invoke(sender, e); }
        public HorzAlignment GlyphAlignment { get; set; }
        protected override BaseEdit NewEditor() => new ButtonEdit();
        public override void Assign(RepositoryItem item)
        {
            if (item is RepositoryItemButtonEdit b && b != this)
            {
                Buttons.Clear();
                foreach (EditorButton x in b.Buttons) Buttons.Add(x);
                ButtonClick += b.ButtonClick; ButtonPressed += b.ButtonPressed;
            }
            base.Assign(item);
        }
    }

    public class RepositoryItemMemoExEdit : RepositoryItemPopupBase
    {
        public bool ShowIcon { get; set; }
        public DefaultBoolean AllowDropDownWhenReadOnly { get; set; }
        protected override BaseEdit NewEditor() => new MemoExEdit();
    }

    public class RepositoryItemPopupBase : RepositoryItemButtonEdit
    {
        public RepositoryItemPopupBase() { Buttons.Clear(); Buttons.Add(new EditorButton(ButtonPredefines.Combo)); }
        public bool PopupSizeable { get; set; }
        public Size PopupFormSize { get; set; }
        public event EventHandler Popup;
        public event EventHandler BeforePopup;
        public event CloseUpEventHandler CloseUp;
        public event ClosedEventHandler Closed;
    }

    public class RepositoryItemComboBox : RepositoryItemPopupBase
    {
        public ComboBoxItemCollection Items { get; } = new ComboBoxItemCollection();
        public event EventHandler SelectedIndexChanged;
        protected override BaseEdit NewEditor() => new ComboBoxEdit();
        public override string GetDisplayText(object editValue)
        {
            foreach (var i in Items) if (i is ImageComboBoxItem ic && Equals(ic.Value, editValue)) return ic.Description;
            return base.GetDisplayText(editValue);
        }
        public override void Assign(RepositoryItem item)
        {
            if (item is RepositoryItemComboBox c && c != this) { Items.Clear(); foreach (var i in c.Items) Items.Add(i); }
            base.Assign(item);
        }
    }

    public class RepositoryItemImageComboBox : RepositoryItemComboBox
    {
        protected override BaseEdit NewEditor() => new ImageComboBoxEdit();
    }

    /// <summary>The list settings of a look-up: rows of <see cref="DataSource"/>, their display and value fields.</summary>
    public class RepositoryItemLookUpEditBase : RepositoryItemPopupBase
    {
        object dataSource;
        string displayMember = "", valueMember = "";
        public object DataSource { get => dataSource; set { dataSource = value; OnChanged(); } }
        public string DisplayMember { get => displayMember; set { displayMember = value ?? ""; OnChanged(); } }
        public string ValueMember { get => valueMember; set { valueMember = value ?? ""; OnChanged(); } }
        public bool ThrowExceptionOnInvalidLookUpEditValueType { get; set; }
        public int PopupWidth { get; set; }
        public BestFitMode BestFitMode { get; set; }
        public SearchMode SearchMode { get; set; }
        public bool ShowFooter { get; set; }
        public bool ShowHeader { get; set; } = true;
        public int PopupFormWidth { get; set; }

        /// <summary>The rows of the data source (a list, a list source, a DataTable or DataView).</summary>
        public List<object> Rows()
        {
            var list = new List<object>();
            var ds = dataSource is IListSource ls ? ls.GetList() : dataSource;
            if (ds is IEnumerable e) foreach (var r in e) list.Add(r);
            return list;
        }

        public static object Field(object row, string name)
        {
            if (row == null || string.IsNullOrEmpty(name)) return row;
            if (row is System.Data.DataRowView v) return v.Row.Table.Columns.Contains(name) ? v[name] : null;
            if (row is System.Data.DataRow dr) return dr.Table.Columns.Contains(name) ? dr[name] : null;
            object current = row;
            foreach (var part in name.Split('.'))
            {
                if (current == null) return null;
                var p = TypeDescriptor.GetProperties(current).Find(part, true);
                if (p == null) return null;
                current = p.GetValue(current);
            }
            return current;
        }

        public static bool SameValue(object a, object b)
        {
            if (Equals(a, b)) return true;
            if (a == null || b == null || a == DBNull.Value || b == DBNull.Value) return false;
            if (a is IConvertible && b is IConvertible && !(a is string) && !(b is string))
                try { return Convert.ToDecimal(a) == Convert.ToDecimal(b); } catch (Exception ex) when (ex is FormatException || ex is InvalidCastException || ex is OverflowException) { }
            return false;
        }

        public object ValueOf(object row) => string.IsNullOrEmpty(valueMember) ? row : Field(row, valueMember);

        public string DisplayOf(object row)
        {
            var member = !string.IsNullOrEmpty(displayMember) ? displayMember : this is RepositoryItemLookUpEdit l && l.Columns.Count > 0 ? l.Columns[0].FieldName : "";
            var v = string.IsNullOrEmpty(member) ? row : Field(row, member);
            return v == null || v == DBNull.Value ? "" : DisplayFormat.FormatType != FormatType.None ? DisplayFormat.GetDisplayText(v) : Convert.ToString(v);
        }

        public object GetDataSourceRowByKeyValue(object keyValue)
        {
            if (keyValue == null || keyValue == DBNull.Value) return null;
            foreach (var r in Rows()) if (SameValue(ValueOf(r), keyValue)) return r;
            return null;
        }

        public object GetKeyValueByDisplayText(string displayText)
        {
            foreach (var r in Rows()) if (DisplayOf(r) == displayText) return ValueOf(r);
            return null;
        }

        public int GetDataSourceRowIndex(string fieldName, object value)
        {
            var rows = Rows();
            for (var i = 0; i < rows.Count; i++) if (SameValue(Field(rows[i], fieldName), value)) return i;
            return -1;
        }

        public override string GetDisplayText(object editValue)
        {
            var row = GetDataSourceRowByKeyValue(editValue);
            return row != null ? DisplayOf(row) : base.GetDisplayText(editValue is string ? editValue : null);
        }

        public override void Assign(RepositoryItem item)
        {
            if (item is RepositoryItemLookUpEditBase l && l != this) { dataSource = l.DataSource; displayMember = l.DisplayMember; valueMember = l.ValueMember; }
            base.Assign(item);
        }
    }

    public class RepositoryItemLookUpEdit : RepositoryItemLookUpEditBase
    {
        public LookUpColumnInfoCollection Columns { get; } = new LookUpColumnInfoCollection();
        public event DevExpress.XtraEditors.Controls.LookUpCustomDrawCellEventHandler CustomDrawCell;
        /// <summary>Widens the list to its columns (the hosted list sizes itself).</summary>
        public void BestFit() => PopupWidth = Math.Max(PopupWidth, Columns.Sum(c => c.Width));
        /// <summary>One column for each public property of the data source's rows.</summary>
        public void PopulateColumns()
        {
            Columns.Clear();
            var rows = Rows();
            var props = rows.Count > 0 ? TypeDescriptor.GetProperties(rows[0]) : ListBindingHelper.GetListItemProperties(DataSource);
            foreach (PropertyDescriptor p in props) if (p.IsBrowsable) Columns.Add(new LookUpColumnInfo(p.Name, p.DisplayName));
        }
        protected override BaseEdit NewEditor() => new LookUpEdit();
        public override void Assign(RepositoryItem item)
        {
            if (item is RepositoryItemLookUpEdit l && l != this) { Columns.Clear(); foreach (LookUpColumnInfo c in l.Columns) Columns.Add(c); }
            base.Assign(item);
        }
    }

    public class RepositoryItemGridLookUpEdit : RepositoryItemLookUpEditBase
    {
        public DevExpress.XtraGrid.Views.Grid.GridView View { get; set; } = new DevExpress.XtraGrid.Views.Grid.GridView();
        public DevExpress.XtraGrid.Views.Base.ColumnView PopupView { get => View; set => View = value as DevExpress.XtraGrid.Views.Grid.GridView; }
        /// <summary>Grid columns for each public property of the rows.</summary>
        public void PopulateViewColumns()
        {
            View.Columns.Clear();
            var rows = Rows();
            var props = rows.Count > 0 ? TypeDescriptor.GetProperties(rows[0]) : ListBindingHelper.GetListItemProperties(DataSource);
            foreach (PropertyDescriptor p in props) if (p.IsBrowsable) View.Columns.AddField(p.Name).Visible = true;
        }
        protected override BaseEdit NewEditor() => new GridLookUpEdit();
    }

    public class RepositoryItemDateEdit : RepositoryItemPopupBase
    {
        public DateTime MinValue { get; set; }
        public DateTime MaxValue { get; set; }
        public RepositoryItemTimeEdit CalendarTimeProperties { get; } = new RepositoryItemTimeEdit();
        public DefaultBoolean CalendarTimeEditing { get; set; }
        public CalendarView CalendarView { get; set; }
        public DefaultBoolean VistaDisplayMode { get; set; }
        public DefaultBoolean VistaEditTime { get; set; }
        public bool ShowWeekNumbers { get; set; }
        protected override BaseEdit NewEditor() => new DateEdit();
    }

    public enum CalendarView { Default, Classic, Vista, TouchUI }

    public class RepositoryItemTimeEdit : RepositoryItemButtonEdit
    {
        protected override BaseEdit NewEditor() => new TimeEdit();
    }

    public class RepositoryItemSpinEdit : RepositoryItemButtonEdit
    {
        public decimal MinValue { get; set; }
        public decimal MaxValue { get; set; }
        public decimal Increment { get; set; } = 1;
        public bool IsFloatValue { get; set; } = true;
        public int Precision { get; set; } = 2;
        protected override BaseEdit NewEditor() => new SpinEdit();
    }

    public class RepositoryItemCalcEdit : RepositoryItemSpinEdit
    {
        public bool ShowCloseButton { get; set; }
        protected override BaseEdit NewEditor() => new CalcEdit();
    }

    public class RepositoryItemCheckEdit : RepositoryItem
    {
        string caption;
        public string Caption { get => caption; set { caption = value; OnChanged(); } }
        public object ValueChecked { get; set; } = true;
        public object ValueUnchecked { get; set; } = false;
        public StyleIndeterminate NullStyle { get; set; }
        public HorzAlignment GlyphAlignment { get; set; }
        public bool AutoWidth { get; set; }
        public event EventHandler CheckedChanged;
        public event EventHandler CheckStateChanged;
        public override string GetDisplayText(object editValue) => Equals(editValue, ValueChecked) ? "X" : "";
        protected override BaseEdit NewEditor() => new CheckEdit();
    }

    public class RepositoryItemRadioGroup : RepositoryItem
    {
        public RadioGroupItemCollection Items { get; } = new RadioGroupItemCollection();
        public RepositoryItemRadioGroup() { Items.CollectionChanged += (s, e) => OnChanged(); }
        public override string GetDisplayText(object editValue)
        {
            foreach (RadioGroupItem i in Items) if (Equals(i.Value, editValue)) return i.Description;
            return base.GetDisplayText(editValue);
        }
        protected override BaseEdit NewEditor() => new RadioGroup();
    }

    public class RepositoryItemPictureEdit : RepositoryItem
    {
        public PictureSizeMode SizeMode { get; set; }
        public PictureStoreMode PictureStoreMode { get; set; }
        public bool ShowMenu { get; set; } = true;
        public DevExpress.Utils.DefaultBoolean ShowZoomSubMenu { get; set; }
        public override string GetDisplayText(object editValue) => "";
        protected override BaseEdit NewEditor() => new PictureEdit();
    }

    /// <summary>
    /// NewEditor is not overridden, so CreateEditor here gives the ButtonEdit of
    /// RepositoryItemButtonEdit, whereas the DevExpress item creates an ImageEdit.
    /// </summary>
    public class RepositoryItemImageEdit : RepositoryItemPopupBase
    {
        public PictureSizeMode SizeMode { get; set; }
        public PictureStoreMode PictureStoreMode { get; set; }
        public override string GetDisplayText(object editValue) => "";
    }

    public class RepositoryItemProgressBar : RepositoryItem
    {
        public int Minimum { get; set; }
        public int Maximum { get; set; } = 100;
        public int Step { get; set; } = 10;
        public bool PercentView { get; set; } = true;
        protected override BaseEdit NewEditor() => new ProgressBarControl();
    }

    /// <summary>The editors' settings kept by a grid or a bar manager (designer: RepositoryItems.AddRange).</summary>
    public class RepositoryItemCollection : Collection<RepositoryItem>
    {
        public void AddRange(RepositoryItem[] items) { foreach (var i in items) Add(i); }
        public RepositoryItem this[string name] { get { foreach (var i in this) if (i.Name == name) return i; return null; } }
    }

}

namespace DevExpress.XtraEditors.Controls
{
    public enum ButtonPredefines { Ellipsis, Close, Right, Left, Up, Down, OK, Plus, Minus, Undo, Redo, Delete, Search, Clear, Separator, DropDown, Combo, SpinUp, SpinDown, SpinRight, SpinLeft, Glyph }
    public enum BorderStyles { Default, NoBorder, Simple, Flat, HotFlat, UltraFlat, Style3D, Office2003 }
    public enum TextEditStyles { Standard, DisableTextEditor, HideTextEditor }
    public enum BestFitMode { None, BestFit, BestFitResizePopup }
    public enum SearchMode { AutoFilter, AutoComplete, OnlyInPopup, AutoSearch }
    public enum PictureSizeMode { Clip, Stretch, Zoom, StretchHorizontal, StretchVertical, Squeeze }
    public enum PictureStoreMode { Default, Image, ByteArray }
    public enum ExceptionMode { Default, DisplayError, ThrowException, NoAction, Ignore }
    public enum FilterButtonShowMode { Default, Button, SmartTag }
    public enum StyleIndeterminate { Inactive, Unchecked, Checked, Grayed }
    public enum PopupCloseMode { Normal, Cancel, Immediate, ButtonClick, CloseUpKey }
    public enum EditValueChangedFiringMode { Default, Buffered }
    public enum NullStyle { None, Default }
    public enum ExportMode { Default, Value, DisplayText }

    /// <summary>One button of a button editor.</summary>
    public class EditorButton
    {
        public EditorButton() { }
        public EditorButton(ButtonPredefines kind) { Kind = kind; }
        public EditorButton(ButtonPredefines kind, string caption) { Kind = kind; Caption = caption; }
        public EditorButton(ButtonPredefines kind, string caption, int width, bool enabled, bool visible, bool isLeft, EditorButtonImageOptions imageOptions, KeyShortcut shortcut,
            SerializableAppearanceObject appearance, SerializableAppearanceObject appearanceHovered, SerializableAppearanceObject appearancePressed, SerializableAppearanceObject appearanceDisabled,
            string toolTip, object tag, SuperToolTip superTip, ToolTipAnchor toolTipAnchor)
        {
            Kind = kind; Caption = caption; Width = width; Enabled = enabled; Visible = visible; IsLeft = isLeft; Shortcut = shortcut; ToolTip = toolTip; Tag = tag; SuperTip = superTip;
            if (imageOptions != null) { ImageOptions.Image = imageOptions.Image; ImageOptions.SvgImage = imageOptions.SvgImage; }
        }
        public ButtonPredefines Kind { get; set; }
        public string Caption { get; set; }
        public object Tag { get; set; }
        public bool Visible { get; set; } = true;
        public bool Enabled { get; set; } = true;
        public bool IsLeft { get; set; }
        public bool IsDefaultButton { get; set; }
        public int Width { get; set; } = -1;
        public string ToolTip { get; set; }
        public SuperToolTip SuperTip { get; set; }
        public KeyShortcut Shortcut { get; set; }
        public EditorButtonImageOptions ImageOptions { get; } = new EditorButtonImageOptions();
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public int Index { get; internal set; }
        /// <summary>Raised (the button being the sender) when the button is clicked in its editor.</summary>
        public event EventHandler Click;
        internal void RaiseClick() => Click?.Invoke(this, EventArgs.Empty);
    }

    public class EditorButtonImageOptions
    {
        public Image Image { get; set; }
        public DevExpress.Utils.Svg.SvgImage SvgImage { get; set; }
        public Size SvgImageSize { get; set; }
        public ImageLocation Location { get; set; }
    }

    public class EditorButtonCollection : ObservableCollection<EditorButton>
    {
        public void AddRange(EditorButton[] buttons) { foreach (var b in buttons) Add(b); }
        protected override void InsertItem(int index, EditorButton item) { item.Index = index; base.InsertItem(index, item); }
    }

    /// <summary>A column shown in a look-up's list.</summary>
    public class LookUpColumnInfo
    {
        public LookUpColumnInfo() { }
        public LookUpColumnInfo(string fieldName) { FieldName = fieldName; }
        public LookUpColumnInfo(string fieldName, string caption) { FieldName = fieldName; Caption = caption; }
        public LookUpColumnInfo(string fieldName, int width) { FieldName = fieldName; Width = width; }
        public LookUpColumnInfo(string fieldName, int width, string caption) { FieldName = fieldName; Width = width; Caption = caption; }
        public LookUpColumnInfo(string fieldName, string caption, int width) { FieldName = fieldName; Caption = caption; Width = width; }
        public LookUpColumnInfo(string fieldName, string caption, int width, FormatType formatType, string formatString, bool visible, HorzAlignment alignment, DevExpress.Data.ColumnSortOrder sortOrder, DefaultBoolean allowSort)
        { FieldName = fieldName; Caption = caption; Width = width; FormatType = formatType; FormatString = formatString; Visible = visible; Alignment = alignment; SortOrder = sortOrder; AllowSort = allowSort; }
        public string FieldName { get; set; }
        public string Caption { get; set; }
        public int Width { get; set; } = 20;
        public bool Visible { get; set; } = true;
        public FormatType FormatType { get; set; }
        public string FormatString { get; set; }
        public HorzAlignment Alignment { get; set; }
        public DevExpress.Data.ColumnSortOrder SortOrder { get; set; }
        public DefaultBoolean AllowSort { get; set; }
    }

    public class LookUpColumnInfoCollection : Collection<LookUpColumnInfo>
    {
        public void AddRange(LookUpColumnInfo[] columns) { foreach (var c in columns) Add(c); }
        public LookUpColumnInfo this[string fieldName] { get { foreach (var c in this) if (c.FieldName == fieldName) return c; return null; } }
    }

    public class ComboBoxItemCollection : Collection<object>
    {
        public void AddRange(object[] items) { foreach (var i in items) Add(i); }
        public void AddRange(ICollection items) { foreach (var i in items) Add(i); }
        public void BeginUpdate() { }
        public void EndUpdate() { }
    }

    public class ImageComboBoxItem
    {
        public ImageComboBoxItem() { }
        public ImageComboBoxItem(string description, object value) { Description = description; Value = value; }
        public ImageComboBoxItem(string description, object value, int imageIndex) { Description = description; Value = value; ImageIndex = imageIndex; }
        public string Description { get; set; }
        public object Value { get; set; }
        public int ImageIndex { get; set; } = -1;
        public override string ToString() => Description;
    }

    public class RadioGroupItem
    {
        public RadioGroupItem() { }
        public RadioGroupItem(object value, string description) { Value = value; Description = description; }
        public RadioGroupItem(object value, string description, bool enabled) { Value = value; Description = description; Enabled = enabled; }
        public object Value { get; set; }
        public string Description { get; set; }
        public bool Enabled { get; set; } = true;
        public object Tag { get; set; }
    }

    public class RadioGroupItemCollection : ObservableCollection<RadioGroupItem>
    {
        public void AddRange(RadioGroupItem[] items) { foreach (var i in items) Add(i); }
    }

    public class LookUpCustomDrawCellEventArgs : EventArgs
    {
        public object Row { get; set; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public object Value { get; set; }
        public string DisplayText { get; set; }
        public bool Handled { get; set; }
    }
    public delegate void LookUpCustomDrawCellEventHandler(object sender, LookUpCustomDrawCellEventArgs e);

    public class ChangingEventArgs : CancelEventArgs
    {
        public ChangingEventArgs(object oldValue, object newValue) { OldValue = oldValue; NewValue = newValue; }
        public ChangingEventArgs(object oldValue, object newValue, bool cancel) : base(cancel) { OldValue = oldValue; NewValue = newValue; }
        public object OldValue { get; }
        public object NewValue { get; set; }
    }
    public delegate void ChangingEventHandler(object sender, ChangingEventArgs e);

    public class ButtonPressedEventArgs : EventArgs
    {
        public ButtonPressedEventArgs(EditorButton button) { Button = button; }
        public EditorButton Button { get; }
    }
    public delegate void ButtonPressedEventHandler(object sender, ButtonPressedEventArgs e);

    public class CustomDisplayTextEventArgs : EventArgs
    {
        public CustomDisplayTextEventArgs(object value, string displayText) { Value = value; DisplayText = displayText; }
        public object Value { get; }
        public string DisplayText { get; set; }
    }
    public delegate void CustomDisplayTextEventHandler(object sender, CustomDisplayTextEventArgs e);

    public class ConvertEditValueEventArgs : EventArgs
    {
        public ConvertEditValueEventArgs(object value) { Value = value; }
        public object Value { get; set; }
        public bool Handled { get; set; }
    }
    public delegate void ConvertEditValueEventHandler(object sender, ConvertEditValueEventArgs e);

    public class CloseUpEventArgs : EventArgs
    {
        public CloseUpEventArgs(object value) { Value = value; AcceptValue = true; }
        public object Value { get; set; }
        public bool AcceptValue { get; set; }
        public PopupCloseMode CloseMode { get; set; }
    }
    public delegate void CloseUpEventHandler(object sender, CloseUpEventArgs e);

    public class ClosedEventArgs : EventArgs
    {
        public ClosedEventArgs(PopupCloseMode closeMode) { CloseMode = closeMode; }
        public PopupCloseMode CloseMode { get; }
    }
    public delegate void ClosedEventHandler(object sender, ClosedEventArgs e);

    public class BaseContainerValidateEditorEventArgs : EventArgs
    {
        public BaseContainerValidateEditorEventArgs(object value) { Value = value; Valid = true; }
        public object Value { get; set; }
        public bool Valid { get; set; }
        public string ErrorText { get; set; }
    }

    public class ExceptionEventArgs : EventArgs
    {
        public ExceptionEventArgs(string errorText, Exception exception) { ErrorText = errorText; Exception = exception; }
        public string ErrorText { get; set; }
        public Exception Exception { get; }
        public ExceptionMode ExceptionMode { get; set; } = ExceptionMode.DisplayError;
        public string WindowCaption { get; set; }
    }

    public class InvalidValueExceptionEventArgs : ExceptionEventArgs
    {
        public InvalidValueExceptionEventArgs(string errorText, Exception exception, object value) : base(errorText, exception) { Value = value; }
        public object Value { get; }
    }

    /// <summary>A slide show of images.</summary>
    public class ImageSlider : PictureBox
    {
        public List<Image> Images { get; } = new List<Image>();
        public int CurrentImageIndex { get; private set; }
        public DevExpress.Utils.Drawing.ImageLayoutMode LayoutMode { get; set; }
        public void SlideFirst() { if (Images.Count > 0) Image = Images[CurrentImageIndex = 0]; }
    }
}

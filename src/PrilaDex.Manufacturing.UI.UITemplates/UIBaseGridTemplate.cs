/*
 * Builds and manages the grids and bound controls of the document windows, on top of the window's
 * unit of work, MainObject and FormReadOnly from UIBaseTemplate. AddColumn picks a column's
 * editor, display format and footer summary from its presentation type, and takes text length from
 * the field's XPO Size through FieldSize, which keeps sizes in the static SizeCache shared by all
 * windows. Grid views and tree lists are registered once, and later calls then apply to every
 * registered one: enabling editing, refreshing, freezing repaint and saving layouts. BindControl
 * needs MainObject to be set first; otherwise it does nothing.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.Xpo;
using DevExpress.Xpo.Metadata;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using PrilaDex.Manufacturing.Core.Enums;
using PrilaDex.Manufacturing.UI.Enums;

namespace PrilaDex.Manufacturing.UI.UITemplates
{
    /// <summary>
    /// The document windows' grids and bindings: columns made from a business class's fields (text
    /// length from the XPO Size, editor from the presentation type), the grids that follow the
    /// window's read-only state, and controls bound to MainObject's members.
    /// </summary>
    public abstract class UIBaseGridTemplate : UIBaseTemplate
    {
        /// <summary>How a bound numeric control accepts and shows its value.</summary>
        public enum NumericType
        {
            /// <summary>
            /// BindControl gives Normal and AdditionalString no mask, the three integer kinds a
            /// whole-number mask, and NonNegativeDecimal, Qty and DevexFormatValue a four-decimal
            /// mask.
            /// </summary>
            Normal,
            Integer,
            NonNegativeInteger,
            NonNegativeDecimal,
            Qty,
            DevexFormatValue,
            DevexFormatValueInt,
            AdditionalString,
        }

        /// <summary>
        /// Filled only through AddGridView. Registering a view here does not change its editing
        /// until EnableAllGrids runs.
        /// </summary>
        private readonly List<GridView> gridViews = new List<GridView>();

        /// <summary>The panel that holds the window's own controls.</summary>
        public PanelControl UserPanel { get; } = new PanelControl { Dock = DockStyle.Fill };

        protected UIBaseGridTemplate()
        {
            // The panel fills the form, so controls the windows place on it take the whole client
            // area.
            Controls.Add(UserPanel);
        }

        /// <summary>Registers a grid view whose editing follows EnableAllGrids.</summary>
        public void AddGridView(GridView view)
        {
            // Null and repeated views are ignored, so every later loop reaches each view once.
            // This keeps FreezeGrids and UnFreezeGrids paired per view.
            if (view != null && !gridViews.Contains(view))
                gridViews.Add(view);
        }

        /// <summary>Allows or stops editing in every registered grid (never in a read-only window).</summary>
        public void EnableAllGrids(bool enabled)
        {
            foreach (var view in gridViews)
            {
                // A read-only window overrides the argument: EnableAllGrids(true) with
                // FormReadOnly set still leaves Editable false.
                view.OptionsBehavior.Editable = enabled && !FormReadOnly;
            }
            foreach (var tree in treeLists)
                tree.OptionsBehavior.Editable = enabled && !FormReadOnly;
        }

        /// <summary>
        /// Binds a control to a member of MainObject ("Description", "PlanType!Key"): an editor's
        /// EditValue, any other control's Text. A read-only window's controls stay read-only.
        /// </summary>
        public void BindControl(Control control, string dataMember, ControlState state = default(ControlState), NumericType numericType = NumericType.Normal)
        {
            // Without MainObject there is nothing to bind to, so the load sequence must have set
            // it (DoLoadObject runs before SetBindings).
            if (control == null || MainObject == null) return;
            // WinForms refuses a second binding to the same property, so old bindings are removed
            // to allow a control to be bound again.
            control.DataBindings.Clear();
            // Editors bind EditValue, which carries the typed value. Other controls only have
            // Text.
            string property = control is BaseEdit ? "EditValue" : "Text";
            // The cast to object keeps the call statically bound, although MainObject is dynamic.
            // OnPropertyChanged writes each change to the object at once, not only on validation.
            control.DataBindings.Add(property, (object)MainObject, dataMember, true, DataSourceUpdateMode.OnPropertyChanged);
            if (control is TextEdit text)
            {
                switch (numericType)
                {
                    case NumericType.Integer:
                    case NumericType.NonNegativeInteger:
                    case NumericType.DevexFormatValueInt:
                        text.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
                        // NonNegativeInteger gets "d"; Integer and DevexFormatValueInt get "n0".
                        text.Properties.Mask.EditMask = numericType == NumericType.NonNegativeInteger ? "d" : "n0";
                        break;
                    case NumericType.NonNegativeDecimal:
                    case NumericType.Qty:
                    case NumericType.DevexFormatValue:
                        text.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
                        text.Properties.Mask.EditMask = "n4";
                        break;
                }
                // Only TextEdit controls are made read-only here. Other bound controls keep their
                // state.
                if (FormReadOnly) text.Properties.ReadOnly = true;
            }
        }

        /// <summary>Adds a column of a business class's field to a grid view and returns it.</summary>
        public GridColumn AddColumn(ref GridView gridview, Type gridObjectType, string fieldName, string caption, UIColumnPresentationType columntype = UIColumnPresentationType.String, bool isReadOnly = false, bool showSummary = false, string mask = null, int width = 100, bool hasFormat = true, object dataSource = null, string memberKeyName = null, string memberValueName = null)
        {
            var column = new GridColumn
            {
                FieldName = fieldName,
                Caption = caption,
                Width = width,
                Visible = true,
            };
            // Both flags are set, so the cell neither opens an editor nor accepts a value.
            column.OptionsColumn.ReadOnly = isReadOnly;
            column.OptionsColumn.AllowEdit = !isReadOnly;
            column.OptionsFilter.AllowFilter = true;

            // Only the memo and plain text branches use the size.
            int size = FieldSize(gridObjectType, fieldName);
            switch (columntype)
            {
                case UIColumnPresentationType.Number:
                case UIColumnPresentationType.Numeric:
                case UIColumnPresentationType.NUMERIC:
                case UIColumnPresentationType.NUMERIC_EDITING:
                case UIColumnPresentationType.Float:
                case UIColumnPresentationType.Decimal:
                case UIColumnPresentationType.DecimalNumber:
                case UIColumnPresentationType.DecimalNumberBold:
                case UIColumnPresentationType.DecimalNumberDontCalcTotalSummary:
                case UIColumnPresentationType.Currency:
                case UIColumnPresentationType.QTY:
                case UIColumnPresentationType.CalcEdit:
                case UIColumnPresentationType.CalculatorEdit:
                case UIColumnPresentationType.UIDoubleColumn:
                case UIColumnPresentationType.UIDoubleEditColumn:
                case UIColumnPresentationType.NumericUpDown:
                    {
                        // The caller's mask wins. Without one, QTY gets "n4" and every other
                        // numeric type "n2". For example, Currency with no mask gets edit mask
                        // "n2" and a summary shown as "{0:n2}".
                        string format = string.IsNullOrEmpty(mask) ? (columntype == UIColumnPresentationType.QTY ? "n4" : "n2") : mask;
                        var editor = new RepositoryItemTextEdit();
                        editor.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
                        editor.Mask.EditMask = format;
                        column.ColumnEdit = editor;
                        // With hasFormat false, the editor's mask still applies while editing, but
                        // the cell shows the raw value.
                        if (hasFormat)
                        {
                            column.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
                            column.DisplayFormat.FormatString = format;
                        }
                        // DecimalNumberDontCalcTotalSummary never gets a sum, even when
                        // showSummary is true.
                        if (showSummary && columntype != UIColumnPresentationType.DecimalNumberDontCalcTotalSummary)
                            column.Summary.Add(DevExpress.Data.SummaryItemType.Sum, fieldName, "{0:" + format + "}");
                    }
                    break;
                case UIColumnPresentationType.Int:
                case UIColumnPresentationType.Intiger:
                case UIColumnPresentationType.Integer:
                    {
                        var editor = new RepositoryItemTextEdit();
                        editor.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
                        editor.Mask.EditMask = string.IsNullOrEmpty(mask) ? "d" : mask;
                        column.ColumnEdit = editor;
                        if (hasFormat)
                        {
                            column.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
                            column.DisplayFormat.FormatString = "d";
                        }
                        if (showSummary)
                            column.Summary.Add(DevExpress.Data.SummaryItemType.Sum, fieldName, "{0}");
                    }
                    break;
                case UIColumnPresentationType.Date:
                case UIColumnPresentationType.DateEdit:
                case UIColumnPresentationType.ShortDate:
                case UIColumnPresentationType.UIDateEditColumn:
                    // The date branches set the display format whether or not hasFormat is given.
                    // The defaults are the .NET standard formats "d" for a short date, "g" for
                    // date and short time, and "t" for short time.
                    column.ColumnEdit = new RepositoryItemDateEdit();
                    column.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
                    column.DisplayFormat.FormatString = string.IsNullOrEmpty(mask) ? "d" : mask;
                    break;
                case UIColumnPresentationType.DateTime:
                case UIColumnPresentationType.DateTimeEdit:
                    column.ColumnEdit = new RepositoryItemDateEdit();
                    column.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
                    column.DisplayFormat.FormatString = string.IsNullOrEmpty(mask) ? "g" : mask;
                    break;
                case UIColumnPresentationType.Time:
                case UIColumnPresentationType.ShortTime:
                case UIColumnPresentationType.TimeEdit:
                case UIColumnPresentationType.eTime:
                    column.ColumnEdit = new RepositoryItemTimeEdit();
                    column.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
                    column.DisplayFormat.FormatString = string.IsNullOrEmpty(mask) ? "t" : mask;
                    break;
                case UIColumnPresentationType.CheckBox:
                case UIColumnPresentationType.CHECKBOX:
                case UIColumnPresentationType.Bool:
                case UIColumnPresentationType.Boolean:
                case UIColumnPresentationType.BooleanEdit:
                    // A check box column gets no format or summary; showSummary and mask are
                    // ignored.
                    column.ColumnEdit = new RepositoryItemCheckEdit();
                    break;
                case UIColumnPresentationType.Memo:
                case UIColumnPresentationType.MemoEdit:
                case UIColumnPresentationType.MemoEx:
                case UIColumnPresentationType.MemoExEdit:
                case UIColumnPresentationType.Multiline:
                case UIColumnPresentationType.TextEditMultiline:
                    {
                        var editor = new RepositoryItemMemoEdit();
                        // Size is 0 when the field has no positive XPO Size; the editor's length
                        // is then left unlimited.
                        if (size > 0) editor.MaxLength = size;
                        column.ColumnEdit = editor;
                    }
                    break;
                case UIColumnPresentationType.Enum:
                case UIColumnPresentationType.Lookup:
                case UIColumnPresentationType.LOOKUP:
                case UIColumnPresentationType.LookUpEdit:
                case UIColumnPresentationType.LookupEdit:
                case UIColumnPresentationType.ReferenceList:
                case UIColumnPresentationType.Choice:
                case UIColumnPresentationType.ComboBox:
                case UIColumnPresentationType.eComboBox:
                case UIColumnPresentationType.UIComboBoxColumn:
                case UIColumnPresentationType.ObjectLookUpEdit:
                    {
                        // The list comes from the caller: ValueMember is the key stored in the
                        // field and DisplayMember is what the cell shows. Lookup columns get no
                        // summary.
                        var editor = new RepositoryItemLookUpEdit
                        {
                            DataSource = dataSource,
                            ValueMember = memberKeyName,
                            DisplayMember = memberValueName,
                        };
                        column.ColumnEdit = editor;
                    }
                    break;
                default:
                    {
                        // Any type not listed above, including String, becomes a plain text cell.
                        // Its summary counts rows instead of summing them.
                        var editor = new RepositoryItemTextEdit();
                        if (size > 0) editor.MaxLength = size;
                        if (!string.IsNullOrEmpty(mask)) editor.Mask.EditMask = mask;
                        column.ColumnEdit = editor;
                        if (showSummary)
                            column.Summary.Add(DevExpress.Data.SummaryItemType.Count, fieldName, "{0}");
                    }
                    break;
            }

            gridview.Columns.Add(column);
            // The column is placed after those already in the view, so columns appear in the order
            // they were added. For example, the third column added to an empty view gets
            // VisibleIndex 2.
            column.VisibleIndex = gridview.Columns.Count - 1;
            return column;
        }

        /// <summary>The lookup form: the same column with its list given by position.</summary>
        public GridColumn AddColumn(ref GridView gridview, Type gridObjectType, string fieldName, string caption, UIColumnPresentationType columntype, bool isReadOnly, bool showSummary, string mask, int width, object dataSource, string memberKeyName, string memberValueName, bool hasFormat = true)
        {
            // Forwards to the main overload with hasFormat moved back to its place; the two
            // overloads give the same column.
            return AddColumn(ref gridview, gridObjectType, fieldName, caption, columntype, isReadOnly, showSummary, mask, width, hasFormat, dataSource, memberKeyName, memberValueName);
        }

        /// <summary>Maximum text length of a field (XPO Size; 0 = none), cached in SizeCache by "Class field".</summary>
        protected int FieldSize(Type gridObjectType, string fieldName)
        {
            // A missing type or field name gives 0 and is not cached.
            if (gridObjectType == null || string.IsNullOrEmpty(fieldName)) return 0;
            // The key is the class's short name and the field, for example "Order Description".
            var key = gridObjectType.Name + " " + fieldName;
            int size = 0;
            // The cache is static and locked, so every window reuses sizes already read, without
            // another metadata lookup.
            if (SizeCache.TryGetValue(key, ref size)) return size;
            try
            {
                // The class's metadata is read through this window's unit of work.
                XPClassInfo classInfo = mUnitOfWork.GetClassInfo(gridObjectType);
                XPMemberInfo member = classInfo?.FindMember(fieldName);
                // Only a positive Size counts, so an unlimited or missing Size gives 0.
                if (member != null && member.FindAttributeInfo(typeof(SizeAttribute)) is SizeAttribute sizeAttribute && sizeAttribute.Size > 0)
                    size = sizeAttribute.Size;
            }
            catch (Exception)
            {
                // Any failure in reading metadata gives 0. That 0 is cached as well, so the lookup
                // is not tried again for this key.
                size = 0;
            }
            // Add overwrites the entry, so two windows that read the same field at once both
            // succeed.
            SizeCache.Add(key, size);
            return size;
        }

        /// <summary>Writes the layout of every registered grid view to the layouts directory, in the window's folder (view name .xml).</summary>
        public void SaveLayoutToXml()
        {
            // Each window gets its own folder named after the form's Name. CreateDirectory does
            // nothing if the folder already exists.
            var folder = System.IO.Path.Combine(Module.Defs.ViewLayoutsDirectoryPathPZF, Name);
            System.IO.Directory.CreateDirectory(folder);
            foreach (var view in gridViews)
                view.SaveLayoutToXml(System.IO.Path.Combine(folder, view.Name + ".xml"));
        }

        private readonly List<DevExpress.XtraTreeList.TreeList> treeLists = new List<DevExpress.XtraTreeList.TreeList>();

        /// <summary>Registers a tree list whose editing follows EnableAllGrids, as AddGridView a grid.</summary>
        public void AddTreeList(DevExpress.XtraTreeList.TreeList treeList)
        {
            if (treeList != null && !treeLists.Contains(treeList))
            {
                treeLists.Add(treeList);
                // Unlike a grid view, a tree list takes the window's read-only state as soon as it
                // is registered.
                treeList.OptionsBehavior.Editable = !FormReadOnly;
            }
        }

        /// <summary>Shows again the data of every registered grid view and tree list (after changes were cancelled ...).</summary>
        public void RefreshGrids()
        {
            // RefreshData reads the rows again from the view's source, so values changed in the
            // object, for example by CancelChanges, are shown.
            foreach (var view in gridViews)
                view.RefreshData();
            foreach (var tree in treeLists)
                tree.RefreshDataSource();
        }

        /// <summary>Holds back the registered grid views from repainting while many rows change; UnFreezeGrids shows them again.</summary>
        public void FreezeGrids()
        {
            // Each FreezeGrids needs a matching UnFreezeGrids. Views registered in between would
            // receive EndUpdate without a BeginUpdate.
            foreach (var view in gridViews)
                view.BeginUpdate();
        }

        /// <summary>
        /// Ends the update begun by FreezeGrids on each registered view, which then repaints with
        /// the changed rows.
        /// </summary>
        public void UnFreezeGrids()
        {
            foreach (var view in gridViews)
                view.EndUpdate();
        }

        /// <summary>Set by a window while it loads its object, so that its change handlers leave the object alone.</summary>
        public bool IsLoading { get; set; }
    }
}

using System;
using System.Collections.Generic;
using DevExpress.Data;
using DevExpress.Xpo;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using PrilaDex.Manufacturing.Core.Enums;
using PrilaDex.Manufacturing.UI.Enums;

namespace PrilaDex.Manufacturing.UI.UITemplates
{
    /// <summary>A dictionary column as SetBindings describes it; made into a grid column when the grid is set.</summary>
    public class UIColumn
    {
        public delegate void ColComboClickEventHandler(object sender, ButtonPressedEventArgs e);

        public string FieldName { get; set; }
        public string Caption { get; set; }
        public UIColumnPresentationType PresentationType { get; set; }
        public int VisibleIndex { get; set; } = -1;
        public bool ColumnReadOnly { get; set; }
        public bool ColumnVisible { get; set; } = true;
        public int ColumnWidth { get; set; }
        /// <summary>Maximum text length (0 = the XPO Size of the field).</summary>
        public int ColumnFieldSize { get; set; }
        public string ColumnEditMask { get; set; }
        public SummaryItemType SumaryType { get; set; } = SummaryItemType.None;
        public string SumaryDisplayFormat { get; set; }
        /// <summary>List of a lookup column; its key and shown members.</summary>
        public object ColumnLookupData { get; set; }
        public string LookupValueMember { get; set; }
        public string LookupDisplayMember { get; set; }
        /// <summary>A lookup column gets a Delete button that clears its value (ColComboClick is told).</summary>
        public bool ColumnLookupShowDelete { get; set; }
        /// <summary>A lookup column whose list is left empty until it is opened.</summary>
        public bool ColumnLookupLoadEmpty { get; set; }
        public event ColComboClickEventHandler ColComboClick;

        internal void RaiseComboClick(object sender, ButtonPressedEventArgs e) => ColComboClick?.Invoke(sender, e);
    }

    /// <summary>
    /// Runs a dictionary window: builds the grid's columns from the described ones, shows the
    /// collection, and does the ribbon's New, Delete, Save, Cancel and Refresh on the window's unit
    /// of work, asking BeforeMenuButtonClick first and telling AfterMenuButtonClick after (a save
    /// the objects refuse is shown and cancelled).
    /// </summary>
    public class UIManagerDict
    {
        public delegate void BeforeMenuButtonClickEventHandler(int buttonID, ref bool cancel);
        public delegate void AfterMenuButtonClickEventHandler(int buttonID, bool cancel);
        public delegate void StateChangeForMenuEventHandler(ObjectState state, ref bool cancel);

        public event BeforeMenuButtonClickEventHandler BeforeMenuButtonClick;
        public event AfterMenuButtonClickEventHandler AfterMenuButtonClick;
        public event StateChangeForMenuEventHandler StateChangeForMenu;

        private readonly List<UIColumn> columns = new List<UIColumn>();
        private GridControl grid;
        private RibbonControl ribbon;

        public UIManagerDict(Type mainObjectType, UnitOfWork unitOfWork)
        {
            MainObjectType = mainObjectType;
            UnitOfWork = unitOfWork;
        }

        public Type MainObjectType { get; }

        public UnitOfWork UnitOfWork { get; }

        public XPCollection GridDatasourceCollection { get; set; }

        public UIColumn AddColumn(string fieldName, string caption, UIColumnPresentationType presentationType = UIColumnPresentationType.String)
        {
            var column = new UIColumn { FieldName = fieldName, Caption = caption, PresentationType = presentationType, VisibleIndex = columns.Count };
            columns.Add(column);
            return column;
        }

        /// <summary>Setting the grid makes its columns and shows GridDatasourceCollection in it.</summary>
        public GridControl Grid
        {
            get => grid;
            set
            {
                grid = value;
                if (grid == null) return;
                var view = (GridView)grid.MainView;
                view.Columns.Clear();
                foreach (var c in columns)
                    view.Columns.Add(MakeColumn(c));
                AfterGridViewColumnsConfigured?.Invoke(this, view);
                grid.DataSource = GridDatasourceCollection;
            }
        }

        /// <summary>The ribbon whose buttons (Tag = ButtonID) the manager runs.</summary>
        public RibbonControl RibbonControlDoc
        {
            get => ribbon;
            set
            {
                if (ribbon != null) ribbon.ItemClick -= Ribbon_ItemClick;
                ribbon = value;
                if (ribbon != null) ribbon.ItemClick += Ribbon_ItemClick;
            }
        }

        private GridColumn MakeColumn(UIColumn c)
        {
            var column = new GridColumn { FieldName = c.FieldName, Caption = c.Caption, Visible = c.ColumnVisible };
            if (c.ColumnWidth > 0) column.Width = c.ColumnWidth;
            column.OptionsColumn.ReadOnly = c.ColumnReadOnly;
            column.OptionsColumn.AllowEdit = !c.ColumnReadOnly;
            if (c.ColumnLookupData != null || !string.IsNullOrEmpty(c.LookupValueMember))
            {
                var lookup = new RepositoryItemLookUpEdit
                {
                    DataSource = c.ColumnLookupLoadEmpty ? null : c.ColumnLookupData,
                    ValueMember = c.LookupValueMember ?? "Key",
                    DisplayMember = c.LookupDisplayMember ?? "Value",
                };
                if (c.ColumnLookupShowDelete)
                {
                    lookup.Buttons.Add(new EditorButton(ButtonPredefines.Delete));
                    lookup.ButtonClick += c.RaiseComboClick;
                }
                column.ColumnEdit = lookup;
            }
            else if (c.PresentationType == UIColumnPresentationType.CheckBox || c.PresentationType == UIColumnPresentationType.CheckBoxDate || c.PresentationType == UIColumnPresentationType.CheckBoxTimeEdit)
            {
                column.ColumnEdit = new RepositoryItemCheckEdit();
            }
            else
            {
                var text = new RepositoryItemTextEdit();
                if (c.ColumnFieldSize > 0) text.MaxLength = c.ColumnFieldSize;
                if (!string.IsNullOrEmpty(c.ColumnEditMask)) text.Mask.EditMask = c.ColumnEditMask;
                column.ColumnEdit = text;
            }
            if (c.SumaryType != SummaryItemType.None)
                column.Summary.Add(c.SumaryType, c.FieldName, c.SumaryDisplayFormat ?? "{0}");
            column.VisibleIndex = c.ColumnVisible ? c.VisibleIndex : -1;
            return column;
        }

        private void Ribbon_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (Navigation.BarMenuManager.ButtonIDOf(e.Item) is Resources.ButtonID id)
                MenuButton((int)id);
        }

        /// <summary>Runs a dictionary button on the unit of work.</summary>
        public void MenuButton(int buttonID)
        {
            bool cancel = false;
            BeforeMenuButtonClick?.Invoke(buttonID, ref cancel);
            if (!cancel)
            {
                var view = grid?.MainView as GridView;
                switch ((Resources.ButtonID)buttonID)
                {
                    case Resources.ButtonID.New:
                        ChangeState(ObjectState.Editing, ref cancel);
                        if (!cancel && GridDatasourceCollection != null)
                            GridDatasourceCollection.Add(Activator.CreateInstance(MainObjectType, UnitOfWork));
                        break;
                    case Resources.ButtonID.Delete:
                        if (view != null && view.GetRow(view.FocusedRowHandle) is object row)
                        {
                            ChangeState(ObjectState.Editing, ref cancel);
                            if (!cancel) UnitOfWork.Delete(row);
                        }
                        break;
                    case Resources.ButtonID.Save:
                        if (GridHasErrors) { cancel = true; break; }
                        try
                        {
                            UnitOfWork.CommitChanges();
                        }
                        catch (Exception ex)
                        {
                            new UI.UIErrorMessage("Błąd podczas zapisu.", ex.Message + "\n\n" + ex.StackTrace, "Błąd", System.Windows.Forms.MessageBoxIcon.Error).ShowDialog();
                            cancel = true;
                            break;
                        }
                        ChangeState(ObjectState.Normal, ref cancel);
                        break;
                    case Resources.ButtonID.Cancel:
                        UnitOfWork.DropChanges();
                        GridDatasourceCollection?.Reload();
                        ChangeState(ObjectState.Normal, ref cancel);
                        break;
                    case Resources.ButtonID.Refresh:
                        GridDatasourceCollection?.Reload();
                        break;
                    default:
                        OtherMenuButtonClick?.Invoke(buttonID, view?.GetRow(view.FocusedRowHandle));
                        break;
                }
                grid?.RefreshDataSource();
            }
            AfterMenuButtonClick?.Invoke(buttonID, cancel);
        }

        private void ChangeState(ObjectState state, ref bool cancel)
        {
            StateChangeForMenu?.Invoke(state, ref cancel);
            if (!cancel) objectState = state;
        }

        private ObjectState objectState;

        /// <summary>State of the dictionary's rows: Normal when nothing waits to be saved; a change is offered to StateChangeForMenu first.</summary>
        public ObjectState ObjectState
        {
            get => objectState;
            set
            {
                bool cancel = false;
                ChangeState(value, ref cancel);
            }
        }

        /// <summary>A lookup column of that list (its key and shown members).</summary>
        public UIColumn AddColumn(string fieldName, string caption, object lookupData, string valueMember, string displayMember)
        {
            var column = AddColumn(fieldName, caption, UIColumnPresentationType.ColumnLookupEdit);
            column.ColumnLookupData = lookupData;
            column.LookupValueMember = string.IsNullOrEmpty(valueMember) ? null : valueMember;
            column.LookupDisplayMember = string.IsNullOrEmpty(displayMember) ? null : displayMember;
            return column;
        }

        /// <summary>A column of that kind whose lookup list is given later (its key and shown members).</summary>
        public UIColumn AddColumn(string fieldName, string caption, UIColumnPresentationType presentationType, string valueMember, string displayMember)
        {
            var column = AddColumn(fieldName, caption, presentationType);
            column.LookupValueMember = string.IsNullOrEmpty(valueMember) ? null : valueMember;
            column.LookupDisplayMember = string.IsNullOrEmpty(displayMember) ? null : displayMember;
            return column;
        }

        /// <summary>Set by the window's row validation while the grid holds an error: Save is refused then.</summary>
        public bool GridHasErrors { get; set; }

        /// <summary>Told the buttons the manager does not run itself, with the focused row.</summary>
        public event UIBaseTemplate.OtherMenuButtonClickEventHandler OtherMenuButtonClick;

        /// <summary>Told when the grid's columns have been made (the view they are in).</summary>
        public event EventHandler<GridView> AfterGridViewColumnsConfigured;
    }
}

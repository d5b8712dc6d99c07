using System.Linq;
using System.Windows.Forms;
using DevExpress.Xpo;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors.Repository;
using PrilaDex.Manufacturing.Core.BaseObjects;
using PrilaDex.Manufacturing.Core.SystemObjects;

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
            gvList = new DevExpress.XtraGrid.Views.Grid.GridView();
            grdList = new DevExpress.XtraGrid.GridControl { Dock = DockStyle.Fill, MainView = gvList };
            Controls.Add(grdList);
            RibbonControlDoc = new RibbonControl { Dock = DockStyle.Top };
            Controls.Add(RibbonControlDoc);
            RibbonControlDoc.ItemClick += (s, e) =>
            {
                var id = Navigation.BarMenuManager.ButtonIDOf(e.Item);
                if (!id.HasValue) return;
                MenuButtonClick?.Invoke(id.Value, s, e);
                OnOtherMenuButtonClick?.Invoke(id.Value, s, e);
            };
        }

        public RibbonControl RibbonControlDoc { get; }

        /// <summary>The list's grid and its view.</summary>
        public DevExpress.XtraGrid.GridControl grdList { get; }
        public DevExpress.XtraGrid.Views.Grid.GridView gvList { get; }

        /// <summary>Value of the field in the list's focused row (null without one).</summary>
        public object GetFieldValue(string fieldName) => gvList.FocusedRowHandle < 0 ? null : gvList.GetFocusedRowCellValue(fieldName);

        /// <summary>Name of the list: the folder of its saved layouts under the layouts directory.</summary>
        public string ListID { get; set; }

        /// <summary>Loads the list's data again: BeforeDoLoadData, the collection reloaded, AfterDoLoadData.</summary>
        public virtual void DoLoadData()
        {
            BeforeDoLoadData();
            if (List != null)
            {
                List.ListQueryCondition = Condition;
                List.DoLoad();
                grdList.DataSource = List.ListDefinition.IsServerDataSource ? (object)List.XpServerCollectionSource : List.BaseCollectionSource;
            }
            else
                DataSourceCollection?.Reload();
            AfterDoLoadData();
        }

        public virtual void BeforeDoLoadData() { }
        public virtual void AfterDoLoadData() { }

        /// <summary>Refresh button: loads the data again.</summary>
        public virtual void SelectRefresh() => DoLoadData();

        /// <summary>Opens the focused row (the data button / a double click), adds, deletes: each list does its own.</summary>
        public virtual void SelectDataForm() { }
        public virtual void SelectDataFormDoubleClick() => SelectDataForm();
        public virtual void SelectNew() { }
        public virtual void SelectDelete() { }

        /// <summary>Told after the list's grid layout of that name was saved, loaded, restored or deleted.</summary>
        public virtual void AfterSaveDefaultLayout(string layoutName) { }
        public virtual void AfterSaveLayout(string layoutName) { }
        public virtual void AfterLoadLayout(string layoutName) { }
        public virtual void AfterRestoreLayout(string layoutName) { }
        public virtual void AfterDeleteLayout(string layoutName) { }

        /// <summary>Writes the form's place, size and window state to an XML file.</summary>
        public static void SaveFormLayout(Form form, string fileName)
        {
            System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(fileName)));
            var bounds = form.WindowState == FormWindowState.Normal ? form.Bounds : form.RestoreBounds;
            new System.Xml.Linq.XElement("FormLayout",
                new System.Xml.Linq.XAttribute("Left", bounds.Left), new System.Xml.Linq.XAttribute("Top", bounds.Top),
                new System.Xml.Linq.XAttribute("Width", bounds.Width), new System.Xml.Linq.XAttribute("Height", bounds.Height),
                new System.Xml.Linq.XAttribute("WindowState", form.WindowState)).Save(fileName);
        }

        /// <summary>Puts the form where SaveFormLayout wrote it; a missing file changes nothing.</summary>
        public static void LoadFormLayout(Form form, string fileName)
        {
            if (!System.IO.File.Exists(fileName)) return;
            var x = System.Xml.Linq.XElement.Load(fileName);
            form.Bounds = new System.Drawing.Rectangle((int)x.Attribute("Left"), (int)x.Attribute("Top"), (int)x.Attribute("Width"), (int)x.Attribute("Height"));
            if (System.Enum.TryParse((string)x.Attribute("WindowState"), out FormWindowState state))
                form.WindowState = state;
        }
    

        private readonly bool autoLoad = true;

        /// <summary>
        /// A window over the configured list of that ID (ProductionSysList): its columns come from the
        /// list's fields, its rows from the list's view; they are loaded on opening when autoLoad and the
        /// list's ListAutoLoad allow it, else by the refresh button.
        /// </summary>
        public UIDocList(string listID, bool autoLoad = true) : this()
        {
            ListID = listID;
            this.autoLoad = autoLoad;
        }

        /// <summary>The list's definition and rows.</summary>
        public DocList List { get; private set; }

        /// <summary>The window is opened to choose rows (from another window), not to work on them.</summary>
        public bool DictionaryMode { get; set; }

        /// <summary>Condition on the list's view that BeforeDoLoadData sets; the filters' values are added to it.</summary>
        public string Condition { get; set; }

        /// <summary>Reads the list's definition and makes the grid's columns from its fields.</summary>
        public override void DoLoadObject()
        {
            if (string.IsNullOrEmpty(ListID)) return;
            List = new DocList(new UnitOfWork(mUnitOfWork.DataLayer));
            List.GetListDefinition(ListID);
            gvList.Columns.Clear();
            foreach (ProductionSysListField field in List.ListDefinition.ProductionSysListFieldsCollection.OrderBy(f => f.Sequence))
            {
                var column = gvList.Columns.AddField(field.FieldName);
                column.Caption = field.Caption;
                if (field.Width > 0) column.Width = field.Width;
                if (!string.IsNullOrEmpty(field.FormatString))
                {
                    column.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Custom;
                    column.DisplayFormat.FormatString = field.FormatString;
                }
                column.OptionsColumn.AllowEdit = false;
                column.Visible = field.FieldVisible;
            }
            if (autoLoad && List.ListDefinition.ListAutoLoad)
                DoLoadData();
        }

        /// <summary>
        /// Puts an editor for each visible filter of the list (a text, number, date, check box or a
        /// choice from the filter's query) into the ribbon's filter group ("ToolbarFI"), with its
        /// default value; the list's condition takes their values at the next load.
        /// </summary>
        public void ConfigureMenuFilters()
        {
            if (List?.ListDefinition == null) return;
            var group = RibbonControlDoc.Pages.SelectMany(p => p.Groups).FirstOrDefault(g => g.Name == "ToolbarFI");
            if (group == null) return;
            foreach (ProductionSysListFilter filter in List.ListDefinition.ProductionSysListFiltersCollection)
            {
                if (!filter.Visible) continue;
                RepositoryItem edit;
                switch (filter.FieldType)
                {
                    case ProductionSysListFilter.FilterTypeLookup:
                        edit = new RepositoryItemLookUpEdit { DataSource = Core.Services.Lists.GetFiltersData(List.ListDefinition.Session, filter.FieldDatasource), ValueMember = "ID", DisplayMember = "Value" };
                        break;
                    case ProductionSysListFilter.FilterTypeCheckbox:
                        edit = new RepositoryItemCheckEdit();
                        break;
                    case ProductionSysListFilter.ControlTypeDate:
                        edit = new RepositoryItemDateEdit();
                        break;
                    default:
                        edit = new RepositoryItemTextEdit();
                        break;
                }
                Navigation.BarMenuManager.MenuRibbonStaticTextCreate(group, filter.Caption);
                var item = new BarEditItem { Name = ListID + "_" + filter.ID, Edit = edit, EditValue = filter.GetDefaultValue };
                if (filter.FieldWidth > 0) item.EditWidth = filter.FieldWidth;
                RibbonControlDoc.Items.Add(item);
                group.ItemLinks.Add(item);
                filter.FilterControl = item;
            }
            group.Visible = true;
        }
    }
}

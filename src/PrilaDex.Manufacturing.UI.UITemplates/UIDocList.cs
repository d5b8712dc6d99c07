using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;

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
    }
}

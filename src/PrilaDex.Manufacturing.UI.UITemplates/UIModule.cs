using System;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Xpo;
using DevExpress.XtraBars.Docking2010.Views;
using DevExpress.XtraNavBar;
using PrilaDex.Manufacturing.Core;
using PrilaDex.Manufacturing.Core.SystemObjects;
using PrilaDex.Manufacturing.UI.Application;

namespace PrilaDex.Manufacturing.UI.UITemplates
{
    /// <summary>
    /// A module of the manufacturing program's navigation: it fills the navigation bar with the menu
    /// stored in MF.ProductionSysMenu (groups and their entries, in Sequence order; entries marked
    /// AdminOnly only in the administrator's menu), tells a clicked entry to NavigationItemClick (its
    /// Code, and its ID as text), and opens the windows the entries lead to as documents of the main
    /// window (SwitchForm): a window already open under the same type and ID is brought forward (a
    /// window without an ID, such as a list opened in one of its modes, opens anew).
    /// </summary>
    public abstract class UIModule
    {
        public delegate void NavigationItemClickEventHandler(string menuID, string vGroup);

        /// <summary>A navigation entry was clicked: its menu code and its menu ID (as text).</summary>
        public event NavigationItemClickEventHandler NavigationItemClick;

        /// <summary>Identifier of the module (e.g. "MANUFACTURE").</summary>
        public string ModuleID { get; set; }

        /// <summary>The navigation bar the module's menu is built in.</summary>
        public NavBarControl NavBarObject { get; set; }

        /// <summary>The main window's document view; without one a window opens on its own (MDI child of the main window when that is an MDI container).</summary>
        public BaseView DocumentView { get; set; }

        private static UISessionData Session => Globals.GetSessionConfig() as UISessionData;

        /// <summary>The whole menu (administrator).</summary>
        public void MenuAdminCreate() => MenuCreate(true);

        /// <summary>The menu without the administrator's entries.</summary>
        public void MenuUserCreate() => MenuCreate(false);

        private void MenuCreate(bool admin)
        {
            var navBar = NavBarObject;
            var session = Session?.DBSystemSession;
            if (navBar == null || session == null) return;
            var menus = new XPCollection<ProductionSysMenu>(session).Where(m => m.IsVisible && (admin || !m.AdminOnly)).OrderBy(m => m.Sequence).ToList();
            navBar.LinkClicked -= NavBar_LinkClicked;
            navBar.LinkClicked += NavBar_LinkClicked;
            foreach (var groupMenu in menus.Where(m => m.Root || m.ParentMenuID == null))
            {
                var group = new NavBarGroup(groupMenu.Name) { Name = groupMenu.Code, Tag = groupMenu, Expanded = true };
                foreach (var entry in menus.Where(m => m.ParentMenuID != null && m.ParentMenuID.ID == groupMenu.ID))
                {
                    var item = new NavBarItem(entry.Name) { Name = entry.Code, Hint = entry.MenuTooltip, Tag = entry };
                    navBar.Items.Add(item);
                    group.ItemLinks.Add(item);
                }
                navBar.Groups.Add(group);
            }
        }

        private void NavBar_LinkClicked(object sender, NavBarLinkEventArgs e)
        {
            if (e.Link?.Item?.Tag is ProductionSysMenu menu)
                NavigationItemClick?.Invoke(menu.Code, menu.ID.ToString());
        }

        /// <summary>Opens a window of that type made with the parameters (nothing for a null type).</summary>
        public void SwitchForm(Type formType, object[] parameters, bool reuseOpened = true, object tag = null, bool modal = false)
        {
            SwitchFormGetDocument(formType, parameters, reuseOpened, tag, modal);
        }

        /// <summary>As SwitchForm; gives the window's document in the main window (null when it has none).</summary>
        public BaseDocument SwitchFormGetDocument(Type formType, object[] parameters, bool reuseOpened = true, object tag = null, bool modal = false)
        {
            if (formType == null) return null;
            var form = (Form)Activator.CreateInstance(formType, parameters ?? new object[0]);
            if (tag != null) form.Tag = tag;
            return Show(form, reuseOpened, modal);
        }

        /// <summary>Shows a window made by the caller (a printout preview ...).</summary>
        public BaseDocument SwitchFormInstance(Form form)
        {
            return form == null ? null : Show(form, true, false);
        }

        private BaseDocument Show(Form form, bool reuseOpened, bool modal)
        {
            if (modal)
            {
                form.ShowDialog(Session?.UIMain);
                return null;
            }
            string id = (form as UIBaseTemplate)?.ID;
            if (reuseOpened && !string.IsNullOrEmpty(id))
            {
                var opened = FindOpened(form.GetType(), id);
                if (opened != null)
                {
                    form.Dispose();
                    return Activate(opened);
                }
            }
            if (DocumentView != null)
            {
                form.TopLevel = false;
                form.FormBorderStyle = FormBorderStyle.None;
                var document = DocumentView.AddDocument(form);
                form.FormClosed += (s, e) => DocumentView.Controller.Close(document);
                form.Show();
                return document;
            }
            var main = Session?.UIMain;
            if (main != null && main.IsMdiContainer) form.MdiParent = main;
            form.Show();
            return null;
        }

        private Form FindOpened(Type type, string id)
        {
            if (DocumentView != null)
                return DocumentView.Documents.Select(d => d.Control as Form).FirstOrDefault(f => f != null && !f.IsDisposed && f.GetType() == type && (f as UIBaseTemplate)?.ID == id);
            return System.Windows.Forms.Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType() == type && (f as UIBaseTemplate)?.ID == id);
        }

        private BaseDocument Activate(Form form)
        {
            if (DocumentView != null)
            {
                DocumentView.ActivateDocument(form);
                return DocumentView.Documents.FirstOrDefault(d => d.Control == form);
            }
            form.Activate();
            return null;
        }

        /// <summary>Shows the printout window a document asked for (UIBaseDoc.ShowAdditionalPrintout: the sender is the window).</summary>
        protected void ShowPrintout(object sender, EventArgs e)
        {
            SwitchFormInstance(sender as Form);
        }
    }
}

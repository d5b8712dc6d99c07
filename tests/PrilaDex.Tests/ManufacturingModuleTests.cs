/*
 * Runs Main's navigation menu against ProductionSysMenu rows committed to a freshly named SQL
 * Server catalog. A non-administrator session is placed in both global session holders, and
 * InitializeMenu fills a nav bar. The test then checks which group and items are shown, and that
 * clicking an item's tree node opens one document in the tabbed view. The nav bar subclass exists
 * to simulate that click.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using DevExpress.XtraBars.Docking2010.Views.Tabbed;
using DevExpress.XtraNavBar;
using PrilaDex.Manufacturing.Core;
using PrilaDex.Manufacturing.Core.Application;
using PrilaDex.Manufacturing.Core.SystemObjects;
using PrilaDex.Manufacturing.UI;
using PrilaDex.Manufacturing.UI.Application;
using Xunit;

namespace PrilaDex.Tests
{
    /// <summary>020's Main: the navigation menu built from the stored menu rows, and a click opening the entry's window.</summary>
    public class ManufacturingModuleTests
    {
        class ClickableNavBar : NavBarControl
        {
            /// <summary>
            /// Subclassed only to reach the protected OnNodeMouseClick, raised here as a single
            /// left click at 0,0 on the given node.
            /// </summary>
            public void ClickNode(TreeNode node) => OnNodeMouseClick(new TreeNodeMouseClickEventArgs(node, MouseButtons.Left, 1, 0, 0));
        }

        [Fact]
        public void UserMenuComesFromStoredRowsAndAClickOpensTheEntrysWindow()
        {
            // A new GUID in the catalog name keeps each run's data apart; SchemaAlreadyExists
            // tells XPO not to create the tables itself.
            XpoDefault.DataLayer = XpoDefault.GetDataLayer(
                "XpoProvider=MSSqlServer;data source=localhost;initial catalog=MF_" + Guid.NewGuid().ToString("N") + ";integrated security=true",
                AutoCreateOption.SchemaAlreadyExists);
            var uow = new UnitOfWork(XpoDefault.DataLayer);
            var cards = new ProductionSysMenu(uow) { ID = 1, Code = "CARDS", Name = "Kartoteki", Root = true, IsVisible = true, Sequence = 1 };
            // IDs and Sequence run in different orders (Notatki has ID 2 but Sequence 3). Grupy is
            // AdminOnly and Narzędzia is not visible, so for this user only Notatki may appear
            // under Kartoteki.
            new ProductionSysMenu(uow) { ID = 3, Code = "CARDS_ITEM_GROUPS", Name = "Grupy", ParentMenuID = cards, AdminOnly = true, IsVisible = true, Sequence = 2 };
            new ProductionSysMenu(uow) { ID = 2, Code = "CARDS_WORKERNOTES", Name = "Notatki", ParentMenuID = cards, IsVisible = true, Sequence = 3 };
            new ProductionSysMenu(uow) { ID = 4, Code = "CARDS_TOOLS", Name = "Narzędzia", ParentMenuID = cards, IsVisible = false, Sequence = 4 };
            uow.CommitChanges();

            // As the program's start sets the session: a user who is not an administrator.
            var session = new UISessionData { DBSystemSession = uow, UserInfo = new UserInfo(new CurrentUserData { UserID = 7, IsAdmin = false }) };
            Globals.BISession = session;
            UIGlobals.UISession = session;

            var main = new Main { DocumentView = new TabbedView() };
            NavBarControl navBar = new ClickableNavBar();
            main.InitializeMenu(ref navBar);

            Assert.Same(main, UIGlobals.ManufactureMain);
            var group = Assert.Single(navBar.Groups.Cast<NavBarGroup>());
            Assert.Equal("Kartoteki", group.Caption);
            // The administrator's entry and the hidden one are left out.
            Assert.Equal(new[] { "Notatki" }, group.ItemLinks.Cast<NavBarItemLink>().Select(l => l.Caption));

            ((ClickableNavBar)navBar).ClickNode(navBar.Nodes[0].Nodes[0]);
            // The first child node of the first group is Notatki, and its window must be the only
            // document opened.
            Assert.IsType<UIWorkerNotes>(Assert.Single(main.DocumentView.Documents).Control);
        }
    }
}

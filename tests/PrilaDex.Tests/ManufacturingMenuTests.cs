/*
 * Checks that the worker ribbon initializer builds a single page titled "Ustawienia" with one
 * group. Each of the group's links, mapped back through BarMenuManager to its ButtonID, must come
 * in a fixed order, and the print entry must be a drop-down holding the two printouts.
 */
using System.Linq;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using PrilaDex.Manufacturing.UI.Navigation;
using PrilaDex.Manufacturing.UI.Menu.Worker;
using PrilaDex.Manufacturing.Resources;
using Xunit;

namespace PrilaDex.Tests
{
    /// <summary>020's ribbon menus, built through BarMenuManager as the worker window builds its own.</summary>
    public class ManufacturingMenuTests
    {
        [Fact]
        public void WorkerMenuBuildsItsPageWithButtonsKeyedByButtonID()
        {
            var ribbon = new RibbonControl();
            WorkerMenu.MenuWorkerInitialize(ribbon, "Pracownik");

            var page = Assert.Single(ribbon.Pages.Cast<RibbonPage>());
            Assert.Equal("Ustawienia", page.Text);
            var links = Assert.Single(page.Groups).ItemLinks.Select(l => BarMenuManager.ButtonIDOf(l.Item)).ToArray();
            // PreferenceSetting is expected twice, so two links in the group map to the same
            // ButtonID.
            Assert.Equal(new ButtonID?[] { ButtonID.RefreshData, ButtonID.New, ButtonID.Delete, ButtonID.Save, ButtonID.Cancel, ButtonID.Drukuj,
                ButtonID.PreferenceSetting, ButtonID.PreferenceSetting, ButtonID.Rfid }, links);

            // Both printouts open from the one "Drukuj" drop-down.
            var print = (BarSubItem)page.Groups[0].ItemLinks[5].Item;
            Assert.Equal(new[] { "Wydruk identyfikatora", "Wydruk listy" }, print.ItemLinks.Select(l => l.Item.Caption).ToArray());
        }
    }
}

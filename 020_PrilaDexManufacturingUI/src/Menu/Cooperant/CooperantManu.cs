/*
 * Builds one ribbon page for the cooperant screen. It puts save and cancel buttons in the
 * ToolbarMG group, a quantity-fill button in ToolbarAD and a print button in ToolbarPR, then
 * attaches the page to the given ribbon.
 */
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using PrilaDex.Manufacturing.Api;
using PrilaDex.Manufacturing.Integration;
using PrilaDex.Manufacturing.Resources;
using PrilaDex.Manufacturing.UI.Navigation;

namespace PrilaDex.Manufacturing.UI.Menu.Cooperant
{
	public class CooperantManu
	{
		public static void MenuCooperant(RibbonControl ribbonControl)
		{
			// A null ribbon ends the call before anything is created.
			if (ribbonControl == null)
				return;

			RibbonPage localPage = new RibbonPage("Ustawienia");

			// localGroup is passed by ref, so the button helper may replace it, and the page
			// receives whatever instance it holds after the buttons are added.
			RibbonPageGroup localGroup = BarMenuManager.GetGroup(ref ribbonControl, "ToolbarMG", true) as DevExpress.XtraBars.Ribbon.RibbonPageGroup;
			BarMenuManager.MenuRibbonButtonCreate(ref localGroup, "Zapisz", ButtonID.tb_Save, true, true, false, null, "", false, false, "", ButtonID.tb_Save, "", "", "", true);
			BarMenuManager.MenuRibbonButtonCreate(ref localGroup, "Anuluj", ButtonID.tb_Cancel, true, true, false, null, "", false, false, "", ButtonID.tb_Cancel, "", "", "", true);
			localPage.Groups.Add(localGroup);
			
			localGroup = BarMenuManager.GetGroup(ref ribbonControl, "ToolbarAD", true) as DevExpress.XtraBars.Ribbon.RibbonPageGroup;
			BarMenuManager.MenuRibbonButtonCreate(ref localGroup, "Uzupełnij ilości", ButtonID.tb_Calc, true, true, false, null, "", false, false, "", ButtonID.tb_Calc, "", "", "", true);
			localPage.Groups.Add(localGroup);
			
			localGroup = BarMenuManager.GetGroup(ref ribbonControl, "ToolbarPR", true) as DevExpress.XtraBars.Ribbon.RibbonPageGroup;
			BarMenuManager.MenuRibbonButtonCreate(ref localGroup, "Wydruk", ButtonID.tb_Print, true, true, false, null, "", false, false, "", ButtonID.tb_Print, "", "", "", true);
			localPage.Groups.Add(localGroup);

			// The page is attached only after all three groups are filled, and each call adds a
			// new page.
			ribbonControl.Pages.Add(localPage);

		}
	}
}

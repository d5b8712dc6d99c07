/*
 * Builds ribbon pages for two delivery list screens: one issues the selected deliveries and one
 * picks deliveries. Both follow the same order: a fresh page, a ToolbarMG group with a main action
 * and cancel, a ToolbarPR group with list printing, and only then the page is added to the ribbon.
 */
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using PrilaDex.Manufacturing.Api;
using PrilaDex.Manufacturing.Resources;
using PrilaDex.Manufacturing.UI.Navigation;

namespace PrilaDex.Manufacturing.UI.Menu.Delivery
{
	public class DeliveryMenu
	{
		public static void MenuIssueDeliveryList(RibbonControl ribbonControl)
		{
			// Without a ribbon nothing is built.
			if (ribbonControl == null)
				return;
			
			
			
			RibbonPage localPage = new RibbonPage("Ustawienia");
			RibbonPageGroup localGroup = BarMenuManager.GetGroup(ref ribbonControl, "ToolbarMG", true) as DevExpress.XtraBars.Ribbon.RibbonPageGroup;
			// The issue button uses the longer overload, with an extra null argument and a
			// descriptive text. Where the cancel call repeats ButtonID.tb_Cancel, this call passes
			// a literal number.
			BarMenuManager.MenuRibbonButtonCreate(ref localGroup, "Wydaj wkskazane dostawy", ButtonID.tb_Issue, true, false, false, null, null, "", false, false, "Dla wybranych pozycji zostanie wystawiony dokument wydania.", 52, "", "", "", null, true);
			BarMenuManager.MenuRibbonButtonCreate(ref localGroup, "Anuluj", ButtonID.tb_Cancel, true, true, false, null, "", false, false, "", ButtonID.tb_Cancel, "", "", "", true);
			localPage.Groups.Add(localGroup);
			//Operacje wspólne dla listy 
			localGroup = BarMenuManager.GetGroup(ref ribbonControl, "ToolbarPR", true) as DevExpress.XtraBars.Ribbon.RibbonPageGroup;
			BarMenuManager.MenuRibbonButtonCreate(ref localGroup, "Wydruk listy", ButtonID.tb_Print, true, true, false, null, "", false, false, "", ButtonID.tb_Print, "", "", "", true);
			localPage.Groups.Add(localGroup);
			
			ribbonControl.Pages.Add(localPage);
		}
		
		public static void MenuSelectDeliveryList(RibbonControl ribbonControl)
		{
			if (ribbonControl == null)
				return;
			
			
			
			RibbonPage localPage = new RibbonPage("Ustawienia");
			RibbonPageGroup localGroup = BarMenuManager.GetGroup(ref ribbonControl, "ToolbarMG", true) as DevExpress.XtraBars.Ribbon.RibbonPageGroup;
			// Uses the same longer overload as the issue button, with an empty description and its
			// own literal number.
			BarMenuManager.MenuRibbonButtonCreate(ref localGroup, "Akceptuj", ButtonID.tb_Accept, true, false, false, null, null, "", false, false, "", 93, "", "", "", null, true);
			BarMenuManager.MenuRibbonButtonCreate(ref localGroup, "Anuluj", ButtonID.tb_Cancel, true, true, false, null, "", false, false, "", ButtonID.tb_Cancel, "", "", "", true);
			localPage.Groups.Add(localGroup);
			//Operacje wspólne dla listy 
			localGroup = BarMenuManager.GetGroup(ref ribbonControl, "ToolbarPR", true) as DevExpress.XtraBars.Ribbon.RibbonPageGroup;
			BarMenuManager.MenuRibbonButtonCreate(ref localGroup, "Wydruk listy", ButtonID.tb_Print, true, true, false, null, "", false, false, "", ButtonID.tb_Print, "", "", "", true);
			localPage.Groups.Add(localGroup);

			// Each call creates a new page, so repeated calls add repeated pages.
			ribbonControl.Pages.Add(localPage);
		}
	}
}

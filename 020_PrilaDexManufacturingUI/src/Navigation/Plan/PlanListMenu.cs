/*
 * Builds the ribbon for the production plan list as one page named "Ustawienia". The page holds a
 * main group with list commands, a ToolbarAD group, two ToolbarFI groups (an "Opcje: " label and a
 * copy button) and a ToolbarAPI group for API actions flagged All. Select and return buttons are
 * added only when the list is opened as a dictionary. The page is added to the ribbon only after
 * all its groups are filled.
 */
using DevExpress.XtraBars.Ribbon;
using PrilaDex.Manufacturing.Api;
using PrilaDex.Manufacturing.Common;
using PrilaDex.Manufacturing.Common.Services;
using PrilaDex.Manufacturing.Common.Services.Actions;
using PrilaDex.Manufacturing.Common.Services.Permissions;
using PrilaDex.Manufacturing.Core;
using PrilaDex.Manufacturing.Core.Business;
using PrilaDex.Manufacturing.Core.Enums;
using PrilaDex.Manufacturing.Core.Services;
using PrilaDex.Manufacturing.Module.Entities.Tab;
using PrilaDex.Manufacturing.Resources;
using PrilaDex.Modules.Forte.Manufacturing;
using System.Linq;
namespace PrilaDex.Manufacturing.UI.Navigation.Plan
{
    /// <summary>
    /// Przycisk listy planów
    /// </summary>
    public static class PlanListMenu
    {
        /// <summary>
        /// Menu formularza lista plan produkcji rozkład Ribbon 
        /// </summary>
        /// <param name="ribbonControl"></param>
        /// <param name="isDictionary"></param>
        public static void MenuListDesignInitialize(RibbonControl ribbonControl, bool isDictionary = false)
        {

            // With no ribbon there is nothing to build, so the method returns before creating the
            // page.
            if (ribbonControl == null)
                return;

            // The page is built outside the ribbon first. It only becomes visible when added at
            // the end of the method.
            RibbonPage rPage = new RibbonPage("Ustawienia");

            // ToolbarMG holds the list commands in this order: refresh, new, details, delete, the
            // optional dictionary buttons, then print list.
            RibbonPageGroup rpgGroup = BarMenuManager.GetGroup(ref ribbonControl, "ToolbarMG") as RibbonPageGroup;
            BarMenuManager.MenuRibbonButtonCreate(ref rpgGroup, "Odśwież", ButtonID.RefreshList, true, true, false, null, "", false, false, "", ButtonID.RefreshList, "", "", "", true);
            BarMenuManager.MenuRibbonButtonCreate(ref rpgGroup, "Nowy", ButtonID.ItemNew, true, true, false, null, "", false, false, "", ButtonID.ItemNew, "Tworzy nowy plan produkcji", "", "", true);
            BarMenuManager.MenuRibbonButtonCreate(ref rpgGroup, "Dane", ButtonID.ItemShow, true, true, false, null, "", false, false, "", ButtonID.ItemShow, "Wyświetla szczegóły zaznaczonego planu", "", "", true);
            BarMenuManager.MenuRibbonButtonCreate(ref rpgGroup, "Usuń", ButtonID.ItemKill, true, false, false, null, "", false, false, "Usunięcie planu", ButtonID.ItemKill, "Usunięcie planu", "Naciśnięcie tego klawisza spowoduje wykasowanie planu. Funkcja dostępna dla osób uprawnionych.", "", true);

            // In dictionary mode "Wybierz" and "Powrót" are placed between "Usuń" and "Wydruk
            // listy". Both pass ButtonID.Empty in the argument where the other calls repeat their
            // own button ID.
            if (isDictionary)
            {
                BarMenuManager.MenuRibbonButtonCreate(ref rpgGroup, "Wybierz", ButtonID.Select, false, true, false, null, "", false, false, "", ButtonID.Empty, "", "", "", true);
                BarMenuManager.MenuRibbonButtonCreate(ref rpgGroup, "Powrót", ButtonID.Annul, false, false, false, null, "", false, false, "", ButtonID.Empty, "", "", "", true);
            }
            BarMenuManager.MenuRibbonButtonCreate(ref rpgGroup, "Wydruk listy", ButtonID.Report, true, true, false, null, "", false, false, "", ButtonID.Report, "", "", "", true);
            rPage.Groups.Add(rpgGroup);


            // The ToolbarAD group is requested with false and put on the page without any button
            // added here.
            rpgGroup = BarMenuManager.GetGroup(ref ribbonControl, "ToolbarAD", false) as RibbonPageGroup;
            rPage.Groups.Add(rpgGroup);


            // ToolbarFI is requested twice. The first result holds only the "Opcje: " static text,
            // and the second, at 169, holds the copy button.
            rpgGroup = BarMenuManager.GetGroup(ref ribbonControl, "ToolbarFI") as RibbonPageGroup;
            BarMenuManager.MenuRibbonStaticTextCreate(rpgGroup, "Opcje: ");
            rPage.Groups.Add(rpgGroup);

            rpgGroup = BarMenuManager.GetGroup(ref ribbonControl, "ToolbarFI") as RibbonPageGroup;
            BarMenuManager.MenuRibbonButtonCreate(ref rpgGroup, "Kopiuj", ButtonID.Copy, true, true, false, null, "", false, false, "", ButtonID.Copy, "", "", "", true);
            rPage.Groups.Add(rpgGroup);

            // Errors while reading API actions are caught and ignored. The page is still added at
            // 212 with the groups built so far.
            try
            {
                // API buttons need both the window controls licence and the
                // "<ModuleCode>API_WindowControls" permission. The permission check runs only when
                // the licence is registered.
                if (Licence.IsWindowControlsRegistered && VeryfyPermissions.CheckPermissions(Session.UserId, $"{Module.Defs.ModuleCode}API_WindowControls"))
                {
                    foreach (var item in ApiCollection.GetApi(typeof(ProductionPlan)))
                    {
                        foreach (var action in item.GetActions())
                        {
                            if (action.IsDisableOrHidden) continue;

                            // Only actions whose Mode has the All flag appear on the list. An
                            // action carrying both All and Single shows here and on the detail
                            // form.
                            if (action.Mode.HasFlag(ApiActionMode.All))
                            {
                                action.LookUpType = typeof(ProductionPlan);
                                // The ToolbarAPI group is requested for each matching action. The
                                // button and the page.Groups.Add at 201 follow for that same
                                // action.
                                rpgGroup = BarMenuManager.GetGroup(ref ribbonControl, "ToolbarAPI", true) as RibbonPageGroup;
                                // As on the detail form, the action name is the caption only for
                                // Details targets; other actions get an empty caption.
                                BarMenuManager.MenuRibbonButtonCreateApi(ref rpgGroup,
                                    action.Target.HasFlag(ApiActionTarget.Details) ? action.Name : string.Empty,
                                    ButtonID.DocveriActions,
                                    false,
                                    true,
                                    false,
                                    null,
                                    string.Empty,
                                    action,
                                    false, false, string.Empty,
                                    ButtonID.Empty, string.Empty,
                                    string.Empty,
                                    string.Empty);

                                rPage.Groups.Add(rpgGroup);
                            }
                        }
                    }
                }
            }
            catch
            {
                // ignored
            }

            // Adding the page last puts it on the ribbon with every group already filled.
            ribbonControl.Pages.Add(rPage);
        }
    }
}

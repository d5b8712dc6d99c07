/*
 * Builds the worker ribbon page with one ToolbarMG group. The group holds data buttons, a "Drukuj"
 * sub-menu with two print entries, import, panel-permission and RFID buttons, then Button-mode API
 * actions for ProductionWorker. The group is added to the page after all its buttons, and the page
 * is added to the ribbon last. Only the API part is wrapped in try/catch, so an exception while
 * creating the fixed buttons propagates to the caller with no page added.
 */
using PrilaDex.Manufacturing.Resources;
using PrilaDex.Modules.Forte.Manufacturing;
namespace PrilaDex.Manufacturing.UI.Menu.Worker
{
    /// <summary>
    /// Inicjalizacja menu
    /// </summary>
    public static class WorkerMenu
    {
        //---------------------------------------------------------------------

        public static void MenuWorkerInitialize(DevExpress.XtraBars.Ribbon.RibbonControl ribbonControl, string sourceForm)
        {
            // A null ribbon builds nothing.
            if (ribbonControl == null)
                return;

            DevExpress.XtraBars.Ribbon.RibbonPage rp = new("Ustawienia");

            //--------------------------
            // RIBBON GROUP - MENU GŁÓWNE

            DevExpress.XtraBars.Ribbon.RibbonPageGroup rbg = PrilaDex.Manufacturing.UI.Navigation.BarMenuManager.GetGroup(ref ribbonControl, "ToolbarMG") as DevExpress.XtraBars.Ribbon.RibbonPageGroup;

            // create
            PrilaDex.Manufacturing.UI.Navigation.BarMenuManager.MenuRibbonButtonCreate(ref rbg, "Odśwież", ButtonID.RefreshData, visibleCaption: true, beginGroup: true, tooltip: "Odśwież lub pobierz dane");
            // New and Delete pass only a caption and an ID, so every other option takes the
            // creator's defaults.
            PrilaDex.Manufacturing.UI.Navigation.BarMenuManager.MenuRibbonButtonCreate(ref rbg, "Nowy", ButtonID.New);
            PrilaDex.Manufacturing.UI.Navigation.BarMenuManager.MenuRibbonButtonCreate(ref rbg, "Usuń", ButtonID.Delete);
            PrilaDex.Manufacturing.UI.Navigation.BarMenuManager.MenuRibbonButtonCreate(ref rbg, "Zapisz", ButtonID.Save, beginGroup: true);
            PrilaDex.Manufacturing.UI.Navigation.BarMenuManager.MenuRibbonButtonCreate(ref rbg, "Anuluj", ButtonID.Cancel, beginGroup: true);

            // The sub-item is obtained with an as cast, so it is null when the creator returns
            // something other than a BarSubItem.
            DevExpress.XtraBars.BarSubItem custom_BarSubItemDrukuj = PrilaDex.Manufacturing.UI.Navigation.BarMenuManager.MenuRibbonSubItemCreate(ref rbg, ButtonID.Drukuj, "Drukuj") as DevExpress.XtraBars.BarSubItem;

            // Both print entries use ButtonID.Labels inside the Drukuj sub-item. Besides the
            // caption, the only difference in the calls is that the first also passes ownerUIView
            // "Pracownik".
            PrilaDex.Manufacturing.UI.Navigation.BarMenuManager.MenuRibbonButtonCreate(ref rbg, "Wydruk identyfikatora", ButtonID.Labels, visibleCaption: true, beginGroup: true, subItem: custom_BarSubItemDrukuj, ownerUIView: "Pracownik");
            PrilaDex.Manufacturing.UI.Navigation.BarMenuManager.MenuRibbonButtonCreate(ref rbg, "Wydruk listy", ButtonID.Labels, visibleCaption: true, beginGroup: true, subItem: custom_BarSubItemDrukuj);

            // Both buttons share ButtonID.PreferenceSetting, so code that matches items by
            // ButtonID alone cannot tell them apart.
            PrilaDex.Manufacturing.UI.Navigation.BarMenuManager.MenuRibbonButtonCreate(ref rbg, "Import pracowników", ButtonID.PreferenceSetting, visibleCaption: true, beginGroup: false, tooltip: "Pobranie pracowników z programu Kadrowego");
            PrilaDex.Manufacturing.UI.Navigation.BarMenuManager.MenuRibbonButtonCreate(ref rbg, "Uprawnienia - Panel Meldunkowy", ButtonID.PreferenceSetting, visibleCaption: true, beginGroup: false, tooltip: "Uprawnienia pracownika w Panelu Meldunkowym.");
            PrilaDex.Manufacturing.UI.Navigation.BarMenuManager.MenuRibbonButtonCreate(ref rbg, "Karta RFID", ButtonID.Rfid, visibleCaption: true, beginGroup: true, tooltip: "Zarządzanie kodami RFID przypisanych do pracowników");

            //---------------------------------
            // PRZYCISKI DLA API

            try
            {
                // API buttons need the license flag and the permission for ModuleCode +
                // "API_WindowControls"; && skips the permission check when unlicensed.
                if (Core.Services.Licence.IsWindowControlsRegistered && Common.Services.Permissions.VeryfyPermissions.CheckPermissions(Session.UserId, Module.Defs.ModuleCode + "API_WindowControls"))
                {
                    foreach (Api.ApiAttribute api in Api.ApiCollection.GetApi(typeof(Core.Business.ProductionWorker)))
                    {
                        foreach (Api.Action action in api.GetActions())
                        {
                            if (action.IsDisableOrHidden)
                                continue;

                            // LookUpType is set for every enabled, visible action, even one that
                            // then gets no button.
                            action.LookUpType = typeof(Core.Business.ProductionWorker);

                            if (action.Mode.HasFlag(Api.ApiActionMode.Button))
                            {
                                // The caption is the action name only with the GlyphButton target
                                // flag. These buttons join the main group rather than a separate
                                // API group.
                                PrilaDex.Manufacturing.UI.Navigation.BarMenuManager.MenuRibbonButtonCreateApi(ref rbg, action.Target.HasFlag(Api.ApiActionTarget.GlyphButton) ? action.Name : string.Empty, ButtonID.Link, visibleCaption: false, beginGroup: true, api: action);
                            }
                        }
                    }
                }
            }
            catch
            {
            }
            // EndOfApi

            rp.Groups.Add(rbg);
            
            ribbonControl.Pages.Add(rp);
        }

        //---------------------------------------------------------------------
    } // WorkerMenu
}

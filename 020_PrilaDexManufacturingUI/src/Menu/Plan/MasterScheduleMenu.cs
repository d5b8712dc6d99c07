/*
 * Builds the master schedule ribbon page "Ustawienia" and adds it to the given ribbon control.
 * Buttons are created through BarMenuManager in groups fetched by key ("ToolbarAD", "ToolbarMG",
 * "ToolbarPR"). Each group is added to the page after its buttons are in place. Export, Import and
 * Beta buttons appear only when their system parameter converts to true. API buttons for
 * ProductionSchedule need both the license flag and a user permission. MasterScheduleUpdateMenu
 * matches the same ButtonID values to show, hide or enable these items, so it only has work to do
 * after this build.
 */
using PrilaDex.Manufacturing.Resources;
using PrilaDex.Modules.Forte.Manufacturing;
using System;
namespace PrilaDex.Manufacturing.UI.Menu.Plan
{
    /// <summary>
    /// Inicjalizacja menu
    /// </summary>
    public static class MasterScheduleMenu
    {
        //---------------------------------------------------------------------

        public static void MenuMasterScheduleInit(ref DevExpress.XtraBars.Ribbon.RibbonControl ribbonControl, bool showButtonCaption = true)
        {
            // A null ribbon ends the call with no page built or added.
            if (ribbonControl == null)
                return;

            // The page is created outside the try so that the final Pages.Add still runs when an
            // exception stops group building midway. In that case the ribbon gets a page holding
            // only the groups added before the failure.
            DevExpress.XtraBars.Ribbon.RibbonPage rp = new("Ustawienia");

            try
            {
                DevExpress.XtraBars.Ribbon.RibbonPageGroup rbg;

                //--------------------------
                // RIBBON GROUP - PRZEŁĄCZNIK WIDOKU

                rbg = PrilaDex.Manufacturing.UI.Navigation.BarMenuManager.GetGroup(ref ribbonControl, "ToolbarAD") as DevExpress.XtraBars.Ribbon.RibbonPageGroup;

                PrilaDex.Manufacturing.UI.Navigation.BarMenuManager.MenuRibbonButtonCreate(ref rbg, "Szukaj", ButtonID.DoSearch, visibleCaption: showButtonCaption, tooltip:"Znajdź tekst");
                PrilaDex.Manufacturing.UI.Navigation.BarMenuManager.MenuRibbonButtonCreate(ref rbg, "Zlecenia/Zasoby", ButtonID.ChangeSystemView, visibleCaption: showButtonCaption, tooltip: "Przełącz widok na zlecenia lub zasoby");
                PrilaDex.Manufacturing.UI.Navigation.BarMenuManager.MenuRibbonButtonCreate(ref rbg, "Zwiń/Rozwiń", ButtonID.ExpandOrCollapseAll, visibleCaption: showButtonCaption, tooltip: "Zwiń lub rozwiń wszystkie wiersze");                

                PrilaDex.Manufacturing.UI.Navigation.BarMenuManager.MenuRibbonButtonCreate(ref rbg, "Cofnij", ButtonID.UndoChangesSchedules, visibleCaption: showButtonCaption, tooltip: "Cofnij wprowadzone zmiany o jeden korok");
                PrilaDex.Manufacturing.UI.Navigation.BarMenuManager.MenuRibbonButtonCreate(ref rbg, "Dalej", ButtonID.RedoChangesSchedules, visibleCaption: showButtonCaption, tooltip: "Przywróć wprowadzone zmiany o jeden korok");
                // Optymalizuj always shows its caption and starts a separator, whatever
                // showButtonCaption says. Its visibility is later tied to read-only mode and the
                // UIScheduler/ButtonCalculate right.
                PrilaDex.Manufacturing.UI.Navigation.BarMenuManager.MenuRibbonButtonCreate(ref rbg, "Optymalizuj", ButtonID.Scheduler3, visibleCaption: true, beginGroup: true, tooltip: "Przelicz harmonogram ");               

                // Eksport Gantt - tylko tam gdzie wymagane
                bool GANTTEXPORT = Convert.ToBoolean(Core.Globals.GetSystemParameters(Module.Defs.MANUFACTURE_GANTTEXPORT));
                // The parameter is read through Convert.ToBoolean. A value it cannot convert
                // throws here, and the outer catch then skips every later group, including
                // Save/Cancel and print.
                if (GANTTEXPORT == true)
                { 
                    PrilaDex.Manufacturing.UI.Navigation.BarMenuManager.MenuRibbonButtonCreate(ref rbg, "Export", ButtonID.GanttExport, visibleCaption: true, beginGroup: true, tooltip: "Export ");
                }

                // Import Gantt - tylko tam gdzie wymagane
                bool GANTTIMPORT = Convert.ToBoolean(Core.Globals.GetSystemParameters(Module.Defs.MANUFACTURE_GANTTIMPORT));
                if (GANTTIMPORT == true)
                {
                    // Import starts no separator, so it sits next to Export, or directly after
                    // Optymalizuj when export is off.
                    PrilaDex.Manufacturing.UI.Navigation.BarMenuManager.MenuRibbonButtonCreate(ref rbg, "Import", ButtonID.GanttImport, visibleCaption: true, beginGroup: false, tooltip: "Import ");
                }
  

                rp.Groups.Add(rbg);

                // =============================================
                // =============================================
                // =============================================
                //--------------------------
                // RIBBON GROUP - MENU GŁÓWNE

                rbg = PrilaDex.Manufacturing.UI.Navigation.BarMenuManager.GetGroup(ref ribbonControl, "ToolbarMG") as DevExpress.XtraBars.Ribbon.RibbonPageGroup;

                // create

                PrilaDex.Manufacturing.UI.Navigation.BarMenuManager.MenuRibbonButtonCreate(ref rbg, "Zapisz", ButtonID.Save, visibleCaption: showButtonCaption);
                // Save and Cancel are the only buttons in this group. In read-only mode the update
                // method hides them and, through their first link, the group itself.
                PrilaDex.Manufacturing.UI.Navigation.BarMenuManager.MenuRibbonButtonCreate(ref rbg, "Anuluj", ButtonID.Cancel, visibleCaption: showButtonCaption);

                rp.Groups.Add(rbg);

                // =============================================
                // =============================================
                // =============================================
                //--------------------------
                // RIBBON GROUP - PODGLĄD

                rbg = PrilaDex.Manufacturing.UI.Navigation.BarMenuManager.GetGroup(ref ribbonControl, "ToolbarPR") as DevExpress.XtraBars.Ribbon.RibbonPageGroup;

                PrilaDex.Manufacturing.UI.Navigation.BarMenuManager.MenuRibbonButtonCreate(ref rbg, "Wydruk", ButtonID.Labels, visibleCaption: true, beginGroup: true, tooltip: "Wydrukuj ");
                
                // Dodanie opcji Beta dla nowej kontrolki Gantt - tylko tam gdzie wymagane
                bool Beta = Convert.ToBoolean(Core.Globals.GetSystemParameters(Module.Defs.MANUFACTURE_DXGANTT));
                // The DxGantt button is added only when MANUFACTURE_DXGANTT converts to true. The
                // update method has no case for DxGantt, so the button keeps its state as created.
                if (Beta == true)
                {
                    PrilaDex.Manufacturing.UI.Navigation.BarMenuManager.MenuRibbonButtonCreate(ref rbg, "Beta", ButtonID.DxGantt, visibleCaption: true, beginGroup: true, tooltip: "tesy nowej kontrolki ");
                }

                rp.Groups.Add(rbg);

                //---------------------------------
                // PRZYCISKI DLA API

                try
                {
                    // API buttons need the license flag and the permission for ModuleCode +
                    // "API_WindowControls"; && skips the permission check when unlicensed. The
                    // inner try/catch means a failure here only loses the API buttons, and the
                    // page is still added.
                    if (Core.Services.Licence.IsWindowControlsRegistered && Common.Services.Permissions.VeryfyPermissions.CheckPermissions(Session.UserId, Module.Defs.ModuleCode + "API_WindowControls"))
                    {
                        foreach (Api.ApiAttribute api in Api.ApiCollection.GetApi(typeof(Core.Business.ProductionSchedule)))
                        {
                            foreach (Api.Action action in api.GetActions())
                            {
                                // Disabled or hidden actions, and actions without the Button mode
                                // flag, get no button.
                                if (action.IsDisableOrHidden)
                                    continue;
                                if (action.Mode.HasFlag(Api.ApiActionMode.Button) == false)
                                    continue;

                                // LookUpType is set on the action itself before the action is
                                // handed to the button creator.
                                action.LookUpType = typeof(Core.Business.ProductionSchedule);

                                rbg = PrilaDex.Manufacturing.UI.Navigation.BarMenuManager.GetGroup(ref ribbonControl, "ToolbarAPI") as DevExpress.XtraBars.Ribbon.RibbonPageGroup;

                                // The caption is the action name only when Target includes
                                // GlyphButton, otherwise it is empty. Every API button shares
                                // ButtonID.Link, which the update method has no case for.
                                PrilaDex.Manufacturing.UI.Navigation.BarMenuManager.MenuRibbonButtonCreateApi(ref rbg, action.Target.HasFlag(Api.ApiActionTarget.GlyphButton) ? action.Name : string.Empty, ButtonID.Link, visibleCaption: false, beginGroup: true, api: action);

                                // GetGroup and Groups.Add run once per qualifying action, so with
                                // no qualifying action no API group reaches the page.
                                rp.Groups.Add(rbg);
                            }
                        }
                    }

                }
                catch
                {
                }
                // EndOfApi
            }
            catch
            {
            }

            ribbonControl.Pages.Add(rp);
        }

        //---------------------------------------------------------------------
    } // MasterScheduleMenu
}

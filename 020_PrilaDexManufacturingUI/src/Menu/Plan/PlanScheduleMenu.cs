/*
 * Builds the plan schedule ribbon page "Ustawienia" and adds it to the ribbon control. It has no
 * Save/Cancel group: the "ToolbarAD" group also carries delete-all, accept and reject buttons.
 * That group is followed by the print group and by API buttons for ProductionSchedule. Optional
 * Export, Import and Beta buttons depend on system parameters read with Convert.ToBoolean.
 * PlanScheduleUpdateMenu keys on the same ButtonID values, and because Optymalizuj shares this
 * group, hiding its group in read-only mode hides all these buttons together.
 */
using PrilaDex.Manufacturing.Resources;
using PrilaDex.Modules.Forte.Manufacturing;
using System;
namespace PrilaDex.Manufacturing.UI.Menu.Plan
{
    /// <summary>
    /// Inicjalizacja menu
    /// </summary>
    public static class PlanScheduleMenu
    {
        //---------------------------------------------------------------------

        public static void MenuPlanScheduleInit(ref DevExpress.XtraBars.Ribbon.RibbonControl ribbonControl, bool showButtonCaption = true)
        {
            // With a null ribbon nothing is built.
            if (ribbonControl == null)
                return;

            // The page is created before the try so the closing Pages.Add runs even if group
            // building throws, leaving a page with only the groups added so far.
            DevExpress.XtraBars.Ribbon.RibbonPage rp = new("Ustawienia");            

            try
            {
                DevExpress.XtraBars.Ribbon.RibbonPageGroup rbg;

                //--------------------------
                // RIBBON GROUP - PRZEŁĄCZNIK WIDOKU

                rbg = PrilaDex.Manufacturing.UI.Navigation.BarMenuManager.GetGroup(ref ribbonControl, "ToolbarAD") as DevExpress.XtraBars.Ribbon.RibbonPageGroup;

                // Delete-all opens the group with a separator and, like the navigation buttons
                // after it, follows showButtonCaption.
                PrilaDex.Manufacturing.UI.Navigation.BarMenuManager.MenuRibbonButtonCreate(ref rbg, "Usuń harmonogram", ButtonID.DeleteAll, visibleCaption: showButtonCaption, beginGroup: true);
                PrilaDex.Manufacturing.UI.Navigation.BarMenuManager.MenuRibbonButtonCreate(ref rbg, "Szukaj", ButtonID.DoSearch, visibleCaption: showButtonCaption, tooltip: "Znajdź tekst");
                PrilaDex.Manufacturing.UI.Navigation.BarMenuManager.MenuRibbonButtonCreate(ref rbg, "Zlecenia/Zasoby", ButtonID.ChangeSystemView, visibleCaption: showButtonCaption, tooltip: "Przełącz widok na zlecenia lub zasoby");
                PrilaDex.Manufacturing.UI.Navigation.BarMenuManager.MenuRibbonButtonCreate(ref rbg, "Zwiń/Rozwiń", ButtonID.ExpandOrCollapseAll, visibleCaption: showButtonCaption, tooltip: "Zwiń lub rozwiń wszystkie wiersze");                

                PrilaDex.Manufacturing.UI.Navigation.BarMenuManager.MenuRibbonButtonCreate(ref rbg, "Cofnij", ButtonID.UndoChangesSchedules, visibleCaption: showButtonCaption, tooltip: "Cofnij wprowadzone zmiany o jeden korok");
                PrilaDex.Manufacturing.UI.Navigation.BarMenuManager.MenuRibbonButtonCreate(ref rbg, "Dalej", ButtonID.RedoChangesSchedules, visibleCaption: showButtonCaption, tooltip: "Przywróć wprowadzone zmiany o jeden korok");
                // Optymalizuj starts a separator. Akceptuj always shows its caption and Odrzuć
                // never does, regardless of showButtonCaption.
                PrilaDex.Manufacturing.UI.Navigation.BarMenuManager.MenuRibbonButtonCreate(ref rbg, "Optymalizuj", ButtonID.Scheduler3, visibleCaption: true, beginGroup: true, tooltip: "Przelicz harmonogram ");
                PrilaDex.Manufacturing.UI.Navigation.BarMenuManager.MenuRibbonButtonCreate(ref rbg, "Akceptuj", ButtonID.ScheduleAccept, visibleCaption: true, tooltip: "Akceptuj harmonogram ");
                PrilaDex.Manufacturing.UI.Navigation.BarMenuManager.MenuRibbonButtonCreate(ref rbg, "Odrzuć", ButtonID.ScheduleCancel, visibleCaption: false, tooltip: "Odrzuć harmonogram ");


                // Eksport Gantt - tylko tam gdzie wymagane
                bool GANTTEXPORT = Convert.ToBoolean(Core.Globals.GetSystemParameters(Module.Defs.MANUFACTURE_GANTTEXPORT));
                // A parameter value that Convert.ToBoolean cannot convert throws here. The outer
                // catch then skips the print group and the API buttons too.
                if (GANTTEXPORT == true)
                {
                    PrilaDex.Manufacturing.UI.Navigation.BarMenuManager.MenuRibbonButtonCreate(ref rbg, "Export", ButtonID.GanttExport, visibleCaption: true, beginGroup: true, tooltip: "Export ");
                }

                // Import Gantt - tylko tam gdzie wymagane
                bool GANTTIMPORT = Convert.ToBoolean(Core.Globals.GetSystemParameters(Module.Defs.MANUFACTURE_GANTTIMPORT));
                if (GANTTIMPORT == true)
                {
                    // Import has no separator, so it follows Export or, with export off, Odrzuć.
                    PrilaDex.Manufacturing.UI.Navigation.BarMenuManager.MenuRibbonButtonCreate(ref rbg, "Import", ButtonID.GanttImport, visibleCaption: true, beginGroup: false, tooltip: "Import ");
                }                               

                // The group is added only after its optional buttons have been appended.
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
                // DxGantt gets a button only when MANUFACTURE_DXGANTT converts to true; neither
                // update method here has a case for it.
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
                    // "API_WindowControls". Failures in this block are swallowed by the inner
                    // catch, so the groups already built still reach the page.
                    if (Core.Services.Licence.IsWindowControlsRegistered && Common.Services.Permissions.VeryfyPermissions.CheckPermissions(Session.UserId, Module.Defs.ModuleCode + "API_WindowControls"))
                    {
                        foreach (Api.ApiAttribute api in Api.ApiCollection.GetApi(typeof(Core.Business.ProductionSchedule)))
                        {
                            foreach (Api.Action action in api.GetActions())
                            {
                                if (action.IsDisableOrHidden)
                                    continue;

                                // Only enabled, visible actions with the Button mode flag get a
                                // button.
                                if (action.Mode.HasFlag(Api.ApiActionMode.Button))
                                {
                                    // LookUpType is set on the action before it is passed to the
                                    // creator.
                                    action.LookUpType = typeof(Core.Business.ProductionSchedule);

                                    rbg = PrilaDex.Manufacturing.UI.Navigation.BarMenuManager.GetGroup(ref ribbonControl, "ToolbarAPI") as DevExpress.XtraBars.Ribbon.RibbonPageGroup;

                                    // The caption is the action name only when Target has
                                    // GlyphButton. All API buttons share ButtonID.Link, which the
                                    // update method has no case for.
                                    PrilaDex.Manufacturing.UI.Navigation.BarMenuManager.MenuRibbonButtonCreateApi(ref rbg, action.Target.HasFlag(Api.ApiActionTarget.GlyphButton) ? action.Name : string.Empty, ButtonID.Link, visibleCaption: false, beginGroup: true, api: action);

                                    // The API group is fetched and added once per qualifying
                                    // action.
                                    rp.Groups.Add(rbg);
                                }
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
    } // PlanScheduleMenu
}

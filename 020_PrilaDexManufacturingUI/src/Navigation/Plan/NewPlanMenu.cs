/*
 * Builds the toolbars for the production plan detail form on a DevExpress BarManager. The editing
 * buttons go first on the ToolbarMG bar, with a script button at the right edge. A schedule bar is
 * added only when licence and settings allow it, and a print submenu carries four plan reports.
 * Single-record API actions registered for ProductionPlan are added last. Every bar, button and
 * submenu comes from BarMenuManager, and sourceForm is stored in the Tag of the main and report
 * bars.
 */
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using PrilaDex.Common.Platform.Scripting.Base;
using PrilaDex.Manufacturing.Api;
using PrilaDex.Manufacturing.Common;
using PrilaDex.Manufacturing.Common.Common;
using PrilaDex.Manufacturing.Common.Common.DataAccessClasses;
using PrilaDex.Manufacturing.Common.Common.DataAccessClasses.NewDataBase;
using PrilaDex.Manufacturing.Common.Common.TranslateTables;
using PrilaDex.Manufacturing.Common.Services;
using PrilaDex.Manufacturing.Common.Services.Actions;
using PrilaDex.Manufacturing.Common.Services.Permissions;
using PrilaDex.Manufacturing.Core;
using PrilaDex.Manufacturing.Core.Application;
using PrilaDex.Manufacturing.Core.Business;
using PrilaDex.Manufacturing.Core.Services;
using PrilaDex.Manufacturing.Module.Entities.Tab;
using PrilaDex.Manufacturing.Resources;
using PrilaDex.Modules.Forte.Manufacturing;
using System;
using System.Linq;
namespace PrilaDex.Manufacturing.UI.Navigation.Plan
{
    public static class NewPlanMenu
    {
        /// <summary>
        /// Adds all plan form bars and buttons to mnuManager. A null manager returns at once and
        /// leaves the form without menus.
        /// </summary>
        public static void MenuPlanInitialize(BarManager mnuManager, string sourceForm)
        {
            if (mnuManager == null) return;

            Bar bar;
            BarSubItem reports = null;

            // ToolbarFI and ToolbarMG are requested in turn. Only the ToolbarMG result is kept in
            // bar, so the edit, cancel, save, approve and script buttons below land there.
            bar = BarMenuManager.GetBar(ref mnuManager, "ToolbarFI", 0, 0, false, BarDockStyle.Top, true) as Bar;
            bar = BarMenuManager.GetBar(ref mnuManager, "ToolbarMG", 0, 0, true, BarDockStyle.Top, true) as Bar;
            // The calling form's name goes into the Tag of this bar and of the report bar. Bars
            // created later, such as the schedule and API bars, get no Tag.
            bar.Tag = sourceForm;
            bar.OptionsBar.UseWholeRow = true;

            BarMenuManager.MenuButtonCreate(ref bar, "Edytuj", ButtonID.EditElement, true, false, false, null, "", false, false, "Edycja danych", ButtonID.EditElement, "", "", "");
            BarMenuManager.MenuButtonCreate(ref bar, "Anuluj", ButtonID.AcceptAnnul, true, true, false, null, "", false, false, "", ButtonID.AcceptAnnul, "", "", "");
            BarMenuManager.MenuButtonCreate(ref bar, "Zapisz", ButtonID.Accept, true, true, false, null, "", false, false, "", ButtonID.Accept, "", "", "");
            BarMenuManager.MenuButtonCreate(ref bar, "Zatwierdź", ButtonID.Valorize, true, true, false, null, "", true, false, "", ButtonID.Valorize, "", "", "");
            // The script button has no caption. Its return value is kept so it can be aligned and
            // hidden below, and a null return skips both steps.
            var scriptingBar = BarMenuManager.MenuButtonCreate(ref bar, "", ButtonID.Script, true, true, false, null, "", false, false, "", ButtonID.Script, "", "", "");

            if (scriptingBar != null)
            {
                scriptingBar.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
                // The button stays visible only when scripting is licensed and the user holds the
                // "<ModuleCode>API_scripting" permission. Without the licence, the &&
                // short-circuit means the permission check is never called.
                if (!Licence.IsScriptingRegistered || !VeryfyPermissions.CheckPermissions(Session.UserId, $"{Module.Defs.ModuleCode}API_scripting"))
                    scriptingBar.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            }


            // Both the schedule licence and the EnableSchedule setting must be true. If either is
            // false, no ToolbarAD bar or schedule buttons are created.
            if (Licence.IsScheduleRegistered && UIGlobals.UISession.Parameters.ScheduleSettings.EnableSchedule)
            {
                bar = BarMenuManager.GetBar(ref mnuManager, "ToolbarAD", 0, 1);
                BarMenuManager.MenuButtonCreate(ref bar, "Harmonogram", ButtonID.ScheduleShow, true, true, false, null, "", false, false, "", ButtonID.ScheduleShow, "", "", "");
                // The delete-schedule button passes ButtonID.Delete in the argument where the
                // other calls repeat their own button ID.
                BarMenuManager.MenuButtonCreate(ref bar, "Usuń harmonogram", ButtonID.ScheduleKill, true, true, false, null, "", false, false, "", ButtonID.Delete, "", "", "");
            }

            bar = BarMenuManager.GetBar(ref mnuManager, "ToolbarPR", 0, 2);
            bar.Tag = sourceForm;

            // The returned BarSubItem is the "Drukuj" submenu. Each report button below is
            // attached to it through popUpMenu instead of appearing on the bar directly.
            reports = BarMenuManager.MenuSubItemCreate(ref bar, ButtonID.Report, "Drukuj") as BarSubItem;
            BarMenuManager.PopUpMenuButtonCreate(ref bar, "Plan", ButtonID.ReportProductionPlan, true, popUpMenu: reports, imageText: "Plan", imageID: 57);

            BarMenuManager.PopUpMenuButtonCreate(ref bar, "Pozycje magazynowe", ButtonID.ReportMagItemsPlan, true, popUpMenu: reports, imageText: "Plan pozycje magazynowe", imageID: 67);

            BarMenuManager.PopUpMenuButtonCreate(ref bar, "Operacje", ButtonID.ReportOperationProducedplan, true, popUpMenu: reports, imageText: "Plan operacje", imageID: 59);
            BarMenuManager.PopUpMenuButtonCreate(ref bar, "Półprodukty - bilans", ButtonID.ReportSemiproductsComparisonDemand, true, popUpMenu: reports, imageText: "Plan półprodukty bilans", imageID: 60);

            // Any exception while loading API actions is swallowed. The buttons already built stay
            // on the form, and the actions that follow the failing one are not added.
            try
            {
                if (Licence.IsWindowControlsRegistered && VeryfyPermissions.CheckPermissions(Session.UserId, $"{Module.Defs.ModuleCode}API_WindowControls"))
                {
                    foreach (var item in ApiCollection.GetApi(typeof(ProductionPlan)))
                    {
                        foreach (var action in item.GetActions())
                        {
                            // Disabled or hidden actions get no button.
                            if (action.IsDisableOrHidden) continue;

                            // LookUpType is set on the action before it is handed to the button,
                            // tying it to ProductionPlan.
                            action.LookUpType = typeof(ProductionPlan);

                            // The ToolbarAPI bar is requested again for every enabled action,
                            // before the Single mode check.
                            bar = BarMenuManager.GetBar(ref mnuManager, "ToolbarAPI", 2, 0);
                            // Only actions whose Mode has the Single flag are placed on this
                            // detail form. PlanListMenu shows the actions flagged All.
                            if (action.Mode.HasFlag(ApiActionMode.Single))
                            {
                                // The action name becomes the caption only when its Target
                                // includes Details. Otherwise the button is created with an empty
                                // caption.
                                BarMenuManager.MenuButtonCreateApi(ref bar, action.Target.HasFlag(ApiActionTarget.Details) ? action.Name : string.Empty,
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

                            }
                        }
                    }
                }
            }
            catch
            {
                // ignored
            }
        }
    }
}

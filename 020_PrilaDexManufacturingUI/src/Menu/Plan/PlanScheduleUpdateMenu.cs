/*
 * Updates the plan schedule ribbon items by their ButtonID tag from two flags. Read-only hides the
 * editing buttons, and edit mode decides whether the save, cancel, accept and reject buttons are
 * enabled. Each item is visited inside its own try/catch, so an item with an unexpected tag or
 * group link is skipped. IDs without a case keep their state.
 */
using PrilaDex.Manufacturing.Resources;
using PrilaDex.Modules.Forte.Manufacturing;
namespace PrilaDex.Manufacturing.UI.Menu.Plan
{
    /// <summary>
    /// Aktualizacja menu
    /// </summary>
    public static class PlanScheduleUpdateMenu
    {
        //---------------------------------------------------------------------

        public static void MenuPlanScheduleUpdate(ref DevExpress.XtraBars.Ribbon.RibbonControl mnuManager, bool bReadOnlyMode, bool bEditMode)
        {
            foreach (DevExpress.XtraBars.BarItem barItem in mnuManager.Items)
            {
                try
                {
                    if (barItem.Tag == null)
                        continue;

                    switch ((ButtonID)barItem.Tag)
                    {
                        case ButtonID.RefreshData:
                        case ButtonID.ChangeSystemView:
                        case ButtonID.GanttImport:
                        case ButtonID.GanttExport:
                        case ButtonID.DoSearch:
                        case ButtonID.Labels:
                        case ButtonID.ChangeTimeRange:
                        case ButtonID.ExpandOrCollapseAll:

                            barItem.Enabled = true;
                            break;

                        case ButtonID.Scheduler3:

                            // In read-only mode Optymalizuj is hidden together with the page group
                            // of its first link. In PlanScheduleMenu that is the ToolbarAD group,
                            // so search, view switch, undo/redo, accept and reject disappear with
                            // it. The editable branch only enables the item and leaves visibility
                            // as it is.
                            if (bReadOnlyMode)
                            {
                                barItem.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;

                                if (barItem.Links.Count > 0)
                                {
                                    (barItem.Links[0].LinkedObject as DevExpress.XtraBars.Ribbon.RibbonPageGroupItemLinkCollection).PageGroup.Visible = !bReadOnlyMode;
                                }
                            }
                            else
                            {
                                barItem.Enabled = true;
                            }

                            break;

                        case ButtonID.Save:
                        case ButtonID.Cancel:
                        case ButtonID.ScheduleAccept:
                        case ButtonID.ScheduleCancel:
                            // PlanScheduleMenu does not create Save or Cancel, so in that ribbon
                            // this case acts on Akceptuj and Odrzuć.
                            if (bReadOnlyMode)
                            {
                                barItem.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;

                                if (barItem.Links.Count > 0)
                                {
                                    (barItem.Links[0].LinkedObject as DevExpress.XtraBars.Ribbon.RibbonPageGroupItemLinkCollection).PageGroup.Visible = !bReadOnlyMode;
                                }
                            }
                            else
                            {
                                // When the schedule is editable but not in edit mode, for example
                                // bReadOnlyMode false and bEditMode false, these buttons stay
                                // visible but disabled.
                                barItem.Enabled = bEditMode;
                            }

                            break;

                        case ButtonID.RedoChangesSchedules:
                        case ButtonID.UndoChangesSchedules:

                            // Undo and redo only change visibility; their enabled state is never
                            // set here.
                            barItem.Visibility = bReadOnlyMode ? DevExpress.XtraBars.BarItemVisibility.Never : DevExpress.XtraBars.BarItemVisibility.Always;
                            break;
                    }
                }
                catch
                {
                }
            }
        }

        //---------------------------------------------------------------------
    } // PlanScheduleUpdateMenu
}

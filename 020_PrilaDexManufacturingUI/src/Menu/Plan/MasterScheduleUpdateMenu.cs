/*
 * Walks every item of the ribbon built by MasterScheduleMenu and sets its visibility or enabled
 * state from its ButtonID tag and the read-only flag. Each item is handled in its own try/catch.
 * An item whose tag is not a ButtonID, or whose page group cannot be reached, is skipped without
 * stopping the loop. IDs without a case, such as Link or DxGantt, keep their state.
 */
using PrilaDex.Manufacturing.Resources;
namespace PrilaDex.Manufacturing.UI.Menu.Plan
{
    /// <summary>
    /// Aktualizacja menu
    /// </summary>
    public static class MasterScheduleUpdateMenu
    {
        //---------------------------------------------------------------------

        public static void MenuMasterScheduleUpdate(ref DevExpress.XtraBars.Ribbon.RibbonControl mnuManager, bool bReadOnlyMode)
        {
            foreach (DevExpress.XtraBars.BarItem barItem in mnuManager.Items)
            {
                try
                {
                    if (barItem.Tag == null)
                        continue;

                    // Unboxing succeeds only when the tag holds a ButtonID; anything else throws
                    // and falls to the catch below.
                    switch ((ButtonID)barItem.Tag)
                    {
                        case ButtonID.Save:
                        case ButtonID.Cancel:
                            barItem.Visibility = bReadOnlyMode ? DevExpress.XtraBars.BarItemVisibility.Never : DevExpress.XtraBars.BarItemVisibility.Always;

                            // Read-only also hides the page group of the item's first link, which
                            // for Save and Cancel is the group holding only those two. A link
                            // owned by another collection type gives null from the as cast, and
                            // the catch swallows the resulting error.
                            if (barItem.Links.Count > 0)
                            {
                                (barItem.Links[0].LinkedObject as DevExpress.XtraBars.Ribbon.RibbonPageGroupItemLinkCollection).PageGroup.Visible = !bReadOnlyMode;
                            }

                            break;

                        case ButtonID.RefreshData:
                        case ButtonID.ChangeSystemView:
                        case ButtonID.DoSearch:

                            barItem.Enabled = true;
                            break;

                        case ButtonID.Scheduler3:
                            Core.Enums.ControlRights right = Core.Services.SystemService.GetRight(Core.Enums.RightObjectType.Control, "UIScheduler", "ButtonCalculate");
                            // The button is shown only when the schedule is editable and the right
                            // is Full. For example, an editable schedule with any lesser right
                            // hides Optymalizuj.
                            barItem.Visibility = !bReadOnlyMode && right == Core.Enums.ControlRights.Full ? DevExpress.XtraBars.BarItemVisibility.Always : DevExpress.XtraBars.BarItemVisibility.Never;
                            barItem.Enabled = true;

                            break;

                        case ButtonID.GanttImport:
                        case ButtonID.GanttExport:
                        case ButtonID.Labels:
                        case ButtonID.ChangeTimeRange:
                        case ButtonID.ExpandOrCollapseAll:

                            barItem.Enabled = true;

                            break;

                        case ButtonID.RedoChangesSchedules:
                        case ButtonID.UndoChangesSchedules:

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
    } // MasterScheduleUpdateMenu
}

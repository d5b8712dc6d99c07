/*
 * Builds the text and behaviour around the production-schedule Gantt chart: tooltips for order
 * groups, operations and workstation rows, loading of the schedule, ribbon menu setup, navigation
 * to orders on double-click, and checking and applying deadlines over a tree of groups. Every
 * method branches on PlanObject: when it is null the schedule and orders are read from the unit of
 * work `uow` by numeric key, otherwise everything comes from the plan object and its own details.
 * CheckDeadlineForAllGroupMembers only validates a deadline against the tree, while
 * ModifyDeadlineForAllGroupMembers writes it to business objects and Gantt items. ForceEditMode
 * sets ChangesWasMadeOnGantt, the same flag ConfigureMenu passes to the plan update menu.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Runtime.InteropServices;
using System.Media;
using System.Reflection;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraCharts;
using DevExpress.XtraLayout;
using DevExpress.XtraLayout.Utils;
using DevExpress.LookAndFeel;
using DevExpress.XtraReports.UI;
using DevExpress.XtraPrinting;
using DevExpress.Xpo;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraEditors.Frames;
using DevExpress.Utils.Menu;
using DevExpress.Data.Filtering;
using DevExpress.XtraReports.UserDesigner;
using DevExpress.XtraEditors.Controls;
using System.Globalization;
using DevExpress.Utils.Extensions;

using Manufacture = PrilaDex.Manufacturing;
using Manufacture_UI = PrilaDex.Manufacturing.UI;
using Manufacture_Menu_WMS = PrilaDex.Manufacturing.UI.Menu.WMS;
using Manufacture_Menu_Plan = PrilaDex.Manufacturing.UI.Menu.Plan;
using Defs = Symfonia.Common.Defs;
using Manufacture_Defs = PrilaDex.Manufacturing.Module.Defs;
using Manufacture_Reports_WMS = PrilaDex.Manufacturing.Reports.WMS;
using APIStockMovement = PrilaDex.Manufacturing.Api.EntryExit.StockMovement;
using ProductionMaking = PrilaDex.Manufacturing.Api.EntryExit.ProductionMaking;
using ProductionOrder = PrilaDex.Manufacturing.Api.EntryExit.ProductionOrder;
using PrilaDex.Manufacturing.Api.EntryExit;
using Manufacture_Menu_Production_Simulation = PrilaDex.Manufacturing.UI.Menu.Production.Simulation;
using Bussiness = PrilaDex.Manufacturing.Core.Business;
using bussinessRoutes = PrilaDex.Manufacturing.Core.Business.Routes;
using KS.Gantt;
using KS.Gantt.DragDrop;
using DevExpress.XtraEditors.Repository;
using System.Text.RegularExpressions;

namespace PrilaDex.Manufacturing.UI
{
    public partial class UIScheduler : UITemplates.UIBaseRibbonDoc
    {
        /// <summary>
        /// Builds the tooltip for a Gantt item in one of four branches: group, ordinary task,
        /// resource header row, or anything else. Any exception is caught and the text built up to
        /// that point is returned, possibly an empty string.
        /// </summary>
        private string Gantt_ItemTooltip(object sender, GanttItemEventArgs e)
        {
            string tip = "";
            try
            {
                if (e.Item.ItemType == GanttItemType.Group)
                {
                    if(PlanObject==null) // jezeli nie jest to moduł planowania
                    {
                        // A group with no parent is a top-level order or plan position; a nested
                        // group is labelled as an intermediate-product order.
                        tip = (e.Item.ParentItem == null ? "Zlecenie główne: " : "Zlecenie na półprodukt: ") + e.Item.Text;
                    }
                    else  // tutaj dane dla planu
                    {
                        tip = (e.Item.ParentItem == null ? "Pozycja: " : "Półprodukt: ") + e.Item.Text;
                    }
                    
                    // The "Zamówienia" property text is appended straight after the group name
                    // with no separator or line break.
                    if (e.Item.ContainsProperty("Zamówienia")) tip += ((KS.Gantt.GroupItem)e.Item).GetProperty("Zamówienia")?.ToString();
                    tip += "\n";
                    tip += "Planowana realizacja: " + e.Item.StartDateForDisplay.ToString() + " - " + e.Item.EndDateForDisplay.ToString() + " (" + e.Item.DurationForDisplay + ")\n";
                    // "Termin" is the short-date string stored on the group by
                    // ModifyDeadlineForAllGroupMembers.
                    if (e.Item.ContainsProperty("Termin")) tip += "Termin: " + ((KS.Gantt.GroupItem)e.Item).GetProperty("Termin")?.ToString() + "\n";
                    if (e.Item.ContainsProperty("Priorytet")) tip += "Priorytet: " + ((KS.Gantt.GroupItem)e.Item).GetProperty("Priorytet")?.ToString() + "\n";
                    tip += "\n" + e.Item.Description;
                }
                else if (e.Item.ItemType == GanttItemType.Task && !((KS.Gantt.TaskItem)e.Item).IsResourceHeaderItem)
                {
                    tip = "Operacja: " + e.Item.Text + "\n";
                    // In Sequential view the task's own parent is its order group; in Parallel
                    // view the order name is taken from the entry with the same key in the Tasks
                    // collection, and the line is added only when that entry exists and has a
                    // parent.
                    if ((KS.Gantt.Gantt.ViewModes.Sequential == e.Item.GanttControl.ViewMode && e.Item.ParentItem != null) || 
                        (KS.Gantt.Gantt.ViewModes.Parallel == e.Item.GanttControl.ViewMode && e.Item.GanttControl.Tasks.FindItemByKey(e.Item.Key) != null && ((KS.Gantt.TaskItem)e.Item.GanttControl.Tasks.FindItemByKey(e.Item.Key)).ParentItem != null))
                        tip += "Zlecenie: " + (KS.Gantt.Gantt.ViewModes.Parallel == e.Item.GanttControl.ViewMode? ((KS.Gantt.TaskItem)e.Item.GanttControl.Tasks.FindItemByKey(e.Item.Key)).ParentItem.Text: e.Item.ParentItem.Text) + "\n";
                    tip += "Planowana realizacja: " + e.Item.StartDateForDisplay.ToString() + " - " + e.Item.EndDateForDisplay.ToString() + " (" + e.Item.DurationForDisplay + ")\n";
                    // Each of the following flags from the Gantt task adds its own warning line,
                    // so one task can show several warnings.
                    if (((KS.Gantt.TaskItem)e.Item).HasRuleErrors) tip += "UWAGA: Planowany czas realizacji wykracza poza dozwolony przedział lub nie są zachowane relacje z kolejnymi operacjami!\n";
                    if (((KS.Gantt.TaskItem)e.Item).Happiness == KS.Gantt.TaskItem.TaskHappiness.Sad) tip += "UWAGA: Stanowiska nie zostały przydzielone na czas niezbędny do wykonania operacji, lub zostały przydzielone na zbyt długi czas!\n";
                    if (((KS.Gantt.TaskItem)e.Item).HasNoOverallocationRuleErrors) tip += "UWAGA: Występuje nadmierna alokacja stanowisk!\n";
                    if (((KS.Gantt.TaskItem)e.Item).HasMaxEntitiesErrors) tip += "UWAGA: Liczba przypisanych stanowisk jest większa od podanej maksymalnej!\n";
                    if (((KS.Gantt.TaskItem)e.Item).Resources.Count > 0)
                    {
                        tip += "Przydzielone stanowiska: ";
                        foreach (var resRel in ((KS.Gantt.TaskItem)e.Item).Resources)
                        {
                            tip += resRel.Resource.Text + "; ";
                        }
                        tip += "\n";
                    }
                    tip += "Status: " + StatusPL(((KS.Gantt.TaskItem)e.Item).Status);
                    // The percentage is shown only when the task has started and PercentDone is
                    // above zero; a NotStarted task never shows it.
                    if(((KS.Gantt.TaskItem)e.Item).Status!= KS.Gantt.TaskItem.TaskStates.NotStarted && ((KS.Gantt.TaskItem)e.Item).PercentDone > 0)
                        tip += " wykonano: " + ((KS.Gantt.TaskItem)e.Item).PercentDonePercent.ToString() + "%";
                    tip += "\n";
                    if (((KS.Gantt.TaskItem)e.Item).Calendar !=null) tip += "Kalendarz: " + ((KS.Gantt.TaskItem)e.Item).Calendar.Text + "\n"; 
                    // The priority is read from the parent group, so a task without a parent gets
                    // no priority line.
                    if (e.Item.ParentItem!=null && e.Item.ParentItem.ContainsProperty("Priorytet")) tip += "Priorytet: " + e.Item.ParentItem.GetProperty("Priorytet")?.ToString() + "\n";
                    tip += "\n" + e.Item.Description;
                }
                else if (e.Item.ItemType == GanttItemType.Task && ((KS.Gantt.TaskItem)e.Item).IsResourceHeaderItem && e.Item.ParentItem != null )
                {
                    // For a resource header row the parent item is the workstation itself; only
                    // the first skill is shown as its work centre.
                    KS.Gantt.ResourceItem res = (KS.Gantt.ResourceItem)e.Item.ParentItem;
                    tip = "Stanowisko: " + res.Text + "\n";
                    if (res.Skills.Count > 0) tip += "Gniazdo robocze: " + res.Skills[0].Text + "\n";
                    // "ObceAlokacje" holds allocations of this workstation from other schedules,
                    // shown as text after a blank line.
                    if (res.ContainsProperty("ObceAlokacje")) tip += "\nAlokacje z innych harmonogramów:\n" + res.GetProperty("ObceAlokacje").ToString();
                }
                else
                {
                    // Fallback for any other item type: name, dates with duration, then the
                    // description.
                    tip = e.Item.Text + "\n" + e.Item.StartDateForDisplay.ToString() + " - " + e.Item.EndDateForDisplay.ToString() + " (" + e.Item.DurationForDisplay + ")\n\n" + e.Item.Description;
                }
            }
            catch(Exception) 
            { }
            return tip;
        }

        #region Override Methods
        public override void DoLoadObject()
        {
            // A null or empty ID becomes 0; a non-numeric ID makes Convert.ToInt32 throw.
            int objID = Convert.ToInt32(string.IsNullOrEmpty(ID) ? "0" : ID);
            if (PlanObject == null)
                MainObject = (Bussiness.ProductionSchedule)uow.GetObjectByKey(typeof(Bussiness.ProductionSchedule), objID, true);
            else // all what we can get from plan we have to get from plan object not from Session
            {
                MainObject = PlanObject.Schedule;
            }

            // The window title uses the schedule description plus " - harmonogram", or "Nowy plan
            // - harmonogram" when the description is empty.
            Text = !string.IsNullOrEmpty(((PrilaDex.Manufacturing.Core.Business.ProductionSchedule)MainObject).Description) ?
                    ((PrilaDex.Manufacturing.Core.Business.ProductionSchedule)MainObject).Description + " - harmonogram" : "Nowy plan - harmonogram";

            // Field mappings for the inner DevExpress Gantt control: Id/ParentId build the tree,
            // the rest feed the chart bars, links and progress.
            dxucGantt.ganttControl1.TreeListMappings.KeyFieldName = "Id";
            dxucGantt.ganttControl1.TreeListMappings.ParentFieldName = "ParentId";
            dxucGantt.ganttControl1.ChartMappings.TextFieldName = "Text";
            dxucGantt.ganttControl1.ChartMappings.StartDateFieldName = "StartDate";
            dxucGantt.ganttControl1.ChartMappings.FinishDateFieldName = "EndDate";
            dxucGantt.ganttControl1.ChartMappings.DurationFieldName = "Duration";
            dxucGantt.ganttControl1.ChartMappings.PredecessorsFieldName = "cpm_Predecessor";
            dxucGantt.ganttControl1.ChartMappings.ProgressFieldName = "PercentDone";

            // The mapped control is added docked but hidden; the data itself is loaded into
            // ucGantt1.gantt1.
            UserPanel.Controls.Add(dxucGantt);
            dxucGantt.Dock = DockStyle.Fill;
            dxucGantt.Visible = false;


            LoadGanttData(ucGantt1.gantt1);
        }

        public override void ConfigureMenu()
        {
            if (PlanObject == null)
            {
                // Master schedule mode uses its own ribbon menu; plan mode adds an update menu
                // that receives ChangesWasMadeOnGantt.
                Manufacture_Menu_Plan.MasterScheduleMenu.MenuMasterScheduleInit(ref RibbonControlDoc, true);
            }
            else
            {
                Manufacture_Menu_Plan.PlanScheduleMenu.MenuPlanScheduleInit(ref RibbonControlDoc, true);
                Manufacture_Menu_Plan.PlanScheduleUpdateMenu.MenuPlanScheduleUpdate(ref RibbonControlDoc, false, ChangesWasMadeOnGantt);
            }
        }

        private void Gantt1_ItemDoubleClick(object sender, KS.Gantt.GanttItemMouseEventArgs e)
        {
            // Shift+Alt double-click opens the item editor only when the extended solver parameter
            // is true, and skips the order navigation below.
            if ((Control.ModifierKeys & (Keys.Shift | Keys.Alt)) == (Keys.Shift | Keys.Alt) && Convert.ToBoolean(UIGlobals.GetSystemParameters(Manufacture_Defs.MANUFACTURE_SOLVER_PARAMETERS_EXTENDED)))
            {
                ucGantt1.gantt1.EditItem(e.Item);
                return;
            }

            if (PlanObject == null)
            {
                if (e.Item.ItemType == GanttItemType.Group)
                {
                    // Group keys are the order ID prefixed with "G", so "G125" opens order 125;
                    // Replace removes every "G" in the key.
                    UIGlobals.ManufactureMain.SwitchForm(typeof(frmOrder), new string[] { e.Item.Key.Replace("G", "") });
                }
                // A task opens its parent order; in Parallel view the parent key comes from the
                // Tasks collection entry, and resource header rows are skipped there.
                if (e.Item.ItemType == GanttItemType.Task && (ucGantt1.gantt1.ViewMode == KS.Gantt.Gantt.ViewModes.Sequential || !((KS.Gantt.TaskItem)e.Item).IsResourceHeaderItem) && e.Item.ParentItem!=null)
                    UIGlobals.ManufactureMain.SwitchForm(typeof(frmOrder), new string[] {
                        (e.Item.GanttControl.ViewMode==KS.Gantt.Gantt.ViewModes.Parallel
                            ?e.Item.GanttControl.Tasks.FindItemByKey(e.Item.Key).ParentItemKey
                            :e.Item.ParentItemKey).Replace("G","")});
                // In plan mode a double-click does nothing unless the editor shortcut above
                // applied.
                return;
            }
        }

        /// <summary>
        /// Recursively applies a deadline to a group, its sub-groups and tasks; returns false when
        /// the order or plan detail is not found or any sub-group fails. Without a deadline,
        /// DateTime.MaxValue is used as the tasks' latest end date.
        /// </summary>
        private bool ModifyDeadlineForAllGroupMembers(KS.Gantt.GroupItem group, bool IsDeadlineSet, DateTime newDeadline)
        {
            bool ordStatusFirstMod = false;
            if (!IsDeadlineSet) newDeadline = DateTime.MaxValue;

            // Only a top-level group saves the deadline on an order or plan detail; nested groups
            // always pass it on to their children.
            if (group.ParentItem == null)
            {
                object order = null;
                if(PlanObject==null) // jezeli nie jest to modul planowania
                {
                    // The key "G42" is parsed as order 42; a key that is not a number after
                    // removing "G" makes int.Parse throw.
                    order = (Bussiness.ProductionOrder)uow.GetObjectByKey(typeof(Bussiness.ProductionOrder), int.Parse(group.Key.Replace("G", "")));

                    if (order == null) return false;
                    if (!IsDeadlineSet && ((PrilaDex.Manufacturing.Core.Business.ProductionOrder)order).DueDate != null)
                    {
                        ((PrilaDex.Manufacturing.Core.Business.ProductionOrder)order).DueDate = null;
                        ordStatusFirstMod = true;
                    }
                    // Only the date part is stored and compared, so a new value on the same day
                    // with another time counts as no change.
                    if (IsDeadlineSet && (((PrilaDex.Manufacturing.Core.Business.ProductionOrder)order).DueDate == null || ((PrilaDex.Manufacturing.Core.Business.ProductionOrder)order).DueDate != newDeadline.Date))
                    {
                        ((PrilaDex.Manufacturing.Core.Business.ProductionOrder)order).DueDate = newDeadline.Date;
                        ordStatusFirstMod = true;
                    }
                }
                else  // all what we can get from plan we have to get from plan object not from Session
                {
                    Guid ordguid;
                    Bussiness.ProductionPlanDetail orderDetail = null;
                    // Plan group keys are either a GUID matched against
                    // ProductionPlanDetail.ObjectGuid or an integer key looked up in the plan's
                    // session.
                    if(Guid.TryParse(group.Key,out ordguid))
                    {
                        var orderDetails = PlanObject.ProductionPlanDetails.Where(detail => detail.ObjectGuid == ordguid.ToString());
                        if (orderDetails.Count() > 0)
                        {
                            orderDetail = orderDetails.First();
                        }
                    }
                    else
                    {
                        orderDetail = (Bussiness.ProductionPlanDetail)PlanObject.Session.GetObjectByKey(typeof(Bussiness.ProductionPlanDetail), int.Parse(group.Key));
                    }
                    
                    if (orderDetail == null) return false;
                    if (!IsDeadlineSet && orderDetail.DueDate != null)
                    {
                        orderDetail.DueDate = null;
                        ordStatusFirstMod = true;
                    }
                    if (IsDeadlineSet && (orderDetail.DueDate == null || orderDetail.DueDate != newDeadline.Date))
                    {
                        orderDetail.DueDate = newDeadline.Date;
                        ordStatusFirstMod = true;
                    }
                }
                
            }
            else ordStatusFirstMod = true;

            // When a top-level deadline is unchanged, nothing below it is touched and the method
            // returns true.
            if (ordStatusFirstMod)
            {
                foreach (KS.Gantt.GanttItem item in group.ChildItems)
                {
                    if (item.ItemType == GanttItemType.Group)
                    {
                        if (!ModifyDeadlineForAllGroupMembers((KS.Gantt.GroupItem)item, IsDeadlineSet, newDeadline)) return false;
                    }
                    else if (item.ItemType == GanttItemType.Task)
                    {
                        ((KS.Gantt.TaskItem)item).LatestEndDate = newDeadline;
                        SetTaskFormatStyte((KS.Gantt.TaskItem)item);
                    }
                }
                // The "Termin" property is what the tooltip shows; it is removed when the deadline
                // is cleared.
                if (IsDeadlineSet) group.SetProperty("Termin", newDeadline.ToShortDateString());
                else group.Properties.Remove("Termin");

                // The group style is refreshed last, after all its children were updated.
                SetGroupFormatStyte(group);
            }
            return true;
        }



        /// <summary>
        /// Checks a deadline without changing anything; on the first failure it sets why to a user
        /// message and returns false.
        /// </summary>
        private bool CheckDeadlineForAllGroupMembers(KS.Gantt.GroupItem group, DateTime newDeadline, ref string why)
        {
            // The earliest allowed value is midnight of tomorrow, so a deadline of today fails and
            // tomorrow at 00:00 passes; the check repeats at each level of recursion.
            if (newDeadline < DateTime.Today.AddDays(1)) { why = "Podany termin jest zbyt wczesny! Najwcześniejszy możliwy termin to dzień jutrzejszy."; return false; }
            foreach (KS.Gantt.GanttItem item in group.ChildItems)
            {
                if (item.ItemType == GanttItemType.Group)
                {
                    if (!CheckDeadlineForAllGroupMembers((KS.Gantt.GroupItem)item, newDeadline, ref why)) return false;
                }
                else if (item.ItemType == GanttItemType.Task)
                {
                    // A task whose earliest start equals or passes the deadline fails, e.g. start
                    // 08:00 with a deadline at 08:00 on the same day.
                    if(((KS.Gantt.TaskItem)item).EarliestStartDate >= newDeadline)
                    {
                        why = "Podany termin koliduje z najwcześniejszym początkiem operacji " + ((KS.Gantt.TaskItem)item).Text;
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Marks the Gantt as changed; in master schedule mode it also stamps the schedule's
        /// ModifiedDate with the current time.
        /// </summary>
        private void ForceEditMode()
        {
            if (PlanObject == null)
            {
                ((PrilaDex.Manufacturing.Core.Business.ProductionSchedule)MainObject).ModifiedDate = DateTime.Now;
            }
            ChangesWasMadeOnGantt = true;
        }
        #endregion
    }
}

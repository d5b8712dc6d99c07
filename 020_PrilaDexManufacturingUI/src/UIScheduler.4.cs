/*
 * Writes an edited Gantt chart back to the production schedule held in MainObject, in one of two
 * modes. PutGanttDataToMainObject first has the chart recompute its resource allocations and
 * copies its overall date range onto the schedule. When no plan object is attached it updates
 * order operations and their parent orders from the task items; otherwise it updates production
 * plan details, their ancestors and their demands. In both modes the schedule's machine
 * allocations are deleted and rebuilt through AddProductionMachineAllocation, and the method ends
 * by clearing the unsaved-changes flag.
 */
using DevExpress.Utils;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraBars.Ribbon.ViewInfo;
using DevExpress.XtraLayout;
using PrilaDex.Common.Platform.Scripting.Base;
using PrilaDex.Manufacturing.Api;
using PrilaDex.Manufacturing.Core.Business;
using PrilaDex.Manufacturing.Resources;
using PrilaDex.Manufacturing.UIBase;
using PrilaDex.Manufacturing.UI.Dialogs;
using PrilaDex.Manufacturing.UI.UITemplates;
using Symfonia.Common.Defs;
using Symfonia.Common.Users;
using KS.Gantt;
using KS.Gantt.Calendars;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Xpo;
using PrilaDex.Manufacturing.Common.Request;

namespace PrilaDex.Manufacturing.UI
{
    /// <summary>
    /// Klasa odpowiedzialna za ekran harmonogramu.
    /// </summary>
    public partial class UIScheduler : UIBaseRibbonDoc
    {
        #region Zapis danych z wykresu Gantta

        /// <summary>
        /// Dodaje przydział maszyny do obiektu.
        /// </summary>
        /// <param name="session">Sesja.</param>
        /// <param name="machine">Maszyna.</param>
        /// <param name="operation">Operacja.</param>
        /// <param name="planDetail">Pozycja w planie produkcji typu partia/cykl projektu.</param>
        /// <param name="startDate">Data rozpoczęcia pracy.</param>
        /// <param name="endDate">Data zakończenia pracy.</param>
        /// <param name="unit">Jednostka maszynowa.</param>
        /// <param name="allocatedWork">Czas pracy.</param>
        private void AddProductionMachineAllocation(Session session, ProductionMachine machine, ProductionOrderOperation operation, ProductionPlanDetail planDetail,
                                                    DateTime startDate, DateTime endDate, decimal unit, decimal allocatedWork)
        {
            // Either operation or planDetail is passed as null by the callers here, and machine is
            // null for tasks that have no resource. The new allocation is linked to the current
            // schedule and also added to its collection.
            ProductionMachineAllocation machineAllocation = new ProductionMachineAllocation(session)
            {
                Machine = machine,
                OrderLine = operation,
                PlanDetail = planDetail,
                Schedule = (ProductionSchedule)MainObject,
                StartDate = startDate,
                EndDate = endDate,
                Unit = unit,
                AllocatedWork = allocatedWork
            };

            ((ProductionSchedule)MainObject).ProductionMachineAllocations.Add(machineAllocation);
        }

        /// <summary>
        /// Wprowadza dane z gantta do obiektu głównego.
        /// </summary>
        private void PutGanttDataToMainObject(Gantt gantt)
        {
            //uaktualnij przydziały zasobów dla glownego zadania
            gantt.UpdateResourceAllocations();

            ((ProductionSchedule)MainObject).StartDate = gantt.MinDate;
            ((ProductionSchedule)MainObject).EndDate = gantt.MaxDate;
            ((ProductionSchedule)MainObject).ModifiedDate = DateTime.Now;

            // Shared between both branches: they walk from a task up through its parent group
            // items.
            GroupItem gi = null;
            TaskItem task = null;

            // A null PlanObject means the screen is editing a plain schedule, so task keys are
            // integer operation IDs resolved through uow. Otherwise task keys belong to plan
            // details and are resolved through the plan's own session.
            if (PlanObject == null)//jesli tryb harmonogramu to aktualizuję operacje
            {
                foreach (ProductionOrderOperation operation in ((ProductionSchedule)MainObject).ProductionCurrentOrderOperations)
                {
                    // Task items are keyed by the operation ID as a string, so each operation
                    // finds its own bar on the chart.
                    task = gantt.Tasks.FindItemByKey(operation.ID.ToString());

                    if (task != null && task.Key == operation.ID.ToString())
                    {
                        // The parent group item represents the operation's order. Its dates are
                        // written back only when they differ from the order's DateStart or
                        // DateStop.
                        if (((GanttItem)task.ParentItem).StartDate != operation.Order.DateStart || ((GanttItem)task.ParentItem).EndDate != operation.Order.DateStop)
                        {
                            gi = task.ParentItem;
                            ProductionOrder productionOrder = operation.Order;

                            // This walks the chart's group hierarchy and the order hierarchy in
                            // step, going through ParentOrderLine.Order. It stops as soon as
                            // either side runs out, so a chart with more nesting levels than the
                            // orders is cut short.
                            while (gi != null && productionOrder != null)
                            {
                                productionOrder.DateStart = ((GanttItem)gi).StartDate;
                                productionOrder.DateStop = ((GanttItem)gi).EndDate;

                                gi = ((GanttItem)gi).ParentItem;
                                productionOrder = productionOrder.ParentOrderLine != null ? productionOrder.ParentOrderLine.Order : null;
                            }
                        }
                        // Duration is stored in hours from the task's TimeSpan. For example, a
                        // task lasting 1 day 6 hours gives 30.
                        if (operation.StartDatetime != task.StartDate || operation.EndDatetime != task.EndDate)
                        {
                            operation.StartDatetime = task.StartDate;
                            operation.EndDatetime = task.EndDate;
                            operation.Duration = (decimal)task.Duration.TotalHours;
                        }
                        // Only the first work entry of the task supplies MaxEntities.
                        if (operation.MaxEntities != task.Works[0].MaxEntities)
                            operation.MaxEntities = task.Works[0].MaxEntities;
                        // A task with no calendar key falls back to DefaultCalendarId. Any other
                        // key must be numeric, because Convert.ToInt32 throws on text.
                        int calendarId = String.IsNullOrEmpty(task.CalendarKey) ? DefaultCalendarId : Convert.ToInt32(task.CalendarKey);
                        if (operation.Calendar == null || operation.Calendar.ID != calendarId)
                        {
                            // The calendar type is loaded only when it differs from the current
                            // one, which avoids needless property changes.
                            ProductionCalendarTypes type = (ProductionCalendarTypes)uow.GetObjectByKey(typeof(ProductionCalendarTypes), calendarId);
                            operation.Calendar = type;
                        }
                        // The chart uses DateTime.MinValue to mean that no earliest start is set,
                        // and this maps it to null on the operation.
                        if (operation.EarliestStartDate != (task.EarliestStartDate == DateTime.MinValue ? (DateTime?)null : task.EarliestStartDate))
                        {
                            operation.EarliestStartDate = task.EarliestStartDate == DateTime.MinValue ? (DateTime?)null : task.EarliestStartDate;
                        }
                        if (operation.ASAP != task.ASAP)
                        {
                            operation.ASAP = task.ASAP;
                        }
                    }
                }

                //wyczysc stare zasoby maszyn
                while (((ProductionSchedule)MainObject).ProductionMachineAllocations.Count > 0)
                {
                    // Allocations are rebuilt from scratch, so the old ones are removed first. The
                    // loop ends only once Delete has taken the first item out of the collection.
                    ProductionMachineAllocation machineAllocationToDelete = ((ProductionSchedule)MainObject).ProductionMachineAllocations.First();
                    machineAllocationToDelete.Delete();
                }

                // Each resource allocation on the chart becomes one machine allocation. The
                // resource key is parsed as the machine ID.
                foreach (ResourceItem resource in gantt.Resources)
                {
                    foreach (ResourceAllocation unit in resource.ResourceAllocations)
                    {
                        // Allocations with an empty TaskKey, or whose task or operation cannot be
                        // found, are skipped. A non-numeric key throws in Int32.Parse.
                        TaskItem task_item = !String.IsNullOrEmpty(unit.TaskKey) ? gantt.Tasks.FindItemByKey(unit.TaskKey) : null;
                        ProductionOrderOperation operation = !String.IsNullOrEmpty(unit.TaskKey) ? (ProductionOrderOperation)uow.GetObjectByKey(typeof(ProductionOrderOperation), Int32.Parse(unit.TaskKey)) : null;
                        if (task_item != null && operation != null)
                        {
                            Calendar calendar = null;
                            // The assignment inside the condition looks up the task's calendar. If
                            // the key is empty or unknown, the chart's default calendar is used
                            // instead.
                            if (String.IsNullOrEmpty(unit.TaskCalendarKey) || (calendar = gantt.CalendarList.FindItemByKey(unit.TaskCalendarKey)) == null)
                                calendar = gantt.DefaultCalendar;

                            // Allocated work is the working hours of the calendar in the range
                            // multiplied by the unit. For example, 8 working hours at unit 0.5
                            // gives 4.
                            AddProductionMachineAllocation(uow, (ProductionMachine)uow.GetObjectByKey(typeof(ProductionMachine), Int32.Parse(resource.Key))
                                , operation, null, unit.StartDate, unit.EndDate, (decimal)unit.Unit, (decimal)(calendar.WorkingHoursInRange(unit.StartDate, unit.EndDate).TotalHours * unit.Unit));

                        }
                    }
                }
                // Dodanie przydziału do wszystkich zadań nie mających przypisanych zasobów (np. szkielety i nie dostępni technolodzy)
                foreach (TaskItem task_item in gantt.Tasks)
                {
                    // Tasks with no resource still get an allocation, with no machine, unit 1, and
                    // work equal to the working hours in the task's own range. Here the task key
                    // must parse as an integer operation ID.
                    if (task_item.Resources.Count == 0)
                    {
                        //Pobranie operacji dla pozycji wykresu
                        ProductionOrderOperation operationBuilt = (ProductionOrderOperation)uow.GetObjectByKey(typeof(ProductionOrderOperation), Int32.Parse(task_item.Key));

                        Calendar calendar = null;
                        if (String.IsNullOrEmpty(task_item.CalendarKey) || (calendar = gantt.CalendarList.FindItemByKey(task_item.CalendarKey)) == null)
                            calendar = gantt.DefaultCalendar;

                        AddProductionMachineAllocation(uow, null, operationBuilt, null, task_item.StartDate, task_item.EndDate, 1, (decimal)calendar.WorkingHoursInRange(task_item.StartDate, task_item.EndDate).TotalHours);
                    }
                }
            }
            else//aktualizuję dane dla plan
            {
                // This is set when any allocation is added. It controls whether plan details and
                // plan dates are written back at all.
                bool update = false;
                //wyczysc stare zasoby maszyn
                while (((ProductionSchedule)MainObject).ProductionMachineAllocations.Count > 0)
                {
                    ProductionMachineAllocation machineAllocationToDelete = ((ProductionSchedule)MainObject).ProductionMachineAllocations.First();
                    machineAllocationToDelete.Delete();
                }

                foreach (ResourceItem resource in gantt.Resources)
                {
                    foreach (ResourceAllocation unit in resource.ResourceAllocations)
                    {
                        TaskItem task_item = null;
                        // The same assignment-in-condition pattern: allocations whose task key is
                        // empty or not on the chart are skipped.
                        if (!String.IsNullOrEmpty(unit.TaskKey) && (task_item = gantt.Tasks.FindItemByKey(unit.TaskKey)) != null)
                        {
                            Guid tskguid;
                            ProductionPlanDetail planDetail = null;
                            // A GUID key marks a plan detail that is matched by its ObjectGuid
                            // among the plan's details. Any other key is parsed as a stored
                            // integer ID.
                            if (Guid.TryParse(unit.TaskKey, out tskguid))
                            {
                                // Count() followed by First() enumerates the filtered details
                                // twice. When several details share the GUID, only the first is
                                // used.
                                IEnumerable<ProductionPlanDetail> foundPlanDetails = PlanObject.ProductionPlanDetails.Where(detail => detail.ObjectGuid == tskguid.ToString());
                                if (foundPlanDetails.Count() > 0)
                                {
                                    planDetail = foundPlanDetails.First();
                                }
                            }
                            else
                            {
                                planDetail = (ProductionPlanDetail)PlanObject.Session.GetObjectByKey(typeof(ProductionPlanDetail), Int32.Parse(unit.TaskKey));
                            }

                            // Resource allocations whose plan detail cannot be found add nothing
                            // and leave update unchanged.
                            if (planDetail != null)
                            {
                                Calendar calendar = null;
                                if (String.IsNullOrEmpty(unit.TaskCalendarKey) || (calendar = gantt.CalendarList.FindItemByKey(unit.TaskCalendarKey)) == null)
                                    calendar = gantt.DefaultCalendar;

                                // Machines are loaded through PlanObject.Session, not uow, so the
                                // allocation belongs to the plan's session. The work formula is
                                // the same as in schedule mode.
                                AddProductionMachineAllocation(PlanObject.Session, (ProductionMachine)PlanObject.Session.GetObjectByKey(typeof(ProductionMachine), Int32.Parse(resource.Key))
                                    , null, planDetail, unit.StartDate, unit.EndDate, (decimal)unit.Unit, (decimal)(calendar.WorkingHoursInRange(unit.StartDate, unit.EndDate).TotalHours * unit.Unit));
                                update = true;
                            }
                        }
                    }
                }
                foreach (TaskItem task_item in gantt.Tasks)
                {
                    if (task_item.Resources.Count == 0)
                    {
                        // Dodanie przydziału do wszystkich zadań nie mających przypisanych zasobów (np. szkielety i nie dostępni technolodzy)
                        Guid tskguid;
                        ProductionPlanDetail planDetail = null;
                        // Key resolution here is the same as in the resource loop. In this loop,
                        // however, the allocation is added whether or not a plan detail was found.
                        if (Guid.TryParse(task_item.Key, out tskguid))
                        {
                            IEnumerable<ProductionPlanDetail> foundPlanDetails = PlanObject.ProductionPlanDetails.Where(detail => detail.ObjectGuid == tskguid.ToString());
                            if (foundPlanDetails.Count() > 0)
                            {
                                planDetail = foundPlanDetails.First();
                            }
                        }
                        else
                        {
                            planDetail = (ProductionPlanDetail)PlanObject.Session.GetObjectByKey(typeof(ProductionPlanDetail), Int32.Parse(task_item.Key));
                        }

                        Calendar calendar = null;
                        if (String.IsNullOrEmpty(task_item.CalendarKey) || (calendar = gantt.CalendarList.FindItemByKey(task_item.CalendarKey)) == null)
                            calendar = gantt.DefaultCalendar;

                        // Tasks without resources are recorded with a null machine and unit 1.
                        // Their work equals the working hours between the task's start and end.
                        AddProductionMachineAllocation(PlanObject.Session, null, null, planDetail, task_item.StartDate, task_item.EndDate, 1, (decimal)calendar.WorkingHoursInRange(task_item.StartDate, task_item.EndDate).TotalHours);
                        update = true;
                    }
                }

                // Plan details and plan dates change only after at least one allocation was
                // rebuilt from the chart.
                if (update)
                {
                    foreach (ProductionPlanDetail planDetail in PlanObject.ProductionPlanDetails)
                    {
                        // Only operation-type details have their own task bar. Higher levels are
                        // updated through the parent walk below.
                        if (planDetail.PositionType != Core.Enums.PositionType.Operation)
                            continue;

                        // The lookup key mirrors how plan tasks are keyed: the integer ID once the
                        // detail is stored, and its ObjectGuid while its ID is still 0.
                        task = gantt.Tasks.FindItemByKey(planDetail.ID != 0 ? planDetail.ID.ToString() : planDetail.ObjectGuid);

                        if (task != null && task.Key == (planDetail.ID != 0 ? planDetail.ID.ToString() : planDetail.ObjectGuid))
                        {
                            // The parent's dates are compared with the parent detail's planned
                            // dates. Unlike schedule mode, a task with no parent item is skipped
                            // here.
                            if (task.ParentItem != null && (((GanttItem)task.ParentItem).StartDate != planDetail.Parent.PlannedStartDate || ((GanttItem)task.ParentItem).EndDate != planDetail.Parent.PlannedEndDate))
                            {
                                gi = task.ParentItem;
                                ProductionPlanDetail temp_planDetail = planDetail.Parent;

                                // This walks the group items and the plan-detail parents in step,
                                // setting each ancestor's planned range from the chart.
                                while (gi != null && temp_planDetail != null)
                                {
                                    temp_planDetail.PlannedStartDate = ((GanttItem)gi).StartDate;
                                    temp_planDetail.PlannedEndDate = ((GanttItem)gi).EndDate;
                                    foreach (ProductionPlanDemand demand in temp_planDetail.ProductionPlanDemands)
                                    {
                                        // Every demand of an ancestor gets that ancestor's end
                                        // date as its planned due date.
                                        demand.PlannedDueDate = ((GanttItem)gi).EndDate;
                                    }

                                    gi = ((GanttItem)gi).ParentItem;
                                    temp_planDetail = temp_planDetail.Parent != null ? temp_planDetail.Parent : null;
                                }
                            }
                            // As in schedule mode, Duration is the task's length in hours.
                            if (planDetail.PlannedStartDate != task.StartDate || planDetail.PlannedEndDate != task.EndDate)
                            {
                                planDetail.PlannedStartDate = task.StartDate;
                                planDetail.PlannedEndDate = task.EndDate;
                                planDetail.Duration = (decimal)task.Duration.TotalHours;
                            }
                            // In plan mode a missing calendar key maps to 0 rather than
                            // DefaultCalendarId.
                            int calendarId = String.IsNullOrEmpty(task.CalendarKey) ? 0 : Convert.ToInt32(task.CalendarKey);
                            // The calendar is reloaded when the detail has none but the key is
                            // non-zero, or when the detail's calendar ID differs from the key. A
                            // null calendar with key 0 is left as it is.
                            if ((planDetail.Calendar == null && calendarId != 0) || (planDetail.Calendar != null && planDetail.Calendar.ID != calendarId))
                            {
                                ProductionCalendarTypes type = (ProductionCalendarTypes)PlanObject.Session.GetObjectByKey(typeof(ProductionCalendarTypes), calendarId);
                                planDetail.Calendar = type;
                            }
                            if (planDetail.MaxEntities != task.Works[0].MaxEntities)
                                planDetail.MaxEntities = task.Works[0].MaxEntities;
                            if (planDetail.EarliestStartDate != (task.EarliestStartDate == DateTime.MinValue ? (DateTime?)null : task.EarliestStartDate))
                            {
                                planDetail.EarliestStartDate = task.EarliestStartDate == DateTime.MinValue ? (DateTime?)null : task.EarliestStartDate;
                            }
                            if (planDetail.ASAP != task.ASAP)
                            {
                                planDetail.ASAP = task.ASAP;
                            }
                        }
                    }

                    // The plan range comes from the chart's overall min and max, truncated to
                    // whole days by ClearTime.
                    PlanObject.StartDate = gantt.MinDate;
                    PlanObject.StartDate = ClearTime(PlanObject.StartDate);
                    PlanObject.EndDate = gantt.MaxDate;
                    PlanObject.EndDate = ClearTime(PlanObject.EndDate);
                    // Inside this block update is always true, so the plan is marked as scheduled.
                    PlanObject.IsScheduled = update;
                }
            }

            // This is reset in both modes once the chart's data has been copied into the business
            // objects, whether or not anything changed.
            ChangesWasMadeOnGantt = false;
        }

        /// <summary>
        /// Czyści czas w dacie
        /// </summary>
        /// <param name="date">Data.</param>
        /// <returns>Data bez czasu.</returns>
        private DateTime ClearTime(DateTime date)
        {
            // DateTime.Date keeps the same day at midnight, so a value at 14:30 becomes 00:00 of
            // that day.
            return date.Date;
        }
        #endregion
    }
}

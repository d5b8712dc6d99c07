/*
 * Builds the scheduler's Gantt model from production orders, their operations and production plan
 * details. Orders and plan details become groups, operations become tasks, and machine allocations
 * become resource allocations. Adding a task first adds its predecessors' tasks recursively and
 * turns each relation into dependency links. It then adds the owning group chain and reads that
 * group's "Termin" property as the task deadline. Every Add method looks up its key first and
 * returns the existing item, so shared references produce one item, and a null result from any
 * nested step is passed up to the caller.
 */
namespace PrilaDex.Manufacturing.UI
{
    using KS.Gantt;
    using PrilaDex.Manufacturing.Core.Business;
    using PrilaDex.Manufacturing.Core.Enums;
    using System;
    using System.Drawing;
    using UITemplates;

    public partial class UIScheduler : UITemplates.UIBaseRibbonDoc
    {
        /// <summary>
        /// Colors a task bar by date and status. A task whose end date is before today and that is
        /// neither Completed nor Canceled is red; otherwise an IsOverDue task is orange; otherwise
        /// it is green.
        /// </summary>
        private void SetTaskFormatStyte(TaskItem task)
        {
            DateTime today = DateTime.Today;
            if (task.EndDate < today && task.Status != TaskItem.TaskStates.Completed && task.Status != TaskItem.TaskStates.Canceled)
            {
                // Alpha 0x80 (128 of 255) makes the fill half transparent, while the border keeps
                // the solid color of the same branch.
                task.FormatStyle.BackgroundStyle.Color = Color.FromArgb(0x80, Color.Red);
                task.FormatStyle.BorderStyle.Color = Color.Red;
            }
            else if (task.IsOverDue)
            {
                task.FormatStyle.BackgroundStyle.Color = Color.FromArgb(0x80, Color.Orange);
                task.FormatStyle.BorderStyle.Color = Color.Orange;
            }
            else
            {
                task.FormatStyle.BackgroundStyle.Color = Color.FromArgb(0x80, Color.Green);
                task.FormatStyle.BorderStyle.Color = Color.Green;
            }

            // Runs after every branch, so the progress bar is always drawn unhatched whatever
            // color was chosen.
            task.FormatStyle.PercentBarFillStyle.Hatch = false;
        }

        /// <summary>
        /// Returns the task keyed by the operation ID, creating it and its predecessors when
        /// needed. It returns null if a predecessor cannot be added or an allocated machine has no
        /// resource in the chart.
        /// </summary>
        public TaskItem AddTaskToGantt(KS.Gantt.Gantt gantt, ProductionOrderOperation operation)
        {
            // Checking the key first stops recursion through shared predecessors from creating
            // duplicate tasks.
            TaskItem item = gantt.Tasks.FindItemByKey(operation.ID.ToString());
            if (item != null)
            {
                return item;
            }

            // Stays null when the operation has no relations, so CreateTask receives null rather
            // than an empty collection.
            TaskRelationCollection relations = null;
            if (operation.ProductionOrderRelationsOperationsCollection.Count > 0)
            {
                relations = new TaskRelationCollection();
                foreach (ProductionOrderRelations relation in operation.ProductionOrderRelationsOperationsCollection)
                {
                    // Done or cancelled predecessors are skipped entirely, so no task or link is
                    // made for them.
                    if (relation.Predecesor.OperationStatus == OperationStatus.Done || relation.Predecesor.OperationStatus == OperationStatus.Cancelled)
                        continue;
                    // Recursing here means the predecessor task exists before this task is created
                    // and linked to it.
                    TaskItem taskItem = this.AddTaskToGantt(gantt, relation.Predecesor);
                    if (taskItem == null)
                        return null;
                    TaskRelation taskRelation;
                    // A Delay relation becomes a single finish-to-start link. Any other direction
                    // becomes a start-to-start link plus a finish-to-finish link with the same
                    // delay, so the two tasks run in parallel at a fixed offset.
                    if (relation.Direction == OperationRelationType.Delay)
                    {
                        taskRelation = new TaskRelation();
                        taskRelation.TaskRelationType = TaskRelationTypes.FinishToStart;
                        taskRelation.DelayDurationType = TaskItem.DurationTypes.Hours;
                        // A zero delay leaves DelayDays at its default, so the call to RoundDelay
                        // is skipped.
                        if (relation.Delay != decimal.Zero)
                        {
                            // The rounded value is divided by 1440, the minutes in a day, so a
                            // rounded 720 becomes 0.5 days.
                            taskRelation.DelayDays = (double)this.RoundDelay(relation.Delay, gantt.Project.Granularity) / 1440.0;
                        }
                        taskRelation.TaskRelationMode = TaskRelationModes.Relative;
                        // The link points at the predecessor's ID as a string, which matches the
                        // key its task was created with.
                        taskRelation.TaskKey = relation.Predecesor.ID.ToString();
                        relations.Add(taskRelation);
                    }
                    else
                    {
                        taskRelation = new TaskRelation();
                        taskRelation.TaskRelationType = TaskRelationTypes.StartToStart;
                        taskRelation.DelayDurationType = TaskItem.DurationTypes.Hours;
                        taskRelation.DelayDays = (double)this.RoundDelay(relation.Delay, gantt.Project.Granularity) / 1440.0;
                        taskRelation.TaskRelationMode = TaskRelationModes.Relative;
                        taskRelation.TaskKey = relation.Predecesor.ID.ToString();
                        relations.Add(taskRelation);

                        taskRelation = new TaskRelation();
                        taskRelation.TaskRelationType = TaskRelationTypes.FinishToFinish;
                        taskRelation.DelayDurationType = TaskItem.DurationTypes.Hours;
                        taskRelation.DelayDays = (double)this.RoundDelay(relation.Delay, gantt.Project.Granularity) / 1440.0;
                        taskRelation.TaskRelationMode = TaskRelationModes.Relative;
                        taskRelation.TaskKey = relation.Predecesor.ID.ToString();
                        relations.Add(taskRelation);
                    }
                }
            }
            item = null;
            // The group is added after the predecessors so the whole order chain exists before the
            // task is attached to it.
            GroupItem group = this.AddGroupToGantt(gantt, operation.Order);
            ResourceItem resource = (operation.Machine != null) ? gantt.Resources[operation.Machine.ID.ToString()] : null;
            SkillItem skill = (operation.MachineCenter != null) ? gantt.Skills[operation.MachineCenter.ID.ToString()] : null;
            // The deadline is the group's "Termin" property parsed back into a date. That property
            // is written with ToShortDateString, so parsing relies on the same culture. With no
            // group or no property it stays MinValue.
            DateTime deadline = (group != null && group.ContainsProperty("Termin")) ? DateTime.Parse(group.GetProperty("Termin").ToString()) : DateTime.MinValue;
            // The hour is adjusted only for a real deadline; MinValue is passed through unchanged.
            if (deadline != DateTime.MinValue)
                SetDeadLineHour(ref deadline, gantt.Project.Granularity);
            // The task is Fixed when the operation has fixed time, or when it has no machine but
            // its machine center has no production machines; otherwise it is created as a
            // Milestone.
            TaskItem.TaskTypes taskType = (!operation.FixedTime && (operation.Machine != null || operation.MachineCenter == null || operation.MachineCenter.ProductionMachines.Count != 0)) ? TaskItem.TaskTypes.Milestone : TaskItem.TaskTypes.Fixed;
            // A null start or end date is passed as MinValue. Duration falls back to planned plus
            // setup hours when it is 0, for example 2 + 0.5 gives 2.5. The status is cast by
            // underlying value, so the OperationStatus and TaskStates numbering must line up.
            item = this.CreateTask(gantt, operation.ID.ToString(), operation.Operation.OperationCode + " - " + operation.Operation.OperationName,
                "(" + operation.ID.ToString() + ") " + operation.Operation.OperationCode + " - " + operation.Operation.OperationName,
                relations, gantt.Project.Granularity, (operation.StartDatetime.Equals(null)) ? DateTime.MinValue : operation.StartDatetime.Value, (operation.EndDatetime.Equals(null)) ? DateTime.MinValue : operation.EndDatetime.Value, (operation.EarliestStartDate != null) ? operation.EarliestStartDate.Value : DateTime.MinValue,
                deadline, (operation.Duration != 0) ? operation.Duration : operation.PlannedTimeHRS + operation.SetupTimeHRS, operation.PlannedTimeHRS + operation.SetupTimeHRS, resource, skill, operation.MaxEntities,
                operation.ProductionMachineAllocations != null && operation.ProductionMachineAllocations.Count > 0, group, (operation.Calendar != null) ? operation.Calendar.ID.ToString() : "", taskType,
                (TaskItem.TaskStates)operation.OperationStatus, operation.ProgressQTY, ConvertToGanttPriorities(operation.Order.Priority),
                operation.ASAP);

            // Allocations are attached only after CreateTask succeeds, because each one needs the
            // new task's key.
            if (item != null)
            {
                foreach (ProductionMachineAllocation allocation in operation.ProductionMachineAllocations)
                {
                    // An allocation counts only if it has a machine and an order line that is
                    // neither Done nor Cancelled.
                    if (allocation.Machine != null && allocation.OrderLine != null && allocation.OrderLine.OperationStatus != OperationStatus.Done && allocation.OrderLine.OperationStatus != OperationStatus.Cancelled)
                    {
                        ResourceItem relResource = gantt.Resources.FindItemByKey(allocation.Machine.ID.ToString());
                        if (relResource == null)
                        {
                            // A machine missing from the chart resources aborts with null, even
                            // though the task itself has already been created.
                            return null;
                        }
                        ResourceAllocation resAlloc = new ResourceAllocation
                        {
                            TaskKey = item.Key,
                            ProjectKey = ((ProductionSchedule)MainObject).ID.ToString(),
                            StartDate = allocation.StartDate,
                            EndDate = allocation.EndDate,
                            Unit = (double)allocation.Unit
                        };
                        relResource.ResourceAllocations.Add(resAlloc);
                        // These two checks widen the resource's date span so it covers every
                        // allocation added to it.
                        if (relResource.StartDate > allocation.StartDate)
                            relResource.StartDate = allocation.StartDate;
                        if (relResource.EndDate < allocation.EndDate)
                            relResource.EndDate = allocation.EndDate;
                        ResourceRelation relation = new ResourceRelation(relResource, (double)allocation.Unit, true);
                        item.Resources.Add(relation);
                    }
                }
            }
            return item;
        }

        /// <summary>
        /// Plan-detail version of the method above. The key is the ID or, for a detail with ID 0,
        /// its ObjectGuid. Every predecessor is added regardless of status, and the task always
        /// starts as NotStarted with zero progress.
        /// </summary>
        public TaskItem AddTaskToGantt(KS.Gantt.Gantt gantt, ProductionPlanDetail operation)
        {
            TaskItem item = gantt.Tasks.FindItemByKey(operation.ID!=0? operation.ID.ToString() : operation.ObjectGuid);
            if (item != null)
            {
                return item;
            }

            TaskRelationCollection relations = null;
            if (operation.ProductionPlanDetailRelationsCollection.Count > 0)
            {
                relations = new TaskRelationCollection();
                foreach (ProductionPlanRelations relation in operation.ProductionPlanDetailRelationsCollection)
                {
                    TaskItem taskItem = this.AddTaskToGantt(gantt, relation.Predecesor);
                    if (taskItem == null)
                        return null;
                    TaskRelation taskRelation;
                    if (relation.Direction == OperationRelationType.Delay)
                    {
                        taskRelation = new TaskRelation();
                        taskRelation.TaskRelationType = TaskRelationTypes.FinishToStart;
                        taskRelation.DelayDurationType = TaskItem.DurationTypes.Hours;
                        if (relation.Delay != decimal.Zero)
                        {
                            taskRelation.DelayDays = (double)this.RoundDelay(relation.Delay, gantt.Project.Granularity) / 1440.0;
                        }
                        taskRelation.TaskRelationMode = TaskRelationModes.Relative;
                        // The link uses the predecessor task's actual key, which may be a GUID for
                        // an unsaved predecessor.
                        taskRelation.TaskKey = taskItem.Key;
                        relations.Add(taskRelation);
                    }
                    else
                    {
                        taskRelation = new TaskRelation();
                        taskRelation.TaskRelationType = TaskRelationTypes.StartToStart;
                        taskRelation.DelayDurationType = TaskItem.DurationTypes.Hours;
                        taskRelation.DelayDays = (double)this.RoundDelay(relation.Delay, gantt.Project.Granularity) / 1440.0;
                        taskRelation.TaskRelationMode = TaskRelationModes.Relative;
                        taskRelation.TaskKey = taskItem.Key;
                        relations.Add(taskRelation);

                        taskRelation = new TaskRelation();
                        taskRelation.TaskRelationType = TaskRelationTypes.FinishToFinish;
                        taskRelation.DelayDurationType = TaskItem.DurationTypes.Hours;
                        taskRelation.DelayDays = (double)this.RoundDelay(relation.Delay, gantt.Project.Granularity) / 1440.0;
                        taskRelation.TaskRelationMode = TaskRelationModes.Relative;
                        taskRelation.TaskKey = taskItem.Key;
                        relations.Add(taskRelation);
                    }
                }
            }
            item = null;
            // The group chain comes from the plan detail's Parent rather than from a production
            // order.
            GroupItem group = this.AddGroupToGantt(gantt, operation.Parent);
            ResourceItem resource = (operation.Machine != null) ? gantt.Resources[operation.Machine.ID.ToString()] : null;
            SkillItem skill = (operation.MachineCenter != null) ? gantt.Skills[operation.MachineCenter.ID.ToString()] : null;
            DateTime deadline = (group != null && group.ContainsProperty("Termin")) ? DateTime.Parse(group.GetProperty("Termin").ToString()) : DateTime.MinValue;
            if (deadline != DateTime.MinValue)
                SetDeadLineHour(ref deadline, gantt.Project.Granularity);
            // The same Fixed/Milestone rule as for order operations, but the FixedTime flag is
            // read from the receipt operation.
            TaskItem.TaskTypes taskType = (!operation.ReceiptOperation.FixedTime && (operation.Machine != null || operation.MachineCenter == null || operation.MachineCenter.ProductionMachines.Count != 0)) ? TaskItem.TaskTypes.Milestone : TaskItem.TaskTypes.Fixed;
            // Objects not yet saved in the session are keyed by ObjectGuid, since their ID is not
            // yet meaningful.
            item = this.CreateTask(gantt, PlanObject.Session.IsNewObject(operation) ? operation.ObjectGuid.ToString() : operation.ID.ToString(),
                operation.Operation.OperationCode + " - " + operation.Operation.OperationName,
                "(" + operation.ID.ToString() + ") " + operation.Operation.OperationCode + " - " + operation.Operation.OperationName,
                relations, gantt.Project.Granularity, (operation.PlannedStartDate.Equals(null)) ? DateTime.MinValue : operation.PlannedStartDate.Value, (operation.PlannedEndDate.Equals(null)) ? DateTime.MinValue : operation.PlannedEndDate.Value, (operation.EarliestStartDate!=null)? operation.EarliestStartDate.Value : PlanObject.StartDate,
                deadline, (operation.Duration != 0) ? operation.Duration : operation.PlannedTimeHRS + operation.SetupTimeHRS, operation.PlannedTimeHRS + operation.SetupTimeHRS, resource, skill, operation.MaxEntities,
                operation.ProductionMachineAllocations != null && operation.ProductionMachineAllocations.Count > 0, group, (operation.Calendar != null) ? operation.Calendar.ID.ToString() : "" , taskType,
                TaskItem.TaskStates.NotStarted, 0, ConvertToGanttPriorities(operation.Parent.Priority), operation.ASAP);

            if (item != null)
            {
                foreach (ProductionMachineAllocation allocation in operation.ProductionMachineAllocations)
                {
                    // Only allocations that have both a machine and a plan detail are attached.
                    if (allocation.Machine != null && allocation.PlanDetail != null)
                    {
                        ResourceItem relResource = gantt.Resources.FindItemByKey(allocation.Machine.ID.ToString());
                        if (relResource == null)
                        {
                            return null;
                        }
                        ResourceAllocation resAlloc = new ResourceAllocation
                        {
                            TaskKey = item.Key,
                            ProjectKey = ((ProductionSchedule)MainObject).ID.ToString(),
                            StartDate = allocation.StartDate,
                            EndDate = allocation.EndDate,
                            Unit = (double)allocation.Unit
                        };
                        relResource.ResourceAllocations.Add(resAlloc);
                        if (relResource.StartDate > allocation.StartDate)
                            relResource.StartDate = allocation.StartDate;
                        if (relResource.EndDate < allocation.EndDate)
                            relResource.EndDate = allocation.EndDate;
                        ResourceRelation relation = new ResourceRelation(relResource, (double)allocation.Unit, true);
                        item.Resources.Add(relation);
                    }
                }
            }
            return item;
        }

        /// <summary>
        /// Maps High and Low directly; every other planning priority becomes Normal.
        /// </summary>
        private TaskItem.TaskPriorities ConvertToGanttPriorities(PlanningPriority priority)
        {
            switch (priority)
            {
                case PlanningPriority.High: return TaskItem.TaskPriorities.High;
                case PlanningPriority.Low: return TaskItem.TaskPriorities.Low;
                default: return TaskItem.TaskPriorities.Normal;
            }
        }

        /// <summary>
        /// Returns the single placeholder task keyed "0000", creating it on first call. It spans
        /// MinValue to MaxValue with zero duration, no relations, no resource and no group, and is
        /// marked InProgress.
        /// </summary>
        public TaskItem AddAllocationTaskToGantt(KS.Gantt.Gantt gantt)
        {
            TaskItem item = gantt.Tasks.FindItemByKey("0000");
            if (item != null)
            {
                return item;
            }

            item = null;
            GroupItem group = null;
            ResourceItem resource = null;
            DateTime deadline = (group != null && group.ContainsProperty("Termin")) ? DateTime.Parse(group.GetProperty("Termin").ToString()) : DateTime.MinValue;
            if (deadline != DateTime.MinValue)
                SetDeadLineHour(ref deadline, gantt.Project.Granularity);
            TaskItem.TaskTypes taskType = TaskItem.TaskTypes.Normal;
            item = this.CreateTask(gantt, "0000", "Alokacje dla innych planów",
                "0000 - Alokacje dla innych planów",
                null, gantt.Project.Granularity, DateTime.MinValue, DateTime.MaxValue, DateTime.MinValue,
                deadline, decimal.Zero, decimal.Zero, resource, null, 0,
                true, group, "", taskType,
                TaskItem.TaskStates.InProgress, 0, TaskItem.TaskPriorities.Normal,
                false);

            
            return item;
        }

        /// <summary>
        /// Sets a group's border color. With no PlanObject, a group ending today or earlier is red.
        /// Otherwise the border is green when a "Termin" property exists and black when it does
        /// not.
        /// </summary>
        private void SetGroupFormatStyte(GroupItem group)
        {
            DateTime today = DateTime.Today;
            if (PlanObject==null && group.EndDate <= today)
            {
                group.FormatStyle.BorderStyle.Color = Color.Red;
            }
            else
            {
                if (!group.ContainsProperty("Termin"))
                {
                    group.FormatStyle.BorderStyle.Color = Color.Black;
                }
                else
                {
                    group.FormatStyle.BorderStyle.Color = Color.Green;
                }
            }
        }

        /// <summary>
        /// Returns the group for a production order, keyed "G" plus the order ID. Parent orders are
        /// added first, recursively, so nested groups hang under their parent.
        /// </summary>
        public GroupItem AddGroupToGantt(KS.Gantt.Gantt gantt, ProductionOrder order)
        {
            GroupItem item = gantt.Groups.FindItemByKey("G" + order.ID.ToString());
            if (item != null)
            {
                return item;
            }

            GroupItem parentGroup = null;
            if (order.ParentOrderLine != null)
            {
                parentGroup = AddGroupToGantt(gantt, order.ParentOrderLine.Order);
                // A failed parent makes this call return null as well, so no orphan group is
                // created.
                if (parentGroup == null)
                    return parentGroup;
            }

            // Builds a fixed-point format from the receipt precision: precision 2 gives "{0:F2}",
            // which shows 12.5 as "12.50".
            string format = "{0:F" + ((int)order.Receipt.QTYPrecision).ToString() + "}";
            // The unit defaults to "szt" when empty. For example, ItemCode "A1", DocNumber "D1",
            // 12.50 and no unit give "A1 (D1 12.50szt)".
            string title = order.Item.ItemCode + " (" + order.DocNumber + " " + string.Format(format, order.QTYPlanned) + (string.IsNullOrEmpty(order.ItemUoM) ? "szt" : order.ItemUoM) + ")";
            item = this.CreateGroup(gantt, "G" + order.ID.ToString(), title, order.Item.ItemName + "\n" + order.Comments, gantt.Project.Granularity, parentGroup);
            item.SetProperty("Priorytet", order.Priority.GetDescription());
            if (order.DueDate.HasValue)
            {
                // Stored as a short date string; AddTaskToGantt later parses it back into the
                // deadline.
                item.SetProperty("Termin", order.DueDate.Value.ToShortDateString());
            }
            else
            {
                // Without its own due date, an order inherits the parent group's "Termin". Parents
                // are created first, so their value is already set.
                if (parentGroup != null && parentGroup.ContainsProperty("Termin"))
                {
                    item.SetProperty("Termin", parentGroup.GetProperty("Termin").ToString());
                }
            }
            // Sales order references are attached only to top-level orders.
            if (order.ParentOrderLine == null)
            {
                if (GetSalesOrdersForProductionOrder(order, out string salesOrders) > 0) item.SetProperty("Zamówienia", salesOrders);
            }
            return item;
        }

        /// <summary>
        /// Returns how many demands of the order's plan detail carry a sales order number, and
        /// builds a text listing them. For numbers S1 and S2 the text is " dla zamówień: S1 ;S2".
        /// </summary>
        private int GetSalesOrdersForProductionOrder(ProductionOrder order, out string salesOrders)
        {
            salesOrders = "";
            try
            {
                if (order.PlanDetail != null && order.PlanDetail.ProductionPlanDemands != null && order.PlanDetail.ProductionPlanDemands.Count > 0)
                {
                    int count = 0;
                    // The first pass only counts, so the singular or plural prefix is known before
                    // any number is appended.
                    foreach (ProductionPlanDemand entity in order.PlanDetail.ProductionPlanDemands) if (!string.IsNullOrEmpty(entity.SalesOrderNumber)) count++;
                    if (count > 0)
                    {
                        salesOrders = count == 1 ? " dla zamówienia " : " dla zamówień: ";
                        var first = true;
                        foreach (ProductionPlanDemand entity in order.PlanDetail.ProductionPlanDemands)
                        {
                            if (!string.IsNullOrEmpty(entity.SalesOrderNumber))
                            {
                                salesOrders += (first ? "" : " ;") + entity.SalesOrderNumber;
                                first = false;
                            }
                            // This check runs for every demand, including those without a sales
                            // order number, whenever the demand has no sales order line.
                            if (entity.SalesOrderLine == null) salesOrders += " (Dok. usunięty)";
                        }
                    }
                    return count;
                }
                else
                    return 0;

            }
            catch (Exception)
            {
                // Any exception gives 0. Callers only use the text when the count is positive, so
                // partially built text is ignored.
                return 0;
            }
        }
        /// <summary>
        /// Same counting and text building as above, but it reads the demands directly from the
        /// plan detail.
        /// </summary>
        private int GetSalesOrdersForPlanDetail(ProductionPlanDetail order, out string salesOrders)
        {
            salesOrders = "";
            try
            {

                if (order.ProductionPlanDemands != null && order.ProductionPlanDemands.Count > 0)
                {
                    int count = 0;
                    foreach (ProductionPlanDemand entity in order.ProductionPlanDemands) if (!string.IsNullOrEmpty(entity.SalesOrderNumber)) count++;
                    if (count > 0)
                    {
                        salesOrders = count == 1 ? " dla zamówienia " : " dla zamówień: ";
                        var first = true;
                        foreach (ProductionPlanDemand entity in order.ProductionPlanDemands)
                        {
                            if (!string.IsNullOrEmpty(entity.SalesOrderNumber))
                            {
                                salesOrders += (first ? "" : " ;") + entity.SalesOrderNumber;
                                first = false;
                            }
                            if (entity.SalesOrderLine == null) salesOrders += " (Dok. usunięty)";
                        }
                    }
                    return count;
                }
                else
                    return 0;
            }
            catch (Exception)
            {
                return 0;
            }
        }
        /// <summary>
        /// Returns the group for a plan detail, keyed by its ID or, when the ID is 0, its
        /// ObjectGuid, with no "G" prefix. Parent details are added first, recursively.
        /// </summary>
        public GroupItem AddGroupToGantt(KS.Gantt.Gantt gantt, ProductionPlanDetail order)
        {
            GroupItem item = gantt.Groups.FindItemByKey(order.ID != 0 ? order.ID.ToString() : order.ObjectGuid);
            if (item != null)
            {
                return item;
            }

            GroupItem parentGroup = null;
            if (order.Parent != null)
            {
                parentGroup = AddGroupToGantt(gantt, order.Parent);
                if (parentGroup == null)
                    return parentGroup;
            }

            string format = "{0:F" + ((int)order.Receipt.QTYPrecision).ToString() + "}";
            // The same title format as for orders, but without a document number and using the UOM
            // field for the unit.
            string title = order.Item.ItemCode + " (" + string.Format(format, order.QTYPlanned) + (string.IsNullOrEmpty(order.UOM) ? "szt" : order.UOM) + ")";
            // The creation key uses the session's new-object check, so an unsaved detail is keyed
            // by its GUID.
            item = this.CreateGroup(gantt, PlanObject.Session.IsNewObject(order) ? order.ObjectGuid.ToString() : order.ID.ToString(), title, order.Item.ItemName + "\n" + ((string.IsNullOrEmpty(order.Comment))?"":order.Comment), gantt.Project.Granularity, parentGroup);
            item.SetProperty("Priorytet", order.Priority.GetDescription());
            if (order.DueDate.HasValue)
            {
                item.SetProperty("Termin", order.DueDate.Value.ToShortDateString());
            }
            else
            {
                if (parentGroup != null && parentGroup.ContainsProperty("Termin"))
                {
                    item.SetProperty("Termin", parentGroup.GetProperty("Termin").ToString());
                }
            }
            // As with orders, only a top-level detail gets its sales order list.
            if (order.Parent == null)
            {
                if (GetSalesOrdersForPlanDetail(order, out string salesOrders) > 0) item.SetProperty("Zamówienia", salesOrders);
            }
            return item;
        }
    }
}

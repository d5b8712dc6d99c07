/*
 * Builds a weekly-granularity Gantt schedule from database records and demo orders. Production
 * calendar types and their day rows become Gantt calendars; machine centers become skills;
 * machines become resources linked to those skills and calendars. Fixed named resources and groups
 * of chained demo tasks are then added. Each list is filled, then finalized on the gantt before
 * the next stage reads it, and layout stays suspended from after the calendars load until the
 * tasks are arranged. Records whose key already exists in a gantt list are copied onto the
 * existing item instead of being added again.
 */
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using KS.Gantt;
using KS.Gantt.Calendars;
using PrilaDex.Manufacturing.Core.Business;
using PrilaDex.Manufacturing.Core.Enums;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace PrilaDex.Manufacturing.UI
{
    public partial class UIScheduler : UITemplates.UIBaseRibbonDoc
    {
        /// <summary>
        /// Fills the given gantt in place. It reads through the form's uow unit of work, so uow
        /// must be ready before this is called.
        /// </summary>
        private void LoadGanttData_yyy(KS.Gantt.Gantt gantt)
        {
            // The one granularity value is given to the gantt, the project and every helper call
            // below, so they all use the same unit.
            Granularities granular = Granularities.Weeks;

            gantt.Granularity = granular;

            clsProject project = new clsProject();
            // A fresh GUID is used, so each call creates a project with a new key.
            project.Key = Guid.NewGuid().ToString();
            project.GanttControl = gantt;
            project.Granularity = granular;

            project.DefaultDurationType = TaskItem.DurationTypes.FixedDuration;
            gantt.Project = project;

            // Holds the calendar built on the last loop pass. It is passed to the LASER resource
            // later, and stays null if no calendar types exist.
            Calendar lastCalendar = null;

            using (XPCollection<ProductionCalendarTypes> calendarTypesXpCollection = new XPCollection<ProductionCalendarTypes>(uow))
            {
                foreach (ProductionCalendarTypes productionCalendar in calendarTypesXpCollection)
                {
                    lastCalendar = new Calendar();
                    lastCalendar.InheritedCalendarKey = gantt.DefaultCalendar.Key;
                    // The calendar key is the calendar type ID as a string. Machines refer to
                    // calendars through this key.
                    lastCalendar.Key = productionCalendar.ID.ToString();
                    lastCalendar.Text = productionCalendar.Name;
                    lastCalendar.Description = "Kalendarz " + productionCalendar.Name;

                    // All seven days are made non-working first, so only days that have a detail
                    // row below become working days.
                    for (DayOfWeek day = DayOfWeek.Sunday; day <= DayOfWeek.Saturday; day++)
                        lastCalendar.SetWorkingDay(day, false);

                    using (XPCollection<ProductionCalendarDetails> calendarDetailXPCollection = new XPCollection<ProductionCalendarDetails>(
                        uow, CriteriaOperator.Parse("CalendarID=" + productionCalendar.ID.ToString()), null))
                    {
                        foreach (ProductionCalendarDetails linCalDets in calendarDetailXPCollection)
                        {
                            DayOfWeek tempDay;

                            // Sunday is mapped explicitly. Every other WeekDay value is cast by
                            // number, so those values must match DayOfWeek's numbering.
                            if (linCalDets.Day == WeekDay.Sunday)
                                tempDay = DayOfWeek.Sunday;
                            else
                                tempDay = (DayOfWeek)linCalDets.Day;

                            lastCalendar.SetWorkingDay(tempDay);

                            double tempStart = linCalDets.StartTime.Hour + linCalDets.StartTime.Minute / 100;
                            double tempEnd = linCalDets.EndTime.Hour + linCalDets.EndTime.Minute / 100;

                            lastCalendar.AddWorkingHour(tempDay, new WorkingHour(tempStart, tempEnd));
                        }
                    }

                    // When a calendar with this key is already loaded, its contents are copied
                    // onto that entry, so reloading does not add duplicates. CalendarList is set
                    // first so the copy can resolve the inherited default calendar within the same
                    // list.
                    if (gantt.CalendarList.ContainsKey(lastCalendar.Key))
                    {
                        lastCalendar.CalendarList = gantt.CalendarList;
                        lastCalendar.CopyTo(gantt.CalendarList.FindItemByKey(lastCalendar.Key));
                    }
                    else
                        gantt.CalendarList.Add(lastCalendar);
                }
            }

            // Calendars are finalized before any resource refers to them by CalendarKey.
            gantt.CalendarList.FinalizeDeSerialization(gantt);
            // Item layout stays suspended while skills, resources and tasks are added.
            gantt.SuspendItemLayout();

            #region Resources

            using (XPCollection<ProductionMachineCenter> machineCenterXpCollection = new XPCollection<ProductionMachineCenter>(uow))
            {
                foreach (ProductionMachineCenter machineCenter in machineCenterXpCollection)
                {
                    // Each machine center becomes a skill keyed by its ID. The machine loop below
                    // links machines to these skills through that key.
                    SkillItem skillItem = new SkillItem();
                    skillItem.Key = machineCenter.ID.ToString();
                    skillItem.Text = machineCenter.Name;
                    skillItem.Description = "Gniazdo " + machineCenter.Name;
                    skillItem.Productivity = 0;

                    if (gantt.Skills.ContainsKey(skillItem.Key))
                    {
                        skillItem.CopyTo(gantt.Skills.FindItemByKey(skillItem.Key));
                    }
                    else
                        gantt.Skills.Add(skillItem);
                }
            }

            // Skills are finalized before resources reference them through AddSkillKey.
            gantt.Skills.FinalizeDeSerialization(gantt);

            using (XPCollection<ProductionMachine> machineXpCollection = new XPCollection<ProductionMachine>(uow))
            {
                foreach (ProductionMachine machine in machineXpCollection)
                {
                    ResourceItem resourceItem = new ResourceItem();
                    resourceItem.Key = machine.ID.ToString();
                    resourceItem.Role = machine.Name;
                    resourceItem.Text = machine.Code;
                    resourceItem.Description = machine.Name;
                    // DirectUnitCost is cast to decimal and then converted to the double
                    // CostPerHour.
                    resourceItem.CostPerHour = (double)((decimal)machine.DirectUnitCost);

                    // This links the resource only when machine.Calendar's string form equals a
                    // calendar Key built above from a calendar type ID. Without a calendar, the
                    // resource keeps its default CalendarKey.
                    if (machine.Calendar != null) resourceItem.CalendarKey = machine.Calendar.ToString();
                    resourceItem.ProjectCalendarCombinationMode = CalendarCombinationModes.affect_resource;
                    resourceItem.TaskCalendarCombinationMode = CalendarCombinationModes.affect_resource;
                    resourceItem.ResourceType = ResourceTypes.Worker;
                    // Only a machine whose IsDeleted is true is hidden. Any other value leaves the
                    // resource visible.
                    resourceItem.Visible = machine.IsDeleted == true ? false : true;
                    // machine.MachineCenter is dereferenced without a check, so every machine
                    // needs a center. Its ID matches a skill key created above.
                    resourceItem.AddSkillKey(machine.MachineCenter.ID.ToString());

                    if (gantt.Resources.ContainsKey(resourceItem.Key))
                    {
                        resourceItem.CopyTo(gantt.Resources.FindItemByKey(resourceItem.Key));
                    }
                    else
                        gantt.Resources.Add(resourceItem);
                }
            }

            gantt.Resources.FinalizeDeSerialization(gantt);

            // Resource bars are built here for the database machines. They are built again after
            // the named resources are added.
            gantt.CreateResourceBars();

            #region Tasks 

            // These add named resources whose keys the demo tasks use as their resource argument.
            // Only LASER receives a calendar, the last one loaded, which may be null.
            createResources(gantt, "SAW", granular);
            createResources(gantt, "LASER", granular, lastCalendar, null);
            createResources(gantt, "LATHE", granular);
            createResources(gantt, "PAINTSHOP", granular);
            createResources(gantt, "PRESS", granular);
            createResources(gantt, "DRILL", granular);
            createResources(gantt, "FORGE", granular);



            // The resources are finalized a second time so the newly added named resources are
            // included before bars are rebuilt.
            gantt.Resources.FinalizeDeSerialization(gantt);

            gantt.CreateResourceBars();

            gantt.ResumeItemLayout();

            #endregion

            // The first demo order is one chain of six tasks. The first task has a start-date
            // constraint and the rest have finish-date constraints.
            GroupItem group = createGroup(gantt, "Order 1 with date constraint", granular);
            group.FormatStyle.BorderStyle.Color = Color.Green;


            // Each createTaskSimple call gets the task returned by the previous call. Passing null
            // starts a new chain. The numeric argument after granular differs per task, for
            // example 30 for Laser cut.
            TaskItem task = createTaskSimple(gantt, "Metal works", null, granular, 2, "FORGE", 1, group, "", TaskItem.TaskStates.HasAStartDateConstraint);
            task = createTaskSimple(gantt, "Drilling", task, granular, 1, "DRILL", 1, group, "", TaskItem.TaskStates.HasAFinishDateConstraint);
            task = createTaskSimple(gantt, "Sawing", task, granular, 2, "SAW", 1, group, "", TaskItem.TaskStates.HasAFinishDateConstraint);
            task = createTaskSimple(gantt, "Pressing", task, granular, 3, "PRESS", 1, group, "", TaskItem.TaskStates.HasAFinishDateConstraint);
            task = createTaskSimple(gantt, "Laser cut", task, granular, 30, "LASER", 1, group, "MC", TaskItem.TaskStates.HasAFinishDateConstraint);
            task = createTaskSimple(gantt, "Painting", task, granular, 12, "PAINTSHOP", 1, group, "", TaskItem.TaskStates.HasAFinishDateConstraint);

            /*order level*/

            for (int i = 0; i <= 2; i++)
            {
                group = createGroup(gantt, "Order Priority " + i.ToString(), granular);
                group.FormatStyle.BorderStyle.Color = Color.Green;

                task = createTaskSimple(gantt, "Pressing", null, granular, 5, "PRESS", 1, group, "", TaskItem.TaskStates.HasAStartDateConstraint);
                task = createTaskSimple(gantt, "Drilling", task, granular, 4, "DRILL", 1, group, "", TaskItem.TaskStates.HasAFinishDateConstraint);
                task = createTaskSimple(gantt, "Painting", task, granular, 8, "PAINTSHOP", 1, group, "", TaskItem.TaskStates.HasAFinishDateConstraint);

                // Only the last task of each priority chain, Painting, is set to high priority.
                task.Priority = TaskItem.TaskPriorities.High;

                group = createGroup(gantt, "Orders with date constraint" + i.ToString(), granular);

                task = createTaskSimple(gantt, "Metal works" + i.ToString(), null, granular, 2, "FORGE", 1, group);
                // In this group each task is recalculated right after it is created, before the
                // next task is chained to it.
                task.Recalculate();

                task = createTaskSimple(gantt, "Drilling" + i.ToString(), task, granular, 1, "DRILL", 1, group);
                task.Recalculate();
                task = createTaskSimple(gantt, "Sawing" + i.ToString(), task, granular, 2, "SAW", 1, group);
                task.Recalculate();
                task = createTaskSimple(gantt, "Pressing" + i.ToString(), task, granular, 3, "PRESS", 1, group);
                task.Recalculate();
                task = createTaskSimple(gantt, "Laser cut" + i.ToString(), task, granular, 30, "LASER", 1, group, "MC");
                task.Recalculate();

                task = createTaskSimple(gantt, "Painting" + i.ToString(), task, granular, 12, "PAINTSHOP", 1, group);
                task.Recalculate();

                group = createGroup(gantt, "Order with ASAP " + i.ToString(), granular);
                group.FormatStyle.BorderStyle.Color = Color.Green;

                task = createTaskSimple(gantt, "Metal works" + i.ToString(), null, granular, 8, "FORGE", 1, group, "", TaskItem.TaskStates.HasAFinishDateConstraint);
                task = createTaskSimple(gantt, "Lathing" + i.ToString(), task, granular, 18, "LATHE", 1, group, "", TaskItem.TaskStates.HasAFinishDateConstraint);
                task = createTaskSimple(gantt, "Drilling" + i.ToString(), task, granular, 4, "DRILL", 1, group);
                // Only the final Drilling task of the ASAP group has ASAP set. The two tasks
                // before it keep finish-date constraints.
                task.ASAP = true;

                group = createGroup(gantt, "Order H" + i.ToString(), granular);
                task = createTaskSimple(gantt, "Pressing" + i.ToString(), null, granular, 12, "PRESS", 1, group);
                task = createTaskSimple(gantt, "Laser cut" + i.ToString(), task, granular, 1, "LASER", 1, group, "MC");
                task = createTaskSimple(gantt, "Drilling" + i.ToString(), task, granular, 5, "DRILL", 1, group);
                task = createTaskSimple(gantt, "Painting" + i.ToString(), task, granular, 8, "PAINTSHOP", 1, group);

                // The Order H group is kept so the next group can be created with it as an extra
                // argument.
                GroupItem subgroup = group;

                group = createGroup(gantt, "Order X " + i.ToString(), granular, subgroup);
                // Order X's first task is chained to the last Order H task, not to null, so this
                // chain continues from Order H.
                task = createTaskSimple(gantt, "Metal works" + i.ToString(), task, granular, 6, "FORGE", 1, group);
                task = createTaskSimple(gantt, "Drilling" + i.ToString(), task, granular, 4, "DRILL", 1, group);
                task = createTaskSimple(gantt, "Pressing" + i.ToString(), task, granular, 4, "PRESS", 1, group);
                task = createTaskSimple(gantt, "Sawing" + i.ToString(), task, granular, 2, "SAW", 1, group);
                task = createTaskSimple(gantt, "Painting", task, granular, 6, "PAINTSHOP", 1, group);

                group = createGroup(gantt, "Order Y" + i.ToString(), granular);
                task = createTaskSimple(gantt, "Metal works" + i.ToString(), null, granular, 12, "FORGE", 1, group);
                task = createTaskSimple(gantt, "Pressing" + i.ToString(), task, granular, 12, "PRESS", 1, group);
                task = createTaskSimple(gantt, "Sawing" + i.ToString(), task, granular, 4, "SAW", 1, group);
                task = createTaskSimple(gantt, "Drilling" + i.ToString(), task, granular, 4, "DRILL", 1, group);
                task = createTaskSimple(gantt, "Painting" + i.ToString(), task, granular, 14, "PAINTSHOP", 1, group);

            }

            // Tasks are finalized only after all groups and chains exist. The following calls then
            // run in order on the complete task list: consistency, parameters, row arrangement,
            // item moves and recalculation.
            gantt.Tasks.FinalizeDeSerialization(gantt);

            gantt.FixConsistency();
            gantt.CalcParams();
            gantt.AutoArrangeRows();
            gantt.AutoMoveItems();
            gantt.RecalculateTasks();
            // This resumes the item layout suspended before resources were loaded.
            gantt.ResumeItemLayout();

            // The view is switched to the resource diagram and then back, so the gantt ends in
            // Gantt view.
            gantt.ViewMode = Gantt.ViewModes.ResourceDiagram;
            gantt.ViewMode = Gantt.ViewModes.Gantt;

            #endregion
        }
        
    }
}

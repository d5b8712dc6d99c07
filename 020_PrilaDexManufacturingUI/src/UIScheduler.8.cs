/*
 * Builds a KS.Gantt production schedule from XPO business objects loaded through uow, and creates
 * individual tasks on that chart. The two task factories differ in how resources are attached:
 * createTaskSimple takes a resource key and gives it a work item, while createTaskWithSkill gives
 * the task a skill-based work item and lets the control add resources from it. Both loaders follow
 * the same order: planning granularity and project, then calendars, then machine centers as
 * skills, then machines as resources through CreateResources. Each collection is finalized with
 * FinalizeDeSerialization before the chart arranges, moves and recalculates its items. The first
 * loader goes on to add tasks for the schedule's current order operations and machine allocations,
 * while LoadGanttData_xxx adds one group per production order instead.
 */
using System;
using System.Windows.Forms;
using DevExpress.Xpo;
using DevExpress.Data.Filtering;
using System.Drawing.Drawing2D;
using System.Drawing;
using KS.Gantt;
using KS.Gantt.Calendars;
using KS.Gantt.Constraints;
using PrilaDex.Manufacturing.UI.UITemplates;

namespace PrilaDex.Manufacturing.UI
{
    public partial class UIScheduler : UIBaseRibbonDoc
    {
        /// <summary>
        /// Item layout is suspended for the whole build and resumed only after the task is added,
        /// its resource bars are created and all tasks are recalculated. The task is fixed-duration
        /// in hours, gets a fresh GUID key and is marked as critical path. Its colours depend on
        /// taskstatus: completed is grey, in progress is green with backward-diagonal hatching, and
        /// any other state only turns hatching off.
        /// </summary>
        private TaskItem createTaskSimple(Gantt gantt, string taskname, TaskItem predecesor, Granularities granularity, int workhours, string resKey, int maxentity, GroupItem group, string calkey = "", TaskItem.TaskStates taskstatus = default)
        {
            TimeSpan ts = new TimeSpan();
            gantt.SuspendItemLayout();
            TaskItem newTask = new TaskItem(granularity);
            newTask.Visible = true;
            newTask.Text = taskname;
            newTask.Description = taskname;
            newTask.TaskType = TaskItem.TaskTypes.FixedDuration;
            newTask.DurationType = TaskItem.DurationTypes.Hour;
            newTask.Key = Guid.NewGuid().ToString();
            newTask.Status = taskstatus;
            newTask.IsCriticalPath = true;
            switch (taskstatus)
            {
                case TaskItem.TaskStates.Complited:
                    newTask.FormatStyle.BackgroundStyle.Color = Color.Gray;
                    break;
                case TaskItem.TaskStates.InProgress:
                    newTask.FormatStyle.BackgroundStyle.Color = Color.Green;
                    newTask.FormatStyle.BackgroundStyle.Hatch = true;
                    newTask.FormatStyle.BackgroundStyle.HatchStyle = HatchStyle.BackwardDiagonal;
                    break;
                default:
                    newTask.FormatStyle.BackgroundStyle.Hatch = false;
                    break;
            }

            // The TimeSpan is built as days 0 and hours workhours, and TimeSpan normalizes the
            // hours, so 30 work hours gives a duration of 1 day 6 hours.
            ts = new TimeSpan(0, workhours, 0, 0);
            newTask.Duration = ts;
            newTask.CalendarKey = calkey;
            newTask.ProjectCalendarCombinationMode = KS.Gantt.Calendars.CalendarCombinationModes.Intersection;
            if (group != null)
            {
                group.AddChild(newTask);
            }
            // With an empty resKey the task gets no resource and no work item, so maxentity is
            // then ignored. Otherwise the resource is looked up by key at a unit of 1, and the
            // work item copies the task text with both proposed and actual hours set to workhours.
            if (resKey != "")
            {
                newTask.AddResource(gantt.Resources[resKey], 1, true);
                WorkItem work = new WorkItem();
                work.Text = newTask.Text;
                work.Description = newTask.Description;
                work.ProposedWorkHours = workhours;
                work.WorkHours = workhours;
                work.MaxEntities = maxentity;
                newTask.Works.Add(work);
            }

            // The dependency points at the predecessor only through its Key string, so the
            // predecessor must keep that key for the finish-to-start link to resolve.
            if (predecesor != null)
            {
                TaskRelation tr = new TaskRelation();
                tr.TaskRelationType = TaskRelationTypes.FinishToStart;
                tr.DelayDurationType = TaskItem.DurationTypes.Hour;
                tr.TaskRelationMode = TaskRelationModes.Auto;
                tr.TaskKey = predecesor.Key;
                newTask.Dependencies.Add(tr);
            }

            // Default styling on add is switched off only around this AddTask so the colours set
            // above are kept. It is switched back on so later additions still get the default
            // style.
            gantt.Tasks.AssignDefaultFormatStyleOnAdd = false;
            gantt.AddTask(newTask);
            gantt.Tasks.AssignDefaultFormatStyleOnAdd = true;
            gantt.SelectNone();
            newTask.Selected = true;

            gantt.CreateResourceBars();
            gantt.RecalculateTasks();
            gantt.ResumeItemLayout();
            return newTask;
        }


        /// <summary>
        /// Builds an effort-driven, fixed-duration task whose resources come from its skill instead
        /// of being passed in. The work item, with its own GUID key, skill key and the skill object
        /// from gantt.Skills, must be in Works before AutoAddResourcesByWork, which adds resources
        /// by work. The task is recalculated before the predecessor link is added and before it is
        /// added to the chart. asap is copied to the task's ASAP flag.
        /// </summary>
        private TaskItem createTaskWithSkill(Gantt gantt, string taskname, TaskItem predecesor, Granularities granularity, int workhours, string resKey, string skillkey, int maxentity, GroupItem group, string calkey, TaskItem.TaskStates taskstatus, bool asap)
        {
            TimeSpan ts = new TimeSpan();
            TaskItem newTask = new TaskItem(granularity);
            newTask.Visible = true;
            newTask.Text = taskname;
            newTask.Description = taskname;
            newTask.TaskType = TaskItem.TaskTypes.FixedDurationEffortDriven;
            newTask.DurationType = TaskItem.DurationTypes.Hour;
            newTask.Status = taskstatus;
            // As in createTaskSimple, workhours becomes a TimeSpan of that many hours, so 10 gives
            // 10 hours.
            ts = new TimeSpan(0, workhours, 0, 0);
            newTask.Duration = ts;
            newTask.CalendarKey = calkey;
            newTask.ProjectCalendarCombinationMode = KS.Gantt.Calendars.CalendarCombinationModes.Intersection;
            newTask.ASAP = asap;

            if (group != null)
            {
                group.AddChild(newTask);
            }
            WorkItem workItem = new WorkItem();
            workItem.Key = Guid.NewGuid().ToString();
            workItem.Text = newTask.Text;
            workItem.Description = newTask.Description;
            workItem.ProposedWorkHours = workhours;
            workItem.WorkHours = workhours;
            workItem.MaxEntities = maxentity;
            workItem.SkillKey = skillkey;
            workItem.Skill = gantt.Skills[skillkey];
            newTask.Works.Add(workItem);
            gantt.ResumeItemLayout();
            newTask.AutoAddResourcesByWork();
            newTask.Recalculate(false);

            if (predecesor != null)
            {
                TaskRelation tr = new TaskRelation();
                tr.TaskRelationType = TaskRelationTypes.FinishToStart;
                tr.DelayDurationType = TaskItem.DurationTypes.Hour;
                tr.TaskRelationMode = TaskRelationModes.Auto;
                tr.TaskKey = predecesor.Key;
                newTask.Dependencies.Add(tr);
            }
            gantt.AddTask(newTask);
            gantt.CreateResourceBars();
            return newTask;
        }

        private void LoadGanttData_obecna_z_zielonym(Gantt gantt)
        {
            // The planning settings object with key "MAIN" supplies the granularity for both the
            // chart and the project.
            scheduleSettings = (Core.SystemObjects.ProductionSysPlanningSettings)uow.GetObjectByKey(typeof(Core.SystemObjects.ProductionSysPlanningSettings), "MAIN", true);
            Granularities granul = (Granularities)scheduleSettings.Granularity;
            gantt.Granularity = granul;
            clsProject project = new clsProject();

            // The project key is the current schedule's ID. Machine allocations below set their
            // ProjectKey from the schedule ID they belong to.
            project.Key = ((Core.Business.ProductionSchedule)MainObject).ID.ToString();
            project.Text = ((Core.Business.ProductionSchedule)MainObject).Description;
            project.Description = ((Core.Business.ProductionSchedule)MainObject).Description;
            project.GanttControl = gantt;
            project.Granularity = granul;
            project.DefaultTaskType = TaskItem.TaskTypes.FixedDurationEffortDriven;
            project.DefaultDurationType = TaskItem.DurationTypes.Hour;
            gantt.Project = project;
            Calendar calendar = null;
            XPCollection<Core.Business.ProductionCalendarTypes> cals = new XPCollection<Core.Business.ProductionCalendarTypes>(uow);
            foreach (Core.Business.ProductionCalendarTypes cal in cals)
            {
                calendar = new Calendar();
                // Calendar type ID 1 gets the Guid.Empty string as its key and no parent calendar.
                // Every other type is keyed by its ID and inherits from the chart's default
                // calendar.
                calendar.Key = cal.ID == 1 ? Guid.Empty.ToString() : cal.ID.ToString();
                calendar.InheritedCalendarKey = cal.ID == 1 ? null : gantt.DefaultCalendar.Key;
                calendar.Text = cal.Name;
                calendar.Description = "Kalendarz " + cal.Name;

                // All seven days, Sunday (0) to Saturday (6), are first made non-working, so only
                // days listed in the details become working days.
                for (DayOfWeek i = DayOfWeek.Sunday; i <= DayOfWeek.Saturday; i++)
                    calendar.SetWorkingDay(i, false);

                XPCollection<Core.Business.ProductionCalendarDetails> calds = new XPCollection<Core.Business.ProductionCalendarDetails>(uow,
                    CriteriaOperator.Parse("Calendar=" + cal.ID.ToString()));
                foreach (Core.Business.ProductionCalendarDetails calday in calds)
                {
                    // Sunday is mapped by name, so its WeekDay value does not need to be 0. Every
                    // other WeekDay value is cast by number and must match DayOfWeek, where Monday
                    // is 1 and Saturday is 6.
                    DayOfWeek day = calday.Day == Core.Enums.WeekDay.Sunday ? DayOfWeek.Sunday : (DayOfWeek)calday.Day;
                    calendar.SetWorkingDay(day, true);
                    // Now for every working day - set the working hours
                    double start = calday.StartTime.Hour + (double)calday.StartTime.Minute / 100;
                    double end = calday.EndTime.Hour + (double)calday.EndTime.Minute / 100;
                    calendar.AddWorkingHour(day, new KS.Gantt.Calendars.WorkingHour(start, end));
                }
                // When the list already holds this key, the new calendar is given the list and
                // copied over the existing entry, so that entry is updated in place rather than
                // added twice.
                if (gantt.CalendarList.ContainsKey(calendar.Key))
                {
                    calendar.CalendarList = gantt.CalendarList;
                    calendar.CopyTo(gantt.CalendarList.FindItemByKey(calendar.Key));
                }

                else
                    gantt.CalendarList.Add(calendar);
            }
            // Finalizing runs once, after every calendar type has been added or copied.
            gantt.CalendarList.FinalizeDeSerialization(gantt);
            //
            // Zasoby moja wersja na podstawie laczenia umiejetnosci i zasobow
            //
            gantt.SuspendItemLayout();
            // Each machine center becomes a skill keyed by its ID with Productivity 0. Existing
            // skills with the same key are overwritten through CopyTo.
            XPCollection<Core.Business.ProductionMachineCenter> skills = new XPCollection<Core.Business.ProductionMachineCenter>(uow);
            foreach (Core.Business.ProductionMachineCenter skill in skills)
            {
                SkillItem skillItem = new SkillItem();
                skillItem.Key = skill.ID.ToString();
                skillItem.Text = skill.Name;
                skillItem.Description = "Gniazdo " + skill.Name;
                skillItem.Productivity = 0;
                if (gantt.Skills.ContainsKey(skillItem.Key))
                    skillItem.CopyTo(gantt.Skills.FindItemByKey(skillItem.Key));
                else
                    gantt.Skills.Add(skillItem);
            }
            gantt.Skills.FinalizeDeSerialization(gantt);

            // Each machine becomes a resource keyed by its ID, labelled "Name (Code)". It is tied
            // to its machine center's ID and name, and to its own calendar's ID, or to an empty
            // string when the machine has no calendar.
            XPCollection<Core.Business.ProductionMachine> machines = new XPCollection<Core.Business.ProductionMachine>(uow);
            foreach (Core.Business.ProductionMachine mach in machines)
            {
                CreateResources(gantt,
                    mach.ID.ToString(),
                    mach.Name + " (" + mach.Code + ")",
                    granul,
                    mach.Calendar != null ? mach.Calendar.ID.ToString() : "",
                    mach.MachineCenter.ID.ToString(),
                    mach.MachineCenter.Name);
            }
            gantt.Resources.FinalizeDeSerialization(gantt);
            gantt.CreateResourceBars();
            gantt.ResumeItemLayout();


            TaskItem zadania = null;
            // One AddTaskToGantt call is made for every current order operation of the schedule.
            // Only the last result stays in zadania.
            foreach (Core.Business.ProductionOrderOperation w in ((Core.Business.ProductionSchedule)MainObject).ProductionCurrentOrderOperations)
            {
                zadania = AddTaskToGantt(gantt, w);
            }

            // Przydzial zasobow do zadan
            XPCollection<Core.Business.ProductionMachineAllocation> machAlocs = new XPCollection<Core.Business.ProductionMachineAllocation>(uow);
            foreach (Core.Business.ProductionMachineAllocation machAloc in machAlocs)
            {
                ResourceItem machRes = gantt.Resources.FindItemByKey(machAloc.Machine.ID.ToString());
                if (machRes != null)
                {
                    ResourceAllocation ralloc = new ResourceAllocation();

                    // The allocation refers to its task only by the order line ID string and to
                    // its project by the schedule ID. It copies the start date, end date and unit,
                    // with unit cast to double.
                    ralloc.TaskKey = machAloc.OrderLine.ID.ToString();
                    ralloc.TaskCalendarKey = null;
                    ralloc.TaskCalendarCombinationMode = CalendarCombinationModes.Union;
                    ralloc.ProjectKey = machAloc.Schedule.ID.ToString();
                    ralloc.StartDate = machAloc.StartDate;
                    ralloc.EndDate = machAloc.EndDate;
                    ralloc.Unit = (double)machAloc.Unit;
                    machRes.ResourceAllocations.Add(ralloc);
                }

            }

            // Groups and tasks are finalized only after all resources and allocations exist.
            // Consistency fixing, parameter calculation, row arrangement, item moves and task
            // recalculation then run before layout resumes.
            gantt.Groups.FinalizeDeSerialization(gantt);
            gantt.Tasks.FinalizeDeSerialization(gantt);

            gantt.FixConsistency();
            gantt.CalcParams();
            gantt.AutoArrangeRows();
            gantt.AutoMoveItems();
            gantt.RecalculateTasks();
            gantt.ResumeItemLayout();
            // The view mode is set to Chart and then to GanttChart, so the control ends in
            // GanttChart mode.
            gantt.ViewMode = Gantt.ViewModes.Chart;
            gantt.ViewMode = Gantt.ViewModes.GanttChart;

        }


        private void LoadGanttData_xxx(Gantt gantt)
        {
            // A fixed granularity value is used here instead of the planning settings. The project
            // gets a new GUID key on every call and carries no schedule text.
            Granularities granul = (Granularities)0x30;
            gantt.Granularity = granul;
            clsProject project = new clsProject();
            project.Key = Guid.NewGuid().ToString();
            project.GanttControl = gantt;
            project.Granularity = granul;
            project.DefaultDurationType = TaskItem.DurationTypes.Hour;
            gantt.Project = project;
            Calendar calendar = null;
            XPCollection<Core.Business.ProductionCalendarTypes> cals = new XPCollection<Core.Business.ProductionCalendarTypes>(uow);
            foreach (Core.Business.ProductionCalendarTypes cal in cals)
            {
                // Unlike the first loader, every calendar type here inherits from the default
                // calendar and is keyed by its ID, including type 1.
                calendar = new Calendar();
                calendar.InheritedCalendarKey = gantt.DefaultCalendar.Key;
                calendar.Key = cal.ID.ToString();
                calendar.Text = cal.Name;
                calendar.Description = "Kalendarz " + cal.Name;

                for (DayOfWeek i = DayOfWeek.Sunday; i <= DayOfWeek.Saturday; i++)
                    calendar.SetWorkingDay(i, false);

                // Details are filtered on the CalendarID property, and days and times use the same
                // mapping and hour.minute encoding as in the first loader, so 8:15 becomes 8.15.
                XPCollection<Core.Business.ProductionCalendarDetails> calds = new XPCollection<Core.Business.ProductionCalendarDetails>(uow,
                    CriteriaOperator.Parse("CalendarID=" + cal.ID.ToString())
                    );
                foreach (Core.Business.ProductionCalendarDetails calday in calds)
                {
                    DayOfWeek day = calday.Day == Core.Enums.WeekDay.Sunday ? DayOfWeek.Sunday : (DayOfWeek)calday.Day;
                    calendar.SetWorkingDay(day, true);
                    // Teraz dla kazdego dnia roboczego ustaw przedzial czasowy
                    double start = calday.StartTime.Hour + (double)calday.StartTime.Minute / 100;
                    double end = calday.EndTime.Hour + (double)calday.EndTime.Minute / 100;
                    calendar.AddWorkingHour(day, new KS.Gantt.Calendars.WorkingHour(start, end));
                }
                // A calendar whose key already exists is copied over the existing entry instead of
                // being added again.
                if (gantt.CalendarList.ContainsKey(calendar.Key))
                {
                    calendar.CalendarList = gantt.CalendarList;
                    calendar.CopyTo(gantt.CalendarList.FindItemByKey(calendar.Key));
                }

                else
                    gantt.CalendarList.Add(calendar);
            }
            gantt.CalendarList.FinalizeDeSerialization(gantt);
            //
            // Zasoby moja wersja na podstawie laczenia umiejetnosci i zasobow
            //
            gantt.SuspendItemLayout();
            // Skills are built from machine centers exactly as in the first loader.
            XPCollection<Core.Business.ProductionMachineCenter> skills = new XPCollection<Core.Business.ProductionMachineCenter>(uow);
            foreach (Core.Business.ProductionMachineCenter skill in skills)
            {
                SkillItem skillItem = new SkillItem();
                skillItem.Key = skill.ID.ToString();
                skillItem.Text = skill.Name;
                skillItem.Description = "Gniazdo " + skill.Name;
                skillItem.Productivity = 0;
                if (gantt.Skills.ContainsKey(skillItem.Key))
                    skillItem.CopyTo(gantt.Skills.FindItemByKey(skillItem.Key));
                else
                    gantt.Skills.Add(skillItem);
            }
            gantt.Skills.FinalizeDeSerialization(gantt);

            XPCollection<Core.Business.ProductionMachine> machines = new XPCollection<Core.Business.ProductionMachine>(uow);
            foreach (Core.Business.ProductionMachine mach in machines)
            {
                // Every machine is given calendar.Key, which here holds the key of the last
                // calendar type built in the loop above.
                CreateResources(gantt,
                    mach.ID.ToString(),
                    mach.Name + " (" + mach.Code + ")",
                    granul,
                    calendar.Key,
                    mach.MachineCenter.ID.ToString(),
                    mach.MachineCenter.Name);
            }
            gantt.Resources.FinalizeDeSerialization(gantt);

            // Create Tasks (Groups)
            GroupItem groupi = null;
            // One group per production order is created, labelled "Order " plus its document
            // number. Each createGroup call also receives the group created just before it. No
            // tasks are added by this loader.
            XPCollection<Core.Business.ProductionOrder> orders = new XPCollection<Core.Business.ProductionOrder>(uow);
            foreach (Core.Business.ProductionOrder order in orders)
            {
                groupi = createGroup(gantt, "Order " + order.DocNumber, granul, groupi);
            }
            gantt.Groups.FinalizeDeSerialization(gantt);

            // After layout resumes, items are auto-moved twice, once through LayoutLogic on the
            // task collection and once through the chart, and then the tasks are recalculated.
            gantt.AutoArrangeRows();
            gantt.CalcParams();
            gantt.ResumeItemLayout();
            gantt.ViewMode = Gantt.ViewModes.GanttChart;
            gantt.LayoutLogic.AutoMoveItems(gantt.Tasks);

            gantt.AutoMoveItems();
            gantt.RecalculateTasks();
        }
    }
}

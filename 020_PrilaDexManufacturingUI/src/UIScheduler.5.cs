/*
 * Builds a production Gantt chart from persisted data, using the plan's session when a plan is
 * open and the form's unit of work otherwise. LoadGanttData works in a fixed order: planning
 * settings, the project, work calendars, machine-center skills and machine resources, then tasks
 * and machine allocations, then a final recalculation and layout. Tasks come from the plan's
 * operation lines, or from the schedule's unfinished order operations when there is no plan.
 * AddAllocationToGanttData hangs each allocation on its machine resource, and Gantt_UndoRedoCalled
 * recomputes those allocations after undo or redo.
 */
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using KS.Gantt;
using KS.Gantt.Calendars;
using PrilaDex.Manufacturing.Core.Business;
using PrilaDex.Manufacturing.Core.Enums;
using PrilaDex.Manufacturing.Core.SystemObjects;
using PrilaDex.Manufacturing.UI.Schedule;
using PrilaDex.Manufacturing.UI.UI;
using PrilaDex.Manufacturing.UI.UITemplates;
using System;
using System.Windows.Forms;
using Task = KS.Gantt.TaskItem;

namespace PrilaDex.Manufacturing.UI {
    public partial class UIScheduler : UIBaseRibbonDoc {

		private void LoadGanttData(Gantt gantt)
		{
			// With ID "0" and no plan there is nothing to show, so the chart is left untouched.
			if (ID == "0" && PlanObject == null)
				return;

			#region Odczytanie parametrów planowania
			// Runs before the try block, so a failure while reading the "MAIN" settings reaches
			// the caller instead of the error dialog.
			scheduleSettings = (ProductionSysPlanningSettings)(PlanObject != null ? PlanObject.Session.GetObjectByKey(typeof(ProductionSysPlanningSettings), "MAIN", true) : uow.GetObjectByKey(typeof(ProductionSysPlanningSettings), "MAIN", true));
			// The stored value is cast directly, so its numbers must match the chart's granularity
			// enum.
			var granularity = (KS.Gantt.Granularities)scheduleSettings.Granularity;
			gantt.Granularity = granularity;

			#endregion
			try
			{
				#region Harmonogram
				// Harmonogram
				clsProject MyProject = new clsProject();

				MyProject.Key = ((Core.Business.ProductionSchedule)MainObject).ID.ToString();
				MyProject.Text = ((Core.Business.ProductionSchedule)MainObject).Description;
				MyProject.Description = ((Core.Business.ProductionSchedule)MainObject).Description;

				MyProject.Granularity = granularity;

				if (PlanObject != null)
				{
                    MyProject.StartDate = PlanObject.StartDate;
					// An end not after the start becomes start plus one day, so a plan that starts
					// and ends on the same day still gets a one-day span.
					MyProject.EndDate = (PlanObject.EndDate > PlanObject.StartDate) ? PlanObject.EndDate : PlanObject.StartDate.AddDays(1);
				}
				else
				{
					// A schedule with no stored dates runs from today to tomorrow.
					MyProject.StartDate = MainObject.StartDate ?? DateTime.Today;
					MyProject.EndDate = MainObject.EndDate ?? DateTime.Today.AddDays(1);
				}

				MyProject.ShowPriorityIcons = false;

				MyProject.DefaultTaskType = Task.TaskTypes.Normal;
				MyProject.DefaultDurationType = Task.DurationTypes.Days;

				#endregion

				#region Ustawienia

				// The project is finalized against the chart before it is assigned, and the
				// undo/redo handler is attached first.
				MyProject.FinalizeDeSerialization(gantt);
				gantt.UndoRedoCalled += new EventHandler(Gantt_UndoRedoCalled);
				gantt.Project = MyProject;

				#endregion

				#region Inicjalizacja właściwości wykresu

				// Ustawienie właściwości wykresu

				gantt.BarTooltips = Gantt.TooltipDisplayOptions.DateTime | Gantt.TooltipDisplayOptions.Tasks;	
				gantt.ItemTooltip += new Gantt.ItemTooltipEventHandler(Gantt_ItemTooltip);
				gantt.ItemTextDisplay = Gantt.ItemTextDisplayModes.RightOrLeft;
				gantt.RandomBarColors = false;
				gantt.AllowItemAddNew = false;
				gantt.AllowItemDelete = false;
				gantt.AllowItemResize = false;
				gantt.AllowDrop = false;
				#endregion

				#region Definicja kalendarzy

				// kalendarze
				KS.Gantt.Calendars.Calendar calendar = null;

				// Every calendar type is loaded; the default-calendar choice below only changes
				// keys and captions.
				var list = new XPCollection<ProductionCalendarTypes>((PlanObject != null) ? PlanObject.Session : uow);
				// When the plan type names a default calendar, only its ID is kept here. Otherwise
				// the chart's built-in calendar becomes 24/7 and DefaultCalendarId keeps whatever
				// value the field already held.
				if (PlanObject != null && PlanObject.PlanType != null && PlanObject.PlanType.DefaultCalendar != null)
					DefaultCalendarId = PlanObject.PlanType.DefaultCalendar.ID;
				else
				{
					calendar = gantt.DefaultCalendar;
					calendar.Text = "24/7 (domyślny)";
					calendar.Description = "Kalendarz 24/7 (domyślny)";
					// DayOfWeek runs from Sunday (0) to Saturday (6), so this covers all seven
					// days.
					for (DayOfWeek day = DayOfWeek.Sunday; day <= DayOfWeek.Saturday; day++)
					{
						calendar.SetWorkingDay(day, true);
						calendar.ClearWorkingHours(day);
						calendar.AddWorkingHour(day, new WorkingHour(0, 24));
					}
				}

				foreach (var current in list)
				{
					calendar = new KS.Gantt.Calendars.Calendar();

					// The plan's default calendar takes the empty-GUID key, so it is merged below
					// into any calendar already stored under that key.
					calendar.Key = current.ID != DefaultCalendarId ? current.ID.ToString() : Guid.Empty.ToString();

					// Other calendars inherit from the chart's default calendar; the plan default
					// inherits from none.
					calendar.InheritedCalendarKey = current.ID == DefaultCalendarId ? null : gantt.DefaultCalendar.Key;
					calendar.Text = current.Name + ((current.ID == DefaultCalendarId) ? " (domyślny dla planu)" : string.Empty);
					calendar.Description = "Kalendarz " + current.Name;
					// Every day starts as non-working, and only days with a detail row become
					// working days.
					for (DayOfWeek day = DayOfWeek.Sunday; day <= DayOfWeek.Saturday; day++)
						calendar.SetWorkingDay(day, false);
					
					var calendarDetails = new XPCollection<ProductionCalendarDetails>((PlanObject != null) ? PlanObject.Session : uow, CriteriaOperator.Parse("Calendar=" + current.ID.ToString()));
					foreach (var calendarDetail in calendarDetails)
					{
						DayOfWeek day;
						// Sunday is mapped explicitly; every other WeekDay is cast as a number, so
						// Monday to Saturday must equal DayOfWeek's values 1 to 6.
						if (calendarDetail.Day == Core.Enums.WeekDay.Sunday)
							day = DayOfWeek.Sunday;
						else
							day = (DayOfWeek)calendarDetail.Day;
						calendar.SetWorkingDay(day, true);
						// Times become fractional hours: 7:30 gives 7.5 and 15:45 gives 15.75.
						var hourOpen = calendarDetail.StartTime.Hour + (calendarDetail.StartTime.Minute / 60d);
						var hourEnd = calendarDetail.EndTime.Hour + (calendarDetail.EndTime.Minute / 60d);
						calendar.AddWorkingHour(day, new WorkingHour(hourOpen, hourEnd));
					}

					var calendarExceptions = new XPCollection<ProductionCalendarExceptions>((PlanObject != null) ? PlanObject.Session : uow, CriteriaOperator.Parse("Calendar=" + current.ID.ToString()));
					foreach (var calendarException in calendarExceptions)
					{
						// Machine-specific exceptions are skipped; only exceptions that apply to
						// the whole calendar are added here.
						if ((calendarException.Machine != null))
							continue;
						AddCalendarException(calendar, calendarException);
					}
					
					// An existing key is updated by copying onto the stored object, which keeps
					// references to it valid; a new key is added.
					if (gantt.CalendarList.ContainsKey(calendar.Key))
					{
						calendar.CalendarList = gantt.CalendarList;
						calendar.CopyTo(gantt.CalendarList.FindItemByKey(calendar.Key));
					}
					else
						gantt.CalendarList.Add(calendar);

				}
				// Finalized once, after every calendar is in the list.
				gantt.CalendarList.FinalizeDeSerialization(gantt);
				#endregion

				#region Definicja słowników
				// zasoby
				gantt.SuspendItemLayout();
				
				// Skills

				var machineCenters = new XPCollection<ProductionMachineCenter>(PlanObject != null ? PlanObject.Session : uow);
				foreach (var machineCenter in machineCenters)
				{
					// Each machine center becomes a skill keyed by its ID, upserted in the same
					// way as the calendars.
					SkillItem skill = new SkillItem();
					skill.Key = machineCenter.ID.ToString();
					skill.Text = machineCenter.Name;
					skill.Description = "Gniazdo " + machineCenter.Name;
					skill.Productivity = 0.0;
					if (gantt.Skills.ContainsKey(skill.Key))
					{
						skill.CopyTo(gantt.Skills.FindItemByKey(skill.Key));
					}
					else
						gantt.Skills.Add(skill);
				}

				// Finalized once, after every skill is in the list.
				gantt.Skills.FinalizeDeSerialization(gantt);

				#region Resources

				var machines = new XPCollection<Core.Business.ProductionMachine>(PlanObject != null ? PlanObject.Session : uow);
				foreach (var machine in machines)
				{
					// Resources are keyed by the machine ID string, which is the key
					// AddAllocationToGanttData looks up. A missing calendar or center is passed as
					// an empty string.
					CreateResources(gantt, machine.ID.ToString(), machine.Name + " (" + machine.Code + ")", granularity, ((machine.Calendar != null) ? machine.Calendar.ID.ToString() : ""), ((machine.MachineCenter != null)  ? machine.MachineCenter.ID.ToString() : ""), ((machine.MachineCenter != null) ? machine.MachineCenter.Name : ""));
				}

				gantt.Resources.FinalizeDeSerialization(gantt);

				#endregion

				#endregion

				#region Ładowanie danych
				if (PlanObject != null)
				{
					foreach (ProductionPlanDetail planDetail in PlanObject.ProductionPlanDetails)
					{
                        // Only operations of the plan are shown on the chart.
                        if (planDetail.PositionType != PositionType.Operation)
                            continue;
						// The returned task is not used here; the task is added to the chart by
						// the call itself.
						Task task = AddTaskToGantt(gantt, planDetail);
					}
				}
				else
				{
					// Without a plan, done and cancelled operations are left off the chart.
					foreach (ProductionOrderOperation orderOperation in ((Core.Business.ProductionSchedule)MainObject).ProductionCurrentOrderOperations)
					{
						if (orderOperation.OperationStatus == OperationStatus.Done || orderOperation.OperationStatus == OperationStatus.Cancelled)
							continue;
						Task task = AddTaskToGantt(gantt, orderOperation);
					}
				}

				XPCollection<ProductionMachineAllocation> machineAllocations;
				// For an unsaved plan (ID 0) every allocation is read; otherwise allocations
				// belonging to the current schedule are filtered out.
				if (PlanObject != null && PlanObject.ID == 0)
					machineAllocations = new XPCollection<ProductionMachineAllocation>(PlanObject != null ? PlanObject.Session : uow);
				else
					machineAllocations = new XPCollection<ProductionMachineAllocation>(PlanObject != null ? PlanObject.Session : uow, CriteriaOperator.Parse("Schedule<>" + ((Core.Business.ProductionSchedule)MainObject).ID.ToString()));

				foreach (ProductionMachineAllocation machineAllocation in machineAllocations)
				{
					if (machineAllocation.Schedule == null)
						continue;

					// Main-schedule allocations (schedule ID 0) that come from a plan whose
					// ValidTo is before today are dropped.
					if (machineAllocation.Schedule.ID == 0 && machineAllocation.PlanDetail != null && machineAllocation.PlanDetail.Plan.ValidTo < DateTime.Today)
						continue;

					// Allocations of other schedules are dropped once their order operation is
					// done or cancelled.
					if (machineAllocation.Schedule.ID != 0 && machineAllocation.OrderLine != null && (machineAllocation.OrderLine.OperationStatus == OperationStatus.Done || machineAllocation.OrderLine.OperationStatus == OperationStatus.Cancelled))
						continue;
					
					AddAllocationToGanttData(gantt, machineAllocation);
				}

				// Groups and tasks are finalized only after all tasks and allocations are added.
				// Consistency is then fixed, dates recalculated and items moved before rows are
				// arranged and layout resumes.
				gantt.Groups.FinalizeDeSerialization(gantt);
				gantt.Tasks.FinalizeDeSerialization(gantt);
				gantt.FixConsistency();				
				gantt.Tasks.Recalculate(true);
				gantt.AutoMoveItems();

				gantt.AutoArrangeRows();
				gantt.UpdateResourceAllocations();
				gantt.ResumeItemLayout();
				gantt.ZoomToFit();
				gantt.Refresh();

				((DevExpress.XtraTreeList.TreeList)dxucGantt.ganttControl1).DataSource = ucGantt1.gantt1.Tasks;

				#endregion
			}
			catch (Exception e)
			{
				// Any error stops the load at the failing step and shows the exception message in
				// a dialog.
				UIErrorMessage frm = new UIErrorMessage("Błąd podczasładowania danych na wykres.", e.Message, "Błąd", MessageBoxIcon.Hand);
				frm.ShowDialog();
			}			
		}

		/// <summary>
		/// Uses ucGantt1.gantt1 rather than the sender, and ignores any exception.
		/// </summary>
		private void Gantt_UndoRedoCalled(object sender, EventArgs e)
		{
			try
			{
				ucGantt1.gantt1.UpdateResourceAllocations();
                ucGantt1.gantt1.Refresh();
			}
			catch (Exception) { }
		}

		/// <summary>
		/// Adds one machine allocation to the resource of its machine. Only an allocation that
		/// belongs to this schedule is tied to a task; any other allocation still adds load and is
		/// also listed as text.
		/// </summary>
		private void AddAllocationToGanttData(Gantt gantt, ProductionMachineAllocation allocation)
		{
			// && binds tighter than ||, so this passes for any allocation with a non-zero schedule
			// ID, or for one whose order operation exists and is neither done nor cancelled.
			if (allocation.Schedule.ID != 0 || allocation.OrderLine != null && allocation.OrderLine.OperationStatus != OperationStatus.Done && allocation.OrderLine.OperationStatus != OperationStatus.Cancelled)
			{
				// With no machine, or a machine that has no resource, nothing is added.
				ResourceItem rs = allocation.Machine != null ? gantt.Resources.FindItemByKey(allocation.Machine.ID.ToString()) : null;
				if (rs != null)
				{
					ResourceAllocation ra = new ResourceAllocation();
					// For an unsaved plan this is always false, so every allocation goes to the
					// text branch.
					if (PlanObject != null && PlanObject.ID == 0 ? false : allocation.Schedule.ID == ((ProductionSchedule)MainObject).ID)
					{
						// Schedule 0 links to the order operation task, other schedules to the
						// plan detail task; if neither matches, TaskKey stays unset.
						if (allocation.Schedule.ID == 0 && allocation.OrderLine != null)
							ra.TaskKey = allocation.OrderLine.ID.ToString();
						else if (allocation.Schedule.ID != 0 && allocation.PlanDetail != null)
							ra.TaskKey = allocation.PlanDetail.ID.ToString();
						ra.ProjectKey = allocation.Schedule.ID.ToString();
					}
					else
					{
						// Allocations from other schedules are appended as one text line each to
						// the resource's "ObceAlokacje" property.
						string curText = rs.ContainsProperty("ObceAlokacje") ? rs.GetProperty("ObceAlokacje").ToString() : "";
						ProductionOperation _operation = allocation.OrderLine != null ? allocation.OrderLine.Operation : allocation.PlanDetail.Operation;
						// Keeps the first 16 characters of each formatted date; with a yyyy-MM-dd
						// HH:mm:ss format that is the date plus hours and minutes.
						curText += allocation.StartDate.ToString().Substring(0, 16) + " - " + allocation.EndDate.ToString().Substring(0, 16);
						curText += " " + _operation.OperationName + " (" + _operation.OperationCode + ")";
						curText += " - zlecenie " + (allocation.OrderLine != null ? allocation.OrderLine.Order.DocNumber : allocation.PlanDetail.Parent.Item.ItemName + " (" + allocation.PlanDetail.Parent.Item.ItemCode + ")");
						// Schedule 0 is described as the main schedule, any other by its plan
						// description, and each entry ends with a newline.
						curText += (allocation.Schedule.ID == 0 ? " z harmonogramu głównego" : " z planu " + allocation.Schedule.Description) + "\n";
						rs.SetProperty("ObceAlokacje", curText);
					}

					// Both branches reach this point, so allocations from other schedules still
					// count toward the resource's load.
					ra.StartDate = allocation.StartDate;
					ra.EndDate = allocation.EndDate;
					ra.Unit = (double)allocation.Unit;
					rs.ResourceAllocations.Add(ra);

					// kontrola okresu pracy na gnieździe
					if (rs.StartDate > allocation.StartDate)
						rs.StartDate = allocation.StartDate;
					// Widens the resource's period so it covers the allocation.
					if (rs.EndDate < allocation.EndDate)
						rs.EndDate = allocation.EndDate;

				}
			}
        }
        /// <summary>
        /// Turns a task state into the Polish label shown to users; any state without a case gives
        /// an empty string.
        /// </summary>
        string StatusPL(TaskItem.TaskStates status)
        {
            string tmp = "";
            switch (status)
            {
                case TaskItem.TaskStates.NotStarted:
                    tmp = "Zaplanowana";
                    break;
                case TaskItem.TaskStates.InProgress:
                    tmp = "Rozpoczęta";
                    break;
                case TaskItem.TaskStates.Failed:
                    tmp = "Zatrzymana";
                    break;
                case TaskItem.TaskStates.Cancelled:
                    tmp = "Anulowana";
                    break;
                case TaskItem.TaskStates.Complete:
                    tmp = "Zakończona";
                    break;
                default:
                    break;
            }
            return tmp;
        }
    }
}

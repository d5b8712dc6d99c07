/*
 * Sets up the production scheduling form once it has loaded: it picks read-only or edit mode from
 * rights and locks and attaches the schedule script. It also feeds the Gantt chart with item
 * styles, date buffers, menu state, XML import and export, and solver weights. The creation
 * helpers build the chart's content. CreateResources makes machine resources whose calendars are
 * cloned and patched through AddCalendarException, and CreateGroup and CreateTask add groups and
 * tasks, binding each task's work item to its machine or to a skill from OneMachineSkill. Many
 * methods branch on PlanObject: with a plan, dates start from the plan's start date and data comes
 * from the plan's session; without one they use today and uow. The remaining helpers check tasks
 * and resources and round delays and work hours to the chart's granularity.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using PrilaDex.Manufacturing.Module;

namespace PrilaDex.Manufacturing.UI
{
    public partial class UIScheduler : UITemplates.UIBaseRibbonDoc
    {
        /// <summary>
        /// Decides ReadOnlyMode and then loads and starts the schedule script, so the mode is
        /// already known when the script's FormLoaded runs.
        /// </summary>
        public override void AfterLoad()
        {
            // Without a plan, edit mode needs all four conditions: the form itself is not
            // read-only, the user has the edit right, no production order lock exists and no plan
            // schedule lock exists. Failing any one of them gives read-only mode.
            if (PlanObject == null)
            {
                //jeżeli harmonogram nie jest wyświetlany na poziomie planu, wtedy harmonogram w trybie edycji dostępny będzie tylko
                //przy nie zablokowanym Gantcie i jeżeli są prawa do modyfikacji i nie ma założonych blokad zleceń
                if (!this.FormReadOnly) MasterScheduleEditRight = Core.Services.SystemService.GetRight(Core.Enums.RightObjectType.Form, this.Name, "FormEditMasterSchedule");
                bProductionOrderLockExists = Core.Globals.CheckLockExists("ProductionOrder");
                // MasterScheduleEditRight is only fetched when the form is editable, but the
                // !FormReadOnly test comes first, so a stale right value is never read here.
                if (!this.FormReadOnly && MasterScheduleEditRight == Core.Enums.ControlRights.fromUserRight && bProductionOrderLockExists == false && !bPlanScheduleLockExists)
                {
                    this.ReadOnlyMode = false;
                }
                else
                {
                    this.ReadOnlyMode = true;
                }
            }
            else
            {
                //dla produkcji kolidujące ze sobą harmonogramy mogą występować, należy je sprawdzać
                if (Core.Globals.CheckLockExistsWithOutKeyValue("ProductionSchedule", this.ID))
                {
                    // With a plan, only a colliding schedule lock forces read-only mode; otherwise
                    // ReadOnlyMode keeps whatever value it had before this method.
                    this.ReadOnlyMode = true;
                }
            }

            // The script may be null, so FormLoaded is only called through the null-conditional
            // operator.
            Script = _scriptProvider.GetScript(new Core.Services.Scripting.Builders.ProductionScheduleScriptBuilder(), true);
            // A failing script shows an error dialog instead of propagating, so the form still
            // opens.
            try
            {
                Script?.FormLoaded(this);
            }
            catch (Exception exc)
            {
                var messageBox = new UI.UIErrorMessage("Błąd podczas wykonywania skryptu.", exc.Message, "Błąd", MessageBoxIcon.Error);
                messageBox.ShowDialog();
            }
        }

        /// <summary>
        /// Task items and group items get their own style setters; any other item type is drawn
        /// unchanged.
        /// </summary>
        private void Gantt1_BeforeDrawItem(object sender, KS.Gantt.GanttItemDrawEventArgs e)
        {
            if (e.Item.ItemType == KS.Gantt.GanttItemType.Task)
            {
                SetTaskFormatStyte((KS.Gantt.TaskItem)e.Item);
            }
            else if (e.Item.ItemType == KS.Gantt.GanttItemType.Group)
            {
                SetGroupFormatStyte((KS.Gantt.GroupItem)e.Item);
            }
        }

        /// <summary>
        /// The chart reports its date range with DateTime.MaxValue and DateTime.MinValue as
        /// extremes, so the buffers are only recomputed once both bounds hold real dates.
        /// </summary>
        private void Gantt1_MinMaxDateChanged(object sender, EventArgs e)
        {
            //# powodowana wyjątkami, należy dobrać min i max wymiary ekranu dot. granularności
            if (ucGantt1.gantt1.MinDate != DateTime.MaxValue && ucGantt1.gantt1.MaxDate != DateTime.MinValue)
            {
                DateTime dataPoczatkowa;
                // The reference day is the plan's start date, or tomorrow when there is no plan.
                if (this.PlanObject != null)
                {
                    dataPoczatkowa = PlanObject.StartDate.Date;
                }
                else
                {
                    dataPoczatkowa = DateTime.Today.AddDays(1);
                }
                DateTime dataTasku = ucGantt1.gantt1.MinDate.Date;

                //wyliczenie na jak duży bufor pozwolić wstecz
                if (dataTasku > dataPoczatkowa)
                {
                    // Counts whole days from the reference day up to the earliest task day. For
                    // example, a reference of tomorrow and an earliest task three days after
                    // tomorrow gives three loop passes and a 3-day buffer before the tasks; an
                    // earliest task on or before the reference gives 0.
                    int dniBufora = 0;
                    while (dataTasku > dataPoczatkowa)
                    {
                        dataPoczatkowa = dataPoczatkowa.AddDays(1);
                        dniBufora++;
                    }
                    ucGantt1.gantt1.ShowDaysBeforeTasksStart = dniBufora;
                }
                else
                    ucGantt1.gantt1.ShowDaysBeforeTasksStart = 0;

                // The buffer after the last task is a fixed 30 days, whatever the task range.
                ucGantt1.gantt1.ShowDaysAfterTasksEnd = 30;
            }
        }

        #region Obsługa menu

        /// <summary>
        /// Refreshes the master schedule ribbon only when the form is not tied to a plan; the plan
        /// handler below covers the opposite case, so only one of the two acts on each state
        /// change.
        /// </summary>
        private void UIScheduler_StateChangeForMenuMaster(Core.Enums.ObjectState State, ref bool cancel)
        {
            if (PlanObject == null)
            {
                PrilaDex.Manufacturing.UI.Menu.Plan.MasterScheduleUpdateMenu.MenuMasterScheduleUpdate(ref RibbonControlDoc, bReadOnlyMode);
            }
        }

        /// <summary>
        /// The third argument is true only when the form is editable and the Gantt has changes.
        /// </summary>
        private void UIScheduler_StateChangeForMenuPlan(Core.Enums.ObjectState State, ref bool cancel)
        {
            if (PlanObject != null)
            {
                PrilaDex.Manufacturing.UI.Menu.Plan.PlanScheduleUpdateMenu.MenuPlanScheduleUpdate(ref RibbonControlDoc, bReadOnlyMode, !bReadOnlyMode && bChangesWasMadeOnGantt);
            }
        }

        /// <summary>
        /// Opens the script editor modally and only swaps in the new script after the window
        /// closes.
        /// </summary>
        private void ShowScriptingWindow()
        {
            var scriptVm = new WPF.ViewModel.ScriptingViewModel<Core.Scripting.IScheduleScript>(new Core.Services.Scripting.Builders.ProductionScheduleScriptBuilder());
            var editWindow = new WPF.Views.ScriptingView(scriptVm);
            // MainObject must be a ProductionSchedule, or this cast throws before the editor
            // opens.
            scriptVm.Context = (Core.Business.ProductionSchedule)MainObject;
            editWindow.ShowDialog();

            var script = scriptVm.CompiledScript;
            // A null compiled script leaves the current Script in place. A new script is bound to
            // the same schedule that served as its editing context.
            if (script != null)
            {
                Script = script;
                Script.Schedule = (Core.Business.ProductionSchedule)MainObject;
            }
        }

        /// <summary>
        /// Writes the chart's data to a user-chosen XML file; a cancelled dialog exports nothing.
        /// </summary>
        private void MnuExportAsXML_Click()
        {
            string fileToExport = "";
            var saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            saveFileDialog1.Title = "Eksportuj dane do XML";
            saveFileDialog1.Filter = "XML Files (*.xml)|*.xml";
            saveFileDialog1.FilterIndex = 1;
            saveFileDialog1.DefaultExt = ".xml";
            saveFileDialog1.FileName = "";
            // The dialog is disposed on both the cancel path and the success path; only the file
            // name is kept.
            if (saveFileDialog1.ShowDialog(this) != DialogResult.OK)
            {
                saveFileDialog1.Dispose();
                return;
            }
            fileToExport = saveFileDialog1.FileName;
            saveFileDialog1.Dispose();
            // Repaints the form after the dialog closes, before serialization starts.
            this.Update();
            // Serialization errors are shown as a plain message box and are not rethrown.
            try
            {
                ucGantt1.gantt1.SerializeDataXML(fileToExport);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Loads chart data from one existing XML file picked by the user.
        /// </summary>
        private void MnuImportFromXML_Click()
        {
            string fileToImport;
            var openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            openFileDialog1.Title = "Import danych z pliku XML";
            openFileDialog1.Filter = "XML Files (*.xml)|*.xml";
            openFileDialog1.CheckFileExists = true;
            openFileDialog1.Multiselect = false;
            openFileDialog1.DereferenceLinks = true;
            openFileDialog1.FilterIndex = 1;
            openFileDialog1.FileName = "";
            if (openFileDialog1.ShowDialog(this) != DialogResult.OK)
            {
                openFileDialog1.Dispose();
                return;
            }
            fileToImport = openFileDialog1.FileName;
            openFileDialog1.Dispose();
            Update();
            try
            {
                ucGantt1.gantt1.DeSerializeDataXML(fileToImport, false);
                // Marks the chart as modified after a successful load, so the imported data counts
                // as an unsaved change.
                ucGantt1.gantt1.SetModified();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        #endregion

        #region Skrypty
        /// <summary>
        /// Stops at the first task with no resources, returns false and appends only that task's
        /// text to the message. An empty collection also returns false, with the message left at
        /// its prefix.
        /// </summary>
        private bool CheckIfEveryTaskHasResources(KS.Gantt.TaskItemCollection tasks, out string message)
        {
            message = "Brak przydzielonych zasobów do zlecenia: ";
            bool hasResources = false;
            foreach (KS.Gantt.TaskItem task in tasks)
            {
                if (task.Resources.Count() == 0)
                {
                    hasResources = false;
                    message += task.DeepItem.Text;
                    return hasResources;
                }
                else
                {
                    hasResources = true;
                }
            }
            return hasResources;
        }

        /// <summary>
        /// Fills the solver options: fixed status filter flags, a minimum start date, then the
        /// weights from system parameters.
        /// </summary>
        private void ApplySolverSettings()
        {
            // Status filter slots 0 and 2 are switched on and slots 1, 3 and 4 are switched off.
            this.ucGantt1.gantt1.SolverOptions.StatusFilter[0] = true;
            this.ucGantt1.gantt1.SolverOptions.StatusFilter[1] = false;
            this.ucGantt1.gantt1.SolverOptions.StatusFilter[2] = true;
            this.ucGantt1.gantt1.SolverOptions.StatusFilter[3] = false;
            this.ucGantt1.gantt1.SolverOptions.StatusFilter[4] = false;
            //287006 zmiana minStartDate
            this.ucGantt1.gantt1.SolverOptions.MinStartDate = PlanObject != null ? PlanObject.StartDate : DateTime.Today;

            // Each weight is read and converted separately. If the read or the conversion throws,
            // only that weight falls back to its default: 10 and 2 for the two connection weights,
            // 1 for the others and false for the extended parameters flag.
            try { this.ucGantt1.gantt1.SolverOptions.ConnLengthInGroupMultiplyer = Convert.ToDecimal(Core.Globals.GetSystemParameters(Module.Defs.MANUFACTURE_CONN_LENGTH_IN_GROUP_MULTIPLIER)); }
            catch { this.ucGantt1.gantt1.SolverOptions.ConnLengthInGroupMultiplyer = 10; }

            try { this.ucGantt1.gantt1.SolverOptions.ConnLengthToOtherGroupMultiplyer = Convert.ToDecimal(Core.Globals.GetSystemParameters(Module.Defs.MANUFACTURE_CONN_LENGTH_TO_OTHER_GROUP_MULTIPLIER)); }
            catch { this.ucGantt1.gantt1.SolverOptions.ConnLengthToOtherGroupMultiplyer = 2; }

            try { this.ucGantt1.gantt1.SolverOptions.DurationDaysMultiplyer = Convert.ToDecimal(Core.Globals.GetSystemParameters(Module.Defs.MANUFACTURE_DURATION_DAYS_MULTIPLIER)); }
            catch { this.ucGantt1.gantt1.SolverOptions.DurationDaysMultiplyer = 1; }

            try { this.ucGantt1.gantt1.SolverOptions.TotalDistanceMultiplyer = Convert.ToDecimal(Core.Globals.GetSystemParameters(Module.Defs.MANUFACTURE_TOTAL_DISTANCE_MULTIPLIER)); }
            catch { this.ucGantt1.gantt1.SolverOptions.TotalDistanceMultiplyer = 1; }

            try { this.ucGantt1.gantt1.SolverOptions.ResourceOverlapsMultiplyer = Convert.ToDecimal(Core.Globals.GetSystemParameters(Module.Defs.MANUFACTURE_RESOURCE_OVERLAPS_MULTIPLIER)); }
            catch { this.ucGantt1.gantt1.SolverOptions.ResourceOverlapsMultiplyer = 1; }

            // The happiness weight is read from the resource allocation parameter.
            try { this.ucGantt1.gantt1.SolverOptions.HappinessMultiplyer = Convert.ToDecimal(Core.Globals.GetSystemParameters(Module.Defs.MANUFACTURE_RESOURCE_ALLOCATION_MULTIPLIER)); }
            catch { this.ucGantt1.gantt1.SolverOptions.HappinessMultiplyer = 1; }

            try { this.ucGantt1.gantt1.SolverOptions.PriorityMultiplyer = Convert.ToDecimal(Core.Globals.GetSystemParameters(Module.Defs.MANUFACTURE_OPERATIONS_PRIORITY_MULTIPLIER)); }
            catch { this.ucGantt1.gantt1.SolverOptions.PriorityMultiplyer = 1; }

            try { this.ucGantt1.gantt1.SolverOptions.ShowSolverParameters = Convert.ToBoolean(Core.Globals.GetSystemParameters(Module.Defs.MANUFACTURE_SOLVER_PARAMETERS_EXTENDED)); }
            catch { this.ucGantt1.gantt1.SolverOptions.ShowSolverParameters = false; }
        }
        /// <summary>
        /// Returns true as soon as any task has a Warning happiness state, and false for a chart
        /// with no tasks.
        /// </summary>
        private bool HasUncompletelyAssignedResources(KS.Gantt.Gantt gantt)
        {
            foreach (KS.Gantt.TaskItem task in gantt.Tasks)
            {
                if (task.Happiness == KS.Gantt.TaskItem.TaskHappiness.Warning) return true;
            }
            return false;
        }

        /// <summary>
        /// Reports whether any resource is allocated above 1 in any period between the chart's
        /// MinDate and MaxDate.
        /// </summary>
        private bool HasOverlappedResources(KS.Gantt.Gantt gantt)
        {
            bool hasOverlaps = false;

            foreach (KS.Gantt.ResourceItem resItem in gantt.Resources)
            {
                if (resItem.ResourceAllocations.Count > 0)
                {
                    // Builds per-period maximum allocation values at the chart's granularity;
                    // resources without allocations are skipped.
                    float[] dayMatrix = resItem.ResourceAllocations.DayMatrix(gantt.MinDate, gantt.MaxDate,
                                 resItem, gantt.Granularity, KS.Gantt.Gantt.ResourceBarDrawModes.MaxValues);

                    foreach (var ele in dayMatrix)
                    {
                        // A value above 1 means more than full use in that period. The break only
                        // leaves the inner loop, but the flag stays true once set.
                        if (ele > 1)
                        {
                            hasOverlaps = true; break;
                        }
                    }
                }
            }
            return hasOverlaps;
        }


        /// <summary>
        /// Adds one machine resource. The skill key is optional, while the role is always set from
        /// the skill name.
        /// </summary>
        private void CreateResources(KS.Gantt.Gantt gantt, string key, string name, KS.Gantt.Granularities granularity, string rescalendar, string skillkey, string skill)
        {
            var mach = new KS.Gantt.ResourceItem(granularity);

            mach.ResourceType = KS.Gantt.ResourceTypes.Machine;
            mach.Key = key;
            mach.Text = name;
            if (skillkey != null)
            {
                mach.AddSkillKey(skillkey);
            }
            mach.Role = skill;
            // Loads calendar exceptions for this machine from the plan's session, or from uow when
            // there is no plan.
            var objects = new DevExpress.Xpo.XPCollection<Core.Business.ProductionCalendarExceptions>(PlanObject == null ? uow : PlanObject.Session,
                            DevExpress.Data.Filtering.CriteriaOperator.Parse("Machine=" + mach.Key));
            if (objects != null && objects.Count > 0)
            {
                // An empty calendar id, or one equal to DefaultCalendarId, means the chart
                // default; any other value must parse as an integer for Convert.ToInt32 and must
                // name a calendar already in the list, because the result is dereferenced.
                KS.Gantt.Calendars.Calendar cal = (string.IsNullOrEmpty(rescalendar) || Convert.ToInt32(rescalendar) == DefaultCalendarId) ?
                    gantt.DefaultCalendar : gantt.CalendarList.FindItemByKey(rescalendar);

                // The machine gets its own clone under a fresh Guid key, so its exceptions do not
                // change the shared base calendar.
                KS.Gantt.Calendars.Calendar MyCal = (KS.Gantt.Calendars.Calendar)cal.Clone();
                MyCal.Key = Guid.NewGuid().ToString();
                MyCal.Text = cal.Text + " dla: " + mach.Text;
                MyCal.Description = cal.Description + " dla: " + mach.Description;

                foreach (Core.Business.ProductionCalendarExceptions cale in objects)
                {
                    AddCalendarException(MyCal, cale);
                }
                // When the new key is already listed, the clone is copied onto the calendar found
                // by the base's key; otherwise the clone is added as a new calendar.
                if (gantt.CalendarList.ContainsKey(MyCal.Key))
                {
                    MyCal.CalendarList = gantt.CalendarList;
                    MyCal.CopyTo(gantt.CalendarList.FindItemByKey(cal.Key));
                }
                else gantt.CalendarList.Add(MyCal);

                mach.CalendarKey = MyCal.Key;
            }
            else
            {
                // Without exceptions no calendar is cloned. A default calendar leaves CalendarKey
                // unset, and any other id is used as the key directly.
                rescalendar = (string.IsNullOrEmpty(rescalendar) || Convert.ToInt32(rescalendar) == DefaultCalendarId) ?
                    gantt.DefaultCalendar.Key : rescalendar;
                if (rescalendar != gantt.DefaultCalendar.Key) mach.CalendarKey = rescalendar;
            }

            // Union mode combines the resource calendar with the task calendar.
            mach.TaskCalendarCombinationMode = KS.Gantt.Calendars.CalendarCombinationModes.Union;
            gantt.Resources.Add(mach);
        }

        /// <summary>
        /// Merges one stored exception into the calendar's exception for the same date. Returns
        /// false only when an exception already exists for that date and the stored one is
        /// non-working; CreateResources ignores the result.
        /// </summary>
        private bool AddCalendarException(KS.Gantt.Calendars.Calendar calendar, Core.Business.ProductionCalendarExceptions calException)
        {
            KS.Gantt.Calendars.CalendarException calEx;
            bool newCreate = false;
            // A missing exception is created here, but it is added to the calendar only in the
            // branches below.
            calEx = calendar.FindException(calException.Date);
            if (calEx == null)
            {
                calEx = new KS.Gantt.Calendars.CalendarException();
                calEx.Date = calException.Date;
                newCreate = true;
            }
            else
            {
                // An existing exception is never turned into a non-working day; only new ones can
                // be.
                if (calException.IsNonWorkingDay) return false;
            }
            if (calException.IsNonWorkingDay)
            {
                calEx.IsWorkingDay = false;
                if (newCreate) calendar.AddException(calEx);
            }
            else
            {
                // A working exception without both times is skipped, so a new one is never added,
                // yet the method still returns true.
                if (calException.StartTime != null && calException.EndTime != null)
                {
                    calEx.IsWorkingDay = true;
                    double hour1 = calException.StartTime.Value.Hour + calException.StartTime.Value.Minute / 100;
                    double hour2 = calException.EndTime.Value.Hour + calException.EndTime.Value.Minute / 100;
                    calEx.AddWorkingHour(new KS.Gantt.Calendars.WorkingHour(hour1, hour2));
                    if (newCreate) calendar.AddException(calEx);
                }
            }
            return true;
        }

        /// <summary>
        /// Links the group to its parent both by object and by key; a top-level group gets no
        /// parent key.
        /// </summary>
        private KS.Gantt.GroupItem CreateGroup(KS.Gantt.Gantt gantt, string groupkey, string groupname, string groupdescription, KS.Gantt.Granularities granularity, KS.Gantt.GroupItem parentgroup)
        {
            var group = new KS.Gantt.GroupItem(granularity);
            group.Key = groupkey;
            group.Text = groupname;
            group.Description = groupdescription;
            group.ParentItem = parentgroup;
            if (parentgroup != null) group.ParentItemKey = parentgroup.Key;
            gantt.AddGroup(group);
            return group;
        }

        /// <summary>
        /// Builds a fixed-duration task and returns it, or returns null when its calendar lacks
        /// enough working hours; nothing is added to the chart on that path.
        /// </summary>
        private KS.Gantt.TaskItem CreateTask(KS.Gantt.Gantt gantt, string key, string taskname, string description, KS.Gantt.TaskRelationCollection predecesors, KS.Gantt.Granularities granularity,
            DateTime startDate, DateTime endDate, DateTime earliestStartDate, DateTime orderDueDate, decimal duration, decimal workhours, KS.Gantt.ResourceItem machine, KS.Gantt.SkillItem machineCenter,
            int maxentity, bool hasAllocations, KS.Gantt.GroupItem group, string calKey, KS.Gantt.TaskItem.TaskTypes tasktype, KS.Gantt.TaskItem.TaskStates taskstatus, decimal progress, KS.Gantt.TaskItem.TaskPriorities priority, bool asap)
        {
            // The fallback start is the plan's start date, or today without a plan.
            var _now = PlanObject != null ? PlanObject.StartDate : DateTime.Today;

            KS.Gantt.TaskItem newtask = new KS.Gantt.TaskItem(granularity);
            newtask.Visible = true;
            newtask.Key = key; newtask.Text = taskname; newtask.Description = description;
            newtask.TaskType = tasktype;
            newtask.DurationType = KS.Gantt.TaskItem.DurationTypes.Fixed;
            newtask.Status = taskstatus;
            // Progress is copied only for tasks whose status is not Ready.
            if (taskstatus != KS.Gantt.TaskItem.TaskStates.Ready) newtask.PercentDone = (double)(double)progress;
            // Same calendar rule as for resources: an empty id or DefaultCalendarId maps to the
            // chart default, and the default calendar is never set explicitly on the task.
            calKey = (string.IsNullOrEmpty(calKey) || Convert.ToInt32(calKey) == DefaultCalendarId) ? gantt.DefaultCalendar.Key : calKey;
            if (calKey != gantt.DefaultCalendar.Key) newtask.CalendarKey = calKey;
            newtask.ProjectCalendarCombinationMode = KS.Gantt.Calendars.CalendarCombinationModes.Base;
            newtask.Priority = priority;
            newtask.ASAP = asap;
            // Changes are grouped between BeginEdit and EndEdit(true) at the end of the method.
            newtask.BeginEdit();
            // A date counts as given only when it lies strictly between MinValue and MaxValue.
            // With both dates given, start, end and duration are set together.
            if (startDate > DateTime.MinValue && startDate < DateTime.MaxValue && endDate > DateTime.MinValue && endDate < DateTime.MaxValue)
            {
                newtask.StartDate = startDate;
                newtask.EndDate = endDate;
                newtask.Duration = TimeSpan.FromHours((double)(double)duration);
            }
            else
            {
                if (startDate > DateTime.MinValue && startDate < DateTime.MaxValue)
                {
                    newtask.StartDate = startDate;
                }
                else
                {
                    if (machine != null)
                    {
                        // With no start date, the task starts where the machine's last work ends.
                        // A machine EndDate in year 1, the DateTime default, falls back to the
                        // plan start or today.
                        _now = machine.EndDate.Year == 1 ? PlanObject != null ? PlanObject.StartDate : DateTime.Today : machine.EndDate;
                    }
                    newtask.StartDate = _now;
                }
                if (endDate > DateTime.MinValue && endDate < DateTime.MaxValue)
                {
                    newtask.EndDate = endDate;
                }
                // Duration is always set from the hours given, even when the end date is missing.
                TimeSpan ts1 = TimeSpan.FromHours((double)(double)duration);
                newtask.Duration = ts1;
            }
            if (earliestStartDate > DateTime.MinValue && earliestStartDate < DateTime.MaxValue) newtask.EarliestStartDate = earliestStartDate;
            if (orderDueDate > DateTime.MinValue && orderDueDate < DateTime.MaxValue) newtask.LatestEndDate = orderDueDate;

            KS.Gantt.Calendars.Calendar cal = null;
            if (string.IsNullOrEmpty(calKey) || (cal = gantt.CalendarList.FindItemByKey(calKey)) == null) cal = gantt.DefaultCalendar;
            // Checks capacity in the calendar between the earliest start (or today) and the due
            // date (or one year from today). For example, a 16-hour task against a window with 8
            // working hours is rejected with a message.
            if (cal.WorkingHoursInRange((earliestStartDate > DateTime.MinValue && earliestStartDate < DateTime.MaxValue) ? earliestStartDate : DateTime.Today,
                                         (orderDueDate > DateTime.MinValue && orderDueDate < DateTime.MaxValue) ? orderDueDate : DateTime.Today.AddYears(1)) < newtask.Duration)
            {
                DevExpress.XtraEditors.XtraMessageBox.Show(String.Format("Brak zdefiniowanych roboczogodzin w kalendarzu: {0} dla wykonania operacji: {1}", cal.Description, newtask.Text));
                return null;
            }

            // The task is added to the chart before the group, so it is registered before becoming
            // a group child.
            gantt.AddTask(newtask);

            if (group != null)
            {
                group.AddChild(newtask);
            }
            // Uses the first work item that the new task already holds and gives it its own Guid
            // key and the task's text and planned hours.
            KS.Gantt.WorkItem work = newtask.Works[0];
            work.Key = Guid.NewGuid().ToString();
            work.Text = newtask.Text;
            work.Description = newtask.Description;
            work.ProposedWorkHours = (double)(double)workhours;
            work.MaxEntities = maxentity;

            if (machine != null || machineCenter != null)
            {
                if (machine != null)
                {
                    work.PreferredResources.Add(machine);
                    // The machine is always preferred, but it is only allocated at full use when
                    // the caller reports no existing allocations.
                    if (!hasAllocations)
                    {
                        KS.Gantt.ResourceRelation alloc = newtask.AddResource(machine, 1, true);
                        work.AssignedResources.Add(alloc);
                    }
                }

                // A machine center sets the skill only when no machine is given; with a machine,
                // the machine's own skill is used instead.
                if (machineCenter != null && machine == null)
                {
                    work.SkillKey = machineCenter.Key;
                    work.Skill = machineCenter;
                }
                else if (machine != null)
                {
                    work.Skill = OneMachineSkill(gantt, machine);
                    work.SkillKey = work.Skill.Key;
                }
            }

            if (predecesors != null && predecesors.Count > 0)
            {
                newtask.Dependencies.AddRange(predecesors);

                foreach (KS.Gantt.TaskRelation link in newtask.Dependencies)
                {
                    // Compared after the task joined its group; a link to a task under a different
                    // parent is flagged as crossing groups.
                    if (newtask.ParentItemKey != link.Task.ParentItemKey) link.IsRelationToOtherGroup = true;
                }
            }
            newtask.Selected = false;

            // Ends the edit and clears the chart's selection so the new task is not left selected.
            newtask.EndEdit(true);
            gantt.SelectNone();

            return newtask;
        }

        /// <summary>
        /// Finds or creates the skill keyed by the machine key in angle brackets, so each machine
        /// has at most one such skill. A new skill has zero productivity and is added to both the
        /// chart and the machine; a found skill is returned as it is.
        /// </summary>
        private KS.Gantt.SkillItem OneMachineSkill(KS.Gantt.Gantt gantt, KS.Gantt.ResourceItem machine)
        {
            KS.Gantt.SkillItem skill = gantt.Skills.FindItemByKey("<" + machine.Key + ">");
            if (skill == null)
            {
                skill = new KS.Gantt.SkillItem();
                skill.Key = "<" + machine.Key + ">";
                skill.Text = "<S> " + machine.Text;
                skill.Description = "Gniazdo " + machine.Text;
                skill.Productivity = 0;
                gantt.Skills.Add(skill);
                machine.Skills.Add(skill);
            }
            return skill;
        }

        private void SetDeadLineHour(ref DateTime date, KS.Gantt.Granularities granularity)
        {

            // Moves the date to the last tick of its own day, for example any time on a day
            // becomes 23:59:59.9999999 of that same day.
            date = date.Date.AddHours(24).AddTicks(-1);
        }

        //Rounding
        private decimal RoundDelay(decimal delay, KS.Gantt.Granularities granularity)
        {
            // Hour, HalfHour and QuarterHour give thresholds of 60, 30 and 15; any other
            // granularity keeps 0, which leaves every delay unchanged.
            decimal threshold = 0;
            switch (granularity)
            {
                case KS.Gantt.Granularities.Hour:
                    threshold = 60;
                    break;
                case KS.Gantt.Granularities.HalfHour:
                    threshold = 30;
                    break;
                case KS.Gantt.Granularities.QuarterHour:
                    threshold = 15;
                    break;
            }

            // A delay smaller in size than the threshold is pushed out to the threshold with its
            // sign kept, and zero becomes positive. For example, 7 at QuarterHour becomes 15, -40
            // at Hour becomes -60, and 90 at Hour stays 90.
            if (Math.Abs(delay) < threshold)
            {
                if (delay >= 0) delay = threshold;
                else delay = -threshold;
            }

            return delay;
        }

        /// <summary>
        /// Rounds up to the next step of 1, 0.5 or 0.25 hours for Hour, HalfHour and QuarterHour;
        /// any other granularity returns 0.
        /// </summary>
        private decimal RoundWorkhours(decimal workhours, KS.Gantt.Granularities granularity)
        {
            decimal newWorkhours = 0;
            switch (granularity)
            {
                case KS.Gantt.Granularities.Hour:
                    newWorkhours = 0;
                    // Steps up from zero until the value is reached, so 2.1 at HalfHour gives 2.5,
                    // an exact 3 at Hour stays 3, and zero or negative input gives 0. The number
                    // of passes grows with the size of the value.
                    while (newWorkhours < workhours)
                    {
                        newWorkhours = newWorkhours + 1;
                    }
                    break;
                case KS.Gantt.Granularities.HalfHour:
                    newWorkhours = 0;
                    while (newWorkhours < workhours)
                    {
                        newWorkhours = newWorkhours + (decimal)0.5;
                    }
                    break;
                case KS.Gantt.Granularities.QuarterHour:
                    newWorkhours = 0;
                    while (newWorkhours < workhours)
                    {
                        newWorkhours = newWorkhours + (decimal)0.25;
                    }
                    break;
            }

            return newWorkhours;
        }
        #endregion
    }
}

/*
 * Lets the user edit the scheduler's Gantt chart through right-click dialogs and builds chart
 * content in code. A right-click on a top-level group opens a deadline dialog whose value is
 * checked and applied to every group member. A right-click on an editable task opens a dialog for
 * its earliest start, calendar, ASAP flag, maximum entities and assigned resources. Task edits are
 * wrapped in BeginEdit/EndEdit, and any real change triggers AutoMoveItems followed by
 * Gantt1_ItemsMoved, which reallocates resources, enters edit mode and refreshes. All members
 * share ucGantt1.gantt1 and the ReadOnlyMode and PlanObject state; the create helpers add
 * resources, groups and tasks during layout suspension.
 */
using System;
using System.Windows.Forms;
using KS.Gantt;
using KS.Gantt.Calendars;
using PrilaDex.Manufacturing.Core.Enums;
using PrilaDex.Manufacturing.Core.Services;
using PrilaDex.Manufacturing.UI.Schedule;
using PrilaDex.Manufacturing.UI.UITemplates;

namespace PrilaDex.Manufacturing.UI
{
    public partial class UIScheduler : UIBaseRibbonDoc
    {
        /// <summary>
        /// Only the right mouse button does anything; other clicks fall through with no effect.
        /// </summary>
        private void Gantt1_ItemClick(object sender, GanttItemMouseEventArgs e)
        {
            if (e.Mouse.Button == MouseButtons.Right)
            {
                // Checked before the selection is touched, so in read-only mode a right-click
                // leaves the current selection as it was.
                if (ReadOnlyMode) return;

                // The selection is cleared first so the clicked item ends up as the only selected
                // item.
                ucGantt1.gantt1.SelectNone();
                ucGantt1.gantt1.SelectGanttItem(e.Item);
                //menu for change deadline
                #region ChangeDeadlineForGroup
                if (e.Item.ItemType == GanttItemType.Group)
                {
                    // Only top-level groups get the deadline dialog; a nested group matches
                    // neither branch, so clicking it does nothing beyond selecting it.
                    if (e.Item.ParentItem == null)
                    {
                        if (PlanObject == null)//tylko jeżeli nie jest to plan - wtedy nie ma znaczenia prawo dostępu
                        {
                            // Any right other than Enable ends the handler silently, with no
                            // dialog and no message.
                            var right = SystemService.GetRight(RightObjectType.Window, Name, "FormModifyDueDate");
                            if (right != ControlRights.Enable) return;
                        }

                        frmChangeDeadline frmchd = new frmChangeDeadline();
                        // A group that carries a "Termin" property opens with the box ticked and
                        // that date loaded; otherwise the date field starts disabled.
                        if (e.Item.ContainsProperty("Termin"))
                        {
                            frmchd.chkDeadline.Checked = true;
                            frmchd.fldDeadline.Enabled = true;
                            frmchd.fldDeadline.Value = Convert.ToDateTime(e.Item.GetProperty("Termin"));
                        }
                        else
                        {
                            frmchd.chkDeadline.Checked = false;
                            frmchd.fldDeadline.Enabled = false;
                        }

                        if (frmchd.ShowDialog() == DialogResult.OK)
                        {
                            DateTime deadline = frmchd.fldDeadline.Value;
                            bool deadlineIsChecked = frmchd.chkDeadline.Checked;
                            string warnings = String.Empty;
                            // The date is passed by ref with the project granularity, so the value
                            // used for the check and for the update may differ from what the user
                            // typed.
                            if (deadline != DateTime.MinValue) SetDeadLineHour(ref deadline, ucGantt1.gantt1.Project.Granularity);

                            // Validation runs only when the box is ticked; on failure the
                            // collected warnings are shown and no group member is changed.
                            if (deadlineIsChecked && !CheckDeadlineForAllGroupMembers((GroupItem)e.Item, deadline, ref warnings))
                            {
                                MessageBox.Show(warnings + "\n\nTermin nie zostanie ustawiony.");
                                return;
                            }

                            // Runs for both ticked and unticked boxes, with the flag and the
                            // adjusted date passed through to every member of the group.
                            ModifyDeadlineForAllGroupMembers((GroupItem)e.Item, deadlineIsChecked, deadline);

                            // Same reallocate, edit-mode, refresh sequence as Gantt1_ItemsMoved,
                            // so resource bars match the new deadlines.
                            ucGantt1.gantt1.UpdateResourceAllocations();
                            ForceEditMode();
                            ucGantt1.gantt1.Refresh();
                        }
                    }
                }
                #endregion
                else if (e.Item.ItemType == GanttItemType.Task && !((TaskItem)e.Item).IsResourceHeaderItem && ((TaskItem)e.Item).Status != TaskItem.TaskStates.InProgress && ((TaskItem)e.Item).Status != TaskItem.TaskStates.Closed && ((TaskItem)e.Item).PercentDone == 0)
                {
                    //menu for change parameters

                    frmTaskParamsChange frm = new frmTaskParamsChange();

                    // Reached only for non-header tasks that are neither in progress nor closed
                    // and have zero percent done, the same rule CanMoveSelectedItems uses. The
                    // dialog reads and writes only the first work entry, Works[0].
                    frm.fldResourcesCount.Value = ((TaskItem)e.Item).Works[0].MaxEntities;
                    // DateTime.MinValue means no earliest start; in that case the disabled field
                    // is preset to tomorrow, so ticking the box offers a future date.
                    if (((TaskItem)e.Item).EarliestStartDate != DateTime.MinValue)
                    {
                        frm.dateEarliestStartDate.Value = ((TaskItem)e.Item).EarliestStartDate;
                        frm.dateEarliestStartDate.Enabled = true;
                        frm.chkEarliestStartDate.Checked = true;
                    }
                    else
                    {
                        frm.dateEarliestStartDate.Value = DateTime.Today.AddDays(1);
                        frm.dateEarliestStartDate.Enabled = false;
                        frm.chkEarliestStartDate.Checked = false;
                    }

                    frm.chkASAP.Checked = ((TaskItem)e.Item).ASAP;

                    frm.cmbCalendars.BeginUpdate();

                    CalendarDropItem m_SelectedCalendar = null;

                    // Calendars whose key is not a GUID are always listed. A GUID key is listed
                    // only when a plan is open and the key is Guid.Empty. For example, a key
                    // "Standard" appears in both cases, while a non-empty GUID key never appears.
                    foreach (KS.Gantt.Calendars.Calendar c in ucGantt1.gantt1.CalendarList)
                    {
                        Guid key;
                        if (!Guid.TryParse(c.Key, out key) || (PlanObject != null && key == Guid.Empty))
                        {
                            CalendarDropItem item = new CalendarDropItem(c);
                            frm.cmbCalendars.Items.Add(item);

                            // The task's own calendar is preselected, or the chart default when
                            // the task has none; if that calendar was filtered out, the selection
                            // stays null.
                            if (((((TaskItem)e.Item).Calendar != null) ? ((TaskItem)e.Item).Calendar.Key : ucGantt1.gantt1.DefaultCalendar.Key) == item.Calendar.Key) m_SelectedCalendar = item;
                        }
                    }

                    frm.cmbCalendars.SelectedItem = m_SelectedCalendar;
                    frm.cmbCalendars.EndUpdate();

                    frm.chklbResources.BeginUpdate();

                    // Only resources the task can accept are offered, and each one starts checked
                    // if the task already has it.
                    foreach (ResourceItem resitem in ucGantt1.gantt1.Resources)
                    {
                        if (((TaskItem)e.Item).CanAssignResource(resitem)) frm.chklbResources.Items.Add(resitem, ((TaskItem)e.Item).Resources.ContainsResource(resitem));
                    }

                    frm.chklbResources.EndUpdate();

                    if (ucGantt1.gantt1.ViewMode != Gantt.ViewModes.Default)
                    {
                        //In resource viewmode we cannot allow editing anything that would remove the resource row, so disable the form. 
                        frm.DisableControls();
                    }

                    if (frm.ShowDialog() == DialogResult.OK)
                    {
                        try
                        {
                            bool requiresRerecalculate = false;
                            bool assignmaxchanged = false;
                            bool resourcelistchanged = false;
                            bool calendarchanged = false;
                            bool asapChanged = false;

                            // All changes below happen between BeginEdit and EndEdit. Each flag
                            // records one kind of change, so the chart is reshuffled only when
                            // something actually differs.
                            e.Item.BeginEdit();
                            // The dialog's effective value is MinValue when the box is unticked.
                            // For example, an unticked box on a task with no earliest start
                            // compares MinValue to MinValue, and nothing is changed.
                            if (((frm.chkEarliestStartDate.Checked) ? frm.dateEarliestStartDate.Value : DateTime.MinValue) != ((TaskItem)e.Item).EarliestStartDate)
                            {
                                // A rejected date, either at or after LatestEndDate or before
                                // today, shows a message and keeps the old value, but the
                                // remaining edits still go ahead.
                                if (frm.chkEarliestStartDate.Checked && frm.dateEarliestStartDate.Value >= ((TaskItem)e.Item).LatestEndDate)
                                    MessageBox.Show("Podana data rozpoczęcia jest późniejsza niż termin dla tej operacji!" + "\n\nNajwcześniejsza data rozpoczęcia nie zostanie ustawiona.");
                                else if (frm.chkEarliestStartDate.Checked && frm.dateEarliestStartDate.Value < DateTime.Today)
                                    MessageBox.Show("Data rozpoczęcia nie może być wcześniejsza niż dzisiejsza!" + "\n\nNajwcześniejsza data rozpoczęcia nie zostanie ustawiona.");
                                else
                                {
                                    ((TaskItem)e.Item).EarliestStartDate = ((frm.chkEarliestStartDate.Checked) ? frm.dateEarliestStartDate.Value : DateTime.MinValue);
                                    // Only an accepted date sets this flag, which later decides
                                    // whether the start is pushed forward.
                                    requiresRerecalculate = true;
                                }
                            }

                            if (((TaskItem)e.Item).Calendar != frm.cmbCalendars.SelectedItem)
                            {
                                // Choosing the default calendar, or nothing, stores a null key
                                // instead of the default's key, so the task follows whatever the
                                // chart default is.
                                if (frm.cmbCalendars.SelectedItem != null && ((CalendarDropItem)frm.cmbCalendars.SelectedItem).Calendar.Key != ucGantt1.gantt1.DefaultCalendar.Key) ((TaskItem)e.Item).CalendarKey = ((CalendarDropItem)frm.cmbCalendars.SelectedItem).Calendar.Key;
                                else if (!String.IsNullOrEmpty(((TaskItem)e.Item).CalendarKey)) ((TaskItem)e.Item).CalendarKey = null;
                                // Set whenever this branch runs, even if neither assignment above
                                // took place.
                                calendarchanged = true;
                            }

                            if (((TaskItem)e.Item).ASAP != frm.chkASAP.Checked)
                            {
                                ((TaskItem)e.Item).ASAP = frm.chkASAP.Checked;
                                asapChanged = true;
                            }

                            // The numeric field's value is cast to int before comparing and
                            // storing, so any fractional part is dropped.
                            if (((TaskItem)e.Item).Works[0].MaxEntities != (int)frm.fldResourcesCount.Value)
                            {
                                ((TaskItem)e.Item).Works[0].MaxEntities = (int)frm.fldResourcesCount.Value;
                                assignmaxchanged = true;
                            }

                            // Each offered resource is compared with the task: checked but
                            // unassigned is added with units 1.0 and also registered on Works[0];
                            // unchecked but assigned is removed. Resources in agreement are left
                            // alone.
                            foreach (ResourceItem resitem in frm.chklbResources.Items)
                            {
                                if (frm.chklbResources.CheckedItems.Contains(resitem) && !((TaskItem)e.Item).Resources.ContainsResource(resitem))
                                {
                                    ResourceRelation rr = ((TaskItem)e.Item).AddResource(resitem, 1.0, true);
                                    ((TaskItem)e.Item).Works[0].AssignedResources.Add(rr);
                                    resourcelistchanged = true;
                                }
                                else if (!frm.chklbResources.CheckedItems.Contains(resitem) && ((TaskItem)e.Item).Resources.ContainsResource(resitem))
                                {
                                    ((TaskItem)e.Item).RemoveResource(resitem, false);
                                    resourcelistchanged = true;
                                }
                            }

                            // The start only moves forward. With a start on the 10th and a new
                            // earliest start on the 12th, the task shifts to the 12th with the
                            // same duration; an earliest start before the current start leaves the
                            // task where it is.
                            if (requiresRerecalculate && ((TaskItem)e.Item).EarliestStartDate > ((TaskItem)e.Item).StartDate)
                            {
                                ((TaskItem)e.Item).SetStartDateKeepDuration(((TaskItem)e.Item).EarliestStartDate);
                            }

                            // Closed with TaskShiftModes.None, so this call itself does not shift
                            // other tasks; AutoMoveItems below handles that.
                            e.Item.EndEdit(false, GanttItem.TaskShiftModes.None, true);

                            // Dependent items are rescheduled only after a real change; the
                            // ItemsMoved handler is then called directly to reallocate and
                            // refresh.
                            if (requiresRerecalculate || assignmaxchanged || resourcelistchanged || calendarchanged || asapChanged)
                            {
                                ucGantt1.gantt1.AutoMoveItems();
                                Gantt1_ItemsMoved(ucGantt1.gantt1, new EventArgs());
                                ForceEditMode();
                            }
                        }
                        catch (Exception exc)
                        {
                            // Any exception from the edit is shown in a warning box instead of
                            // leaving the event handler.
                            MessageBox.Show("Wystąpił błąd podczas zapisywania parametrów." + "\n\n" + exc.Message, "Uwaga", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Called both by the chart after a drag and directly after a dialog edit. A failure in
        /// allocation is reported in a message box rather than thrown.
        /// </summary>
        private void Gantt1_ItemsMoved(object sender, EventArgs a)
        {
            try
            {
                ucGantt1.gantt1.UpdateResourceAllocations();
                ForceEditMode();
                ucGantt1.gantt1.Refresh();
            }
            catch (Exception exc)
            {
                MessageBox.Show("Wystąpił błąd podczas alokacji zasobów." + "\n\n" + exc.Message, "Uwaga", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private void Gantt1_BeforeAddItem2Group(object sender, GanttItemTargetCancelEventArgs a)
        {
            //Do not allow normal gantt grouping
            a.Cancel = true;
        }

        /// <summary>
        /// Returns false in read-only mode, or as soon as any selected task is in progress, closed
        /// or partly done. Non-task items are ignored, and an empty selection returns true.
        /// </summary>
        private bool CanMoveSelectedItems()
        {
            if (ReadOnlyMode) return false;

            foreach (GanttItem item in ucGantt1.gantt1.SelectedItems)
            {
                if (item.ItemType == GanttItemType.Task)
                {
                    //Nie pozwalaj na przesuwanie zadań i operacji w statusie W realizacji lub Zakończone oraz gdy % Zrealizowany jest różny od 0
                    if (((TaskItem)item).Status == TaskItem.TaskStates.InProgress || ((TaskItem)item).Status == TaskItem.TaskStates.Closed || ((TaskItem)item).PercentDone != 0) return false;
                }
            }
            return true;
        }

        private void Gantt1_BeforeMovingItemsEvent(object sender, GanttCancelEventArgs a)
        {
            // The chart cancels the drag whenever the selection contains an item that must not
            // move.
            a.Cancel = !CanMoveSelectedItems();
        }

        private void SetGanttDefaults()
        {
            // The default styles are applied first so the explicit settings below override them.
            ucGantt1.gantt1.SetDefaultStyles();

            ucGantt1.gantt1.WeekendFormatStyle.BackgroundStyle.Gradient = false;

            ucGantt1.gantt1.DefaultDurationType = TaskItem.DurationTypes.Minutes;
            ucGantt1.gantt1.DefaultTaskType = TaskItem.TaskTypes.FixedWork;
            // Fifteen-minute granularity is the chart-wide default; the create helpers use
            // whatever granularity they are given.
            ucGantt1.gantt1.Granularity = Granularities.Minutes15;
            ucGantt1.gantt1.ResourceViewFilter = Gantt.ResourceViewFilters.ShowAssignedResources;
            ucGantt1.gantt1.GridLines = false;
            ucGantt1.gantt1.ItemTextDisplay = Gantt.ItemTextDisplayModes.BestFit;
            ucGantt1.gantt1.BarHeight = 12;
            ucGantt1.gantt1.RowHeight = 24;
            ucGantt1.gantt1.ShowIcons = false;
            // The visible range runs from one month before to one month after the moment of setup.
            ucGantt1.gantt1.StartDate = DateTime.Now.AddMonths(-1);
            ucGantt1.gantt1.EndDate = DateTime.Now.AddMonths(1);
            ucGantt1.gantt1.ViewMode = Gantt.ViewModes.Default;
            ucGantt1.gantt1.ShowIcons = false;

            ucGantt1.ganttDataGrid1.ShowItemCalendarOnRowChange = true;
        }

        /// <summary>
        /// Adds a Work resource whose key and text are both the given name. The skill and calendar
        /// are attached only when they are supplied.
        /// </summary>
        private void createResources(Gantt gantt, string name, Granularities granularity, KS.Gantt.Calendars.Calendar rescalendar = null, string skill = null)
        {
            KS.Gantt.ResourceItem resitem = new KS.Gantt.ResourceItem(granularity);
            resitem.ResourceType = ResourceTypes.Work;
            resitem.Key = name;
            resitem.Text = name;
            if (skill != null)
            {
                resitem.AddSkillKey(skill);
            }
            if (rescalendar != null)
            {
                resitem.CalendarKey = rescalendar.Key;
            }
            gantt.Resources.Add(resitem);
        }
        private GroupItem createGroup(Gantt gantt, string groupname, Granularities granularity)
        {
            // Every group gets a fresh GUID key, so repeated names never collide; the overload
            // below also sets the parent before adding the group.
            GroupItem groupItem = new GroupItem(granularity);
            groupItem.Key = Guid.NewGuid().ToString();
            groupItem.Text = groupname;
            gantt.AddGroup(groupItem);
            return groupItem;
        }
        private GroupItem createGroup(Gantt gantt, string groupname, Granularities granularity, GroupItem parentgroup)
        {
            GroupItem groupItem = new GroupItem(granularity);
            groupItem.Key = Guid.NewGuid().ToString();
            groupItem.Text = groupname;
            groupItem.ParentItem = parentgroup;
            gantt.AddGroup(groupItem);
            return groupItem;
        }
        /// <summary>
        /// Builds a fixed-work task measured in hours while item layout is suspended. Closed tasks
        /// are drawn grey, in-progress tasks green with a diagonal hatch, and other tasks
        /// unhatched.
        /// </summary>
        private TaskItem createTaskSimple(Gantt gantt, string key, string taskname, string description, TaskItemCollection predecesors, Granularities granularity, int workhours, string resKey, int maxentity, GroupItem group, string calkey, TaskItem.TaskStates taskstatus, bool asap)
        {
            TimeSpan ts;
            gantt.SuspendItemLayout();
            TaskItem task1 = new TaskItem(granularity);
            task1.Visible = true;
            task1.Key = key;
      
            task1.Text = taskname;
            task1.Description = description;
            task1.TaskType = TaskItem.TaskTypes.FixedWork;
            task1.DurationType = TaskItem.DurationTypes.Hours;
            task1.Status = taskstatus;
            task1.IsCriticalPath = true;
            switch (taskstatus)
            {
                case TaskItem.TaskStates.Closed:
                    task1.FormatStyle.BackgroundStyle.Color = System.Drawing.Color.Gray;
                    break;
                case TaskItem.TaskStates.InProgress:
                    task1.FormatStyle.BackgroundStyle.Color = System.Drawing.Color.Green;
                    task1.FormatStyle.BackgroundStyle.Hatch = true;
                    task1.FormatStyle.BackgroundStyle.HatchStyle = System.Drawing.Drawing2D.HatchStyle.BackwardDiagonal;
                    break;
                default:
                    task1.FormatStyle.BackgroundStyle.Hatch = false;
                    break;
            }

            // The hours argument goes into the hours slot of the TimeSpan, so 8 gives an
            // eight-hour duration.
            ts = new TimeSpan(0, workhours, 0, 0);
            task1.Duration = ts;
            task1.CalendarKey = calkey;
            // Intersect combines the task calendar with the project calendar instead of using
            // either one alone.
            task1.ProjectCalendarCombinationMode = CalendarCombinationModes.Intersect;
            task1.ASAP = asap;

            if (group != null)
            {
                group.AddChild(task1);
            }
            // A resource and work entry are added only for a non-empty key. The resource is looked
            // up in gantt.Resources by that key, so it must have been created earlier, for example
            // with createResources.
            if (resKey != "")
            {
                task1.AddResource(gantt.Resources[resKey], 1, true);
                KS.Gantt.WorkItem work = new KS.Gantt.WorkItem();
                work.Text = task1.Text;
                work.Description = task1.Description;
                work.ProposedWorkHours = workhours;
                work.WorkHours = workhours;
                work.MaxEntities = maxentity;
                //przydzielenie WorkItem zasobowi
                task1.Works.Add(work);
            }
           
            if (predecesors != null && predecesors.Count > 0)
            {
                // Every predecessor becomes a finish-to-start dependency that refers to it by key.
                foreach (TaskItem tw in predecesors)
                {
                    TaskRelation dep = new TaskRelation();
                    dep.TaskRelationType = TaskRelationTypes.FinishStart;
                    dep.DelayDurationType = TaskItem.DurationTypes.Hours;
                    dep.TaskRelationMode = TaskRelationModes.Apply;
                    dep.TaskKey = tw.Key;
                    task1.Dependencies.Add(dep);

                }

            }
           
            
                // The collection flag is switched off only for this AddTask call and set back to
                // true straight afterwards.
                gantt.Tasks.AssignDefaultFormatStyleOnAdd = false;
                gantt.AddTask(task1);
                gantt.Tasks.AssignDefaultFormatStyleOnAdd = true;
                gantt.SelectNone();
                task1.Selected = true;
                // After the add, resource bars are rebuilt and all tasks recalculated before
                // layout resumes.
                gantt.CreateResourceBars();
                gantt.RecalculateTasks();
                gantt.ResumeItemLayout();
           
            return task1;
        }
        /// <summary>
        /// Unlike createTaskSimple, this task is fixed-duration, its text is prefixed with "!!!",
        /// and its work entry carries a new GUID key and the skill looked up in gantt.Skills.
        /// </summary>
        private TaskItem createTaskWithSkill(Gantt gantt, string key, string taskname, string description, TaskItemCollection predecesors, Granularities granularity, int workhours, string resKey, string skillkey, int maxentity, GroupItem group, string calkey, TaskItem.TaskStates taskstatus, bool asap)
        {
            TimeSpan ts;
            gantt.SuspendItemLayout();
            TaskItem task1 = new TaskItem(granularity);
          
            task1.Visible = true;
            task1.Key = key;
            task1.Text = "!!!" +taskname;
            task1.Description = description;
            task1.TaskType = TaskItem.TaskTypes.FixedDuration;
           
            task1.DurationType = TaskItem.DurationTypes.Hours;
            task1.Status = taskstatus;
            switch (taskstatus)
            {
                case TaskItem.TaskStates.Closed:
                    task1.FormatStyle.BackgroundStyle.Color = System.Drawing.Color.Gray;
                    break;
                case TaskItem.TaskStates.InProgress:
                    task1.FormatStyle.BackgroundStyle.Color = System.Drawing.Color.Green;
                    task1.FormatStyle.BackgroundStyle.Hatch = true;
                    task1.FormatStyle.BackgroundStyle.HatchStyle = System.Drawing.Drawing2D.HatchStyle.BackwardDiagonal;
                    break;
                default:
                    task1.FormatStyle.BackgroundStyle.Hatch = false;
                    break;
            }

            ts = new TimeSpan(0, workhours, 0, 0);
            task1.Duration = ts;
            task1.CalendarKey = calkey;
            task1.ProjectCalendarCombinationMode = CalendarCombinationModes.Intersect;
            task1.ASAP = asap;
            if (group != null) group.AddChild(task1);
            KS.Gantt.WorkItem work = new KS.Gantt.WorkItem();
            work.Key = Guid.NewGuid().ToString();
            work.Text = task1.Text;
            work.Description = task1.Description;
            work.ProposedWorkHours = workhours;
            work.WorkHours = workhours;
            work.MaxEntities = maxentity;
            work.SkillKey = skillkey;

            work.Skill = gantt.Skills[skillkey];
            task1.Works.Add(work);
            gantt.ResumeItemLayout();
            // Resources come from the work's skill rather than from a resource key, and the task
            // is recalculated before its dependencies are attached.
            task1.AutoAddResourcesByWork();
            task1.Recalculate(false);
            if (predecesors != null && predecesors.Count > 0)
            {
                foreach (TaskItem tw in predecesors)
                {
                    TaskRelation dep = new TaskRelation();
                    dep.TaskRelationType = TaskRelationTypes.FinishStart;
                    dep.DelayDurationType = TaskItem.DurationTypes.Hours;
                    dep.TaskRelationMode = TaskRelationModes.Apply;
                    dep.TaskKey = tw.Key;
                    task1.Dependencies.Add(dep);

                }

            }

            // The same add sequence as in createTaskSimple: add the task, select it, rebuild
            // resource bars, recalculate, then resume layout.
            gantt.Tasks.AssignDefaultFormatStyleOnAdd = false;
            gantt.AddTask(task1);
            gantt.Tasks.AssignDefaultFormatStyleOnAdd = true;
            gantt.SelectNone();
            task1.Selected = true;
            gantt.CreateResourceBars();
            gantt.RecalculateTasks();
            gantt.ResumeItemLayout();
            
            return task1;
        }
    }
}

// Stand-in for the KS.Gantt scheduling control (KS.Gantt, KS.Gantt.Calendars, KSGanttDLL): a plain control that
// keeps the project's tasks, groups, resources, skills, relations and calendars, and draws the items as bars on
// a time line; a click selects an item and raises the item events. The scheduling engine (solver, automatic
// rescheduling, resource levelling) is not rebuilt.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using KS.Gantt.Calendars;

namespace KS.Gantt
{
    public enum GanttItemType { Task, Group }
    /// <summary>Time slots a day: the planning settings' granularity (Hour 24, HalfHour 48, QuarterHour 96) is cast to it.</summary>
    public enum Granularities { Weeks = 0, Day = 1, Hour = 24, HalfHour = 48, QuarterHour = 96, Minutes15 = 96 }
    public enum TaskRelationTypes { FinishToStart, FinishStart, StartToStart, FinishToFinish, StartToFinish }
    public enum TaskRelationModes { Auto, Apply, Relative }
    public enum ResourceTypes { Work, Worker, Machine }

    /// <summary>How one part of an item is filled or outlined: its colour, and a hatch or gradient.</summary>
    public class FillStyle
    {
        public FillStyle(Color color) { Color = color; }
        public Color Color { get; set; }
        public bool Hatch { get; set; }
        public System.Drawing.Drawing2D.HatchStyle HatchStyle { get; set; } = System.Drawing.Drawing2D.HatchStyle.BackwardDiagonal;
        public bool Gradient { get; set; }
        public Brush CreateBrush(Rectangle r)
        {
            if (Hatch) return new System.Drawing.Drawing2D.HatchBrush(HatchStyle, Color, Color.White);
            if (Gradient && r.Width > 0 && r.Height > 0) return new System.Drawing.Drawing2D.LinearGradientBrush(r, Color.White, Color, 90f);
            return new SolidBrush(Color);
        }
    }

    public class FormatStyle
    {
        public FillStyle BackgroundStyle { get; set; } = new FillStyle(Color.SteelBlue);
        public FillStyle BorderStyle { get; set; } = new FillStyle(Color.Black);
        public FillStyle PercentBarFillStyle { get; set; } = new FillStyle(Color.LightGreen);
    }

    /// <summary>Base of the gantt's items: key, texts, dates, user properties and the parent group.</summary>
    public class GanttItem
    {
        public enum TaskShiftModes { None, Shift }
        readonly Dictionary<string, object> properties = new Dictionary<string, object>();
        protected GanttItem() { }
        protected GanttItem(Granularities granularity) { Granularity = granularity; }
        public Granularities Granularity { get; set; }
        public string Key { get; set; } = Guid.NewGuid().ToString();
        public string Text { get; set; }
        public string Caption { get; set; }
        public string Description { get; set; }
        public object Tag { get; set; }
        public bool Visible { get; set; } = true;
        public bool Selected { get; set; }
        public int RowIndex { get; set; }
        public virtual GanttItemType ItemType => GanttItemType.Task;
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public TimeSpan Duration { get => EndDate - StartDate; set => EndDate = StartDate + value; }
        public DateTime StartDateForDisplay => StartDate;
        public DateTime EndDateForDisplay => EndDate;
        public string DurationForDisplay => Duration.ToString();
        public string ParentItemKey { get; set; }
        public GroupItem ParentItem { get => GanttControl == null ? null : (GroupItem)GanttControl.Groups.FindItemByKey(ParentItemKey) ?? GanttControl.Resources.FindItemByKey(ParentItemKey); set => ParentItemKey = value?.Key; }
        public bool IsVisibleExpanded => Visible && (ParentItem == null || ParentItem.Expanded && ParentItem.IsVisibleExpanded);
        public Gantt GanttControl { get; internal set; }
        public FormatStyle FormatStyle { get; set; } = new FormatStyle();
        public Dictionary<string, object> Properties => properties;
        public bool ContainsProperty(string name) => properties.ContainsKey(name);
        public object GetProperty(string name) => properties.TryGetValue(name, out var v) ? v : null;
        public void SetProperty(string name, object value) => properties[name] = value;
        public void BeginEdit() { }
        public void EndEdit() => GanttControl?.Invalidate();
        /// <summary>Ends an edit; with recalculate the task's dates are made consistent first.</summary>
        public void EndEdit(bool recalculate) { if (recalculate) (this as TaskItem)?.Recalculate(); EndEdit(); }
        /// <summary>Ends an edit; with shift mode Shift the tasks that depend on this one are moved after it.</summary>
        public void EndEdit(bool recalculate, TaskShiftModes shiftMode, bool keepDuration)
        {
            if (recalculate) (this as TaskItem)?.Recalculate();
            if (shiftMode == TaskShiftModes.Shift) GanttControl?.AutoMoveItems();
            EndEdit();
        }
    }

    public class TaskRelation
    {
        public string TaskKey { get; set; }
        public TaskRelationTypes TaskRelationType { get; set; }
        public TaskRelationModes TaskRelationMode { get; set; }
        public double DelayDays { get; set; }
        public TaskItem.DurationTypes DelayDurationType { get; set; }
        public TaskItem Task { get; set; }
        public bool IsRelationToOtherGroup { get; set; }
    }

    public class TaskRelationCollection : Collection<TaskRelation>
    {
        public void AddRange(IEnumerable<TaskRelation> relations) { foreach (var r in relations) Add(r); }
    }

    public class ResourceRelation
    {
        public ResourceRelation(ResourceItem resource, double units, bool isFixed) { Resource = resource; Units = units; Fixed = isFixed; }
        public ResourceItem Resource { get; }
        public double Units { get; }
        public bool Fixed { get; }
    }

    public class ResourceRelationCollection : Collection<ResourceRelation>
    {
        public bool ContainsResource(ResourceItem resource) => this.Any(r => r.Resource == resource);
    }

    /// <summary>Work of a skill needed by a task, and the resources that do it.</summary>
    public class WorkItem
    {
        public string Key { get; set; } = Guid.NewGuid().ToString();
        public string Text { get; set; }
        public string Description { get; set; }
        public SkillItem Skill { get; set; }
        public string SkillKey { get => Skill?.Key; set => Skill = Skill?.GanttControl?.Skills.FindItemByKey(value) ?? new SkillItem { Key = value }; }
        public double WorkHours { get; set; }
        public double ProposedWorkHours { get; set; }
        public int MaxEntities { get; set; } = 1;
        public ResourceRelationCollection AssignedResources { get; } = new ResourceRelationCollection();
        public List<ResourceItem> PreferredResources { get; } = new List<ResourceItem>();
    }

    /// <summary>A task: dates, duration, state, its relations, resources and works.</summary>
    public class TaskItem : GanttItem
    {
        /// <summary>A task's state; the first five have the values of the manufacturing operation's status (planned, started, stopped, cancelled, finished), which the schedule casts into it.</summary>
        public enum TaskStates { NotStarted = 0, InProgress = 1, Failed = 2, Cancelled = 3, Canceled = Cancelled, Complete = 4, Completed = Complete, Complited = Complete, Closed = Complete, Ready = 5, HasAStartDateConstraint = 6, HasAFinishDateConstraint = 7 }
        public enum TaskTypes { Normal, Fixed, FixedDuration, FixedDurationEffortDriven, FixedWork, Milestone }
        public enum DurationTypes { Minutes, Hour, Hours, Days, Fixed, FixedDuration }
        public enum TaskPriorities { Low, Normal, High }
        public enum TaskHappiness { Happy, Warning, Sad }
        public TaskItem() { }
        public TaskItem(Granularities granularity) : base(granularity) { }
        public TaskStates Status { get; set; }
        public TaskTypes TaskType { get; set; }
        public DurationTypes DurationType { get; set; }
        public TaskPriorities Priority { get; set; } = TaskPriorities.Normal;
        public TaskHappiness Happiness { get; set; }
        public bool ASAP { get; set; } = true;
        public string CalendarKey { get; set; }
        public CalendarCombinationModes ProjectCalendarCombinationMode { get; set; }
        public DateTime EarliestStartDate { get; set; }
        public bool IsCriticalPath { get; set; }
        public bool IsOverDue => Status != TaskStates.Completed && Status != TaskStates.Closed && EndDate < DateTime.Now;
        public bool IsResourceHeaderItem { get; set; }
        public TaskItem DeepItem => this;
        public TaskRelationCollection Dependencies { get; } = new TaskRelationCollection();
        public ResourceRelationCollection Resources { get; } = new ResourceRelationCollection();
        public List<WorkItem> Works { get; } = new List<WorkItem>();
        public Calendar Calendar { get => GanttControl?.CalendarList.FindItemByKey(CalendarKey); set => CalendarKey = value?.Key; }
        public double PercentDone { get; set; }
        public int PercentDonePercent => (int)Math.Round(PercentDone * 100);
        public DateTime LatestEndDate { get; set; } = DateTime.MaxValue;
        public bool HasRuleErrors => EndDate > LatestEndDate;
        public bool HasNoOverallocationRuleErrors => true;
        public bool HasMaxEntitiesErrors => Works.Any(w => w.AssignedResources.Count > w.MaxEntities);
        public void AddResource(ResourceRelation relation) => Resources.Add(relation);
        public ResourceRelation AddResource(ResourceItem resource, double units, bool isFixed) { var r = new ResourceRelation(resource, units, isFixed); Resources.Add(r); return r; }
        /// <summary>Assigns to each work the preferred resources (up to its entity count) when it has none.</summary>
        public void AutoAddResourcesByWork()
        {
            foreach (var w in Works.Where(w => w.AssignedResources.Count == 0))
                foreach (var r in w.PreferredResources.Take(Math.Max(1, w.MaxEntities))) w.AssignedResources.Add(AddResource(r, 1.0, false));
        }
        public void RemoveResource(ResourceItem resource, bool recalculate) { foreach (var r in Resources.Where(r => r.Resource == resource).ToList()) Resources.Remove(r); }
        /// <summary>A resource can do the task if it has a skill that the task's works need (or the task needs none).</summary>
        public bool CanAssignResource(ResourceItem resource) => Works.Count == 0 || Works.Any(w => w.Skill == null || resource.Skills.Contains(w.Skill));
        public void SetStartDateKeepDuration(DateTime start) { var d = Duration; StartDate = start; EndDate = start + d; }
        public void Recalculate() { if (EndDate < StartDate) EndDate = StartDate; }
        public void Recalculate(bool withDependencies) { Recalculate(); if (withDependencies) GanttControl?.AutoMoveItems(); }
    }

    /// <summary>A group of tasks (or of groups).</summary>
    public class GroupItem : GanttItem
    {
        public GroupItem() { }
        public GroupItem(Granularities granularity) : base(granularity) { }
        public override GanttItemType ItemType => GanttItemType.Group;
        public bool Expanded { get; set; } = true;
        public List<GanttItem> ChildItems => GanttControl == null ? new List<GanttItem>() : GanttControl.AllItems().Where(i => i.ParentItemKey == Key).ToList();
        public int Count => ChildItems.Count;
        public void AddChild(GanttItem item) { item.ParentItemKey = Key; }
    }

    /// <summary>The allocations of a resource.</summary>
    public class ResourceAllocationCollection : List<ResourceAllocation>
    {
        /// <summary>The booked share of each day from min to max (1 = fully booked), summing the units of the allocations that touch the day.</summary>
        public float[] DayMatrix(DateTime min, DateTime max, ResourceItem resource, Granularities granularity, Gantt.ResourceBarDrawModes mode)
        {
            var days = Math.Max(0, (int)(max.Date - min.Date).TotalDays + 1);
            var m = new float[days];
            for (var i = 0; i < days; i++)
            {
                var d = min.Date.AddDays(i);
                m[i] = (float)this.Where(a => a.StartDate < d.AddDays(1) && a.EndDate > d).Sum(a => a.Unit);
            }
            return m;
        }
    }

    public class ResourceAllocation
    {
        public string TaskKey { get; set; }
        public string ProjectKey { get; set; }
        public string TaskCalendarKey { get; set; }
        public CalendarCombinationModes TaskCalendarCombinationMode { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public double Unit { get; set; }
    }

    public class ResourceItem : GroupItem
    {
        public ResourceItem() { }
        public ResourceItem(Granularities granularity) : base(granularity) { }
        public ResourceTypes ResourceType { get; set; }
        public string Role { get; set; }
        public double CostPerHour { get; set; }
        public string CalendarKey { get; set; }
        public CalendarCombinationModes TaskCalendarCombinationMode { get; set; }
        public CalendarCombinationModes ProjectCalendarCombinationMode { get; set; }
        public ResourceAllocationCollection ResourceAllocations { get; } = new ResourceAllocationCollection();
        public List<SkillItem> Skills { get; } = new List<SkillItem>();
        public new List<GanttItem> ChildItems => GanttControl == null ? new List<GanttItem>() : GanttControl.Tasks.Where(t => t.ParentItemKey == Key || t.Resources.Any(r => r.Resource == this)).Cast<GanttItem>().ToList();
        public void AddSkillKey(string key) { var s = GanttControl?.Skills.FindItemByKey(key); if (s != null && !Skills.Contains(s)) Skills.Add(s); }
        public void CopyTo(ResourceItem target)
        {
            target.Text = Text; target.Description = Description; target.ResourceType = ResourceType; target.Role = Role; target.CostPerHour = CostPerHour; target.CalendarKey = CalendarKey;
            foreach (var s in Skills) if (!target.Skills.Contains(s)) target.Skills.Add(s);
        }
    }

    public class SkillItem : GanttItem
    {
        public double Productivity { get; set; } = 1;
        public void CopyTo(SkillItem target) { target.Text = Text; target.Description = Description; target.Productivity = Productivity; }
    }

    /// <summary>A keyed list of the gantt's items.</summary>
    public class GanttItemCollection<T> : Collection<T> where T : GanttItem
    {
        internal Gantt Owner;
        public T FindItemByKey(string key) => this.FirstOrDefault(i => i.Key == key);
        public T this[string key] => FindItemByKey(key);
        public bool ContainsKey(string key) => this.Any(i => i.Key == key);
        public void FinalizeDeSerialization(Gantt gantt) { Owner = gantt; foreach (var i in this) i.GanttControl = gantt; }
        public void Recalculate() { foreach (var t in this.OfType<TaskItem>()) t.Recalculate(); }
        public void Recalculate(bool withDependencies) { Recalculate(); if (withDependencies) Owner?.AutoMoveItems(); }
        public bool AssignDefaultFormatStyleOnAdd { get; set; } = true;
        protected override void InsertItem(int index, T item) { item.GanttControl = Owner; base.InsertItem(index, item); Owner?.Invalidate(); }
        protected override void RemoveItem(int index) { base.RemoveItem(index); Owner?.Invalidate(); }
    }

    public class TaskItemCollection : GanttItemCollection<TaskItem> { }

    /// <summary>The project of a gantt: its settings, dates and defaults for new tasks.</summary>
    public class clsProject
    {
        public string Key { get; set; } = Guid.NewGuid().ToString();
        public string Text { get; set; }
        public string Description { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public Granularities Granularity { get; set; } = Granularities.Hour;
        public TaskItem.DurationTypes DefaultDurationType { get; set; }
        public TaskItem.TaskTypes DefaultTaskType { get; set; }
        public bool ShowPriorityIcons { get; set; }
        public Gantt GanttControl { get; set; }
        public void FinalizeDeSerialization(Gantt gantt) => GanttControl = gantt;
    }

    public class SolverOptions
    {
        public DateTime MinStartDate { get; set; }
        /// <summary>Which task states the solver takes (by the state's index).</summary>
        public bool[] StatusFilter { get; } = new bool[5];
        public bool ShowSolverParameters { get; set; }
        public decimal TotalDistanceMultiplyer { get; set; }
        public decimal ResourceOverlapsMultiplyer { get; set; }
        public decimal PriorityMultiplyer { get; set; }
        public decimal HappinessMultiplyer { get; set; }
        public decimal DurationDaysMultiplyer { get; set; }
        public decimal ConnLengthToOtherGroupMultiplyer { get; set; }
        public decimal ConnLengthInGroupMultiplyer { get; set; }
    }

    public class GanttItemEventArgs : EventArgs
    {
        public GanttItemEventArgs(GanttItem item) { Item = item; }
        public GanttItem Item { get; }
    }
    public class GanttCancelEventArgs : CancelEventArgs
    {
        public GanttCancelEventArgs(GanttItem item) { Item = item; }
        public GanttItem Item { get; }
    }
    public class GanttItemTargetCancelEventArgs : GanttCancelEventArgs
    {
        public GanttItemTargetCancelEventArgs(GanttItem item, GanttItem target) : base(item) { Target = target; }
        public GanttItem Target { get; }
    }
    public class GanttItemMouseEventArgs : GanttItemEventArgs
    {
        public GanttItemMouseEventArgs(GanttItem item, MouseEventArgs mouse) : base(item) { Mouse = mouse; }
        public MouseEventArgs Mouse { get; }
    }
    public class GanttItemDrawEventArgs : GanttCancelEventArgs
    {
        public GanttItemDrawEventArgs(GanttItem item, Graphics graphics, Rectangle bounds) : base(item) { Graphics = graphics; Bounds = bounds; }
        public Graphics Graphics { get; }
        public Rectangle Bounds { get; }
    }

    /// <summary>The gantt chart: its items in rows, drawn as bars between MinDate and MaxDate.</summary>
    public class Gantt : UserControl
    {
        public enum ViewModes { Default, Gantt, GanttChart, Chart, Parallel, Sequential, ResourcesByTask, TasksByResource, ResourceDiagram }
        public enum ResourceBarDrawModes { Default, MaxValues }
        public enum ItemTextDisplayModes { BestFit, RightOrLeft }
        [Flags] public enum TooltipDisplayOptions { None = 0, Tasks = 1, DateTime = 2 }
        public enum ResourceViewFilters { ShowAllResources, ShowAssignedResources }
        public delegate void BeforeAddItem2GroupEventHandler(object sender, GanttItemTargetCancelEventArgs e);
        public delegate void BeforeRemoveItemFromGroupEventHandler(object sender, GanttItemTargetCancelEventArgs e);
        public delegate void BeforeMovingItemsEventHandler(object sender, GanttCancelEventArgs e);
        public delegate void BeforeDrawItemEventHandler(object sender, GanttItemDrawEventArgs e);
        public delegate void ItemClickEventHandler(object sender, GanttItemMouseEventArgs e);
        public delegate void ItemDoubleClickEventHandler(object sender, GanttItemMouseEventArgs e);
        /// <summary>Gives the tooltip text of an item.</summary>
        public delegate string ItemTooltipEventHandler(object sender, GanttItemEventArgs e);

        int layoutSuspended;
        public Gantt()
        {
            DoubleBuffered = true;
            BackColor = Color.White;
            Tasks = new TaskItemCollection { Owner = this };
            Groups = new GanttItemCollection<GroupItem> { Owner = this };
            Resources = new GanttItemCollection<ResourceItem> { Owner = this };
            Skills = new GanttItemCollection<SkillItem> { Owner = this };
            CalendarList = new CalendarCollection();
            Project = new clsProject();
            DefaultCalendar = new Calendar { Key = "Default" };
            CalendarList.Add(DefaultCalendar);
        }

        public TaskItemCollection Tasks { get; }
        public GanttItemCollection<GroupItem> Groups { get; }
        public GanttItemCollection<ResourceItem> Resources { get; }
        public GanttItemCollection<SkillItem> Skills { get; }
        public CalendarCollection CalendarList { get; set; }
        public Calendar DefaultCalendar { get; set; }
        public clsProject Project { get; set; }
        public Granularities Granularity { get => Project.Granularity; set => Project.Granularity = value; }
        public SolverOptions SolverOptions { get; } = new SolverOptions();
        public ViewModes ViewMode { get; set; }
        public ResourceBarDrawModes ResourceBarDrawMode { get; set; }
        /// <summary>The bars of the resources view, made by CreateResourceBars: one row a resource with its tasks.</summary>
        public List<GanttItem> ResourceBars { get; } = new List<GanttItem>();
        public ResourceViewFilters ResourceViewFilter { get; set; }
        public ItemTextDisplayModes ItemTextDisplay { get; set; }
        public TooltipDisplayOptions BarTooltips { get; set; }
        public DateTime MinDate { get; set; } = DateTime.Today;
        public DateTime MaxDate { get; set; } = DateTime.Today.AddDays(14);
        public DateTime StartDate { get => MinDate; set => MinDate = value; }
        public DateTime EndDate { get => MaxDate; set => MaxDate = value; }
        public int ShowDaysBeforeTasksStart { get; set; }
        public int ShowDaysAfterTasksEnd { get; set; }
        public int RowHeight { get; set; } = 22;
        public int BarHeight { get; set; } = 14;
        public bool AllowItemResize { get; set; } = true;
        public bool AllowItemDelete { get; set; } = true;
        public bool AllowItemAddNew { get; set; } = true;
        public bool ShowIcons { get; set; }
        public bool RandomBarColors { get; set; }
        public bool GridLines { get; set; } = true;
        public event ItemTooltipEventHandler ItemTooltip;
        readonly ToolTip tooltip = new ToolTip();
        GanttItem tooltipItem;
        public FormatStyle WeekendFormatStyle { get; } = new FormatStyle { BackgroundStyle = new FillStyle(Color.WhiteSmoke) };
        public GanttLayoutLogic LayoutLogic => new GanttLayoutLogic(this);
        public GanttPrinting Printing => new GanttPrinting(this);
        public GanttItem LastSelectedItem { get; set; }
        public TaskItem.TaskTypes DefaultTaskType { get; set; }
        public TaskItem.DurationTypes DefaultDurationType { get; set; }
        public List<GanttItem> SelectedItems => AllItems().Where(i => i.Selected).ToList();
        public List<ResourceItem> SelectedResources => Resources.Where(r => r.Selected).ToList();
        public int MaxRowIndex => AllItems().Select(i => i.RowIndex).DefaultIfEmpty(-1).Max();
        public bool Modified { get; private set; }

        public event ItemClickEventHandler ItemClick;
        public event ItemDoubleClickEventHandler ItemDoubleClick;
        public event BeforeAddItem2GroupEventHandler BeforeAddItem2Group;
        public event BeforeRemoveItemFromGroupEventHandler BeforeRemoveItemFromGroup;
        public event BeforeMovingItemsEventHandler BeforeMovingItems;
        public event BeforeDrawItemEventHandler BeforeDrawItem;
        public event EventHandler ItemsMoved;
        public event EventHandler MinMaxDateChanged;
        public event EventHandler UndoRedoCalled;

        internal IEnumerable<GanttItem> AllItems() => Groups.Cast<GanttItem>().Concat(Tasks);

        public void SuspendItemLayout() => layoutSuspended++;
        public void ResumeItemLayout() { if (layoutSuspended > 0) layoutSuspended--; if (layoutSuspended == 0) Invalidate(); }
        public void ResumeItemLayout(bool performLayout) => ResumeItemLayout();

        public TaskItem AddTask(TaskItem task) { Tasks.Add(task); return task; }
        public GroupItem AddGroup(GroupItem group) { Groups.Add(group); return group; }
        public void ClearData() { Tasks.Clear(); Groups.Clear(); Resources.Clear(); Skills.Clear(); Invalidate(); }
        public GanttItem ItemByRowIndex(int rowIndex) => AllItems().FirstOrDefault(i => i.RowIndex == rowIndex);
        public void SelectNone() { foreach (var i in AllItems().Concat(Resources)) i.Selected = false; LastSelectedItem = null; Invalidate(); }
        public void SelectGanttItem(GanttItem item) { if (item == null) return; item.Selected = true; LastSelectedItem = item; Invalidate(); }
        public void EnsureItemVisible(GanttItem item) { }
        public void EditItem(GanttItem item) { }
        public void ExpandAll() { foreach (var g in Groups) g.Expanded = true; Invalidate(); }
        public void CollapseAll() { foreach (var g in Groups) g.Expanded = false; Invalidate(); }
        public void SetModified() => Modified = true;
        public void SetDefaultStyles() { foreach (var i in AllItems()) i.FormatStyle = new FormatStyle(); }
        /// <summary>Puts the time line around the items (with the days before and after).</summary>
        public void CalcParams()
        {
            var items = AllItems().Where(i => i.StartDate > DateTime.MinValue).ToList();
            if (items.Count == 0) return;
            MinDate = items.Min(i => i.StartDate).Date.AddDays(-ShowDaysBeforeTasksStart);
            MaxDate = items.Max(i => i.EndDate).Date.AddDays(1 + ShowDaysAfterTasksEnd);
            MinMaxDateChanged?.Invoke(this, EventArgs.Empty);
        }
        /// <summary>Moves the tasks after the end of the tasks they depend on (finish-to-start), keeping their durations.</summary>
        public void AutoMoveItems()
        {
            for (var pass = 0; pass < Tasks.Count; pass++)
            {
                var moved = false;
                foreach (var t in Tasks)
                    foreach (var d in t.Dependencies.Where(d => d.TaskRelationType == TaskRelationTypes.FinishToStart || d.TaskRelationType == TaskRelationTypes.FinishStart))
                    {
                        var before = d.Task ?? Tasks.FindItemByKey(d.TaskKey);
                        var earliest = before == null ? DateTime.MinValue : before.EndDate.AddDays(d.DelayDays);
                        if (before != null && t.StartDate < earliest) { t.SetStartDateKeepDuration(earliest); moved = true; }
                    }
                if (!moved) break;
            }
            ItemsMoved?.Invoke(this, EventArgs.Empty);
            Invalidate();
        }
        public void AutoArrangeRows() { FixConsistency(); Invalidate(); }
        public void ZoomToFit() { CalcParams(); Invalidate(); }
        /// <summary>Sets each group's dates from its children and puts every item on its own row.</summary>
        public void FixConsistency()
        {
            foreach (var g in Groups)
            {
                var children = g.ChildItems.Where(c => c.StartDate > DateTime.MinValue).ToList();
                if (children.Count > 0) { g.StartDate = children.Min(c => c.StartDate); g.EndDate = children.Max(c => c.EndDate); }
            }
            var row = 0;
            foreach (var i in AllItems().OrderBy(i => i.ParentItemKey ?? i.Key).ThenBy(i => i.ItemType).ThenBy(i => i.StartDate)) i.RowIndex = row++;
        }
        public void RecalculateTasks() { Tasks.Recalculate(); FixConsistency(); Invalidate(); }
        public void RecalculateTasks(bool all) => RecalculateTasks();
        public void UpdateResourceAllocations() { }
        public void CreateResourceBars()
        {
            ResourceBars.Clear();
            foreach (var r in Resources)
            {
                ResourceBars.Add(r);
                ResourceBars.AddRange(Tasks.Where(t => t.Resources.ContainsResource(r)));
            }
        }
        public void Undo() => UndoRedoCalled?.Invoke(this, EventArgs.Empty);
        public void Redo() => UndoRedoCalled?.Invoke(this, EventArgs.Empty);
        public void ShowSearchDialog() { }
        public string SerializeDataXML() => string.Join(Environment.NewLine, AllItems().Select(i => i.Key + ";" + i.Text + ";" + i.StartDate.ToString("o") + ";" + i.EndDate.ToString("o")));
        public void DeSerializeDataXML(string xml) { }
        /// <summary>Writes the items (key, text, start, end, one a line) to a file.</summary>
        public void SerializeDataXML(string fileName) => System.IO.File.WriteAllText(fileName, SerializeDataXML());
        /// <summary>Reads the dates of the items kept under the same keys from a file written by SerializeDataXML; with clear, the tasks not in the file are removed.</summary>
        public void DeSerializeDataXML(string fileName, bool clear)
        {
            var rows = System.IO.File.ReadAllLines(fileName).Select(l => l.Split(';')).Where(f => f.Length >= 4).ToDictionary(f => f[0]);
            if (clear) foreach (var t in Tasks.Where(t => !rows.ContainsKey(t.Key)).ToList()) Tasks.Remove(t);
            foreach (var i in AllItems())
                if (rows.TryGetValue(i.Key, out var f))
                {
                    i.StartDate = DateTime.Parse(f[2], null, System.Globalization.DateTimeStyles.RoundtripKind);
                    i.EndDate = DateTime.Parse(f[3], null, System.Globalization.DateTimeStyles.RoundtripKind);
                }
            SetModified();
            Invalidate();
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            var item = ItemAt(e.Location);
            if (item == null) return;
            SelectNone();
            SelectGanttItem(item);
            ItemClick?.Invoke(this, new GanttItemMouseEventArgs(item, e));
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            var item = ItemAt(e.Location);
            if (item == tooltipItem) return;
            tooltipItem = item;
            tooltip.SetToolTip(this, item == null || ItemTooltip == null ? null : ItemTooltip(this, new GanttItemEventArgs(item)));
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            var item = ItemAt(e.Location);
            if (item != null) ItemDoubleClick?.Invoke(this, new GanttItemMouseEventArgs(item, e));
        }

        const int LabelWidth = 200;
        GanttItem ItemAt(Point p) => ItemByRowIndex((p.Y - RowHeight) / RowHeight + AutoScrollOffset.Y);

        Rectangle Bar(GanttItem i)
        {
            var span = (MaxDate - MinDate).TotalMinutes;
            if (span <= 0) return Rectangle.Empty;
            var w = Math.Max(1, Width - LabelWidth - 10);
            var x1 = LabelWidth + (int)((i.StartDate - MinDate).TotalMinutes / span * w);
            var x2 = LabelWidth + (int)((i.EndDate - MinDate).TotalMinutes / span * w);
            return new Rectangle(x1, RowHeight + i.RowIndex * RowHeight + (RowHeight - BarHeight) / 2, Math.Max(2, x2 - x1), BarHeight);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            var g = e.Graphics;
            var span = (MaxDate - MinDate).TotalDays;
            if (span <= 0) return;
            var w = Math.Max(1, Width - LabelWidth - 10);
            for (var d = MinDate.Date; d <= MaxDate; d = d.AddDays(1))
            {
                var x = LabelWidth + (int)((d - MinDate).TotalDays / span * w);
                if (d.DayOfWeek == DayOfWeek.Saturday || d.DayOfWeek == DayOfWeek.Sunday)
                    { var wr = new Rectangle(x, RowHeight, (int)(w / span) + 1, Height); using (var b = WeekendFormatStyle.BackgroundStyle.CreateBrush(wr)) g.FillRectangle(b, wr); }
                if (GridLines) g.DrawLine(Pens.Gainsboro, x, 0, x, Height);
                TextRenderer.DrawText(g, d.ToString("dd.MM"), Font, new Point(x + 2, 4), ForeColor);
            }
            foreach (var i in AllItems().Where(i => i.Visible))
            {
                var r = Bar(i);
                var a = new GanttItemDrawEventArgs(i, g, r);
                BeforeDrawItem?.Invoke(this, a);
                if (a.Cancel) continue;
                TextRenderer.DrawText(g, i.Text ?? i.Caption ?? i.Key, Font, new Rectangle(2, r.Top - 2, LabelWidth - 4, RowHeight), ForeColor, TextFormatFlags.EndEllipsis);
                using (var b = i.FormatStyle.BackgroundStyle.CreateBrush(r)) g.FillRectangle(b, r);
                if (i is TaskItem t && t.PercentDone > 0)
                    using (var b = i.FormatStyle.PercentBarFillStyle.CreateBrush(r)) g.FillRectangle(b, r.X, r.Y + r.Height / 3, (int)(r.Width * Math.Min(1, t.PercentDone)), r.Height / 3);
                using (var p = new Pen(i.Selected ? Color.Red : i.FormatStyle.BorderStyle.Color, i.Selected ? 2 : 1)) g.DrawRectangle(p, r);
            }
        }
    }

    public class GanttLayoutLogic
    {
        readonly Gantt gantt;
        internal GanttLayoutLogic(Gantt gantt) { this.gantt = gantt; }
        public void AutoMoveItems(TaskItemCollection tasks) => gantt.AutoMoveItems();
    }

    /// <summary>Prints the chart as it is drawn.</summary>
    public class GanttPrinting
    {
        readonly Gantt gantt;
        internal GanttPrinting(Gantt gantt) { this.gantt = gantt; }
        public void PrintPreview()
        {
            var doc = new System.Drawing.Printing.PrintDocument();
            doc.PrintPage += (s, e) => { using (var bmp = new Bitmap(Math.Max(1, gantt.Width), Math.Max(1, gantt.Height))) { gantt.DrawToBitmap(bmp, new Rectangle(Point.Empty, bmp.Size)); e.Graphics.DrawImage(bmp, e.MarginBounds.Location); } };
            using (var d = new PrintPreviewDialog { Document = doc }) d.ShowDialog();
        }
    }
}

namespace KS.Gantt.Calendars
{
    public enum CalendarCombinationModes { Base, Intersect, Intersection, Union, affect_resource }

    public class WorkingHour
    {
        public WorkingHour(double start, double end) { Start = start; End = end; }
        public WorkingHour(DateTime start, DateTime end) { Start = start.TimeOfDay.TotalHours; End = end.TimeOfDay.TotalHours; }
        public double Start { get; }
        public double End { get; }
    }

    public class CalendarException
    {
        public string Key { get; set; } = Guid.NewGuid().ToString();
        public DateTime Day { get; set; }
        public DateTime Date { get => Day; set => Day = value; }
        public bool IsWorkingDay { get; set; } = true;
        public string Description { get; set; }
        public List<WorkingHour> WorkingHours { get; } = new List<WorkingHour>();
        public object Machine { get; set; }
        public void AddWorkingHour(WorkingHour hour) => WorkingHours.Add(hour);
    }

    /// <summary>A working calendar: working hours per week day and exceptions per date.</summary>
    public class Calendar
    {
        readonly Dictionary<DayOfWeek, List<WorkingHour>> week = new Dictionary<DayOfWeek, List<WorkingHour>>();
        public string Key { get; set; } = Guid.NewGuid().ToString();
        public string Text { get; set; }
        public string Description { get; set; }
        public string InheritedCalendarKey { get; set; }
        public CalendarCollection CalendarList { get; set; }
        public List<CalendarException> Exceptions { get; } = new List<CalendarException>();
        public void SetWorkingDay(DayOfWeek day, bool working) { if (!working) week[day] = new List<WorkingHour>(); else if (!week.ContainsKey(day)) week[day] = new List<WorkingHour>(); }
        public void AddWorkingHour(DayOfWeek day, WorkingHour hour) { if (!week.TryGetValue(day, out var l)) week[day] = l = new List<WorkingHour>(); l.Add(hour); }
        public void SetWorkingDay(DayOfWeek day) => SetWorkingDay(day, true);
        public void ClearWorkingHours() => week.Clear();
        public void ClearWorkingHours(DayOfWeek day) { if (week.ContainsKey(day)) week[day] = new List<WorkingHour>(); }
        public object Clone() { var c = new Calendar { Key = Key, CalendarList = CalendarList }; CopyTo(c); return c; }
        public void AddException(CalendarException exception) => Exceptions.Add(exception);
        public CalendarException FindException(DateTime day) => Exceptions.FirstOrDefault(x => x.Day.Date == day.Date);
        /// <summary>The working hours between two moments by this calendar.</summary>
        public TimeSpan WorkingHoursInRange(DateTime from, DateTime to)
        {
            var total = TimeSpan.Zero;
            for (var d = from.Date; d <= to; d = d.AddDays(1))
            {
                var ex = FindException(d);
                var hours = ex != null && !ex.IsWorkingDay ? new List<WorkingHour>() : ex?.WorkingHours ?? (week.TryGetValue(d.DayOfWeek, out var l) ? l : new List<WorkingHour>());
                foreach (var h in hours)
                {
                    var s = d.AddHours(h.Start); var e = d.AddHours(h.End);
                    if (s < from) s = from;
                    if (e > to) e = to;
                    if (e > s) total += e - s;
                }
            }
            return total;
        }
        public void CopyTo(Calendar target)
        {
            target.Text = Text; target.Description = Description; target.InheritedCalendarKey = InheritedCalendarKey;
            target.week.Clear();
            foreach (var kv in week) target.week[kv.Key] = kv.Value.ToList();
            target.Exceptions.Clear(); target.Exceptions.AddRange(Exceptions);
        }
    }

    public class CalendarCollection : Collection<Calendar>
    {
        public Calendar FindItemByKey(string key) => this.FirstOrDefault(c => c.Key == key);
        public bool ContainsKey(string key) => this.Any(c => c.Key == key);
        public void FinalizeDeSerialization(KS.Gantt.Gantt gantt) { foreach (var c in this) c.CalendarList = this; }
        protected override void InsertItem(int index, Calendar item) { item.CalendarList = this; base.InsertItem(index, item); }
    }
}

namespace KS.Gantt.Solver
{
    /// <summary>The solver's dialog; the solver is not rebuilt, so the dialog only says so.</summary>
    public class SolverDialog : Form
    {
        public SolverDialog(KS.Gantt.Gantt gantt, bool showParameters)
        {
            Text = "Solver";
            Controls.Add(new Label { Dock = DockStyle.Fill, Text = "The automatic scheduler is not available.", TextAlign = ContentAlignment.MiddleCenter });
        }
    }
}

namespace KS.Gantt
{
    /// <summary>The gantt user control: the chart with its data grid of rows.</summary>
    public class ucGantt : UserControl
    {
        public ucGantt()
        {
            gantt1 = new KS.Gantt.Gantt { Dock = DockStyle.Fill };
            Controls.Add(gantt1);
        }
        public KS.Gantt.Gantt gantt1;
        public GanttDataGrid ganttDataGrid1 = new GanttDataGrid();
    }

    public class GanttDataGrid
    {
        public int SelectedRowIndex { get; set; } = -1;
        public bool ShowItemCalendarOnRowChange { get; set; }
        public void ResetSelection() => SelectedRowIndex = -1;
    }

}

namespace KSGanttDLL { internal static class Namespace { } }
namespace KS.Gantt.DragDrop { internal static class Namespace { } }
namespace KS.Gantt.Core { internal static class Namespace { } }
namespace KS.Gantt.Constraints { internal static class Namespace { } }
namespace KS.Gantt.CollectionWrapper { internal static class Namespace { } }
namespace KS.Interface { internal static class Namespace { } }
namespace KS.Controls.Container { internal static class Namespace { } }
namespace KS.Controls.Charts { internal static class Namespace { } }
namespace KS.Extensions.Currency { internal static class Namespace { } }
namespace KsUtils.Extensions { internal static class Namespace { } }

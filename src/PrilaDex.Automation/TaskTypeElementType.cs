/*
 * Presents automation tasks to the list-and-detail framework. TaskTypeElementType describes one
 * list (one task type, or all types when the type is null) and its four text columns. TaskFeature
 * is one column, and TaskElement wraps one task and gives its text for each column. Elements are
 * built afresh from the service's task list on every call, so each read shows the current states.
 * Lookups by identifier and counts are both worked out from the full element list.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using PrilaDex.Automation.Service;
using Symfonia.Common.Defs;

namespace PrilaDex.Automation
{
    /// <summary>
    /// The list of the automation tasks registered in this run: those of one task type, or of all
    /// types when the type is null (the group's first element, under which the per-type elements
    /// stand).
    /// </summary>
    public class TaskTypeElementType : IListedDetailedElementType
    {
        /// <summary>
        /// Identifier of the all-types list; a per-type list uses its type's own ID instead.
        /// </summary>
        public static readonly Guid _identifier = new Guid("{3a0c6c55-8f0e-4d57-9a39-5c2f3f7b5e21}");

        private readonly IType _type;
        private readonly List<IListedDetailedElementFeature> _features;

        public TaskTypeElementType(IType type)
        {
            _type = type;
            // Columns in the order the list shows them; the third argument is each column's width.
            _features = new List<IListedDetailedElementFeature>
            {
                new TaskFeature(TaskFeature.RegisteredId, "Zarejestrowano", 130),
                new TaskFeature(TaskFeature.TypeId, "Typ zadania", 200),
                new TaskFeature(TaskFeature.StateId, "Stan", 100),
                new TaskFeature(TaskFeature.DescriptionId, "Opis", 300)
            };
        }

        public IType TaskType { get { return _type; } }

        public Guid Identifier { get { return _type == null ? _identifier : _type.ID; } }
        public string Name { get { return _type == null ? "Wszystkie zadania" : _type.Name; } }
        public string HelpKeyWordForList { get { return "150138"; } }
        public string HelpKeyWordForFilter { get { return "150138"; } }
        public string HelpKeyWordForChooseElement { get { return "150138"; } }
        public string HelpKeyWordForChooseElements { get { return "150138"; } }
        public Guid Parent { get { return Guid.Empty; } }
        public string XmlElementName { get { return "AutomationTasks"; } }
        public List<IListedDetailedElementTypeAction> ListActions { get; } = new List<IListedDetailedElementTypeAction>();
        public List<IListedDetailedElementAction> ElementActions { get; } = new List<IListedDetailedElementAction>();
        public List<IListedDetailedElementFeature> Features { get { return _features; } }
        public Image ListImage { get { return null; } }
        public bool InheritFromParent { get { return false; } }
        public IListedDetailedSorter DefaultSorter { get { return null; } }
        public EnableState Enable { get { return new EnableState(); } }
        public bool PartialReadEnabled { get { return false; } }

        /// <summary>The tasks of the type, newest first; the filters are not applied.</summary>
        public IResult GetElements(out List<IListedDetailedElement> elements, List<IListedDetailedElementFeatureGroupValue> filters)
        {
            CResult result = new CResult("TaskTypeElementType.GetElements");
            elements = new List<IListedDetailedElement>();
            try
            {
                List<IType> types = new List<IType>();
                // The types are read once to name the tasks; a task whose type is not registered
                // shows its type ID instead.
                result.Check(AutomationService.GetTaskTypes(ref types));
                // A null type asks the service for every task; the result is sorted newest first
                // by registration time.
                foreach (ITask task in AutomationService.GetTasks(_type == null ? (Guid?)null : _type.ID).OrderByDescending(t => t.Registered))
                {
                    IType type = types.FirstOrDefault(t => t.ID == task.TypeID);
                    elements.Add(new TaskElement(this, task, type != null ? type.Name : task.TypeID.ToString()));
                }
            }
            catch (Exception e)
            {
                result.Add(e);
            }
            return result;
        }

        public IResult GetElementsByGuids(out List<IListedDetailedElement> elements, List<Guid> guids)
        {
            CResult result = new CResult("TaskTypeElementType.GetElementsByGuids");
            List<IListedDetailedElement> all;
            result.Check(GetElements(out all, null));
            // GetElements always assigns a list, even on failure, so all is never null here; GUIDs
            // that match no task are ignored.
            elements = all.Where(e => guids.Contains(e.Identifier)).ToList();
            return result;
        }

        public IResult GetPartialElements(out List<IListedDetailedElement> elements, List<IListedDetailedElementFeature> visibleFeatures, List<IListedDetailedElementFeatureGroupValue> filters)
        {
            // PartialReadEnabled is false, so this path gives a null list with an empty result.
            elements = null;
            return new CResult("GetPartialElements");
        }

        public IResult GetElementsCount(out int elementsCount, List<IListedDetailedElementFeatureGroupValue> filters)
        {
            CResult result = new CResult("TaskTypeElementType.GetElementsCount");
            List<IListedDetailedElement> elements;
            // Counting builds the whole element list; the filters are passed on, but GetElements
            // does not apply them.
            result.Check(GetElements(out elements, filters));
            elementsCount = elements.Count;
            return result;
        }

        /// <summary>How a task state is shown.</summary>
        public static string StateText(TaskState state)
        {
            // Any state other than the three named ones, Error included, shows as the error text.
            switch (state)
            {
                case TaskState.Waiting: return "Oczekuje";
                case TaskState.Running: return "W trakcie";
                case TaskState.Done: return "Zakończone";
                default: return "Błąd";
            }
        }
    }

    internal class TaskFeature : SimpleTextFeature, IListedDetailedElementFeature
    {
        /// <summary>
        /// Fixed column identifiers; TaskElement.GetFeatureValue picks a task's value by matching
        /// on them.
        /// </summary>
        internal static readonly Guid RegisteredId = new Guid("{0d4b7a52-2c7b-4a55-8f0c-1a1e2d8b3c01}");
        internal static readonly Guid TypeId = new Guid("{0d4b7a52-2c7b-4a55-8f0c-1a1e2d8b3c02}");
        internal static readonly Guid StateId = new Guid("{0d4b7a52-2c7b-4a55-8f0c-1a1e2d8b3c03}");
        internal static readonly Guid DescriptionId = new Guid("{0d4b7a52-2c7b-4a55-8f0c-1a1e2d8b3c04}");

        private readonly Guid _id;
        private readonly string _text;
        private readonly int _width;

        internal TaskFeature(Guid id, string text, int width)
        {
            _id = id;
            _text = text;
            _width = width;
        }

        public Guid Identifier { get { return _id; } }
        public string Text { get { return _text; } }
        public string FeatureName { get { return _text; } }
        /// <summary>
        /// The column's text serves as its feature name and its XML element name too.
        /// </summary>
        public string XmlElementName { get { return _text; } }
        public override int ColumnWidth { get { return _width; } }
    }

    /// <summary>One task in the list.</summary>
    public class TaskElement : CListedDetailedElement, IListedDetailedElement
    {
        private readonly IListedDetailedElementType _type;
        private readonly string _typeName;

        internal TaskElement(IListedDetailedElementType type, ITask task, string typeName)
        {
            _type = type;
            Task = task;
            _typeName = typeName;
        }

        public ITask Task { get; private set; }

        /// <summary>
        /// The element carries the task's ID, which is what GetElementsByGuids matches against.
        /// </summary>
        public override Guid Identifier { get { return Task.ID; } }
        public override IListedDetailedElementType Type { get { return _type; } }
        public Font CustomFont { get { return null; } }

        public string GetFeatureValue(Guid featureId)
        {
            // Timestamps are formatted to the second, the same way as in the detail pane; an
            // unknown feature ID gives null.
            if (featureId == TaskFeature.RegisteredId) return Task.Registered.ToString("yyyy-MM-dd HH:mm:ss");
            if (featureId == TaskFeature.TypeId) return _typeName;
            if (featureId == TaskFeature.StateId) return TaskTypeElementType.StateText(Task.State);
            if (featureId == TaskFeature.DescriptionId) return Task.Description;
            return null;
        }

        public override string GetPresentationString()
        {
            // The type name, a space, then the registration time to the second.
            return _typeName + " " + Task.Registered.ToString("yyyy-MM-dd HH:mm:ss");
        }
    }
}

/*
 * Shows a task chosen in the automation task list as a read-only detail pane: a bold header, a
 * three-line summary and the task's log, one message per line. The list calls Initialize with the
 * task type, then SetElement or ClearElement as the selection changes. The editing members report
 * that there is never anything to save.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Symfonia.Common.Defs;

namespace PrilaDex.Automation.UI.Controls
{
    /// <summary>
    /// Details of the automation task chosen in the list of a task type: its type, state, when it was
    /// registered, what it works on and the messages its steps gave. Tasks are read only.
    /// </summary>
    public class AutomationDetailed : UserControl, IListedDetailedControl
    {
        private readonly Label _header = new Label { Dock = DockStyle.Top, Height = 22, Font = new Font(Control.DefaultFont, FontStyle.Bold) };
        private readonly Label _info = new Label { Dock = DockStyle.Top, Height = 54 };
        private readonly TextBox _log = new TextBox { Dock = DockStyle.Fill, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, WordWrap = false };
        private IType _type;

        public AutomationDetailed()
        {
            // Docked controls are laid out in reverse of the order they are added, so adding the
            // filling log first and the header last puts the header on top, the summary below it
            // and the log in the rest.
            Controls.Add(_log);
            Controls.Add(_info);
            Controls.Add(_header);
        }

        /// <summary>Sets the task type whose tasks are shown (null: all types).</summary>
        public AutomationDetailed Initialize(IType type)
        {
            _type = type;
            _header.Text = type == null ? "Wszystkie zadania" : type.Name;
            return this;
        }

        public event NotifyEventHandler ElementChanged;
        public event NotifyEventHandler ChangesRejected;
        public event NotifyEventHandler<IListedDetailedElement> ElementSet;

        public bool CanEdit { get { return false; } }
        public Control Control { get { return this; } }
        public bool HasUnsavedChanges { get { return false; } }
        public Size MinimalRequiredSize { get { return new Size(300, 200); } }

        public void SetElement(IListedDetailedElement elementToEdit, NotifyEventHandler<RefreshMode, IListedDetailedElement> refreshHandler, out bool forceCancel, out bool elementExists)
        {
            forceCancel = false;
            TaskElement element = elementToEdit as TaskElement;
            elementExists = element != null;
            if (element == null)
            {
                // Anything that is not a TaskElement, null included, clears the pane and reports
                // that no element exists.
                ClearElement(out forceCancel);
                return;
            }
            ITask task = element.Task;
            // The header shows the task's type name as the list column shows it, replacing the
            // name set by Initialize.
            _header.Text = element.GetFeatureValue(TaskFeature.TypeId);
            // {3} is the line break, giving three lines: state, registration time to the second,
            // and description.
            _info.Text = string.Format("Stan: {0}{3}Zarejestrowano: {1:yyyy-MM-dd HH:mm:ss}{3}Opis: {2}",
                TaskTypeElementType.StateText(task.State), task.Registered, task.Description, Environment.NewLine);
            // The log is copied at this moment; messages added later show only when the element is
            // set again.
            _log.Lines = task.Log.ToArray();
            if (ElementSet != null)
                ElementSet(elementToEdit);
        }

        public void ClearElement(out bool forceCancel)
        {
            forceCancel = false;
            // Puts the header back to the list's type name or the all-tasks text.
            Initialize(_type);
            _info.Text = string.Empty;
            _log.Clear();
        }

        public bool SetElementUnchanged()
        {
            return true;
        }

        public IResult PerformSave()
        {
            return new CResult("AutomationDetailed.PerformSave");
        }
    }
}

using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace PrilaDex.UI
{
    /// <summary>One page of a wizard: its title, the control shown, and the check run when the user
    /// leaves it forward (false keeps the user on the page).</summary>
    public interface IWizardStep
    {
        string Title { get; }
        bool Active { get; set; }
        Control GetControl();
        bool AfterNextClicked();
    }

    /// <summary>The page shown while and after the wizard performs its work.</summary>
    public interface IWizardPerformStep : Symfonia.Common.UI.Controls.Interfaces.IUIControl
    {
        void ShowPerform(string title);
        void FinishPerform();
    }

    /// <summary>Details shown by the standard perform page (WizardPerform) under its title.</summary>
    public interface IWizardDetails : Symfonia.Common.UI.Controls.Interfaces.IUIControl
    {
        void ShowPerform();
        void FinishPerform();
    }

    /// <summary>A step control that hands on data for registering the company in an outside service
    /// once its input has been verified.</summary>
    public interface IWizardStepSMFControl
    {
        event NotifyEventHandler<Dictionary<string, string>> GetSMFData;
        void GetSMFDataList(Dictionary<string, string> smfData);
    }

    /// <summary>
    /// A wizard: numbered steps shown in key order (inactive ones skipped), then Perform run behind
    /// the perform page. Derived wizards fill Steps, Title, Description, HelpKeyWord and PerformStep.
    /// </summary>
    public abstract class CWizard : IHelpInfo
    {
        private readonly SortedDictionary<int, IWizardStep> _steps = new SortedDictionary<int, IWizardStep>();

        public SortedDictionary<int, IWizardStep> Steps
        {
            get { return _steps; }
        }

        public IWizardPerformStep PerformStep { get; set; }

        public string Title { get; set; }

        public string Description { get; set; }

        public string HelpKeyWord { get; set; }

        /// <summary>The steps to be shown now, in key order.</summary>
        public IList<IWizardStep> ActiveSteps
        {
            get { return _steps.Values.Where(s => s.Active).ToList(); }
        }

        /// <summary>Switches the steps under the given keys on or off; unknown keys are skipped.</summary>
        public void ChangeStepsActivity(IEnumerable<int> stepKeys, bool active)
        {
            foreach (int key in stepKeys)
            {
                IWizardStep step;
                if (_steps.TryGetValue(key, out step))
                    step.Active = active;
            }
        }

        public abstract void Perform();
    }

    /// <summary>Common part of the step kinds: title and activity.</summary>
    public abstract class WizardStepBase : IWizardStep
    {
        protected WizardStepBase(string title)
        {
            Title = title;
            Active = true;
        }

        public string Title { get; private set; }

        public bool Active { get; set; }

        public abstract Control GetControl();

        public abstract bool AfterNextClicked();
    }

    /// <summary>A step that only shows a text.</summary>
    public class TextWizardStep : WizardStepBase
    {
        private readonly string _text;
        private Label _label;

        public TextWizardStep(string title, string text) : base(title)
        {
            _text = text;
        }

        public string Text
        {
            get { return _text; }
        }

        public override Control GetControl()
        {
            if (_label == null)
                _label = new Label { Text = _text, Dock = DockStyle.Fill, AutoSize = false };
            return _label;
        }

        public override bool AfterNextClicked()
        {
            return true;
        }
    }

    /// <summary>
    /// A step offering one choice among radio buttons (key -> text); the first is chosen at start.
    /// Leaving it forward hands the chosen key to the handler.
    /// </summary>
    public class RadioWizardStep : WizardStepBase
    {
        private readonly string _caption;
        private readonly Dictionary<int, string> _choices;
        private readonly NotifyEventHandler<int> _chosen;
        private readonly Dictionary<int, RadioButton> _buttons = new Dictionary<int, RadioButton>();
        private Panel _panel;

        public RadioWizardStep(string title, string caption, Dictionary<int, string> choices, NotifyEventHandler<int> chosen) : base(title)
        {
            _caption = caption;
            _choices = choices ?? new Dictionary<int, string>();
            _chosen = chosen;
        }

        /// <summary>Key of the checked button, or -1 when none is.</summary>
        public int SelectedIndex
        {
            get
            {
                foreach (var pair in _buttons)
                    if (pair.Value.Checked)
                        return pair.Key;
                return -1;
            }
        }

        public override Control GetControl()
        {
            if (_panel != null)
                return _panel;

            var layout = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, WrapContents = false };
            layout.Controls.Add(new Label { Text = _caption, AutoSize = true });
            bool first = true;
            foreach (var pair in _choices)
            {
                var rb = new RadioButton { Text = pair.Value, AutoSize = true, Checked = first };
                first = false;
                _buttons[pair.Key] = rb;
                layout.Controls.Add(rb);
            }
            _panel = layout;
            return _panel;
        }

        public override bool AfterNextClicked()
        {
            int index = SelectedIndex;
            if (index < 0)
                return false;
            if (_chosen != null)
                _chosen(index);
            return true;
        }
    }

    /// <summary>A step showing the caller's own control; the handler decides whether it may be left.</summary>
    public class CustomWizardStep<T> : WizardStepBase where T : Control
    {
        private readonly T _control;
        private readonly ReturnEventHandler<bool> _finish;

        public CustomWizardStep(string title, T control, ReturnEventHandler<bool> finish) : base(title)
        {
            _control = control;
            _finish = finish;
        }

        public T Control
        {
            get { return _control; }
        }

        public override Control GetControl()
        {
            return _control;
        }

        public override bool AfterNextClicked()
        {
            if (_finish != null && !_finish())
                return false;
            if (_allowNext == null)
                return true;
            bool allowed = _allowNext(out bool finishWizard);
            FinishRequested = !allowed && finishWizard;
            return allowed;
        }

        private readonly ReturnOutEventHandler<bool, bool> _allowNext;

        /// <summary>
        /// A step that may be left only when <paramref name="allowNext"/> allows it; when it refuses and tells the
        /// wizard to finish, FinishRequested is set.
        /// </summary>
        public CustomWizardStep(string title, T control, ReturnEventHandler<bool> finish, ReturnOutEventHandler<bool, bool> allowNext)
            : this(title, control, finish)
        {
            _allowNext = allowNext;
        }

        /// <summary>Whether the step, refusing to be left, asked for the wizard to end.</summary>
        public bool FinishRequested { get; private set; }
    }

    /// <summary>
    /// A custom step whose control hands on service registration data; the last data handed on is
    /// kept in SMFData for the wizard that hosts the step.
    /// </summary>
    public class CustomWizardStepSMF<T> : CustomWizardStep<T> where T : Control, IWizardStepSMFControl
    {
        public CustomWizardStepSMF(string title, T control, ReturnEventHandler<bool> finish) : base(title, control, finish)
        {
            if (control != null)
                control.GetSMFData += data => SMFData = data;
        }

        public Dictionary<string, string> SMFData { get; private set; }
    }
}

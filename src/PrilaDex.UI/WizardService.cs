/*
 * Runs a CWizard in a modal dialog built in code and disposes the form when it closes. The form
 * reads the wizard's active steps again on every move, so steps switched on or off meanwhile count
 * from the next move. Next moves forward only if the current step's check agrees. Finish runs that
 * check, shows the perform page and runs Perform; a second Finish then closes with OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using PrilaDex.UI.Forms;

namespace PrilaDex.UI
{
    /// <summary>Shows wizards as modal dialogs.</summary>
    public static class WizardService
    {
        /// <summary>Runs the wizard to its end; OK once Perform has run, Cancel when the user left before.</summary>
        public static DialogResult Show(CWizard wizard)
        {
            return Show(wizard, null);
        }

        public static DialogResult Show(CWizard wizard, IWin32Window owner)
        {
            if (wizard == null)
                throw new ArgumentNullException("wizard");
            // The result is the DialogResult that ended the dialog: Cancel from the cancel button
            // or the window's close box, OK from Finish.
            using (var form = new WizardForm(wizard))
                return owner == null ? form.ShowDialog() : form.ShowDialog(owner);
        }
    }

    /// <summary>
    /// The dialog of a wizard: header (step title, description), the page, and back / next / finish /
    /// cancel. Next runs the page's check; on the last active page finish runs the check, shows the
    /// perform page, runs Perform and leaves only the close button.
    /// </summary>
    internal class WizardForm : FormWithHelpCtrl
    {
        private readonly CWizard _wizard;
        private readonly Label _stepTitle = new Label { Dock = DockStyle.Top, Height = 24, Font = new Font(Control.DefaultFont, FontStyle.Bold) };
        private readonly Label _description = new Label { Dock = DockStyle.Top, Height = 20 };
        private readonly Panel _page = new Panel { Dock = DockStyle.Fill, Padding = new Padding(8) };
        private readonly Button _back = new Button { Text = "<", Width = 80 };
        private readonly Button _next = new Button { Text = ">", Width = 80 };
        private readonly Button _finish = new Button { Text = "Zakończ", Width = 80 };
        private readonly Button _cancel = new Button { Text = "Anuluj", Width = 80, DialogResult = DialogResult.Cancel };
        private IWizardStep _current;
        /// <summary>
        /// Set once Perform has run, even if it threw, so later Finish clicks only close the dialog
        /// instead of performing again.
        /// </summary>
        private bool _performed;

        public WizardForm(CWizard wizard)
        {
            _wizard = wizard;
            Text = wizard.Title;
            _description.Text = wizard.Description;
            if (!string.IsNullOrEmpty(wizard.HelpKeyWord))
                HelpKeyWord = wizard.HelpKeyWord;
            ClientSize = new Size(560, 400);
            MinimizeBox = false;
            MaximizeBox = false;

            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
            buttons.Controls.AddRange(new Control[] { _cancel, _finish, _next, _back });
            Controls.Add(_page);
            Controls.Add(_description);
            Controls.Add(_stepTitle);
            Controls.Add(buttons);
            CancelButton = _cancel;

            _back.Click += (s, e) => GoTo(-1);
            _next.Click += (s, e) => { if (_current == null || _current.AfterNextClicked()) GoTo(+1); };
            _finish.Click += (s, e) => Finish();

            var steps = _wizard.ActiveSteps;
            ShowStep(steps.Count > 0 ? steps[0] : null);
        }

        private void GoTo(int direction)
        {
            var steps = _wizard.ActiveSteps;
            // IndexOf gives -1 when the current step is no longer active. Next then shows the
            // first active step (index 0), and Back does nothing (index -2).
            int index = steps.IndexOf(_current) + direction;
            if (index >= 0 && index < steps.Count)
                ShowStep(steps[index]);
        }

        private void ShowStep(IWizardStep step)
        {
            _current = step;
            _page.Controls.Clear();
            if (step != null)
            {
                _stepTitle.Text = step.Title;
                Control control = step.GetControl();
                control.Dock = DockStyle.Fill;
                _page.Controls.Add(control);
            }
            var steps = _wizard.ActiveSteps;
            int index = steps.IndexOf(step);
            // With three active steps and index 2, Back is on, Next is off and Finish is on. With
            // no active steps, index and Count - 1 are both -1, so only Finish is on.
            bool last = index == steps.Count - 1;
            _back.Enabled = index > 0;
            _next.Enabled = !last;
            _finish.Enabled = last;
        }

        private void Finish()
        {
            if (_performed)
            {
                DialogResult = DialogResult.OK;
                return;
            }
            // The last page's check runs here because Finish stands in for Next on that page;
            // false keeps the user on the page.
            if (_current != null && !_current.AfterNextClicked())
                return;

            // Cancel is disabled as well, so the dialog can't be left while Perform runs. Only
            // Finish comes back afterwards, and only when there is a perform page.
            _back.Enabled = _next.Enabled = _finish.Enabled = _cancel.Enabled = false;
            IWizardPerformStep performStep = _wizard.PerformStep;
            if (performStep != null)
            {
                _stepTitle.Text = _wizard.Title;
                _page.Controls.Clear();
                Control control = performStep.GetControl();
                control.Dock = DockStyle.Fill;
                _page.Controls.Add(control);
                performStep.ShowPerform(_wizard.Title);
                // Repaints at once so the perform page shows before Perform takes over the UI
                // thread.
                Refresh();
            }

            Cursor = Cursors.WaitCursor;
            try
            {
                _wizard.Perform();
            }
            finally
            {
                Cursor = Cursors.Default;
                _performed = true;
            }

            if (performStep == null)
            {
                DialogResult = DialogResult.OK;
                return;
            }
            // The perform page stays shown; the re-enabled Finish now reaches the _performed
            // branch and closes with OK.
            performStep.FinishPerform();
            _finish.Enabled = true;
        }
    }
}

using System.Windows.Forms;

namespace PrilaDex.UI.Controls
{
    /// <summary>
    /// The standard perform page of a wizard: the wizard's title above the details control the
    /// wizard gave, which is told when the work starts and when it has finished.
    /// </summary>
    public class WizardPerform : UserControl, IWizardPerformStep
    {
        private readonly IWizardDetails _details;
        private readonly Label _title;

        public WizardPerform(IWizardDetails details)
        {
            _details = details;
            _title = new Label { Dock = DockStyle.Top, AutoSize = false, Height = 24 };

            if (_details != null)
            {
                Control detailsControl = _details.GetControl();
                if (detailsControl != null)
                {
                    detailsControl.Dock = DockStyle.Fill;
                    Controls.Add(detailsControl);
                }
            }
            Controls.Add(_title);
        }

        public IWizardDetails Details
        {
            get { return _details; }
        }

        public Control GetControl()
        {
            return this;
        }

        public void ShowPerform(string title)
        {
            _title.Text = title;
            if (_details != null)
                _details.ShowPerform();
        }

        public void FinishPerform()
        {
            if (_details != null)
                _details.FinishPerform();
        }
    }
}

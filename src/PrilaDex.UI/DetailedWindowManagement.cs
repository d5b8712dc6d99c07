using System.Collections.Generic;
using System.Windows.Forms;
using PrilaDex.UI.Forms;

namespace PrilaDex.UI
{
    /// <summary>
    /// Detail windows opened from lists (a document, a signature ...): the detail control is given the chosen
    /// element, then shown in its own window that asks the control before closing. Open windows are kept
    /// until they close.
    /// </summary>
    public static class DetailedWindowManagement
    {
        private static readonly List<Form> openForms = new List<Form>();

        /// <summary>The windows now open.</summary>
        public static IList<Form> OpenForms => openForms.AsReadOnly();

        /// <summary>
        /// The control to show for the list element; with setElement the element and the list's refresh
        /// handler are handed to it first. Null when the control refuses the element or it no longer exists.
        /// </summary>
        public static Control GetDetailedControl(IListedDetailedControl detailedControl, ListedEventArgs parameter, bool setElement)
        {
            if (detailedControl == null)
                return null;
            if (setElement && parameter != null && parameter.Element != null)
            {
                bool forceCancel, exists;
                detailedControl.SetElement(parameter.Element, parameter.RefreshAction, out forceCancel, out exists);
                if (forceCancel || !exists)
                    return null;
            }
            return detailedControl.Control;
        }

        /// <summary>Shows the control in a window of its own, titled, owned by the form of the owner control.</summary>
        public static Form ShowAndRegisterDetailForm(Control control, string title, Control owner)
        {
            if (control == null)
                return null;
            FormWithHelpCtrl form = new FormWithHelpCtrl { Text = title, ShowInTaskbar = true };
            if (control is ISizeControlledElement sized && !sized.MinimalRequiredSize.IsEmpty)
                form.MinimumSize = sized.MinimalRequiredSize;
            form.ClientSize = control.Size;
            control.Dock = DockStyle.Fill;
            form.Controls.Add(control);
            if (control is IHelpInfo help)
                form.HelpKeyWord = help.HelpKeyWord;
            if (control is IAskBeforeClosing asking)
                form.FormClosing += (s, e) =>
                {
                    if (e.CloseReason == CloseReason.UserClosing && asking.CanClose != null && !asking.CanClose())
                        e.Cancel = true;
                };
            form.FormClosed += (s, e) => openForms.Remove(form);
            openForms.Add(form);
            Form ownerForm = owner?.FindForm();
            if (ownerForm != null)
                form.Show(ownerForm);
            else
                form.Show();
            return form;
        }
    }
}

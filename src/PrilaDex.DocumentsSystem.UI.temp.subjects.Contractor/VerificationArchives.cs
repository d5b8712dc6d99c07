/*
 * Read-only detail view for the archives' list: SetElement writes the element's name, NIP and
 * REGON as three "caption: value" lines into one multiline text box, and ClearElement empties it.
 * Nothing can be edited, so the save and unchanged calls report success without writing anything.
 */
using System.Drawing;
using System.Windows.Forms;
using PrilaDex.DocumentsSystem.Services;
using Symfonia.Common.Defs;

namespace PrilaDex.DocumentsSystem.UI.temp.subjects.Contractor
{
    /// <summary>
    /// The details of a subject on the white-list archives' list: its name, NIP and REGON, read-only.
    /// </summary>
    public class VerificationArchives : UserControl, IListedDetailedControl
    {
        /// <summary>
        /// Fills the control and is read-only, so the whole view is this one box.
        /// </summary>
        private readonly TextBox _text = new TextBox { Dock = DockStyle.Fill, Multiline = true, ReadOnly = true };

        public VerificationArchives()
        {
            Controls.Add(_text);
        }

        public event NotifyEventHandler ElementChanged;
        public event NotifyEventHandler ChangesRejected;
        public event NotifyEventHandler<IListedDetailedElement> ElementSet;

        public bool CanEdit { get { return false; } }
        public Control Control { get { return this; } }
        public bool HasUnsavedChanges { get { return false; } }
        public Size MinimalRequiredSize { get { return new Size(300, 120); } }

        public void SetElement(IListedDetailedElement elementToEdit, NotifyEventHandler<RefreshMode, IListedDetailedElement> refreshHandler, out bool forceCancel, out bool elementExists)
        {
            forceCancel = false;
            // A null element is still handled: the text is cleared, elementExists is false and
            // ElementSet is raised with null.
            elementExists = elementToEdit != null;
            // Each line pairs a feature's caption with the element's value under that feature's
            // identifier. The lines are joined with the platform newline, which the multiline box
            // shows as separate rows.
            _text.Text = elementToEdit == null ? string.Empty : string.Join(System.Environment.NewLine,
                new ContractorNameFeature().Text + ": " + elementToEdit.GetFeatureValue(new ContractorNameFeature().Identifier),
                new ContractorNIPFeature().Text + ": " + elementToEdit.GetFeatureValue(new ContractorNIPFeature().Identifier),
                new ContractorREGONFeature().Text + ": " + elementToEdit.GetFeatureValue(new ContractorREGONFeature().Identifier));
            if (ElementSet != null)
                ElementSet(elementToEdit);
        }

        public void ClearElement(out bool forceCancel)
        {
            forceCancel = false;
            _text.Text = string.Empty;
        }

        public bool SetElementUnchanged()
        {
            // No change is ever pending, so there is nothing to reset.
            return true;
        }

        public IResult PerformSave()
        {
            return new CResult("VerificationArchives.PerformSave");
        }
    }
}

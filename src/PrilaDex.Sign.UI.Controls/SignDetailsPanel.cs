/*
 * Wraps a single SignDetails control for the list-and-details host. SetElement or ClearElement
 * loads or empties the control, and any edit in it sets a panel-level flag and raises
 * ElementChanged. PerformSave, RejectChanges or the close check then settle that flag. The panel
 * keeps its own unsavedChanges beside the child's UnsavedChanges, and each of those paths resets
 * both. The refresh handler passed to SetElement is stored and called only after PerformSave
 * succeeds.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using PrilaDex.DocumentsSystem;
using PrilaDex.DocumentsSystem.Services;
using PrilaDex.DocumentsSystem.UI.temp.signs.Resources;
using PrilaDex.UI;
using PrilaDex.UI.Presentation;
using Symfonia.Common.Defs;

namespace PrilaDex.Sign.UI.Controls
{
    /// <summary>
    /// Details of an e-signature (own or a contractor's) shown for a list element, like StampDetailsPanel does
    /// for stamps: its name, activity and default flag can be changed where the user may manage the sign;
    /// closing with unsaved changes asks to save them.
    /// </summary>
    public class SignDetailsPanel : UserControl, IHelpInfo, IListedDetailedControl, ISizeControlledElement, IAskBeforeClosing
    {
        /// <summary>
        /// The only child control; it holds the sign being shown, and the edited values stay in it
        /// until FillSignFromControl copies them into the sign.
        /// </summary>
        private readonly SignDetails details;
        /// <summary>
        /// Kept from the last SetElement call; it is null until then, so PerformSave skips the list
        /// refresh.
        /// </summary>
        private NotifyEventHandler<RefreshMode, IListedDetailedElement> refreshAction;
        private bool unsavedChanges;

        public SignDetailsPanel()
        {
            details = new SignDetails { Dock = DockStyle.Fill };
            // Any edit in the child marks the panel dirty, so _CanClose asks before closing.
            details.DataChanged += (s, e) =>
            {
                unsavedChanges = true;
                ElementChanged?.Invoke();
            };
            Controls.Add(details);
            Size = details.Size;
            // Presentation is applied at Load, once to the panel and once to the child.
            Load += (s, e) =>
            {
                ControlPresentationManager.PerformSimplePresentation(this, SpecificAppElementKind.Control);
                ControlPresentationManager.PerformSimplePresentation(details, SpecificAppElementKind.Control);
            };
        }

        public Size MinimalRequiredSize => Size.Empty;

        public string HelpKeyWord => "150409";

        public ReturnEventHandler<bool> CanClose => _CanClose;

        public Control Control => this;

        public bool CanEdit => true;

        public bool HasUnsavedChanges => unsavedChanges;

        public event NotifyEventHandler ElementChanged;

        public event NotifyEventHandler ChangesRejected;

        public event NotifyEventHandler<IListedDetailedElement> ElementSet;

        /// <summary>
        /// Shows the sign of a signature element that still exists; any other element, or none, clears the panel.
        /// </summary>
        public void SetElement(IListedDetailedElement elementToEdit, NotifyEventHandler<RefreshMode, IListedDetailedElement> refreshHandler, out bool forceCancel, out bool signExists)
        {
            // Stays true unless the lookup below finds no sign; an element that is not a signature
            // still reports true.
            signExists = true;
            refreshAction = refreshHandler;
            SignatureElement element = elementToEdit as SignatureElement;
            if (element == null)
            {
                ClearElement(out forceCancel);
                return;
            }
            ISign sign;
            // The sign is read again by identifier only to check that it still exists; the panel
            // then shows element.Sign.
            FSigns.GetSign(element.Identifier, true, true, out sign);
            if (sign == null)
            {
                // When the sign is gone, the panel is left as it was and the host is asked to
                // cancel the selection.
                signExists = false;
                forceCancel = true;
                return;
            }
            details.Sign = element.Sign;
            // Both dirty flags are reset before ElementSet, so listeners see a clean panel.
            details.UnsavedChanges = unsavedChanges = false;
            Visible = true;
            ElementSet?.Invoke(elementToEdit);
            forceCancel = false;
        }

        public void ClearElement(out bool forceCancel)
        {
            details.Sign = null;
            details.UnsavedChanges = unsavedChanges = false;
            Visible = false;
            ElementSet?.Invoke(null);
            forceCancel = false;
        }

        public bool SetElementUnchanged()
        {
            // Shows the outcome of RejectChanges and reports whether it succeeded.
            return Messenger.ShowResult(RejectChanges()).Success;
        }

        public IResult PerformSave()
        {
            CResult result = new CResult("SignDetailsPanel.PerformSave");
            using (TransScope scope = new TransScope())
            {
                // Without child edits nothing is written, but the flag reset and the list refresh
                // still run.
                if (details.UnsavedChanges)
                {
                    details.FillSignFromControl();
                    // On a failed save the method returns before scope.Complete with both dirty
                    // flags still set, so closing asks again.
                    if (result.Add(FSigns.SaveSign(details.Sign, false)).Error)
                        return result;
                    details.UnsavedChanges = false;
                }
                unsavedChanges = false;
                refreshAction?.Invoke(RefreshMode.List, null);
                scope.Complete();
            }
            return result;
        }

        private IResult RejectChanges()
        {
            CResult result = new CResult("SignDetailsPanel.RejectChanges");
            try
            {
                if (details.UnsavedChanges)
                {
                    ISign sign;
                    // Rejecting reloads the stored sign by its identifier, which replaces the
                    // edited values held in details.Sign.
                    if (result.Add(FSigns.GetSign(details.Sign.Identifier, true, true, out sign)).Error)
                        return result;
                    details.Sign = sign;
                    details.UnsavedChanges = false;
                }
                unsavedChanges = false;
                ChangesRejected?.Invoke();
            }
            catch (Exception ex)
            {
                // Exceptions are returned inside the result instead of being thrown, so _CanClose
                // can show them like any other error.
                result.Add(ex);
            }
            return result;
        }

        private bool _CanClose()
        {
            if (details.Sign == null || !unsavedChanges)
                return true;
            IResult result;
            switch (Messenger.AskYesNoCancel(TextResource.SignDataChanged))
            {
                case MessengerResult.Yes:
                    result = PerformSave();
                    break;
                case MessengerResult.No:
                    result = RejectChanges();
                    break;
                // Any other answer, such as Cancel, keeps the panel open.
                default:
                    return false;
            }
            // A failed save or reload is shown, and the panel stays open with its edits.
            if (result.Error)
            {
                Messenger.ShowError(result);
                return false;
            }
            return true;
        }
    }
}

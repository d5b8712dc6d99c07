/*
 * Serves the contractor data provider plugin with dialogs: a choose-elements form for picking
 * contractors, a plain list window for browsing, yes/no questions for deletes, activity changes
 * and agreement removals, and a wizard that adds a contractor. Every public method creates a
 * CResult named after itself, sets its out values to an empty or negative default first, and
 * catches exceptions into the result instead of letting them reach the caller. The nested wizard
 * edits the contractor through ContractorControl, questions a suspicious NIP or REGON when the
 * details step ends, then validates and saves through ContractorService in Perform.
 * ProvideAddNewContractor reads the wizard's Saved and Contractor after WizardService.Show
 * returns.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using PrilaDex.DocumentsSystem;
using PrilaDex.DocumentsSystem.Services;
using PrilaDex.DocumentsSystem.Services.Resources;
using PrilaDex.Subjects.UI.Controls;
using PrilaDex.Tools;
using PrilaDex.UI;
using PrilaDex.UI.Controls;
using PrilaDex.UI.Forms;
using Symfonia.Common.Defs;
using TextResources = PrilaDex.DocumentsSystem.UI.temp.subjects.Resources.TextResources;

namespace PrilaDex.Subjects.UI
{
    /// <summary>
    /// The UI side of the contractors service (ContractorWizardService): choosing and showing
    /// contractors, the confirmations and the add-contractor wizard.
    /// </summary>
    public class UIContracorManagementPlugin : IContractorDataProviderPlugin
    {
        public IResult GetContractorsFromUI(out List<IRepositoryContractor> contractors, List<IListedDetailedElementFeatureGroupValue> filters, bool singleOnly, bool previewFilter, IRepositoryContractor initialDataToAddAction)
        {
            CResult result = new CResult("UIContracorManagementPlugin.GetContractorsFromUI");
            // Set before the try, so the out list exists and is empty even when the form throws or
            // the user cancels.
            contractors = new List<IRepositoryContractor>();
            try
            {
                // Choose mode: the list's add action starts with the given initial data.
                using (ChooseElementsForm form = new ChooseElementsForm(new ContractorElementType(false, true, initialDataToAddAction), filters, singleOnly, previewFilter, false, false, false))
                {
                    // Only OK takes the selection; any other way of closing leaves the list empty
                    // without an error.
                    if (form.ShowDialog() == DialogResult.OK)
                    {
                        foreach (IListedDetailedElement item in form.SelectedData)
                        {
                            // Selected items that are not ContractorElement are skipped without a
                            // message.
                            ContractorElement element = item as ContractorElement;
                            if (element != null)
                                contractors.Add(element.ContractorData);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                result.Add(e);
            }
            return result;
        }

        public IResult ShowContractorsFromUI(List<IListedDetailedElementFeatureGroupValue> filters, bool previewFilter, bool allowUserFilters, bool allowUserFilterEdit)
        {
            CResult result = new CResult("UIContracorManagementPlugin.ShowContractorsFromUI");
            try
            {
                ContractorElementType type = new ContractorElementType(false);
                using (FormWithHelpCtrl form = new FormWithHelpCtrl())
                {
                    form.Text = type.Name;
                    form.HelpKeyWord = type.HelpKeyWordForList;
                    form.ClientSize = new System.Drawing.Size(800, 600);
                    // The view is given a factory of new ContractorData objects alongside the
                    // element type and filters.
                    form.Controls.Add(new ListedDetailedView(type, filters, () => new ContractorData()) { Dock = DockStyle.Fill });
                    // The dialog result is not read; this window only lets the user browse.
                    form.ShowDialog();
                }
            }
            catch (Exception e)
            {
                result.Add(e);
            }
            return result;
        }

        public IResult ConfirmDelete(bool multiple, out bool delete)
        {
            // The multiple flag only picks the plural or singular wording of the question.
            return _Ask("UIContracorManagementPlugin.ConfirmDelete", multiple ? SubjectTextResource.ConfirmContractorsDelete : SubjectTextResource.ConfirmContractorDelete, out delete);
        }

        public IResult ConfirmInvertActivity(bool multiple, out bool confirmed)
        {
            return _Ask("UIContracorManagementPlugin.ConfirmInvertActivity", multiple ? SubjectTextResource.ConfirmContractorsInvertActivity : SubjectTextResource.ConfirmContractorInvertActivity, out confirmed);
        }

        public IResult ConfirmAgreeRemoveAll(out bool confirmed)
        {
            return _Ask("UIContracorManagementPlugin.ConfirmAgreeRemoveAll", SubjectTextResource.ConfirmAgreeRemoveAll, out confirmed);
        }

        public IResult ConfirmAgreeRemove(bool multiple, out bool confirmed)
        {
            return _Ask("UIContracorManagementPlugin.ConfirmAgreeRemove", multiple ? SubjectTextResource.ConfirmAgreesRemove : SubjectTextResource.ConfirmAgreeRemove, out confirmed);
        }

        public IResult ProvideAddNewContractor(IRepositoryContractor optionalInitialData, out IRepositoryContractor addedContractor)
        {
            CResult result = new CResult("UIContracorManagementPlugin.ProvideAddNewContractor");
            // Stays null unless the wizard reports a successful save.
            addedContractor = null;
            try
            {
                // Without initial data a new CEdsContractor is edited; otherwise the given object
                // itself is filled in place, and it may be changed by the details step even when
                // the save never happens.
                AddNewContractorWizard wizard = new AddNewContractorWizard(optionalInitialData ?? new CEdsContractor());
                WizardService.Show(wizard);
                // Saved is set only by Perform after a save without error, so closing the wizard
                // earlier or declining a warning leaves addedContractor null.
                if (wizard.Saved)
                    addedContractor = wizard.Contractor;
            }
            catch (Exception e)
            {
                result.Add(e);
            }
            return result;
        }

        public IResult ProvideAddNewAgreement(IRepositoryContractor contractor)
        {
            CResult result = new CResult("UIContracorManagementPlugin.ProvideAddNewAgreement");
            try
            {
                // A missing contractor becomes an error in the returned result through the catch
                // below, not an exception to the caller.
                if (contractor == null)
                    throw new Exception("Kontrahent nie został wybrany");
                // The agreement wizard's own result is merged into this one.
                result.Add(AgreementWizardService.AddNewAgreementWizard(contractor.Identifier));
            }
            catch (Exception e)
            {
                result.Add(e);
            }
            return result;
        }

        /// <summary>True only on an explicit Yes.</summary>
        private static IResult _Ask(string name, string question, out bool yes)
        {
            CResult result = new CResult(name);
            // Set before asking, so a failing messenger leaves the answer as No.
            yes = false;
            try
            {
                // Any answer other than MessengerResult.Yes, such as No or closing the box, gives
                // false.
                yes = Messenger.AskYesNo(question) == MessengerResult.Yes;
            }
            catch (Exception e)
            {
                result.Add(e);
            }
            return result;
        }

        /// <summary>
        /// The contractor's data, then a confirmation; Perform validates and saves the contractor
        /// and shows the result.
        /// </summary>
        private class AddNewContractorWizard : CWizard
        {
            /// <summary>
            /// One control for the whole wizard; it holds the contractor being edited and is shown
            /// by step 0.
            /// </summary>
            private readonly ContractorControl _details = new ContractorControl();

            public AddNewContractorWizard(IRepositoryContractor contractor)
            {
                Contractor = contractor;
                // Filled before the step is added, so the fields show the contractor's data and
                // UnsavedChanges starts false.
                _details.InitializeByContractor(contractor);
                // Step 0 ends with _FinishDetailsStep; step 1 only shows the finishing text.
                Steps.Add(0, new CustomWizardStep<ContractorControl>(TextResources.ContractorDetailsStepText, _details, _FinishDetailsStep));
                Steps.Add(1, new TextWizardStep(TextResources.ContractorFinishStepText, TextResources.ContractorFinishStepMessage));

                Title = SubjectTextResource.ContractorAddingNew;
                Description = SubjectTextResource.ContractorAddingNew;
                HelpKeyWord = "150121";
            }

            public IRepositoryContractor Contractor { get; private set; }

            public bool Saved { get; private set; }

            /// <summary>Suspicious NIP or REGON is shown and the user decides whether to go on.</summary>
            private bool _FinishDetailsStep()
            {
                string warnings = _details._Validate();
                // On any answer but Yes it returns false before FillDataFromControls, so the
                // contractor is left unchanged.
                if (!string.IsNullOrWhiteSpace(warnings)
                    && Messenger.AskYesNo(warnings + Environment.NewLine + TextResources.ValidationQuestion) != MessengerResult.Yes)
                    return false;
                // Writes into the same object as Contractor, since the control was initialized
                // with it.
                _details.FillDataFromControls();
                return true;
            }

            public override void Perform()
            {
                CResult result = new CResult("AddNewContractorWizard.Perform");
                try
                {
                    IResult validation = ContractorService.ValidateContractor(Contractor);
                    // On a validation error the result is shown here and the method returns early,
                    // so it is shown once and Saved stays false.
                    if (validation.Error)
                    {
                        result.Check(validation);
                        Messenger.ShowResult(result);
                        return;
                    }
                    // Business warnings are listed and the user decides whether to save anyway,
                    // as in the contractor's details.
                    if (validation.State == EResultStatus.Warning)
                    {
                        // Warnings are built as numbered lines: two warnings A and B give "\n1)
                        // A\n2) B", and the question follows after a blank line.
                        string warnings = string.Empty;
                        int i = 1;
                        foreach (Exception warning in validation.GetWarnings(true, typeof(SCTWarning)))
                            warnings = string.Format("{0}\n{1}) {2}", warnings, i++, warning.Message);
                        // Declining returns without showing any result, and nothing is saved.
                        if (Messenger.AskYesNo(warnings + "\n\nCzy kontynuować?") != MessengerResult.Yes)
                            return;
                    }
                    // Check merges the save result into this one; Saved becomes true only when
                    // that merged result holds no error.
                    if (!result.Check(ContractorService.SaveContractor(Contractor)).Error)
                        Saved = true;
                }
                catch (Exception e)
                {
                    result.Add(e);
                }
                // Shown both after a successful save and after an exception caught above.
                Messenger.ShowResult(result);
            }
        }
    }
}

/*
 * Turns agreement-management requests into user interface actions: it checks rights, asks yes/no
 * questions, opens modal dialogs and starts wizards for adding, signing, sending and activating
 * contractor agreements. Both activation and creation call
 * AgreementService.CheckConflictedAgreements. When conflicts block an action,
 * PrepareMessageForConflictingAgreements turns the returned agreement list into a message for the
 * user. AddNewAgreementWizard gathers kind, data, parameters and preview through its steps. Its
 * Perform then builds the PDF and attachments, adjusts overlapping agreements and saves the new
 * one inside one transaction scope, confirms outside-source agreements automatically, and finally
 * schedules deletion of the temporary PDF. SignAgreementsWizard does not sign anything itself; it
 * registers one background signing task per agreement.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using PrilaDex.DocumentsSystem.Services;
using PrilaDex.DocumentsSystem.UI.Controls;
using PrilaDex.Tools;
using PrilaDex.UI;
using Symfonia.Common.Application;
using Symfonia.Common.Defs;
using Symfonia.Common.Subjects;
using Symfonia.Common.Users;
using Symfonia.Common.Users.UI;
using Symfonia.Common.Users.UI.Subjects;
using Symfonia.Common.UI.Controls;
using System.IO;
using PrilaDex.DocumentsSystem;
using Symfonia.Common.Licencing;
using PrilaDex.Documents;
using System.Threading;
using PrilaDex.DocumentsSystem.DocumentsHierarchy;
using PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries;

namespace PrilaDex.DocumentsSystem.UI.Plugins
{
    /// <summary>
    /// Implements IAgreementDataProviderPlugin with no state of its own: each call builds new
    /// wizards or dialogs. The Provide methods that return IResult catch exceptions into that
    /// result instead of throwing them.
    /// </summary>
    public class UIAgreementManagementPlugin : IAgreementDataProviderPlugin
    {
        #region IAgreementDataProviderPlugin Members


        /// <summary>
        /// Builds the text shown when an agreement cannot be activated or added because other
        /// agreements overlap its period. The header, number, kind, direction and optional message
        /// come first, then one entry per conflict, then optional advice and the optional footer.
        /// Throws when directionGuid is none of the three known directions.
        /// </summary>
        internal static string PrepareMessageForConflictingAgreements(string messageHeader, string message, string messageFooter, List<IAgreementInfo> conflicts, string agreementNumber, bool isObjection, Guid directionGuid)
        {
            // Records which direction branch was taken (1 both, 2 receiving, 3 sending), so the
            // advice at the end uses the same direction.
            int directionKind = 0;
            // Becomes true when any conflict is an objection still in force: it has no end date,
            // or it ends today or later.
            bool globalCoveredObjectionExists = false;
            // Becomes true when any conflicting agreement comes from the external portal.
            bool globalIsFromBiznesPortalExits = false;
            StringBuilder sb = new StringBuilder();
            sb.Append(messageHeader);
            // The quote opened before the kind is left open here and closed after the direction
            // text. Kind and direction therefore read as one quoted phrase.
            sb.Append(string.Format(" umowy o numerze: '{0}' i rodzaju: '{1} na ", agreementNumber, isObjection ? "Sprzeciw" : "Zgoda"));
            if (directionGuid.Equals(AgreementDirection.Elements.Both.Guid))
            {
                directionKind = 1;
                sb.Append("wysyłkę i odbiór");
            }
            else if (directionGuid.Equals(AgreementDirection.Elements.My.Guid))
            {
                directionKind = 2;
                sb.Append("odbieranie");
            }
            else if (directionGuid.Equals(AgreementDirection.Elements.Theirs.Guid))
            {
                directionKind = 3;
                sb.Append("wysyłkę");
            }
            else throw new Exception("Nie ustawiony rodzaju umowy");
            sb.Append("'");
            // The optional message follows the closing quote directly, with no separator.
            if (!string.IsNullOrEmpty(message))
            {
                sb.Append(message);
            }
            sb.Append(".\r\nDla danego okresu obowiązywania ");
            // Plural wording ends in a line break, so the first number starts a new line; singular
            // wording keeps the number on the same line.
            if (conflicts.Count > 1)
            {
                sb.Append("istnieją aktywne umowy o numerach\r\n");
            }
            else
            {
                sb.Append("istnieje aktywna umowa o numerze");
            }
            // A space precedes the first entry and a line break plus a space precedes every later
            // one, giving one conflict per line.
            string nextSepparator = " ";
            foreach (IAgreementInfo conflict in conflicts)
            {
                sb.Append(string.Format("{0}'{1}' typu {2}", nextSepparator, conflict.NumberColumn, conflict.IsObjection ? "sprzeciw" : "zgoda"));
                if (conflict.IsFromBiznesPortal)
                {
                    globalIsFromBiznesPortalExits = true;
                    sb.Append(" pochodząca z serwisu 'miedzyfirmami.pl'");
                }
                // An objection with no end date, or one ending today or later, counts as covering;
                // one that ended yesterday does not. Consents never set the flag.
                if (conflict.ValidTo != null && conflict.ValidTo >= SCTDateTime.Now.Date)
                {
                    if (conflict.IsObjection) globalCoveredObjectionExists = true;

                }
                else
                {
                    if (conflict.ValidTo == null)
                    {
                        if (conflict.IsObjection) globalCoveredObjectionExists = true;
                    }
                }
                nextSepparator = "\r\n ";

            }
            sb.Append(".");
            // The advice depends on three flags. Adding an objection while a portal agreement
            // conflicts and no covering objection exists tells the user to block the contractor on
            // the portal, worded for directionKind. Adding a consent against a covering objection,
            // with no portal conflicts, tells the user to end the objections first. Every other
            // combination adds no advice.
            if (globalIsFromBiznesPortalExits && isObjection && !globalCoveredObjectionExists)
            {
                if (directionKind == 1) sb.Append("\r\nAby dodać sprzeciw na wysyłkę i odbiór należy zablokować kontrahenta w serwisie 'miedzyfirmami.pl'.");
                if (directionKind == 2) sb.Append("\r\nAby dodać sprzeciw na odbiór należy zablokować kontrahenta w serwisie 'miedzyfirmami.pl'.");
                if (directionKind == 3) sb.Append("\r\nAby dodać sprzeciw na wysyłkę należy zablokować kontrahenta w serwisie 'miedzyfirmami.pl'.");
            }
            else if (!globalIsFromBiznesPortalExits && !isObjection && globalCoveredObjectionExists)
            {
                sb.Append("\r\nAby dodać umowę typu 'zgoda' należy najpierw rozwiązać kolidujące umowy typu 'sprzeciw'.");
            }

            // The footer goes on its own line after the final period.
            if (!string.IsNullOrEmpty(messageFooter))
            {
                sb.Append("\r\n");
                sb.Append(messageFooter);
            }
            return sb.ToString();
        }



        /// <summary>
        /// Opens the new-agreement wizard only after the agreement-management permission and the
        /// electronic-invoice setting both pass. If either check fails, that result is returned and
        /// nothing is shown. Guid.Empty starts the wizard with a null contractor. Any other id must
        /// resolve to a contractor, otherwise the lookup error is returned.
        /// </summary>
        public IResult ProvideAddNewAgreement(Guid contractorIdentifier)
        {
            CResult result = new CResult("UIAgreementManagementPlugin.ProvideAddNewAgreement");
            try
            {
                if (result.Check(SecurityManager.CheckCurrentUserOperationRight(PermissionData.EDF_Permission_AgreementsManagement)).Error) return result;
                if (result.Check(DocumentsSystemParametersService.CheckElectronicInvoicesUsage()).Error) return result;


                if (contractorIdentifier == Guid.Empty)
                {
                    WizardService.Show(new AddNewAgreementWizard(null));
                }
                else
                {
                    IRepositoryContractor contractor;
                    result.Add(ContractorService.GetContractor(out contractor, contractorIdentifier));
                    if (result.Error) return result;
                    WizardService.Show(new AddNewAgreementWizard(contractor));
                }
            }
            catch (Exception e)
            {
                result.Add(e);
            }
            return result;
        }

        /// <summary>
        /// Shows the signing wizard for a non-empty list; an empty list does nothing. The sign
        /// permission is checked later, in SignAgreementsWizard.Perform, not here.
        /// </summary>
        public IResult ProvideSign(List<ISendingInvoicesAgreement> agreements)
        {
            CResult result = new CResult("UIAgreementManagementPlugin.ProvideSign");
            try
            {
                if (agreements.Count > 0) WizardService.Show(new SignAgreementsWizard( agreements ));
            }
            catch (Exception e)
            {
                result.Add(e);
            }
            return result;
        }

        /// <summary>
        /// Reuses the general document-sending wizard, which takes IDocument items, so each
        /// agreement is copied into a list of that type. An empty list shows nothing.
        /// </summary>
        public IResult ProvideSend(List<ISendingInvoicesAgreement> agreements)
        {
            CResult result = new CResult("UIAgreementManagementPlugin.ProvideSend");
            try
            {
                if (agreements.Count > 0)
                {
                    List<IDocument> docs = new List<IDocument>();
                    foreach (ISendingInvoicesAgreement agr in agreements) docs.Add(agr);
                    WizardService.Show(new DocumentsManagementPlugin.SendDocumentsWizard(docs));
                }
            }
            catch (Exception e)
            {
                result.Add(e);
            }
            return result;
        }

        /// <summary>
        /// Asks one question, worded for one agreement or for several. delete is true only on Yes.
        /// Any other answer leaves it false and adds a warning to the result.
        /// </summary>
        public IResult ConfirmDelete(bool multi, out bool delete)
        {
            CResult result = new CResult("UIAgreementManagementPlugin.ConfirmDelete");
            delete = false;
            if (Messenger.AskYesNo(multi ? EdsTextResource.ConfirmAgreementsDelete: EdsTextResource.ConfirmAgreementDelete) == MessengerResult.Yes) delete = true;
            else result.Add(new SCTWarning("Anulowano akcję usuwania umowy")) ;
            return result;
        }

        /// <summary>
        /// Same question pattern as ConfirmDelete, but a No answer only leaves confirm false and
        /// adds nothing to the result.
        /// </summary>
        public IResult ConfirmConfirm(bool multi, out bool confirm)
        {
            CResult result = new CResult("UIAgreementManagementPlugin.ConfirmConfirm");
            confirm = false;
            if (Messenger.AskYesNo(multi ? EdsTextResource.ConfirmAgreementsConfirm : EdsTextResource.ConfirmAgreementConfirm) == MessengerResult.Yes) confirm = true;
            return result;
        }

        /// <summary>
        /// Same as ConfirmConfirm, but uses the unconfirm wording; the answer comes back in
        /// confirm.
        /// </summary>
        public IResult ConfirmUnconfirm(bool multi, out bool confirm)
        {
            CResult result = new CResult("UIAgreementManagementPlugin.ConfirmUnconfirm");
            confirm = false;
            if (Messenger.AskYesNo(multi ? EdsTextResource.ConfirmAgreementsUnconfirm : EdsTextResource.ConfirmAgreementUnconfirm) == MessengerResult.Yes) confirm = true;
            return result;
        }

        /// <summary>
        /// Flips the active state of the listed agreements after one yes/no question covering the
        /// whole list. Agreements about to be activated get a conflict check first: inactive, with
        /// recipient, source and direction set, and not from the portal. Any that conflict, or
        /// whose check throws, get their own error message and are left out. All other agreements,
        /// including active ones being deactivated, pass straight through, and
        /// InvertAgreementsActivity runs once on what remains.
        /// </summary>
        public IResult ProvideInvertActivity(List<ISendingInvoicesAgreement> agreements)
        {
            CResult result = new CResult("UIAgreementManagementPlugin.ProvideInvertActivity");
            try
            {
                if (agreements.Count > 0)
                {
                    bool isToInvert = false;
                    // The question is worded in the plural when more than one agreement is
                    // selected.
                    if (Messenger.AskYesNo(agreements.Count > 1 ? Services.Resources.SubjectTextResource.ConfirmAgreesInvertActivity : Services.Resources.SubjectTextResource.ConfirmAgreeInvertActivity) == MessengerResult.Yes) isToInvert = true;
                    if (isToInvert)
                    {
                        List<ISendingInvoicesAgreement> agreesToDo = new List<ISendingInvoicesAgreement>();
                        foreach (ISendingInvoicesAgreement agr in agreements)
                        {
                            // Only inactive agreements with a recipient, source and direction that
                            // did not come from the portal are checked. The recipient and
                            // direction are needed for the check call below.
                            if( !agr.IsActive && agr.Recipient != null && 
                                !CIdentifier.IsNullOrEmpty(agr.AgreementSourceId) && 
                                !CIdentifier.IsNullOrEmpty(agr.AgreementDirectionId) && 
                                !AgreementService.IsAgreementFromBiznesPortal( agr))
                            {
                                // Collects errors for this agreement only, so one failing check
                                // does not fail the whole call.
                                CResult checkOnErrors = CResult.New("Sprawdzenie istniejących aktywnych umów");
                                
                                try
                                {
                                    List<IAgreementInfo> agreementsInfoDirectConflict = null;
                                    List<IAgreementInfo> agreementsInfoToBeRemoved    = null;
                                    List<IAgreementInfo> agreementsInfoToBeUpdated    = null;
                                    List<IAgreementInfo> agreementsInfoInverse        = null;
                                    // An agreement with no end date is checked up to
                                    // SCTDateTime.MaxValue, that is, as open-ended.
                                    // ValidFromDate.Value throws when the start date is missing;
                                    // the catch below turns that into an error for this agreement.
                                    SCTUtility.Verify(AgreementService.CheckConflictedAgreements(agr.Recipient.Id, agr.AgreementDirectionId.GuidId, agr.ValidFromDate.Value, agr.ValidToDate.HasValue? agr.ValidToDate.Value : SCTDateTime.MaxValue, agr.IsObjection, agr.Id, out agreementsInfoToBeRemoved, out agreementsInfoDirectConflict, out agreementsInfoToBeUpdated, out agreementsInfoInverse));
                                    // Direct conflicts and agreements listed for removal both
                                    // block activation. The updated and inverse lists are not used
                                    // here.
                                    List<IAgreementInfo> agreementInfoConflicts = new List<IAgreementInfo>();
                                    if (agreementsInfoDirectConflict != null)
                                    {
                                        agreementInfoConflicts.AddRange(agreementsInfoDirectConflict);
                                    }
                                    if (agreementsInfoToBeRemoved != null)
                                    {
                                        agreementInfoConflicts.AddRange(agreementsInfoToBeRemoved);
                                    }
                                    if( agreementInfoConflicts.Count > 0)
                                    {
                                        Messenger.ShowError( PrepareMessageForConflictingAgreements("Nie można aktywować", null, "Zmień datę początku obowiązywania, usuń lub dezaktywuj inne umowy z danego okresu.", agreementInfoConflicts, agr.Number, agr.IsObjection, agr.AgreementDirectionId.GuidId));
                                        // Skips only this agreement; the rest of the list is still
                                        // processed.
                                        continue;
                                    }
                                }
                                catch( Exception ex)
                                {
                                    checkOnErrors.Add(ex);
                                }
                                if (checkOnErrors.Error)
                                {
                                    Messenger.ShowError(checkOnErrors);
                                    continue;
                                }
                            }
                            agreesToDo.Add(agr);
                        }
                        // Only agreements that passed are inverted, and an error from this call is
                        // returned. When every agreement was skipped, nothing is called and
                        // nothing is added to the result.
                        if (agreesToDo.Count > 0)  if(result.Add(AgreementService.InvertAgreementsActivity(agreesToDo)).Error) return result;
                    }
                }
            }
            catch (Exception e)
            {
                result.Add(e);
            }
            return result;
        }

        /// <summary>
        /// Shows the confirm dialog modally. On OK it returns true with the chosen start date and
        /// attachment. On any other outcome it returns false with SCTDateTime.MinValue and a null
        /// attachment.
        /// </summary>
        public bool ProvideConfirmAgreementsParameters(ISendingInvoicesAgreement agreement, out DateTime validFromDate, out IAttachmentFile attachment)
        {
            ConfirmAgreement confAgreement = new ConfirmAgreement(agreement);
            validFromDate = SCTDateTime.MinValue;
            attachment = null;
            if (confAgreement.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                validFromDate = confAgreement.StartDate;
                attachment = confAgreement.Attachment;
                return true;
            }
            else return false;
        }


        /// <summary>
        /// Same pattern as ProvideConfirmAgreementsParameters for ending an agreement. If the
        /// dialog is not closed with OK, the end date stays DateTime.MinValue and the attachment
        /// stays null.
        /// </summary>
        public bool ProvideUnConfirmAgreementsParameters(ISendingInvoicesAgreement agreement, out DateTime validToDate, out IAttachmentFile attachment)
        {
            UnconfirmAgreement unconfAgreement = new UnconfirmAgreement(agreement);
            validToDate = DateTime.MinValue;
            attachment = null;
            if (unconfAgreement.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                validToDate = unconfAgreement.EndDate;
                attachment = unconfAgreement.Attachment;
                return true;
            }
            else return false;
        }
        #endregion

        /// <summary>
        /// Five-step wizard for adding a contractor agreement. The steps are kind, data, extra
        /// parameters, preview and finish. The parameters and preview steps are switched together
        /// after the kind step, depending on whether the chosen kind creates a new agreement
        /// document.
        /// </summary>
        public class AddNewAgreementWizard : CWizard
        {
            /// <summary>
            /// Stays null until Perform stores the agreement. The preview button works only once it
            /// is set, and the sign button prefers it over the data step's generated agreement.
            /// </summary>
            private ISendingInvoicesAgreement _agreement = null;
            private IRepositoryContractor _contractor = null;
            private WizAgreementKind _ctrlWizAgreementKind;
            private WizAgreementData _ctrlWizAgreementData;
            private WizAgreementPreview _ctrlWizAgreementPreview;
            private WizAgreementParameters _ctrlWizAgreementParams;
            private WizPerformAgreementDetails _crtPerformDetails;

            /// <summary>
            /// Step keys switched by ChangeStepsActivity when the agreement kind changes: 2
            /// (parameters) and 3 (preview).
            /// </summary>
            private List<int> _agreementCreatorSteps = null;

            /// <summary>
            /// Starts true and is refreshed each time Next is pressed on the kind step. The PDF,
            /// attachments, preview, sign and print paths all check it.
            /// </summary>
            private bool isAgreementCreated = true;

            public AddNewAgreementWizard(IRepositoryContractor contractor)
            {
                _contractor = contractor;

                _ctrlWizAgreementKind = new WizAgreementKind();
                _ctrlWizAgreementData = new WizAgreementData(_contractor);
                _ctrlWizAgreementParams = new WizAgreementParameters();
                _ctrlWizAgreementPreview = new WizAgreementPreview();
                // The perform step gets callbacks for preview, sign and print, so its buttons act
                // on this wizard's state.
                _crtPerformDetails = new WizPerformAgreementDetails(_NotifyDetailsPreview, _NotifyDetailsSign, _NotifyDetailsPrint);
                PerformStep = new PrilaDex.UI.Controls.WizardPerform(_crtPerformDetails);

                _agreementCreatorSteps = new List<int>();
                

                
                
                // Each delegate runs on Next for its step and passes that step's output to the
                // following control. The preview step's delegate always accepts.
                Steps.Add(0, new CustomWizardStep<WizAgreementKind>("Rodzaj umowy", _ctrlWizAgreementKind, _NotifyAgreementKind));
                Steps.Add(1, new CustomWizardStep<WizAgreementData>("Dane umowy", _ctrlWizAgreementData, _NotifyAgreementData));
                Steps.Add(2, new CustomWizardStep<WizAgreementParameters>("Dodatkowe parametry umowy", _ctrlWizAgreementParams, _NotifyAgreementParameters));
                Steps.Add(3, new CustomWizardStep<WizAgreementPreview>("Podgląd umowy", _ctrlWizAgreementPreview, delegate { return true; }));
                Steps.Add(4, new PrilaDex.UI.TextWizardStep("Zakończenie", "Kliknij zakończ aby dodać zgodę / umowę."));
                _agreementCreatorSteps.Add(2);
                _agreementCreatorSteps.Add(3);
              
                
                Title = "Nowa umowa kontrahenta";
                Description = "Dodawanie nowej umowy kontrahenta";
                HelpKeyWord = "150202";
            }

            /// <summary>
            /// Passes the chosen kind to the data control, then reads back whether this kind
            /// creates a new agreement. That answer switches steps 2 and 3 and informs the perform
            /// step.
            /// </summary>
            private bool _NotifyAgreementKind()
            {
                _ctrlWizAgreementData.SetAgreementKind(_ctrlWizAgreementKind);

                isAgreementCreated = _ctrlWizAgreementData.IsAgreementCreate;
                ChangeStepsActivity(_agreementCreatorSteps, isAgreementCreated);
                _crtPerformDetails.IsAgreementCreated = isAgreementCreated;

                return true;
            }
            /// <summary>
            /// The data control's values reach the parameters step only when it accepts Next, so
            /// rejected data is never passed on.
            /// </summary>
            private bool _NotifyAgreementData()
            {
                bool result = _ctrlWizAgreementData.AfterWizardNextClicked();
                if(result) _ctrlWizAgreementParams.SetAgreementData(_ctrlWizAgreementData);
                return result;
            }
            /// <summary>
            /// The output of the parameters control becomes the preview's input; this step never
            /// blocks Next.
            /// </summary>
            private bool _NotifyAgreementParameters()
            {
                _ctrlWizAgreementPreview.SetAgreementDetails(_ctrlWizAgreementParams.AfterWizardNextClicked());
                return true;
            }

            /// <summary>
            /// Opens the saved agreement's signable PDF in the program associated with .pdf files.
            /// The content is written to a new temp file with a GUID name, so repeated previews do
            /// not overwrite each other. Does nothing before Perform has stored _agreement, or when
            /// the kind does not create an agreement.
            /// </summary>
            private void _NotifyDetailsPreview()
            {
              
                if (_agreement != null && isAgreementCreated)
                {
                    string filePath = System.IO.Path.GetTempPath() + Guid.NewGuid().ToString() + ".pdf";

                    // The file's buffer size is the content length, and the whole content is read
                    // with a single Read call into a buffer of that length.
                    using (FileStream fs = File.Create(filePath, (int)_agreement.SignablePdfContent.Content.Length))
                    {
                        byte[] info = new byte[_agreement.SignablePdfContent.Content.Length];
                        _agreement.SignablePdfContent.Content.Read(info, 0, info.Length);
                        fs.Write(info, 0, info.Length);
                    }

                    try
                    {
                        System.Diagnostics.Process.Start(filePath);
                    }
                    catch (System.ComponentModel.Win32Exception)
                    {
                        Messenger.ShowError("Na komputerze nie znaleziono programu otwierającego pliki pdf.");
                    }
                }
            }

            /// <summary>
            /// Signing needs a created agreement and the sign permission. The permission result
            /// goes to Messenger.ShowResult, and signing continues only when it reports success.
            /// Before Perform, the data step's generated agreement is signed; afterwards, the
            /// stored one is.
            /// </summary>
            private void _NotifyDetailsSign()
            {
                try
                {               
                    if (!isAgreementCreated) return;
                    if (!Messenger.ShowResult(SecurityManager.CheckCurrentUserOperationRight(PermissionData.EDF_Permission_AgreementsSign)).Success) return;
                 

                    List<ISendingInvoicesAgreement> agreements = new List<ISendingInvoicesAgreement>();
                    agreements.Add(_agreement != null ? _agreement : _ctrlWizAgreementData.GeneratedAgreement);
                    WizardService.Show(new SignAgreementsWizard(agreements));
                }
                catch (Exception e)
                {
                    // Errors are shown instead of thrown, so neither the perform-step button nor
                    // the end of Perform is interrupted.
                    Messenger.ShowError(e);
                }
            }
            private void _NotifyDetailsPrint()
            {
                // Prints through the preview control, only when a new agreement was created.
                if( isAgreementCreated ) _ctrlWizAgreementPreview.Preview();
            }

            /// <summary>
            /// Deletes a file on a worker thread with retries. While the FileStream opened for
            /// SignablePdfContent stays open, File.Delete fails and the loop tries again.
            /// </summary>
            private class _DeleteUnwantedFile
            {
                private string _fileName = "";

                internal _DeleteUnwantedFile(string filename)
                {
                    _fileName = filename;

                }

                internal void Perform()
                {
                    // Timing: a 5 s initial wait, then up to 21 attempts 2 s apart, about 47 s at
                    // most. A missing file is never marked deleted, so the loop still runs until
                    // the counter passes 20. Exceptions from Delete are swallowed and the next
                    // attempt follows.
                    Thread.Sleep(5000);
                    int maxTriesCount = 20;
                    int counter = 0;
                    bool deleted = false;
                    while (!deleted)
                    {
                        Thread.Sleep(2000);
                        try
                        {
                            counter++;
                            if (File.Exists(_fileName))
                            {
                                File.Delete(_fileName);
                                deleted = true;
                            }
                        }
                        catch { }
                        if (counter > maxTriesCount)
                        {
                            return;
                        }
                    }
                }

            }
            /// <summary>
            /// Finishes the wizard. For a created agreement it first builds the PDF, XML
            /// description and attachments. It then checks for conflicts and saves inside one
            /// transaction scope, confirms outside-source agreements, reports errors, and on
            /// success schedules temp-file deletion and runs the chosen sign and print actions.
            /// </summary>
            public override void Perform()
            {
                CResult result = new CResult("UIAgreementManagementPlun.Perform");
                ISendingInvoicesAgreement wgka;

                string fileName = "";
                // The agreement generated by the data step is the object that is saved, with or
                // without PDF content.
                wgka = _ctrlWizAgreementData.GeneratedAgreement;
                if (isAgreementCreated)
                {
                    // Plain text of the preview. After the replacements it goes, with the PDF path
                    // and contractor, to CreateXMLForAgreementPDF. An error there stops the saving
                    // block below.
                    string xmlStr = _ctrlWizAgreementPreview.AgreementTextString;
                    // ten znak w XML jest jakiś dziwny trzeba zamienić ręcznie, żeby tworzył nową linę
                    xmlStr = xmlStr.Replace('\x000d', '\n');
                    xmlStr = xmlStr.Replace('\x000c', '\n');

                    // plik pdf
                    fileName = _ctrlWizAgreementPreview.CreatePdfFile();
                    // plik xml

                    result.Add(AgreementService.CreateXMLForAgreementPDF(fileName, _ctrlWizAgreementData.AgreementContractor, xmlStr));


                    if (fileName.LastIndexOf('\\') == fileName.Length)
                        fileName = fileName.Remove(fileName.Length - 1);

                    // The signable PDF is the temp file just created, named after the agreement
                    // number. It is opened read-only with FileShare.Read and left open, which is
                    // why the file is later deleted by a retrying thread.
                    wgka.SignablePdfContent = new PrilaDex.Documents.AttachmentFile( _ctrlWizAgreementData.AgreementNumber + ".pdf", 
                        new PrilaDex.Documents.AttachmentContentType(new CIdentifier(PrilaDex.Documents.PredefinedResources.Dictionaries.AttachmentContentTypes.Elements.DocumentVisualisation.Guid)),
                        new System.IO.FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read));

                    // The preview's RTF text is attached as the source file, encoded as UTF-8
                    // (ASCIIEncoding.UTF8 is the inherited Encoding.UTF8). The memory stream is
                    // disposed as soon as AddAttachment returns.
                    using (MemoryStream msrtf = new MemoryStream(System.Text.ASCIIEncoding.UTF8.GetBytes(_ctrlWizAgreementPreview.AgreementTextRTF))){ 
                        wgka.AddAttachment(new PrilaDex.Documents.Attachment(AttachmentType.SourceFile, _ctrlWizAgreementParams.AgreementFileName,
                            new PrilaDex.Documents.AttachmentContentType(new CIdentifier(AttachmentContentTypes.Elements.SendingInvoicesAgreement.Guid)),msrtf));
                    }
                }

                // Conflict handling and saving run only when there are no earlier errors and the
                // agreement has a recipient. Without a recipient nothing is saved here, but the
                // steps after this block still run.
                if (!result.Error && wgka.Recipient != null)
                {
                    // Complete is called only when every check, adjustment, save and history entry
                    // below has succeeded.
                    using (TransScope ts = new TransScope())
                    {


                        List<IAgreementInfo> agreementsInfoDirectConflict = null;
                        List<IAgreementInfo> agreementsInfoToBeRemoved = null;
                        List<IAgreementInfo> agreementsInfoToBeUpdated = null;
                        List<IAgreementInfo> agreementsInfoInverse = null;
                        // The new agreement is checked as open-ended and with a null id, since it
                        // has not been saved yet.
                        result.Add(AgreementService.CheckConflictedAgreements(wgka.Recipient.Id, wgka.AgreementDirectionId.GuidId, wgka.ValidFromDate.Value, SCTDateTime.MaxValue, wgka.IsObjection, null, out agreementsInfoToBeRemoved, out agreementsInfoDirectConflict, out agreementsInfoInverse, out agreementsInfoToBeUpdated));
                        if (result.Success)
                        {
                            // A direct conflict makes the result fail, so none of the adjustments
                            // or the save below happen.
                            if (agreementsInfoDirectConflict != null && agreementsInfoDirectConflict.Count > 0)
                            {
                                // teoretycznie nierealne 
                                result.Add(new Exception("Istnieją umowy będące w konflikcie z tworzoną umową"));
                            }
                        }

                        if (result.Success)
                        {
                            // Listed agreements are cut to end the day before the new one starts.
                            // A new agreement starting on day D leaves them valid through D-1.
                            if (agreementsInfoToBeRemoved != null && agreementsInfoToBeRemoved.Count > 0)
                            {
                                foreach (IAgreementInfo agrInfo in agreementsInfoToBeRemoved)
                                {
                                    IDocument idoc;
                                    PrilaDex.Documents.Services.FDocuments.GetDocument(agrInfo.DocumentId, out idoc);
                                    ISendingInvoicesAgreement agt = new SendingInvoicesAgreement(idoc);
                                    agt.ValidToDate = wgka.ValidFromDate.Value.AddDays(-1);
                                    result.Check(PrilaDex.Documents.Services.FDocuments.SaveDocument(agt));
                                }
                            }

                            // Agreements in agreementsInfoInverse are deleted outright.
                            if (agreementsInfoInverse != null && agreementsInfoInverse.Count > 0)
                            {
                                foreach (IAgreementInfo agrInfo in agreementsInfoInverse)
                                {
                                    result.Check(PrilaDex.Documents.Services.FDocuments.RemoveDocument(agrInfo.DocumentId));
                                }
                            }

                            // How these agreements are adjusted depends on the new agreement's
                            // direction. For both directions they are cut at D-1. For a single
                            // direction, each is split: a copy built with the second constructor
                            // argument true is saved with the new agreement's dates and the other
                            // single direction (My gives Theirs, Theirs gives My). The original is
                            // then cut at D-1.
                            if (agreementsInfoToBeUpdated != null && agreementsInfoToBeUpdated.Count > 0)
                            {
                                if (wgka.AgreementDirectionId.GuidId.Equals(AgreementDirection.Elements.Both.Guid))
                                {
                                    foreach (IAgreementInfo agrInfo in agreementsInfoToBeUpdated)
                                    {
                                        IDocument idoc;
                                        PrilaDex.Documents.Services.FDocuments.GetDocument(agrInfo.DocumentId, out idoc);
                                        ISendingInvoicesAgreement agt = new SendingInvoicesAgreement(idoc);
                                        agt.ValidToDate = wgka.ValidFromDate.Value.AddDays(-1);
                                        result.Check(PrilaDex.Documents.Services.FDocuments.SaveDocument(agt));
                                    }
                                }
                                else if (wgka.AgreementDirectionId.GuidId.Equals(AgreementDirection.Elements.My.Guid))
                                {
                                    foreach (IAgreementInfo agrInfo in agreementsInfoToBeUpdated)
                                    {
                                        IDocument idoc;
                                        PrilaDex.Documents.Services.FDocuments.GetDocument(agrInfo.DocumentId, out idoc);
                                        ISendingInvoicesAgreement agt = new SendingInvoicesAgreement(idoc);

                                        Document doc = new Document(idoc);
                                        ISendingInvoicesAgreement agtInvert = new SendingInvoicesAgreement(doc, true);

                                        agtInvert.ValidFromDate = wgka.ValidFromDate;
                                        agtInvert.ValidToDate = wgka.ValidToDate;
                                        agtInvert.AgreementDirectionId.GuidId = AgreementDirection.Elements.Theirs.Guid;
                                        result.Check(PrilaDex.Documents.Services.FDocuments.SaveDocument(agtInvert));

                                        agt.ValidToDate = wgka.ValidFromDate.Value.AddDays(-1);
                                        result.Check(PrilaDex.Documents.Services.FDocuments.SaveDocument(agt));
                                    }
                                }
                                else if (wgka.AgreementDirectionId.GuidId.Equals(AgreementDirection.Elements.Theirs.Guid))
                                {
                                    foreach (IAgreementInfo agrInfo in agreementsInfoToBeUpdated)
                                    {
                                        IDocument idoc;
                                        PrilaDex.Documents.Services.FDocuments.GetDocument(agrInfo.DocumentId, out idoc);
                                        ISendingInvoicesAgreement agt = new SendingInvoicesAgreement(idoc);
                                        Document doc = new Document(idoc);
                                        ISendingInvoicesAgreement agtInvert = new SendingInvoicesAgreement(doc, true);

                                        agtInvert.ValidFromDate = wgka.ValidFromDate;
                                        agtInvert.ValidToDate = wgka.ValidToDate;
                                        agtInvert.AgreementDirectionId.GuidId = AgreementDirection.Elements.My.Guid;
                                        result.Check(PrilaDex.Documents.Services.FDocuments.SaveDocument(agtInvert));

                                        agt.ValidToDate = wgka.ValidFromDate.Value.AddDays(-1);
                                        result.Check(PrilaDex.Documents.Services.FDocuments.SaveDocument(agt));
                                    }
                                }

                            }

                        }

                        if (result.Success)
                        {
                            // The new agreement is saved only after all adjustments to existing
                            // agreements have succeeded.
                            result.Check(PrilaDex.Documents.Services.FDocuments.SaveDocument(wgka));
                        }

                        if (result.Success)
                        {
                            // The history entry is written only after a successful save, under the
                            // agreement's new id.
                            result.Add(PrilaDex.Documents.FDocumentsHistory.LogOnDocumentOperation(wgka.Id, DocumentHistoryLabels.AgreementAdded, DocumentsHierarchy.OperationTypes.AgreementAdded.Id));
                        }
                        if (result.Success)
                        {
                            ts.Complete();
                        }
                        // Stored whether or not Complete was reached, so the perform step's
                        // preview and sign buttons can reach this object.
                        _agreement = wgka;
                    }
                }

                if (!result.Error)
                {
                    
                    // Agreements whose source is Outside are confirmed straight away. The stored
                    // document is reloaded and rebuilt through its type's DocumentProvider, then
                    // passed to ConfirmAgreements with true. Failures here are shown separately
                    // and do not turn the wizard result into an error.
                    if (wgka.AgreementSourceId.GuidId == AgreementSources.Elements.Outside.Guid)
                    {
                        CResult autoConfirmResult = new CResult("Automatyczne potwierdzanie umowy zewnętrznej");

                        try
                        {
                            IDocument sds = null;
                            SCTUtility.Verify(PrilaDex.Documents.Services.FDocuments.GetDocument(wgka.Id, out sds));
                            if (sds == null) throw new Exception("Brak dokumentu do potwierdzenia");
                            PrilaDex.Documents.IDocumentsType dt =null;
                            SCTUtility.Verify(PrilaDex.Documents.Services.FDocumentsTypes.GetDocumentsType(sds.TypeId, out dt));
                            if (dt == null) throw new Exception("Brak odpowiedniego typu dokumentu");
                            ISendingInvoicesAgreement sdsa = dt.DocumentProvider.CreateDocument(sds) as ISendingInvoicesAgreement;
                            if (sdsa == null) throw new Exception("Brak dokumentu do potwierdzenia");
                            SCTUtility.Verify(AgreementService.ConfirmAgreements(new List<ISendingInvoicesAgreement> { sdsa }, true));
                           
                            
                        }
                        catch( Exception ex)
                        {
                            autoConfirmResult.Add(ex);
                        }
                        if (autoConfirmResult.Error) Messenger.ShowError(autoConfirmResult);
                    }
                    
                }
                // Errors are shown here. On success the temp PDF is scheduled for deletion, and
                // the sign and print options chosen on the preview step run in that order.
                if (result.Error)
                {
                   Messenger.ShowError( result);
                   
                }
                else
                {
                
                    if (isAgreementCreated)
                    {
                        // Deletion runs on its own thread, so the retry waits do not block the
                        // wizard. Being a foreground thread by default, it keeps the process alive
                        // until its loop ends.
                        Thread deletingTempFileNameAgreementPDF = new Thread(new _DeleteUnwantedFile(fileName).Perform);
                        deletingTempFileNameAgreementPDF.Name = "Delete temporary file: " + fileName;
                        deletingTempFileNameAgreementPDF.Start();

                        if (_ctrlWizAgreementPreview.Sign) _NotifyDetailsSign();
                        if (_ctrlWizAgreementPreview.Print) _NotifyDetailsPrint();
                    }
                    // Stored again on the success path, including when no recipient meant nothing
                    // was saved.
                    _agreement = wgka;
                }
            }
        }

        /// <summary>
        /// Collects the signature or stamp choice in one step and leaves the signing itself to
        /// background tasks.
        /// </summary>
        public class SignAgreementsWizard : CWizard
        {
            private List<ISendingInvoicesAgreement> _agreements = null;
            private WizSelectSign _ctrlWizSelectSign;

            public SignAgreementsWizard(List<ISendingInvoicesAgreement> Agreements)
            {
                _agreements = Agreements;
                // The progress step is sized to the number of agreements.
                PerformStep = new WizAgrPerformStep(_agreements.Count, "Podpisywanie w tle:");
                _ctrlWizSelectSign = new WizSelectSign(false, true);

                // The EDF_UseStampsForSigning parameter chooses between the electronic stamp title
                // and the electronic signature title for the selection step.
                var useStamps = ParametersService.GetBoolParameterValue(ParametersFuncionality.EDF_UseStampsForSigning);
                string title = EnterpriseSignResource.General_ElectronicStamp_Title;
                if (!useStamps) title = EnterpriseSignResource.General_ElectronicSignature_Title;

                // Both branches add the same selection step; only the finish text differs between
                // singular and plural.
                if (_agreements.Count < 2)
                {
                    Steps.Add(0, new CustomWizardStep<WizSelectSign>(title, _ctrlWizSelectSign, _ctrlWizSelectSign.AfterWizardNextClicked));
                    Steps.Add(1, new TextWizardStep("Zakończenie", "Kliknij zakończ aby podpisać umowę."));
                }
                else
                {
                    Steps.Add(0, new CustomWizardStep<WizSelectSign>(title, _ctrlWizSelectSign, _ctrlWizSelectSign.AfterWizardNextClicked));
                    Steps.Add(1, new TextWizardStep("Zakończenie", "Kliknij zakończ aby podpisać umowy."));

                }
                Title = _agreements.Count < 2 ? "Podpisywanie umowy" : "Podpisywanie umów";
                Description = "Przekazanie do wykonania w tle";
                HelpKeyWord = ApplicationExtendibilityResource.DocumentsSystem_HelpKeyWord_SignAgreement;
            }

            /// <summary>
            /// Checks the sign permission again when the wizard runs, then registers one background
            /// signing task per agreement with the selected sign, in list order. Each agreement is
            /// added to the progress step before its task is registered. The first failed
            /// registration returns at once, leaving the remaining agreements unregistered.
            /// </summary>
            public override void Perform()
            {
                CResult result = new CResult("SignAgreementsWizard.Perform");
                if (!Messenger.ShowResult(SecurityManager.CheckCurrentUserOperationRight(PermissionData.EDF_Permission_AgreementsSign)).Success) return;

                ISign esign = null;
                // esign stays null when there is no selection control.
                if (_ctrlWizSelectSign != null)  esign = _ctrlWizSelectSign.SelectedSign;

                foreach (ISendingInvoicesAgreement dta in _agreements)
                {
                    CResult singleOperationResult = new CResult("SignAgreementsWizard.Perform.Agreement");
                    singleOperationResult.AddInfo(string.Format("Przetwarzanie umowy numer {0}", dta.Number));
                    ((WizAgrPerformStep)PerformStep).AddAgreement2Progress(dta,singleOperationResult );

                    if (result.Check(SignDocumentExecutor.RegisterTask(dta.Id,esign, SigningSelection.Agreement)).Error) return;
                }
            }
        }
    }
}

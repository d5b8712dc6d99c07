/*
 * Static wizard entry points for agreement documents. Each public method checks the current user's
 * right for its operation and often asks the plug-in registered by Initialize for a confirmation
 * or for parameters. It then filters the selected agreements, shows one warning that lists the
 * skipped ones, and hands the rest to AgreementService, FDocuments or back to the plug-in. Errors
 * and caught exceptions are collected in a CResult, which is returned rather than thrown.
 * DeleteWizard clears six static flags and then has CheckExistingAgreements set them from the
 * contractor's stored agreements; its warnings read those flags, so the clearing must come first.
 */
using PrilaDex.Tools;
using Symfonia.Common.Defs;
using System;
using System.Collections.Generic;

namespace PrilaDex.DocumentsSystem.Services
{
    public static class AgreementWizardService
    {
        /// <summary>
        /// These six flags record which kinds of agreement the contractor already has: consent or
        /// objection, in the direction of sending, receiving or both. They are static, so every
        /// DeleteWizard call overwrites the same values, and they only hold meaning from the reset
        /// in DeleteWizard to the end of that call.
        /// </summary>
        private static bool AgreementToSend;
        private static bool AgreementToReceive;
        private static bool AgreementBoth;
        private static bool ObjectionToSend;
        private static bool ObjectionToReceive;
        private static bool ObjectionBoth;
        /// <summary>
        /// Plug-in that supplies dialogs and user input, stored by Initialize. Methods here call it
        /// without a null test, so before Initialize the call throws NullReferenceException, which
        /// the method's catch adds to the returned result.
        /// </summary>
        private static IAgreementDataProviderPlugin _agreementDataProvider;
        private static BoolLock _initialized = new BoolLock(false);
        /// <summary>
        /// The first non-null provider wins and later calls are ignored. Passing null leaves the
        /// field unset, so a later call can still fill it.
        /// </summary>
        public static void Initialize(IAgreementDataProviderPlugin agreementDataProvider)
        {
            if (_agreementDataProvider == null) _agreementDataProvider = agreementDataProvider;
        }
        /// <summary>
        /// Asks the plug-in to run its add-agreement flow for the given contractor, but only after
        /// the agreement-management right check passes; a failed check returns without calling the
        /// plug-in.
        /// </summary>
        public static IResult AddNewAgreementWizard(Guid contractorIdentifier)
        {
            CResult result = new CResult("AgreementWizardService.AddNewAgreementWizard");
            try
            {
                if (result.Add(SecurityManager.CheckCurrentUserOperationRight(PermissionData.EDF_Permission_AgreementsManagement)).Error) return result;
                if (result.Add(_agreementDataProvider.ProvideAddNewAgreement(contractorIdentifier)).Error) return result;
            }
            catch (Exception e)
            {
                result.Add(e);
            }
            return result;
        }
        /// <summary>
        /// Deletes the selected agreements after the user confirms. Agreements flagged by
        /// IsAgreementFromBiznesPortal are skipped. Before each deletion, a warning names the
        /// contractor's other consent or objection agreements that must be updated by hand. The
        /// warnings only inform and never stop the removal.
        /// </summary>
        public static IResult DeleteWizard(List<ISendingInvoicesAgreement> agreements)
        {
            bool doit;
            CResult result = new CResult("AgreementWizardService.DeleteWizard");
            IIdentifier id;
            Guid GuidId;
            GuidId = new Guid();
            id = new CIdentifier(GuidId);
            // All six flags must be cleared before CheckExistingAgreements runs, because it only
            // ever sets them to true. Without this reset, flags left by an earlier call for
            // another contractor would produce wrong warnings.
            ObjectionBoth = false;
            ObjectionToReceive = false;
            ObjectionToSend = false;
            AgreementBoth = false;
            AgreementToReceive = false;
            AgreementToSend = false;

            try
            {
                if (result.Add(SecurityManager.CheckCurrentUserOperationRight(PermissionData.EDF_Permission_AgreementsManagement)).Error) return result;
                // A null or empty list ends the call after the right check, and no dialog is
                // shown.
                if (agreements == null || agreements.Count == 0) return result;
                // The confirmation uses plural wording when more than one agreement is selected.
                // If doit is false the user declined, and nothing is deleted.
                result.AddAndVerify(_agreementDataProvider.ConfirmDelete((agreements.Count > 1), out doit));
                if (doit)
                {
                    var agreementsToRemove = new List<ISendingInvoicesAgreement>();
                    var skippedAgreementsReasons = new List<string>();
                    foreach (ISendingInvoicesAgreement agr in agreements)
                    {
                        // id ends up as the recipient of the last agreement in the list, whether
                        // or not that agreement is skipped. That recipient's agreements are the
                        // ones read below to set the flags.
                        id = agr.Recipient.Id;
                        if (AgreementService.IsAgreementFromBiznesPortal(agr))
                        {
                            skippedAgreementsReasons.Add(String.Format(" umowa '{0}' pochodzi z serwisu portal-firm.example.", agr.Number));
                        }
                        else
                            agreementsToRemove.Add(agr);
                    }
                    // Skipped reasons are joined with newlines under one header, chosen by two
                    // questions: does anything remain to delete, and was one agreement skipped or
                    // several. Example: with 3 selected and 1 flagged by
                    // IsAgreementFromBiznesPortal, the one-skipped header is followed by a single
                    // reason line, and the other 2 are still deleted. If all are skipped, the
                    // header says nothing can be deleted.
                    if (skippedAgreementsReasons.Count > 0)
                    {
                        string message = "";
                        foreach (string s in skippedAgreementsReasons)
                        {
                            if (message.Length > 0) message += "\n";
                            message += s;
                        }
                        if (agreementsToRemove.Count > 0)
                        {
                            if (skippedAgreementsReasons.Count == 1)
                            {
                                message = "Jedna z zaznaczonych umów zostanie pominięta:\n" + message;
                            }
                            else
                            {
                                message = "Część zaznaczonych umów zostanie pominięta:\n" + message;
                            }
                        }
                        else
                        {
                            if (skippedAgreementsReasons.Count == 1)
                            {
                                message = "Nie można usunąć zaznaczonej umowy:\n" + message;
                            }
                            else
                            {
                                message = "Nie można usunąć zaznaczonych umów:\n" + message;
                            }
                        }
                        Messenger.ShowWarning(message);
                    }
                    List<IAgreementInfo> contractorAgreements = null;
                    // The contractor's stored agreements are read before any deletion, so the
                    // flags also count the agreements about to be deleted. Each warning branch
                    // below therefore leaves out the flag that the deleted agreement itself would
                    // set. A failed read ends the call before anything is removed.
                    if (result.Check(AgreementService.GetContractorAgreements(id, null, null, null, out contractorAgreements)).Error) return result;

                    CheckExistingAgreements(contractorAgreements);

                    foreach (ISendingInvoicesAgreement agreement in agreementsToRemove)
                    {
                        GuidId = agreement.AgreementDirectionId.GuidId;
                        // A consent in both directions: only the one-way consents are checked,
                        // since this agreement itself sets AgreementBoth. Example: with
                        // AgreementToSend true and AgreementToReceive false, only the warning
                        // about the send consent is shown, and the agreement is still removed.
                        if (GuidId.Equals(DocumentsHierarchy.Dictionaries.AgreementDirection.Elements.Both.Guid) && !agreement.IsObjection)
                        {
                            if (AgreementToSend && AgreementToReceive) Messenger.ShowWarning("Umowa zostanie usunięta, ale należy ręcznie uaktualnić istniejące umowy typu zgoda.");
                            else if (AgreementToSend) Messenger.ShowWarning("Umowa zostanie usunięta, ale należy ręcznie uaktualnić istniejącą umowę typu zgoda na wysyłanie.");
                            else if (AgreementToReceive) Messenger.ShowWarning("Umowa zostanie usunięta, ale należy ręcznie uaktualnić istniejącą umowę typu zgoda na odbieranie.");
                        }
                        else if (agreement.IsObjection)
                        {
                            // For objections, the direction decides which consents are checked.
                            // The mapping matches CheckExistingAgreements: Theirs corresponds to
                            // sending and My to receiving, so a Theirs objection looks at the send
                            // and both-direction consents, and a My objection looks at the receive
                            // and both-direction consents.
                            GuidId = agreement.AgreementDirectionId.GuidId;
                            if (GuidId.Equals(DocumentsHierarchy.Dictionaries.AgreementDirection.Elements.Theirs.Guid))
                            {
                                if (AgreementToReceive && AgreementBoth) Messenger.ShowWarning("Umowa zostanie usunięta, ale należy ręcznie uaktualnić istniejące umowy typu zgoda.");
                                if (AgreementToSend) Messenger.ShowWarning("Umowa zostanie usunięta, ale należy ręcznie uaktualnić istniejącą umowę typu zgoda na wysyłanie.");
                                else if (AgreementBoth) Messenger.ShowWarning("Umowa zostanie usunięta, ale należy ręcznie uaktualnić istniejącą umowę typu zgoda obustronna.");
                            }
                            else
                            {
                                GuidId = agreement.AgreementDirectionId.GuidId;
                                if (GuidId.Equals(DocumentsHierarchy.Dictionaries.AgreementDirection.Elements.My.Guid))
                                {
                                    if (AgreementToReceive && AgreementBoth) Messenger.ShowWarning("Umowa zostanie usunięta, ale należy ręcznie uaktualnić istniejące umowy typu zgoda.");
                                    else if (AgreementToReceive) Messenger.ShowWarning("Umowa zostanie usunięta, ale należy ręcznie uaktualnić istniejącą umowę typu zgoda na odbieranie.");
                                    else if (AgreementBoth) Messenger.ShowWarning("Umowa zostanie usunięta, ale należy ręcznie uaktualnić istniejącą umowę typu zgoda obustronna.");
                                }
                                else
                                {
                                    GuidId = agreement.AgreementDirectionId.GuidId;
                                    // An objection in both directions. Any consent combined with a
                                    // one-way objection gives the combined consent-and-objection
                                    // warning first. Otherwise the checks run from several
                                    // consents down to single objections, and only the first match
                                    // is shown. Example: AgreementBoth and AgreementToReceive
                                    // alone give the plural consent warning. ObjectionBoth is not
                                    // read, since the deleted agreement sets it itself.
                                    if (GuidId.Equals(DocumentsHierarchy.Dictionaries.AgreementDirection.Elements.Both.Guid))
                                    {
                                        if ((AgreementToSend || AgreementToReceive || AgreementBoth) && (ObjectionToSend || ObjectionToReceive)) Messenger.ShowWarning("Umowa zostanie usunięta, ale należy ręcznie uaktualnić istniejące umowy typu zgoda i sprzeciw.");
                                        else if ((AgreementToSend && AgreementToReceive && AgreementBoth) || (AgreementToSend && AgreementBoth) || (AgreementToReceive && AgreementBoth) || (AgreementToSend && AgreementToReceive)) Messenger.ShowWarning("Umowa zostanie usunięta, ale należy ręcznie uaktualnić istniejące umowy typu zgoda.");
                                        else if (AgreementToSend) Messenger.ShowWarning("Umowa zostanie usunięta, ale należy ręcznie uaktualnić istniejącą umowę typu zgoda na wysyłanie.");
                                        else if (AgreementToReceive) Messenger.ShowWarning("Umowa zostanie usunięta, ale należy ręcznie uaktualnić istniejącą umowę typu zgoda na odbieranie.");
                                        else if (AgreementBoth) Messenger.ShowWarning("Umowa zostanie usunięta, ale należy ręcznie uaktualnić istniejącą umowę typu zgoda obustronna.");
                                        else if (ObjectionToSend && ObjectionToReceive) Messenger.ShowWarning("Umowa zostanie usunięta, ale należy ręcznie uaktualnić istniejące umowy typu sprzeciw.");
                                        else if (ObjectionToSend) Messenger.ShowWarning("Umowa zostanie usunięta, ale należy ręcznie uaktualnić istniejącą umowę typu sprzeciw na wysyłanie.");
                                        else if (ObjectionToReceive) Messenger.ShowWarning("Umowa zostanie usunięta, ale należy ręcznie uaktualnić istniejącą umowę typu sprzeciw na odbiór.");
                                    }
                                }
                            }
                        }
                        // Removal runs once for each remaining agreement, after whichever warning
                        // branch applied to it.
                        result.AddAndVerify(Documents.Services.FDocuments.RemoveDocument(agreement.Id));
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
        /// Sets the six flags from the given agreement list. Each document is loaded by id and
        /// wrapped in SendingInvoicesAgreement to read its direction. IsObjection picks the
        /// objection or consent group; within it, My sets the to-receive flag, Theirs the to-send
        /// flag and Both the both flag. Flags are only ever set, never cleared, so callers must
        /// reset them first, and an unmatched direction sets nothing.
        /// </summary>
        public static void CheckExistingAgreements(List<IAgreementInfo> contractorAgreements)
        {
            foreach (IAgreementInfo agreementInfo in contractorAgreements)
            {
                Documents.IDocument doc;
                Documents.Services.FDocuments.GetDocument(agreementInfo.DocumentId, out doc);
                ISendingInvoicesAgreement agrem = new SendingInvoicesAgreement(doc);
                if (agreementInfo.IsObjection)
                {
                    if (agrem.AgreementDirectionId.GuidId.Equals(DocumentsHierarchy.Dictionaries.AgreementDirection.Elements.Both.Guid)) ObjectionBoth = true;
                    else if (agrem.AgreementDirectionId.GuidId.Equals(DocumentsHierarchy.Dictionaries.AgreementDirection.Elements.My.Guid)) ObjectionToReceive = true;
                    else if (agrem.AgreementDirectionId.GuidId.Equals(DocumentsHierarchy.Dictionaries.AgreementDirection.Elements.Theirs.Guid)) ObjectionToSend = true;
                }
                else
                {
                    if (agrem.AgreementDirectionId.GuidId.Equals(DocumentsHierarchy.Dictionaries.AgreementDirection.Elements.Both.Guid)) AgreementBoth = true;
                    else if (agrem.AgreementDirectionId.GuidId.Equals(DocumentsHierarchy.Dictionaries.AgreementDirection.Elements.My.Guid)) AgreementToReceive = true;
                    else if (agrem.AgreementDirectionId.GuidId.Equals(DocumentsHierarchy.Dictionaries.AgreementDirection.Elements.Theirs.Guid)) AgreementToSend = true;
                }
            }
        }

        /// <summary>
        /// Confirms the selected agreements. After the right check, the electronic-invoice check
        /// and a user confirmation, it reloads the agreements by id and filters them. The plug-in
        /// then gives each one a valid-from date and an optional attachment, and all are passed in
        /// one batch to AgreementService.ConfirmAgreements.
        /// </summary>
        public static IResult ConfirmWizard(List<ISendingInvoicesAgreement> agreements)
        {
            CResult result = new CResult("AgreementWizardService.ConfirmWizard");
            try
            {
                if (result.Add(SecurityManager.CheckCurrentUserOperationRight(PermissionData.EDF_Permission_AgreementsConfirmationAndDecline)).Error) return result;
                if (result.Add(DocumentsSystemParametersService.CheckElectronicInvoicesUsage()).Error) return result;
                if (agreements == null || agreements.Count == 0) return result;
                result.AddAndVerify(_agreementDataProvider.ConfirmConfirm((agreements.Count > 1), out bool doit));
                if (doit)
                {
                    List<IIdentifier> ids = new List<IIdentifier>();
                    foreach (ISendingInvoicesAgreement document in agreements) ids.Add(document.Id);

                    // The checks below read the documents fetched here by id, not the objects
                    // passed in. The using block disposes the enumerable once iteration ends.
                    if (result.Add(Documents.Services.FDocuments.GetDocuments(ids.ToArray(), out IDREnumerable<Documents.DBDocument> docsEn)).Error) return result;

                    var agreements2 = new List<ISendingInvoicesAgreement>();
                    var skippedAgreementsReasons = new List<string>();
                    using (docsEn)
                    {
                        foreach (Documents.DBDocument doc in docsEn)
                        {
                            SendingInvoicesAgreement agrem = new SendingInvoicesAgreement(doc);
                            if (AgreementService.IsAgreementFromBiznesPortal(agrem))
                            {
                                skippedAgreementsReasons.Add(string.Format(" umowa " + (agrem.Recipient != null ? $"z kontrahentem '{agrem.Recipient.Name}' "  : "") + "pochodzi z serwisu portal-firm.example."));
                                continue;
                            }

                            Documents.IAttachmentFile attFilComplDocHtml = null;

                            // An agreement that is already confirmed is skipped with a reason.
                            // Otherwise the plug-in supplies the date and attachment. If the
                            // plug-in returns false, the agreement is dropped without a reason
                            // line, so it appears neither in the batch nor in the warning.
                            if (agrem.IsConfirmed)
                            {
                                skippedAgreementsReasons.Add(string.Format("umowa '{0}' została już wcześniej potwierdzona.", agrem.Number));
                            }
                            else
                            {
                                if (_agreementDataProvider.ProvideConfirmAgreementsParameters(agrem, out DateTime dt, out attFilComplDocHtml))
                                {
                                    agrem.ValidFromDate = dt;
                                    // The attachment is added only when the file and its content
                                    // are both present.
                                    if (attFilComplDocHtml != null && attFilComplDocHtml.Content != null)
                                        agrem.AddAttachment(attFilComplDocHtml);
                                    agreements2.Add(agrem);
                                }
                            }
                        }
                    }
                    // The header rules are the same as in DeleteWizard, with wording about
                    // confirming.
                    if (skippedAgreementsReasons.Count > 0)
                    {
                        string message = "";
                        foreach (string s in skippedAgreementsReasons)
                        {
                            if (message.Length > 0) message += "\n";
                            message += s;
                        }
                        if (agreements2.Count > 0)
                        {
                            if (skippedAgreementsReasons.Count == 1)
                            {
                                message = "Jedna z zaznaczonych umów zostanie pominięta:\n" + message;
                            }
                            else
                            {
                                message = "Część zaznaczonych umów zostanie pominięta:\n" + message;
                            }
                        }
                        else
                        {
                            if (skippedAgreementsReasons.Count == 1)
                            {
                                message = "Nie można potwierdzić zaznaczonej umowy:\n" + message;
                            }
                            else
                            {
                                message = "Nie można potwierdzić zaznaczonych umów:\n" + message;
                            }
                        }
                        Messenger.ShowWarning(message);
                    }
                    // The service is called only when something remains to confirm. If every
                    // agreement was skipped or declined, the accumulated result is returned as it
                    // is.
                    if (agreements2.Count > 0 && result.Add(AgreementService.ConfirmAgreements(agreements2)).Error) return result;
                }
            }
            catch (Exception e)
            {
                result.Add(e);
            }
            return result;
        }

        /// <summary>
        /// Sets the end date of the selected agreements. The flow matches ConfirmWizard, except
        /// that the plug-in supplies ValidToDate and any agreement that already has one is skipped.
        /// </summary>
        public static IResult UnconfirmWizard(List<ISendingInvoicesAgreement> agreements)
        {
            CResult result = new CResult("AgreementWizardService.UnconfirmWizard");
            try
            {
                if (result.Add(SecurityManager.CheckCurrentUserOperationRight(PermissionData.EDF_Permission_AgreementsConfirmationAndDecline)).Error) return result;
                if (result.Add(DocumentsSystemParametersService.CheckElectronicInvoicesUsage()).Error) return result;
                if (agreements == null || agreements.Count == 0) return result;
                result.AddAndVerify(_agreementDataProvider.ConfirmUnconfirm((agreements.Count > 1), out bool doit));
                if (doit)
                {
                    List<IIdentifier> ids = new List<IIdentifier>();
                    foreach (ISendingInvoicesAgreement document in agreements) ids.Add(document.Id);

                    if (result.Add(Documents.Services.FDocuments.GetDocuments(ids, out IDREnumerable<Documents.DBDocument> docsEn)).Error) return result;

                    var agreements2 = new List<ISendingInvoicesAgreement>();
                    var skippedAgreementsReasons = new List<string>();
                    using (docsEn)
                    {
                        foreach (Documents.DBDocument doc in docsEn)
                        {
                            SendingInvoicesAgreement agrem = new SendingInvoicesAgreement(doc);
                            if (AgreementService.IsAgreementFromBiznesPortal(agrem))
                            {
                                skippedAgreementsReasons.Add(String.Format(" umowa '{0}' pochodzi z serwisu portal-firm.example.", agrem.Number));
                                continue;
                            }

                            Documents.IAttachmentFile attFilComplDocHtml = null;

                            // A non-null ValidToDate means a resignation is already recorded, so a
                            // second one is refused with a reason.
                            if (agrem.ValidToDate != null)
                            {
                                skippedAgreementsReasons.Add(String.Format(" umowa '{0}' posiada już datę rezygnacji i nie można dokonać powtórnej rezygnacji.", agrem.Number));
                            }
                            else
                            {
                                if (_agreementDataProvider.ProvideUnConfirmAgreementsParameters(agrem, out DateTime dt, out attFilComplDocHtml))
                                {
                                    agrem.ValidToDate = dt;
                                    if (attFilComplDocHtml != null && attFilComplDocHtml.Content != null)
                                        agrem.AddAttachment(attFilComplDocHtml);
                                    agreements2.Add(agrem);
                                }
                            }
                        }
                    }
                    if (skippedAgreementsReasons.Count > 0)
                    {
                        string message = "";
                        foreach (string s in skippedAgreementsReasons)
                        {
                            if (message.Length > 0) message += "\n";
                            message += s;
                        }
                        if (agreements2.Count > 0)
                        {
                            if (skippedAgreementsReasons.Count == 1)
                            {
                                message = "Jedna z zaznaczonych umów zostanie pominięta:" + message;
                            }
                            else
                            {
                                message = "Część zaznaczonych umów zostanie pominięta:\n" + message;
                            }
                        }
                        else
                        {
                            if (skippedAgreementsReasons.Count == 1)
                            {
                                message = "Nie można zrezygnować z zaznaczonej umowy:" + message;
                            }
                            else
                            {
                                message = "Nie można zrezygnować z zaznaczonych umów:\n" + message;
                            }
                        }
                        Messenger.ShowWarning(message);
                    }
                    // Unlike in ConfirmWizard, this call is made even when no agreement remains.
                    if (result.Add(AgreementService.UnconfirmAgreements(agreements2, false)).Error) return result;
                }
            }
            catch (Exception e)
            {
                result.Add(e);
            }
            return result;
        }

        /// <summary>
        /// Passes the selection to the plug-in unfiltered, with no null or empty test, after
        /// checking only the send right.
        /// </summary>
        public static IResult SendWizard(List<ISendingInvoicesAgreement> agreements)
        {
            CResult result = new CResult("AgreementWizardService.SendWizard");
            try
            {
                if (result.Add(SecurityManager.CheckCurrentUserOperationRight(PermissionData.EDF_Permission_AgreementsSend)).Error) return result;
                result.Add(_agreementDataProvider.ProvideSend(agreements));
            }
            catch (Exception e)
            {
                result.Add(e);
            }
            return result;
        }

        /// <summary>
        /// Filters the selection and hands whatever remains to the plug-in for signing. A null list
        /// throws in the loop, and the exception comes back as an error in the result.
        /// </summary>
        public static IResult SignWizard(List<ISendingInvoicesAgreement> agreements)
        {
            CResult result = new CResult("AgreementWizardService.SignWizard");
            try
            {
                if (result.Add(SecurityManager.CheckCurrentUserOperationRight(PermissionData.EDF_Permission_AgreementsSign)).Error) return result;
                if (result.Add(DocumentsSystemParametersService.CheckElectronicInvoicesUsage()).Error) return result;

                List<ISendingInvoicesAgreement> agreements2 = new List<ISendingInvoicesAgreement>();
                List<string> skippedAgreementsReasons = new List<string>();
                foreach (ISendingInvoicesAgreement agrem in agreements)
                {
                    // The checks run in the order signed, IsAgreementFromBiznesPortal, Outside
                    // source, so each agreement gets at most one reason. Example: a signed
                    // agreement whose source is Outside is reported only as already signed.
                    if (agrem.IsSigned)
                        skippedAgreementsReasons.Add(String.Format(" umowa '{0}' jest już podpisana.", agrem.Number));
                    else if (AgreementService.IsAgreementFromBiznesPortal(agrem))
                        skippedAgreementsReasons.Add(String.Format(" umowa '{0}' pochodzi z serwisu portal-firm.example.", agrem.Number));
                    else if (agrem.AgreementSourceId.GuidId.Equals(DocumentsHierarchy.Dictionaries.AgreementSources.Elements.Outside.Guid))
                        skippedAgreementsReasons.Add(String.Format(" umowa '{0}' ma status umowy zewnętrznej.", agrem.Number));
                    else
                        agreements2.Add(agrem);
                }

                if (skippedAgreementsReasons.Count > 0)
                {
                    string message = "";
                    foreach (string s in skippedAgreementsReasons)
                    {
                        if (message.Length > 0) message += "\n";
                        message += s;
                    }
                    if (agreements2.Count > 0)
                    {
                        if (skippedAgreementsReasons.Count == 1)
                        {
                            message = "Jedna z zaznaczonych umów zostanie pominięta:\n" + message;
                        }
                        else
                        {
                            message = "Część zaznaczonych umów zostanie pominięta:\n" + message;
                        }
                    }
                    else
                    {
                        if (skippedAgreementsReasons.Count == 1)
                        {
                            message = "Zaznaczona umowa nie może zostać podpisana:\n" + message;
                        }
                        else
                        {
                            message = "Zaznaczone umowy nie mogą zostać podpisane:\n" + message;
                        }
                    }
                    Messenger.ShowWarning(message);
                }

                // The plug-in is called only when at least one agreement remains.
                if (agreements2.Count > 0) result.Add(_agreementDataProvider.ProvideSign(agreements2));
            }
            catch (Exception e)
            {
                result.Add(e);
            }
            return result;
        }

        /// <summary>
        /// Toggles activity through the plug-in for the agreements not flagged by
        /// IsAgreementFromBiznesPortal, using the same warning-header rules as the other wizards.
        /// </summary>
        public static IResult InvertActivityWizard(List<ISendingInvoicesAgreement> agreements)
        {
            CResult result = new CResult("AgreementWizardService.InvertActivityWizard");
            try
            {
                if (result.Add(SecurityManager.CheckCurrentUserOperationRight(PermissionData.EDF_Permission_AgreementsManagement)).Error) return result;

                List<ISendingInvoicesAgreement> agreements2 = new List<ISendingInvoicesAgreement>();
                List<string> skippedAgreementsReasons = new List<string>();
                foreach (ISendingInvoicesAgreement agrem in agreements)
                {
                    if (AgreementService.IsAgreementFromBiznesPortal(agrem))
                        skippedAgreementsReasons.Add(String.Format(" umowa '{0}' pochodzi z serwisu portal-firm.example.", agrem.Number));
                    else
                        agreements2.Add(agrem);
                }

                if (skippedAgreementsReasons.Count > 0)
                {
                    string message = "";
                    foreach (string s in skippedAgreementsReasons)
                    {
                        if (message.Length > 0) message += "\n";
                        message += s;
                    }
                    if (agreements2.Count > 0)
                    {
                        if (skippedAgreementsReasons.Count == 1)
                        {
                            message = "Jedna z zaznaczonych umów zostanie pominięta:\n" + message;
                        }
                        else
                        {
                            message = "Część zaznaczonych umów zostanie pominięta:\n" + message;
                        }
                    }
                    else
                    {
                        if (skippedAgreementsReasons.Count == 1)
                        {
                            message = "Nie można zmienić aktywności zaznaczonej umowy:\n" + message;
                        }
                        else
                        {
                            message = "Nie można zmienić aktywności zaznaczonych umów:\n" + message;
                        }
                    }
                    Messenger.ShowWarning(message);
                }

                if (agreements2.Count > 0) result.Add(_agreementDataProvider.ProvideInvertActivity(agreements2));
            }
            catch (Exception e)
            {
                result.Add(e);
            }
            return result;
        }
    }
}

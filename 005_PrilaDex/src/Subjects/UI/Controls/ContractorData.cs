/*
 * Shows one contractor's data on a tabbed user control: editable details, the contractor's foreign
 * signatures, invoice-sending agreements, other documents and, in the Enterprise product line,
 * bank accounts and bank transfers. InitializeByContractor fills every tab for a contractor, first
 * asking whether pending edits should be saved or dropped. SetElement is the list-driven entry
 * point: it checks the view right and that the contractor still exists, then loads it. Edits from
 * the details control and the accounts control are both reported through ElementChanged.
 * _SaveChanges and _RejectChanges act on both controls together, and _CanClose combines them with
 * a Yes/No/Cancel prompt.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using PrilaDex.DocumentsSystem;
using PrilaDex.DocumentsSystem.Services;
using PrilaDex.DocumentsSystem.Services.Facades;
using PrilaDex.DocumentsSystem.UI;
using PrilaDex.DocumentsSystem.UI.Controls;
using PrilaDex.DocumentsSystem.UI.Tools;
using PrilaDex.DocumentsSystem.UI.temp.subjects.Resources;
using PrilaDex.Documents;
using PrilaDex.Documents.Services;
using PrilaDex.Sign.UI.Controls;
using PrilaDex.Tools;
using PrilaDex.UI;
using PrilaDex.UI.Controls;
using PrilaDex.UI.Presentation;
using Symfonia.Common.Defs;
using Symfonia.Common.Subjects.BankingInfos;
using Symfonia.Common.Subjects.UI.BankingInfos;

namespace PrilaDex.Subjects.UI.Controls
{
    public partial class ContractorData : UserControl, IHelpInfo, IListedDetailedControl, ISizeControlledElement, IAskBeforeClosing
    {
        /// <summary>
        /// Parameterless constructor used by the designer and by the element constructor; it passes
        /// true to the overload.
        /// </summary>
        public ContractorData()
            : this(true)
        { }

        /// <summary>
        /// Builds the designer layout and, in the Enterprise line only, adds a bank accounts tab
        /// created in code, so ctrlAccounts stays null in every other configuration.
        /// </summary>
        public ContractorData(bool accountsEditable)
        {
            InitializeComponent();

            // Details edits are forwarded as ElementChanged so the host can mark the element
            // dirty.
            ctrlDetails.DataChanged += new EventHandler(Ctrl_DataChanged);

            if (FConfig.ConfigurationProductLine == global::Symfonia.Common.Defs.EConfigurationProductLine.Enterprise)
            {
                // The accounts control also reports list changes through the same handler as the
                // details control.
                ctrlAccounts = new ContractorAccountsControl(false, false) { Dock = DockStyle.Fill };
                ctrlAccounts.AccounsListChanged += Ctrl_DataChanged;

                // The tab is added after the designer tabs, so it appears last among the tabs
                // present at construction; the transfers tab is added later, in Load.
                TabPage tab = new TabPage()
                {
                    Controls = { ctrlAccounts },
                    Name = "tpAccounts",
                    Padding = new Padding(3),
                    Text = "Rachunki bankowe",
                    UseVisualStyleBackColor = true
                };

                tcMain.Controls.Add(tab);
            }
        }

        /// <summary>
        /// Loads the element right away without a refresh handler, so a save from this instance
        /// does not trigger a list refresh; both out flags are discarded.
        /// </summary>
        public ContractorData(IListedDetailedElement element) : this()
        {
            bool forceCancel, contractorExists;
            SetElement(element, null, out forceCancel, out contractorExists);
        }
        /// <summary>
        /// Refresh callback given by SetElement and called after a successful save with the element
        /// taken from the list.
        /// </summary>
        private NotifyEventHandler<RefreshMode, IListedDetailedElement> refreshAction = null;

        bool hasUnsavedChanges = false;
        /// <summary>
        /// Document type of bank transfers; the same id gates both the transfers tab in Load and
        /// the transfers list in InitializeByContractor.
        /// </summary>
        Guid bankTransferDocumentType = new Guid("B7438311-DC16-41a7-B7CF-BBF1FA5368CA");


        public event NotifyEventHandler ElementChanged;
        public event NotifyEventHandler ChangesRejected;
        public event NotifyEventHandler<IListedDetailedElement> ElementSet;

        /// <summary>
        /// Stores the list element so a later save can pass it to refreshAction; a null element
        /// clears and hides the control.
        /// </summary>
        public void InitializeByContractorElement(ContractorElement el)
        {
            elementFromList = el;
            if (elementFromList != null)
                this.InitializeByContractor(elementFromList.ContractorData);
            else
            {
                bool forceCancel = false; this.ClearElement(out forceCancel);
            }
        }

        /// <summary>
        /// A null contractor only hides the control and leaves the tab contents as they were;
        /// otherwise every tab is rebuilt for the new contractor.
        /// </summary>
        public void InitializeByContractor(PrilaDex.DocumentsSystem.IRepositoryContractor contractor)
        {
            if (contractor == null)
                this.Visible = false;
            else
            {
                // At most one question is asked: unsaved details take precedence over changed bank
                // accounts.
                string question = string.Empty;

                if (ctrlDetails.UnsavedChanges)
                {
                    question = "Dane kontrahenta zostały zmodyfikowane. Czy zapisać zmiany?";
                }
                else if (ctrlAccounts != null && ctrlAccounts.Changed)
                {
                    question = "Rachunki bankowe kontrahenta zostały zmodyfikowane. Czy zapisać zmiany?";
                }

                if (!string.IsNullOrEmpty(question))
                {
                    // Yes saves with validation warnings treated as errors, No reloads the stored
                    // data, and Cancel returns before anything is loaded, so the current
                    // contractor stays on screen.
                    switch (Messenger.AskYesNoCancel(question))
                    {
                        case MessengerResult.Yes:
                            CResult.Verify(this._SaveChanges(true, out bool cl));
                            break;
                        case MessengerResult.No:
                            CResult.Verify(this._RejectChanges());

                            break;
                        case MessengerResult.Cancel:
                            return;
                    }
                    // Focus goes back to this control after the message box closes.
                    this.Focus();
                }
                this.Visible = true;
                ctrlDetails.InitializeByContractor(contractor);

                // The signatures list is locked to the contractor by an upper filter group on its
                // identifier.
                var upperFilterGroup = new List<IListedDetailedElementFeatureGroupValue>();
                upperFilterGroup.Add(new BaseListedDetailedElementFeatureFilterGroup(
                    true,
                    new ForeignSignatureContractorFilter(contractor.Identifier)));

                ctrlSignatures.AllowExport2Excel = false;
                ctrlSignatures.InitializeByType(new ForeignSignatureElementType(contractor.Identifier),
                    upperFilterGroup, true, true, false);

                // jeżeli nie zaktualizowano danych o kontrahencie w dniu dzisiejszym
                // pobierz dane
                if (contractor.LastCheckDate < DateTime.Today)
                {
                    // Refresh of contractor data is requested at most once per day: only when the
                    // last check date is earlier than today.
                    FortePoohService.CheckContractor(contractor);
                }

                // Agreements are listed for the invoice-sending agreements document type, filtered
                // by the contractor guid.
                IDocumentsType agreementType;
                SCTUtility.Verify(FDocumentsTypes.GetDocumentsType(
                    new CIdentifier(PrilaDex.DocumentsSystem.DocumentsHierarchy.Types.Others.SendingInvoicesAgreements.Guid), out agreementType));

                // With a contractor identifier X the filter reads FilterSet, FilterGroup
                // RequireAllValues=1, FilterValue SubjectContractorGuid with Operator 1 and Value
                // X.
                string filterForAgreement =
                    string.Format("<FilterSet><FilterGroup RequireAllValues=\"1\"><FilterValue><{0}><Operator>1</Operator><Value>{1}</Value></{0}></FilterValue>"
                        + "</FilterGroup></FilterSet>", "SubjectContractorGuid"
                        , contractor.Identifier.ToString()
                        );

                List<IListedDetailedElementFeatureGroupValue> filterAgreementValues;
                CResult.Verify(DocumentsTypesFilters.GetListedDetailedFilter(
               agreementType.Id, filterForAgreement, out filterAgreementValues));

                ctrlAgreements.AllowExport2Excel = false;
                // The element type carries a contractor scope lock besides the filter values, so
                // the list is tied to this contractor at both levels.
                ctrlAgreements.InitializeByType(ListedDetailedDocumentElementTypeFactory
                    .GetListedDetailedDocumentElementTypeWithContractorScopeLock(agreementType.Id.GuidId
                    , new CIdentifier(contractor.Identifier))
                    , filterAgreementValues, true, true, false);

                // The documents tab is built on the root document type, so it starts from every
                // type and is narrowed by the filter below.
                IDocumentsType rootType;
                SCTUtility.Verify(FDocumentsTypes.GetDocumentsType(
                    new CIdentifier(PrilaDex.Documents.PredefinedResources.Dictionaries.DocumentsTypes.Elements.Root.Guid), out rootType));

                // Filter value on the contractor guid, without the FilterSet wrapper, so it can be
                // combined with the type filter.
                string filterCommonAgreement = string.Format("<FilterValue><{0}><Operator>1</Operator><Value>{1}</Value></{0}></FilterValue>"
                        , "SubjectContractorGuid"
                        , contractor.Identifier.ToString());

                // Second filter value on DocumentTypeSymbol with Operator 13, listing the Others
                // group, unknown documents and agreements symbols plus six fixed bank document
                // symbols.
                string filterTypeToNotInclude =
                     string.Format("<FilterValue><{0}><Operator>13</Operator><Value>{1}</Value><Value>{2}</Value><Value>{3}</Value><Value>BankTransferDocument</Value><Value>BankTransferPlainDocument</Value><Value>BankTransferZUSDocument</Value><Value>BankTransferUSDocument</Value><Value>BankStatementDocument</Value><Value>BankOperationDocument</Value></{0}></FilterValue>",
                        "DocumentTypeSymbol",
                        PrilaDex.DocumentsSystem.DocumentsHierarchy.Types.Others.Symbol,
                        PrilaDex.DocumentsSystem.DocumentsHierarchy.Types.Others.UnknownDocuments.Symbol,
                        PrilaDex.DocumentsSystem.DocumentsHierarchy.Types.Others.SendingInvoicesAgreements.Symbol);

                // Both values go into one group with RequireAllValues=1, so a document must match
                // the contractor guid and the symbol condition.
                string filterCommonDocuments =
                    string.Format("<FilterSet><FilterGroup RequireAllValues=\"1\">{0}{1}</FilterGroup></FilterSet>"
                        , filterCommonAgreement
                        , filterTypeToNotInclude);

                List<IListedDetailedElementFeatureGroupValue> filterValues2;
                CResult.Verify(DocumentsTypesFilters.GetListedDetailedFilter(
                  rootType.Id, filterCommonDocuments, out filterValues2));

                ctrlDocuments.AllowExport2Excel = false;
                ctrlDocuments.InitializeByType(ListedDetailedDocumentElementTypeFactory.
                    GetListedDetailedDocumentElementTypeWithContractorScopeLock(
                    rootType.Id.GuidId
                    , new CIdentifier(contractor.Identifier))
                    , filterValues2, true, true, false);

                // Pending account edits or edit mode are cancelled before the new contractor's
                // accounts are loaded.
                if (ctrlAccounts != null)
                {
                    // nie odświerzaj jeżeli mamy zmiany w kontrolce lub włączone jest jej edytowanie
                    if (ctrlAccounts.Changed || ctrlAccounts.Editable)
                    {
                        ctrlAccounts.CancelChanges();
                    }

                    ctrlAccounts.LoadData(contractor.Id);
                }

                // Same condition as the one that adds the transfers tab in Load; when it fails the
                // transfers list is not initialized.
                if (FConfig.ConfigurationProductLine == global::Symfonia.Common.Defs.EConfigurationProductLine.Enterprise
                    && DocumentsSystemManager.CheckDocumentTypeAuthorization(bankTransferDocumentType))
                {
                    IDocumentsType transferDocType;

                    SCTUtility.Verify(FDocumentsTypes.GetDocumentsType(new CIdentifier(bankTransferDocumentType), out transferDocType));

                    string filter =
                        string.Format("<FilterSet><FilterGroup RequireAllValues=\"1\"><FilterValue><{0}><Operator>1</Operator><Value>{1}</Value></{0}></FilterValue></FilterGroup></FilterSet>"
                        , "SubjectContractorGuid"
                        , contractor.Identifier.ToString());

                    List<IListedDetailedElementFeatureGroupValue> transferFilterValues;
                    CResult.Verify(DocumentsTypesFilters.GetListedDetailedFilter(transferDocType.Id, filter, out transferFilterValues));

                    ctrlTransfers.AllowExport2Excel = false;
                    ctrlTransfers.InitializeByType(ListedDetailedDocumentElementTypeFactory
                        .GetListedDetailedDocumentElementTypeWithContractorScopeLock(transferDocType.Id.GuidId
                        , new CIdentifier(contractor.Identifier))
                        , transferFilterValues, true, true, false);
                }
            }
        }
        /// <summary>
        /// Raised for both details and account changes; nothing is raised when there are no
        /// subscribers.
        /// </summary>
        private void Ctrl_DataChanged(object sender, EventArgs e)
        {
            if (ElementChanged != null)
                ElementChanged();
        }

        /// <summary>
        /// List element of the current contractor; null after clearing or when the control was
        /// filled through InitializeByContractor directly.
        /// </summary>
        private ContractorElement elementFromList = null;

        /// <summary>
        /// Entry point from a list: contractorExists is false only when the element's contractor
        /// can no longer be found, and forceCancel is true only in that case.
        /// </summary>
        public void SetElement(IListedDetailedElement elementToEdit, NotifyEventHandler<RefreshMode, IListedDetailedElement> refreshHandler,
            out bool forceCancel, out bool contractorExists)
        {
            contractorExists = true;
            this.refreshAction = refreshHandler;
            // Without the view right the control is cleared and the error shown; forceCancel then
            // comes from ClearElement and is false.
            IResult r = SecurityManager.CheckCurrentUserOperationRight(new CIdentifier(global::Symfonia.Common.Subjects.Contractors.FContractors.OperationsGuids.View));
            if (r.Error)
            {
                this.ClearElement(out forceCancel); Messenger.ShowError(r);
            }
            else if (elementToEdit != null && elementToEdit is ContractorElement)
            {
                global::Symfonia.Common.Subjects.Contractors.IContractor c;
                global::Symfonia.Common.Subjects.Contractors.FContractors.GetContractor(new CIdentifier(elementToEdit.Identifier), out c);

                // A missing contractor returns before anything is loaded or ElementSet is raised,
                // leaving the previous display in place.
                if (c == null)
                {
                    contractorExists = false;
                    forceCancel = true;
                    return;
                }

                InitializeByContractorElement(elementToEdit as ContractorElement);

                // In the Symfonia line an editable contractor that carries the anonymized feature
                // becomes read-only, and the four list tabs follow its CanEdit value.
                if (ctrlDetails.CanEdit && FConfig.ConfigurationProductLine == global::Symfonia.Common.Defs.EConfigurationProductLine.Symfonia)
                {
                    string featureValue1 = elementToEdit.GetFeatureValue(ContractorAnonymizedFeature.ID);
                    ctrlDetails.CanEdit = featureValue1 == null;
                    if (ctrlSignatures != null)
                        ctrlSignatures.Enabled = ctrlDetails.CanEdit;

                    if (ctrlAgreements != null)
                        ctrlAgreements.Enabled = ctrlDetails.CanEdit;

                    if (ctrlDocuments != null)
                        ctrlDocuments.Enabled = ctrlDetails.CanEdit;

                    if (ctrlTransfers != null)
                        ctrlTransfers.Enabled = ctrlDetails.CanEdit;
                }

                // Subscribers get the element only after all tabs have been filled.
                if (ElementSet != null)
                    ElementSet(elementToEdit);

                forceCancel = false;
            }
            else
                this.ClearElement(out forceCancel);
        }

        /// <summary>
        /// Hides the control and notifies subscribers with null; forceCancel is always false here.
        /// </summary>
        public void ClearElement(out bool forceCancel)
        {
            this.InitializeByContractor(null);
            if (ElementSet != null)
                ElementSet(null);
            forceCancel = false;
        }

        /// <summary>
        /// Drops pending edits, shows the result and reports whether the rejection succeeded.
        /// </summary>
        public bool SetElementUnchanged()
        {
            return Messenger.ShowResult(this._RejectChanges()).Success;
        }

        /// <summary>
        /// Saves with warnings not treated as errors, so a save stopped by validation returns a
        /// result without error; the cancel flag is discarded.
        /// </summary>
        public IResult PerformSave()
        {
            var sc = false;
            return this._SaveChanges(false, out sc);
        }

        /// <summary>
        /// Tab captions are set here rather than in the designer; the documents tab is renamed for
        /// e-invoices when the documents plugin allows electronic documents only.
        /// </summary>
        private void ContractorDetails_Load(object sender, EventArgs e)
        {
            ControlPresentationManager.PerformSimplePresentation(this);
            ControlPresentationManager.PerformSimplePresentation(tcMain);
            ControlPresentationManager.PerformSimplePresentation(tpDetails);

            bool electronic = DocumentsSystemManager.DocumentsSystemPlugin != null
                 && DocumentsSystemManager.DocumentsSystemPlugin.AllowElectronicDocumentsOnly;

            this.tpAgreements.Text = TextResources.tpAgreements;
            this.tpDetails.Text = TextResources.tpDetails;
            this.tpDocuments.Text = electronic ? "e-Faktury" : TextResources.tpDocuments;
            this.tpSignatures.Text = TextResources.tpSignatures;
            this.tpTransfers.Text = "Przelewy";

            // The transfers tab is created by the designer but only put into tcMain when the
            // Enterprise line is active and the user is authorized for the bank transfer type.
            if (FConfig.ConfigurationProductLine == global::Symfonia.Common.Defs.EConfigurationProductLine.Enterprise
            && DocumentsSystemManager.CheckDocumentTypeAuthorization(bankTransferDocumentType))
            {
                this.tpTransfers.SuspendLayout();
                this.SuspendLayout();

                this.tcMain.Controls.Add(this.tpTransfers);

                this.tpTransfers.ResumeLayout(false);
                this.ResumeLayout(false);
            }
        }

        /// <summary>
        /// Returns whether the control may close: true when nothing changed, after a successful
        /// save, or after a rejection; false on Cancel, on any error, or when the save was stopped
        /// by validation.
        /// </summary>
        private bool _CanClose()
        {
            if (ctrlDetails.UnsavedChanges || (ctrlAccounts != null && ctrlAccounts.Changed))
            {
                CResult r = new CResult("Contractor._CanClose");
                switch (Messenger.AskYesNoCancel("Dane kontrahenta zostały zmodyfikowane. Czy zapisać zmiany?"))
                {
                    case MessengerResult.Yes:
                        bool sc = false;
                        // A save that ends without error but with saveCancelled set also keeps the
                        // control open, so the user can correct the data.
                        if (r.Add(this._SaveChanges(false, out sc)).Error)
                        {
                            Messenger.ShowError(r);
                            return false;
                        }
                        else if (sc) return false;
                        break;
                    case MessengerResult.No:
                        if (r.Add(this._RejectChanges()).Error)
                        {
                            Messenger.ShowError(r);
                            return false;
                        }
                        break;
                    case MessengerResult.Cancel:
                        return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Nothing happens, and an empty result is returned, when neither details nor accounts
        /// changed; the flag validateWarningsAsErrors only decides whether a stopped save is
        /// reported as an error.
        /// </summary>
        private IResult _SaveChanges(bool validateWarningsAsErrors, out bool saveCancelled)
        {
            CResult r = new CResult("ContractorData.SaveChanges");

            saveCancelled = false;
            if (ctrlDetails.UnsavedChanges || (ctrlAccounts != null && ctrlAccounts.Changed))
            {
                // A non-empty message from the details control stops the save; with the flag false
                // the caller sees only saveCancelled.
                string validationMsg = ctrlDetails._Validate();
                if (!string.IsNullOrWhiteSpace(validationMsg))
                {
                    // Wyświetlam ostrzeżenia tylko w momencie, gdy użytkownik jawnie chce zapisać dane kontrahenta
                    // pomijając w ten sposób ostrzeżenia walidatora biznesowego o podejrzanym numerze NIP lub REGON
                    if (validateWarningsAsErrors)
                    {
                        r.Add(new Exception(validationMsg));
                    }

                    saveCancelled = true;
                    return r;
                }
                // Control values are copied into the contractor object before accounts are
                // attached and the object validated.
                ctrlDetails.FillDataFromControls();
                DocumentsSystem.IRepositoryContractor cont = ctrlDetails._data;
                if (ctrlAccounts != null)
                {
                    List<global::Symfonia.Common.Subjects.BankingInfos.IAccount> accs = new List<global::Symfonia.Common.Subjects.BankingInfos.IAccount>();
                    foreach (var acc in ctrlAccounts.AccountsList)
                        accs.Add(acc);

                    // A banking info object is created only when there are accounts to store; an
                    // existing one is overwritten even with an empty account list.
                    if (cont.BankingInfo == null && accs.Count > 0)
                        cont.BankingInfo = new global::Symfonia.Common.Subjects.BankingInfos.CBankingInfo();

                    if (cont.BankingInfo != null)
                    {
                        cont.BankingInfo.Accounts = accs.ToArray();
                        cont.BankingInfo.MainAccount = ctrlAccounts.MainAccount;
                    }
                }

                // Warnings are handled first through a prompt; errors are handled afterwards
                // through r.Check.
                IResult res = ContractorService.ValidateContractor(cont);

                if (res.State == EResultStatus.Warning)
                {
                    string warningsMessages = string.Empty;
                    int i = 1;
                    foreach (global::Symfonia.Common.Defs.SCTWarning warning in res.GetWarnings(true, typeof(global::Symfonia.Common.Defs.SCTWarning)))
                    {
                        // Each warning becomes a numbered line; two warnings A and B give a
                        // newline, 1) A, a newline, 2) B.
                        warningsMessages = string.Format("{0}\n{1}) {2}",
                            warningsMessages,
                            i,
                            warning.Message);

                        i++;
                    }

                    // The prompt text below gets the question appended, while the error text keeps
                    // only the numbered warnings.
                    string exceptionMsg = "Błędy walidacji: " + Environment.NewLine + warningsMessages;

                    warningsMessages = string.Format("{0}\n\nCzy kontynuować?",
                        warningsMessages);

                    // Wyświetlam ostrzeżenia tylko w momencie, gdy użytkownik jawnie chce zapisać dane kontrahenta
                    // pomijając w ten sposób ostrzeżenia walidatora biznesowego o podejrzanym numerze NIP lub REGON
                    if (MessengerResult.No == Messenger.ShowMessage(MessengerButtons.YesNo, MessengerIcon.Info,
                        warningsMessages)
                        )
                    {
                        // Answering No stops the save; the warnings become an error only when the
                        // caller asked for that.
                        if (validateWarningsAsErrors)
                        {
                            r.Add(new Exception(exceptionMsg));
                        }

                        saveCancelled = true;
                        return r;
                    }
                }

                // Bank account validation errors are removed from the result so they do not block
                // the save, while duplicate account errors stay; any remaining error returns
                // before saving.
                if (r.Check(res).Error)
                {
                    foreach (Exception er in r.GetErrors(true, typeof(Exception)))
                    {
                        if (er is global::Symfonia.Common.Subjects.BankingInfos.BankAccountDuplicateException)
                        {
                            continue;
                        }

                        if (er is global::Symfonia.Common.Subjects.BankingInfos.BankAccountValidationException)
                            r.RemoveError(er);
                    }
                    // jeżeli dalej mamy błedy to sygnalizuj to odpowiednią wiadomością
                    if (r.Error)
                        return r;
                }
                // Saving, resetting change state and the list refresh run inside one scope that is
                // completed only at the end.
                using (TransScope transaction = new TransScope())
                {
                    // On a failed save the method returns before the flags are reset and before
                    // Complete is reached.
                    if (r.Add(ContractorService.SaveContractor(cont)).Error)
                        return r;
                    ctrlDetails.UnsavedChanges = false;
                    if (ctrlAccounts != null)
                    {
                        // The accounts control leaves edit mode and is reloaded from the saved
                        // banking info, or from empty data when there is none.
                        ctrlAccounts.ExitEditMode();
                        if (cont.BankingInfo != null)
                            ctrlAccounts.ControlData = new ContractorAccountsControl.AccountsControlData(cont.BankingInfo.MainAccount, cont.BankingInfo.Accounts);
                        else
                            ctrlAccounts.ControlData = new ContractorAccountsControl.AccountsControlData();
                    }
                    // The list is refreshed with the stored list element, which may be null when
                    // the control was filled without SetElement.
                    if (refreshAction != null)
                        refreshAction(RefreshMode.ListToRefresh, elementFromList);
                    transaction.Complete();
                }
            }
            return r;
        }

        /// <summary>
        /// Changed details are reloaded from storage by identifier; changed or editable accounts
        /// are cancelled, and exceptions end up in the result instead of propagating.
        /// </summary>
        private IResult _RejectChanges()
        {
            CResult r = new CResult("ContractorData.RejectChanges");
            try
            {
                if (ctrlDetails.UnsavedChanges)
                {
                    IRepositoryContractor c;
                    if (r.Add(ContractorService.GetContractor(out c, ctrlDetails._data.Identifier)).Error)
                    {
                        return r;
                    }
                    ctrlDetails.InitializeByContractor(c);
                    ctrlDetails.UnsavedChanges = false;
                }
                if (ctrlAccounts != null &&
                    (ctrlAccounts.Changed || ctrlAccounts.Editable))
                    ctrlAccounts.CancelChanges();
            }
            catch (Exception ex)
            {
                r.Add(ex);
            }
            return r;
        }

        /// <summary>
        /// Loads a document by guid and returns the version made by its type's document provider,
        /// or the base document when the type has no provider; throws when the document or its type
        /// is missing.
        /// </summary>
        private IDocument _GetSpecializedDocument(Guid documentGuid)
        {
            IDocument doc; CResult.Verify(FDocuments.GetDocument(new CIdentifier(documentGuid), out doc));
            if (doc == null)
                throw new Exception(string.Format("Brak dokumentu o podanym identyfikatorze: {0}", documentGuid.ToString()));
            IDocumentsType type;
            type = (doc as DocumentsSystem.Document).DocumentsType;
            if (type == null)
                throw new Exception(string.Format("Brak typu dokumentu o podanym identyfikatorze: {0}", doc.TypeId));

            if (type.DocumentProvider != null)
                return type.DocumentProvider.CreateDocument(doc);
            else
                return doc;
        }

        /// <summary>
        /// Same specialization as the guid overload, for a document that is already loaded.
        /// </summary>
        private IDocument _GetSpecializedDocument(IDocument baseDoc)
        {
            IDocumentsType type;
            type = (baseDoc as DocumentsSystem.Document).DocumentsType;
            if (type == null)
                throw new Exception(string.Format("Brak typu dokumentu o podanym identyfikatorze: {0}", baseDoc.TypeId));

            if (type.DocumentProvider != null)
                return type.DocumentProvider.CreateDocument(baseDoc);
            else
                return baseDoc;
        }

        /// <summary>
        /// Opens a details window for a double-clicked list row; forceSpecialization makes the
        /// document pass through its type's provider before display.
        /// </summary>
        void ShowDetails(ListedEventArgs parameter, bool forceSpecialization)
        {
            try
            {
                IDocument doc = null;

                // Rows carrying a document use it directly; other rows are loaded by identifier
                // and always specialized.
                var listedDetailedDocument = parameter.Element as ListedDetailedDocument;
                if (listedDetailedDocument != null)
                {
                    doc = listedDetailedDocument.Document;

                    if (forceSpecialization)
                    {
                        doc = _GetSpecializedDocument(listedDetailedDocument.Document);
                    }
                    else
                    {
                        doc = listedDetailedDocument.Document;
                    }
                }
                else
                {
                    doc = _GetSpecializedDocument(parameter.Element.Identifier);
                }

                var docCtrl = DocumentsUIManager.GetDocumentControl(doc);
                if (docCtrl != null)
                {
                    // The event arguments are rebuilt around the specialized document and its own
                    // type so the details window works on that object, keeping the original
                    // refresh action.
                    if (forceSpecialization)
                    {
                        parameter = new ListedEventArgs(
                        new ListedDetailedDocument(doc,
                        ListedDetailedDocumentElementTypeFactory.GetListedDetailedDocumentElementType(doc.TypeId.GuidId)),
                        parameter.RefreshAction);
                    }

                    Control ctrlDetails = DetailedWindowManagement.GetDetailedControl(docCtrl, parameter, true);
                    if (ctrlDetails != null)
                    {
                        IDocumentsType dt = null;
                        // Failure to read the document type is ignored; the window title then
                        // falls back to the document's ToString.
                        try { CResult.Verify(FDocumentsTypes.GetDocumentsType(doc.TypeId, out dt)); }
                        catch { }
                        string name = doc.ToString();
                        if (dt != null && !string.IsNullOrEmpty(dt.Name))
                        {
                            name = dt.Name;
                        }
                        DetailedWindowManagement.ShowAndRegisterDetailForm(ctrlDetails, "Szczegóły: " + name, this);
                    }
                }
            }
            catch (BadResultException brEx) { Messenger.ShowError(brEx.Result); }
            catch (Exception ex) { Messenger.ShowError(ex.Message); }
        }

        #region Handlers

        /// <summary>
        /// Shows the outcome of a save with warnings not treated as errors; the cancel flag is not
        /// used.
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            bool c = false;
            Messenger.ShowResult(this._SaveChanges(false, out c));
        }
        /// <summary>
        /// Shows the outcome of rejecting pending changes.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            Messenger.ShowResult(this._RejectChanges());
        }
        /// <summary>
        /// Only foreign signature rows open a window; any other element is ignored.
        /// </summary>
        private void ctrlSignatures_DoubleClickSelection(ListedEventArgs parameter)
        {
            var element = parameter.Element as ForeignSignatureElement;
            if (element == null)
                return;
            bool forceCancel = false, contractorExists = true;
            SignDetailsPanel detailsPanel = new SignDetailsPanel();
            detailsPanel.SetElement(element, null, out forceCancel, out contractorExists);
            DetailedWindowManagement.ShowAndRegisterDetailForm(
                DetailedWindowManagement.GetDetailedControl(
                detailsPanel
                , parameter, true)
                , "Szczegóły podpisu kontrahenta"
                , this);
        }

        /// <summary>
        /// Agreements open without specialization, while documents and transfers below force it.
        /// </summary>
        private void ctrlAgreements_DoubleClickSelection(ListedEventArgs parameter)
        {
            ShowDetails(parameter, false);
        }

        private void ctrlDocuments_DoubleClickSelection(ListedEventArgs parameter)
        {
            ShowDetails(parameter, true);
        }

        private void ctrlTransfers_DoubleClickSelection(ListedEventArgs parameter)
        {
            ShowDetails(parameter, true);
        }
        #endregion

        #region Interfejsy

        #region IHelpInfo Members

        /// <summary>
        /// Fixed help key passed to the help system.
        /// </summary>
        public string HelpKeyWord
        {
            get { return "150404"; }
        }

        #endregion

        #region IListedDetailedControl Members

        public Control Control
        {
            get { return this; }
        }

        /// <summary>
        /// Always true, independent of the details control's own CanEdit.
        /// </summary>
        public bool CanEdit
        {
            get { return true; }
        }

        /// <summary>
        /// Hands the host a delegate to _CanClose, which can prompt the user.
        /// </summary>
        public ReturnEventHandler<bool> CanClose
        {
            get { return this._CanClose; }
        }

        #endregion

        #region ISizeControlledElement Members

        /// <summary>
        /// Fixed minimum of 660 by 555 pixels.
        /// </summary>
        public Size MinimalRequiredSize
        {
            get { return new Size(660, 555); }
        }

        #endregion

        #endregion
        /// <summary>
        /// Bank accounts control; null unless the Enterprise line was active at construction, so
        /// every use checks for null.
        /// </summary>
        private ContractorAccountsControl ctrlAccounts = null;

        /// <summary>
        /// Returns the value of the hasUnsavedChanges field.
        /// </summary>
        public bool HasUnsavedChanges
        {
            get
            {
                return hasUnsavedChanges;
            }
        }
    }
}

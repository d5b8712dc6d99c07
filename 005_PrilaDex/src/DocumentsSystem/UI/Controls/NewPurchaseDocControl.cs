/*
 * Collects the fields of an incoming purchase document (number, kind, issue and receive dates,
 * contractor, acceptance, paper or electronic) and turns them into a PurchaseDocument. The
 * constructor decides what is shown or enabled from plugin settings, user rights and a parameter,
 * and fills the kind list. Changing the contractor or the issue date calls
 * CheckContractorContract, which looks up the contractor's agreement state at that date and
 * enables or forces the paper/e-invoice radio buttons. Validate reports every input error at once
 * and, only when all pass, builds a fresh document that the Document property then returns.
 * PreselectSubject may set the contractor beforehand and optionally lock it.
 */
using System;
using System.Windows.Forms;
using PrilaDex.Documents;
using Symfonia.Common.StructTree.Struct;
using Symfonia.Common.Users;
using Symfonia.Common.Subjects.Contractors;
using PrilaDex.DocumentsSystem.Services;

namespace PrilaDex.DocumentsSystem.UI.Controls
{
    public partial class NewPurchaseDocControl : UserControl, IDocumentCreateControl
    {
        /// <summary>
        /// Stays null until Validate succeeds; each successful call replaces it with a new
        /// instance.
        /// </summary>
        private PurchaseDocument purchaseDocument = null;
        /// <summary>
        /// Set only by PreselectSubject with lockChange true; Validate then adds this subject
        /// instead of building one from the combo selection.
        /// </summary>
        private DocumentSubjectContractor subj = null;
        /// <summary>
        /// True only when the plugin exists and allows electronic documents only; the
        /// paper/e-invoice choice is then hidden and every built document is marked electronic.
        /// </summary>
        private bool eInvoicesOnly = false;

        public NewPurchaseDocControl()
        {
            // Accumulates the result of the contractor access check below; its Error flag decides
            // whether the combo is initialized or marked with an error.
            Symfonia.Common.Defs.CResult res = new Symfonia.Common.Defs.CResult("NewPurchaseDocControl");
            InitializeComponent();

            // Read after InitializeComponent because the label and radio buttons it hides must
            // already exist.
            eInvoicesOnly = PrilaDex.DocumentsSystem.Services.DocumentsSystemManager.DocumentsSystemPlugin != null && PrilaDex.DocumentsSystem.Services.DocumentsSystemManager.DocumentsSystemPlugin.AllowElectronicDocumentsOnly;
            if (eInvoicesOnly)
            {
                // Inside this branch each expression is false, so the whole e-invoice row is
                // hidden.
                lblEInvoice.Visible = !eInvoicesOnly;
                rbPaper.Visible = !eInvoicesOnly;
                rbEInvoice.Visible = !eInvoicesOnly;                
            }


            // uprawnienia
            if (!PrilaDex.Tools.SecurityManager.GetCurrentUserOperationRight(PermissionData.RDF_Permission_DocumentAcceptation))
                chbAccept.Enabled = false;
            else
            {
                // With acceptance rights, the auto-accept parameter forces the box checked and
                // locks it; without the parameter the user chooses.
                if (PrilaDex.Tools.ParametersService.GetBoolParameterValue(ParametersFuncionality.RDF_ImportedDocumentsAutoAccept))
                {
                    chbAccept.Checked = true;
                    chbAccept.Enabled = false;
                }
            }

            // kontrahent
            if (!res.Add(PrilaDex.Tools.SecurityManager.CheckCurrentUserOperationRight(
                new Symfonia.Common.Defs.CIdentifier(FContractors.OperationsGuids.Access))).Error)
                cbxContractor.InitializeByType(new ContractorElementType(false, true), true, false);
            else
                errProvider.SetError(cbxContractor, "Brak uprawnienia dostępu do kartoteki kontrahentów");


            // inicjalizacja rodzajów
            Symfonia.Common.Defs.DREnumerable<CElement> elements = null;
            // Loads the elements of the invoice kinds dictionary into elements, which is
            // enumerated and disposed below.
            Symfonia.Common.StructTree.Struct.FElements.GetElements(
                new Symfonia.Common.Defs.CIdentifier(DocumentsHierarchy.Dictionaries.InvoiceKinds.Guid), false, out elements);
            // Items are added as elements, so the combo shows their Title property.
            cmbKind.DisplayMember = "Title";

            // Clears the designer's fixed date so the issue date starts unset and Validate
            // requires the user to pick one.
            dtpIssueData.Value = null;

            using (elements)
            {
                foreach (var item in elements)
                {
                    IElement element = item;
                    cmbKind.Items.Add(element);
                    // Preselects the Invoice kind when the dictionary contains it; otherwise no
                    // kind is selected.
                    if (item.Id.GuidId == DocumentsHierarchy.Dictionaries.InvoiceKinds.Elements.Invoice.Guid)
                    {
                        cmbKind.SelectedItem = element;
                    }
                }
            }
        }

        #region IDocumentCreateControl Members

        public IDocument Document
        {
            get { return purchaseDocument; }
        }

        public Control NewDocumentControl
        {
            get { return this; }
        }

        /// <summary>
        /// Runs every check before returning so all errors are shown together; the agreement check
        /// runs only in eInvoicesOnly mode and only after the basic checks pass.
        /// </summary>
        public bool Validate()
        {
            bool res = true;
            errProvider.Clear();

            // Trim makes a number made only of spaces count as empty.
            if (string.IsNullOrEmpty(tbNumber.Text.Trim()))
            {
                errProvider.SetError(tbNumber, "Numer dokumentu nie może być pusty");
                res = false;
            }


            if (cbxContractor.SelectedElement == null)
            {
                errProvider.SetError(cbxContractor, "Nie wybrano kontrahenta");
                res = false;
            }

            if (!dtpIssueData.Value.HasValue)
            {
                errProvider.SetError(dtpIssueData, "Data wystawienia dokumentu musi być określona");
                res = false;
            }

            // In mixed mode the user must pick one of the two radio buttons.
            if (!eInvoicesOnly)
            {
                if (!rbEInvoice.Checked && !rbPaper.Checked)
                {
                    errProvider.SetError(rbPaper, "Nie określono czy dokument jest e-fakturą");
                    res = false;
                }
            } else if (res == true)
            {
                // Reached only in eInvoicesOnly mode with every earlier check passed, so both the
                // issue date and the selected contractor are present.
                DateTime date = dtpIssueData.Value.Value;
                Guid agreementId = Guid.Empty;
                AgreementStates agreementState;
                Symfonia.Common.Defs.CResult.Verify(AgreementService.
                    CheckReceivePosibilityFromContractorAtDate(
                        cbxContractor.SelectedElement.Identifier, date, null, out agreementId, out agreementState));
                // An objection blocks saving only when the e-invoice button is checked;
                // CheckContractorContract checks it when it finds an objection in this mode.
                if (agreementState == AgreementStates.Objection)
                {
                    // kontrahent zabronil wysylki
                    string contractorName = string.Empty;
                    // The name is used only in the message and stays empty when the element has no
                    // contractor data.
                    ContractorElement contractorEl = cbxContractor.SelectedElement as ContractorElement;
                    if (contractorEl != null && contractorEl.ContractorData != null)
                    {
                        contractorName = contractorEl.ContractorData.Name;
                    }
                    if (rbEInvoice.Checked)
                    {
                        if (eInvoicesOnly)
                        {
                            PrilaDex.Messenger.ShowError(
                                string.Format("Zarejestrowano sprzeciw na otrzymywanie e-faktur od kontrahenta {0}.", contractorName));
                            errProvider.SetError(cbxContractor, "Zarejestrowano sprzeciw na otrzymywanie e-faktur od kontrahenta");
                            res = false;
                        }
                        else
                        {
                            PrilaDex.Messenger.ShowWarning(
                                string.Format("Zarejestrowano sprzeciw na otrzymywanie e-faktur od kontrahenta {0}.", contractorName));
                            errProvider.SetError(rbPaper, "Zarejestrowano sprzeciw na otrzymywanie e-faktur od kontrahenta");
                            res = false;
                        }
                    }
                }
                else if (agreementState == AgreementStates.NoAgreementAndNoPresumedConsent)
                {
                    string contractorName = string.Empty;
                    ContractorElement contractorEl = cbxContractor.SelectedElement as ContractorElement;
                    if (contractorEl != null && contractorEl.ContractorData != null)
                    {
                        contractorName = contractorEl.ContractorData.Name;
                    }
                    // Answering Yes keeps res true and the document is saved anyway; No marks the
                    // contractor field and stops the save.
                    if (eInvoicesOnly)
                    {
                        bool yes = PrilaDex.Messenger.AskYesNo(
                            string.Format("Brak aktywnej umowy na odbiór dokumentów elektronicznych dla kontrahenta {0}.\r\nCzy zapisać jako dokumenty zakupu?", contractorName)) == MessengerResult.ResultYes;
                        if(yes)
                        {
                            res = true;
                        }
                        else
                        {
                            errProvider.SetError(cbxContractor, "Brak aktywnej umowy na odbiór dokumentów elektronicznych dla kontrahenta");
                            res = false;
                        }
                    }
                }
            }

            // The document is built only after all checks pass, so Document never exposes a
            // half-filled object.
            if (res == true)
            {
                purchaseDocument = new PurchaseDocument();
                // Without a locked subject, an Issuer-role subject is built from the current combo
                // selection.
                if (subj == null)
                {
                    if (cbxContractor.SelectedElement != null)
                    {
                        DocumentSubjectContractor docSubjcontractor = new DocumentSubjectContractor(
                            new Symfonia.Common.Defs.CIdentifier(cbxContractor.SelectedElement.Identifier),
                            new Symfonia.Common.Defs.CIdentifier(DocumentsHierarchy.Dictionaries.SubjectRoles.Elements.Issuer.Guid));
                        docSubjcontractor.Complete();
                        purchaseDocument.AddSubject(docSubjcontractor);
                    }
                }
                else
                {
                    purchaseDocument.AddSubject(subj);
                }
                // ReceivedDate comes from the plain picker, while IssueDate below comes from the
                // nullable picker, which is set here because validation passed.
                purchaseDocument.ReceivedDate = dtpReceiveData.Value;
                purchaseDocument.IsAccepted = chbAccept.Checked;
                purchaseDocument.Number = tbNumber.Text;
                purchaseDocument.KindId = (cmbKind.SelectedItem as IElement).Id;
                purchaseDocument.IssueDate = dtpIssueData.Value;

                // In eInvoicesOnly mode the document is electronic even though the radio buttons
                // are hidden.
                purchaseDocument.IsElectronic = this.rbEInvoice.Checked || eInvoicesOnly;

                purchaseDocument.IsFromOutside = true;

                // A new Guid on each successful call means two calls produce two distinct
                // documents.
                purchaseDocument.Id = new Symfonia.Common.Defs.CIdentifier(Guid.NewGuid());
                Symfonia.Common.Defs.IIdentifier id;
                // The current user id is written as the document's receiver.
                Symfonia.Common.Defs.CResult.Verify(FLoginService.GetCurrentUserId(out id));
                purchaseDocument.ReceivedById = id;
            }

            return res;
        }

        /// <summary>
        /// Only contractor subjects are preselected; null or any other kind clears the lock and
        /// re-enables the combo.
        /// </summary>
        public void PreselectSubject(IDocumentSubject documentSubject, bool lockChange)
        {
            if (documentSubject != null && documentSubject.Kind == SubjectKind.Contractor)
            {
                cbxContractor.PreselectElement(documentSubject.Id.GuidId);
                // Called directly so the radio buttons reflect the preselected contractor at once.
                CheckContractorContract();

                if (lockChange)
                {
                    // Locking fixes the subject as Issuer and disables the combo, so the selection
                    // cannot drift from the subject Validate will use.
                    subj = new DocumentSubjectContractor(documentSubject.Id, new Symfonia.Common.Defs.CIdentifier(DocumentsHierarchy.Dictionaries.SubjectRoles.Elements.Issuer.Guid));
                    subj.Complete();
                    cbxContractor.Enabled = false;
                }
                else
                {
                    subj = null;
                    cbxContractor.Enabled = true;
                }
            }
            else
            {
                subj = null;
                cbxContractor.Enabled = true;
            }
        }

        #endregion

        /// <summary>
        /// Works only when both a contractor and an issue date are set; otherwise both radio
        /// buttons are disabled and the message is hidden. A missing license is tested first, then
        /// a missing agreement, then an objection, and the label shows the first reason found.
        /// </summary>
        private void CheckContractorContract()
        {
            if (cbxContractor.SelectedElement != null && dtpIssueData.Value.HasValue)
            {
                Guid contractId = Guid.Empty;
                AgreementStates agreementState;

                Symfonia.Common.Defs.CResult.Verify(AgreementService.CheckReceivePosibilityFromContractorAtDate(
                    cbxContractor.SelectedElement.Identifier, dtpIssueData.Value.Value, null, out contractId, out agreementState));

                bool enable = true;
                if (!PrilaDex.Tools.SecurityManager.HasFunctionalityPermission(ApplicationFuncionality.ElectronicTaxDeclaration))
                {
                    enable = false;
                    lblNoLicenseMsg.Text = "brak aktywnej licencji na e-faktury";
                }
                else
                    if (agreementState == AgreementStates.NoAgreementAndNoPresumedConsent)
                    {
                        enable = false;
                        lblNoLicenseMsg.Text = "brak zarejestrowanej umowy z kontrahentem na wysyłkę e-faktur";
                    }
                    else
                        if (agreementState == AgreementStates.Objection)
                        {
                            enable = false;
                            lblNoLicenseMsg.Text = "brak zgody kontrahenta na wysyłkę e-faktur";
                        }


                // When e-invoices are not possible the choice is locked: eInvoicesOnly mode forces
                // e-invoice, mixed mode forces paper, and the reason label is shown.
                if (!enable)
                {
                    if (eInvoicesOnly)
                    {
                        rbPaper.Enabled = false;
                        rbEInvoice.Enabled = false;
                        rbEInvoice.Checked = true;
                        rbPaper.Checked = false;
                        lblNoLicenseMsg.Visible = true;
                    }
                    else
                    {
                        rbPaper.Enabled = false;
                        rbEInvoice.Enabled = false;
                        rbEInvoice.Checked = false;
                        rbPaper.Checked = true;
                        lblNoLicenseMsg.Visible = true;
                    }
                }
                else
                {
                    rbPaper.Enabled = true;
                    rbEInvoice.Enabled = true;
                    lblNoLicenseMsg.Visible = false;
                    // E-invoice is checked when nothing was chosen yet or in eInvoicesOnly mode;
                    // for example, a user who picked paper and then changes the date keeps paper.
                    if(!(rbEInvoice.Checked || rbPaper.Checked) || eInvoicesOnly)
                        rbEInvoice.Checked = true;
                }
            }
            else
            {
                rbPaper.Enabled = false;
                rbEInvoice.Enabled = false;
                lblNoLicenseMsg.Visible = false;
            }
        }

        /// <summary>
        /// Re-evaluates the agreement for the newly selected contractor.
        /// </summary>
        private void cbxContractor_SelectionChanged(object sender, EventArgs e)
        {
            CheckContractorContract();
        }

        /// <summary>
        /// Re-evaluates the agreement, since the state is checked at the issue date.
        /// </summary>
        private void dtpIssueData_ValueChanged(object sender, EventArgs e)
        {
            CheckContractorContract();
        }
    }
}

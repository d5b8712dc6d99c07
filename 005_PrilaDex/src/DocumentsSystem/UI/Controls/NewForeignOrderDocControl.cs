/*
 * Collects the number, issue date, receive date, contractor and acceptance flag of a document
 * received from outside, and builds a ForeignOrder from them when Validate passes. The constructor
 * decides from the user's right and an auto-accept parameter whether the acceptance box is
 * editable. PreselectSubject may be called before Validate to fix the issuing contractor, and a
 * locked subject then replaces the combo selection. Document returns null until some Validate call
 * succeeds.
 */
using PrilaDex;
using PrilaDex.Documents;
using PrilaDex.Tools;
using PrilaDex.UI;
using PrilaDex.UI.Controls;
using Symfonia.Common.Defs;
using Symfonia.Common.Subjects.Persons;
using Symfonia.Common.Users;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using PrilaDex.DocumentsSystem.Services;

namespace PrilaDex.DocumentsSystem.UI.Controls
{
    /// <summary>
    /// Kontroka do wprowadzania dokumentu zewnetrznego
    /// </summary>
    public class NewForeignOrderDocControl : UserControl, IDocumentCreateControl
    {
        #region new components
        /// <summary>
        /// Replaced only by a successful Validate; a later failing Validate leaves the previous
        /// instance in place.
        /// </summary>
        private ForeignOrder foreignOrder = null;
        #endregion new components
        #region old components

        private ErrorProvider errProvider;
        /// <summary>
        /// Issuer subject stored by PreselectSubject when the contractor is locked; null makes
        /// Validate build the issuer from the combo selection.
        /// </summary>
        private DocumentSubjectContractor subj = null;
        private IContainer components = null;

        #endregion old components

        /// <summary>
        /// Konstruktor
        /// </summary>
        public NewForeignOrderDocControl()
        {
            InitializeComponent();
            // Without the acceptance right the box stays disabled; with the right and the
            // auto-accept parameter on, it is forced checked and locked; otherwise the user
            // chooses.
            if (!SecurityManager.GetCurrentUserOperationRight(PrilaDex.DocumentsSystem.PermissionData.RDF_Permission_DocumentAcceptation))
                chbAccept.Enabled = false;
            else
            {
                if (ParametersService.GetBoolParameterValue(ParametersFuncionality.RDF_ImportedDocumentsAutoAccept))
                {
                    chbAccept.Checked = true;
                    chbAccept.Enabled = false;
                }
            }
            cbxContractor.InitializeByType(new ContractorElementType(false, true),true,false);
            Symfonia.Common.Defs.DREnumerable<Symfonia.Common.StructTree.Struct.CElement> el = null;
            Symfonia.Common.StructTree.Struct.FElements.GetElements(new CIdentifier(DocumentsHierarchy.Dictionaries.InvoiceKinds.Guid), false, out el);
            // Clears the designer's preset value so the picker shows its null text and Validate
            // requires the user to pick an issue date.
            dtpIssueData.Value = null;
        }

        #region IDocumentCreateControl

        /// <summary>
        /// Dokument
        /// </summary>
        public IDocument Document
        {
            get
            {
                return foreignOrder;
            }
        }

        /// <summary>
        /// Kontrolka
        /// </summary>
        public Control NewDocumentControl
        {
            get
            {
                return this;
            }
        }

        /// <summary>
        /// Walidacja
        /// </summary>
        public bool Validate()
        {
            // Every check runs without returning early, so all failing fields are marked at once;
            // clearing first removes marks from the previous attempt.
            bool rslt = true;
            errProvider.Clear();

            // Whitespace-only text such as "   " counts as empty, but the stored Number keeps any
            // surrounding spaces because the untrimmed text is assigned later.
            if (string.IsNullOrEmpty(tbNumber.Text.Trim()))
            {
                errProvider.SetError(tbNumber, "Numer dokumentu nie może być pusty");
                rslt = false;
            }
            if (cbxContractor.SelectedElement == null)
            {
                errProvider.SetError(cbxContractor, "Nie wybrano kontrahenta");
                rslt = false;
            }
            if (!dtpIssueData.Value.HasValue)
            {
                errProvider.SetError(dtpIssueData, "Data wystawienia dokumentu musi być określona");
                rslt = false;
            }
            // Measures untrimmed text, so 257 characters fail; for 257 spaces this message
            // replaces the empty-number one on the same control.
            if (tbNumber.Text.Length > 256)
            {
                errProvider.SetError(tbNumber, "Numer dokumentu nie może mieć więcej niż 256 znaków");
                rslt = false;
            }
            if (rslt)
            {
                var doc = new ForeignOrder();
                // A locked subject from PreselectSubject wins; otherwise the selected contractor
                // becomes the issuer and is completed before being added.
                if (subj == null)
                {
                    if (cbxContractor.SelectedElement != null)
                    {
                        var s = new DocumentSubjectContractor(new CIdentifier(cbxContractor.SelectedElement.Identifier), new CIdentifier(DocumentsHierarchy.Dictionaries.SubjectRoles.Elements.Issuer.Guid));
                        s.Complete();
                        doc.AddSubject(s);
                    }
                }
                else
                    doc.AddSubject(subj);
                // Receive date comes from a plain picker, so unlike the issue date it always has a
                // value.
                doc.ReceivedDate = dtpReceiveData.Value;
                doc.IsAccepted = chbAccept.Checked;
                doc.Number = tbNumber.Text;
                doc.IssueDate = dtpIssueData.Value;
                doc.IsFromOutside = true;
                // Each successful call creates a fresh id, so repeated Validate calls yield
                // distinct documents.
                doc.Id = new CIdentifier(Guid.NewGuid());
                IIdentifier userId;
                // The logged-in user is recorded as the receiver; the lookup's result passes
                // through CResult.Verify before userId is used.
                CResult.Verify(FLoginService.GetCurrentUserId(out userId));
                doc.ReceivedById = userId;

                foreignOrder = doc;
            }

            return rslt;
        }
        #endregion IDocumentCreateControl

        /// <summary>
        /// Ustawia preselekcję podmiotu
        /// </summary>
        /// <param name="documentSubject">wybrany podmiot</param>
        /// <param name="lockChange">blokada zmiany kontrahenta</param>
        public void PreselectSubject(IDocumentSubject documentSubject, bool lockChange)
        {
            // Only contractor subjects are preselected; null or any other kind drops a locked
            // subject and re-enables the combo.
            if (documentSubject != null &&
                documentSubject.Kind == SubjectKind.Contractor)
            {
                cbxContractor.PreselectElement(((Symfonia.Common.Defs.IIdentifiable)documentSubject).Id.GuidId);

                // Locking stores the subject with the issuer role and disables the combo, so
                // Validate uses this subject whatever the combo shows.
                if (lockChange)
                {
                    subj = new DocumentSubjectContractor(((Symfonia.Common.Defs.IIdentifiable)documentSubject).Id, new CIdentifier(DocumentsHierarchy.Dictionaries.SubjectRoles.Elements.Issuer.Guid));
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

        #region old methods

        /// <summary>
        /// Metoda zwalniająca zasoby
        /// </summary>
        /// <param name="disposing">stan zasobu zarządzanego</param>
        protected override void Dispose(bool disposing) 
        {
            if (disposing && (components != null)) 
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Places labels in column 0 and inputs in column 1, in rows number, issue date, receive
        /// date, contractor, acceptance; errProvider is created in components so Dispose releases
        /// it.
        /// </summary>
        private void InitializeComponent() 
        {
            this.components = new System.ComponentModel.Container();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.lblNumber = new System.Windows.Forms.Label();
            this.tbNumber = new System.Windows.Forms.TextBox();
            this.lblAccept = new System.Windows.Forms.Label();
            this.chbAccept = new System.Windows.Forms.CheckBox();
            this.lblContractor = new System.Windows.Forms.Label();
            this.cbxContractor = new PrilaDex.UI.Controls.ListedComboBox();
            this.lblReceiveData = new System.Windows.Forms.Label();
            this.dtpReceiveData = new System.Windows.Forms.DateTimePicker();
            this.lblIssueData = new System.Windows.Forms.Label();
            this.dtpIssueData = new NullableDateTimePicker();
            this.errProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 3;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.dtpIssueData, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.lblIssueData, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.dtpReceiveData, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.lblReceiveData, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.cbxContractor, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.lblContractor, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.chbAccept, 1, 4);
            this.tableLayoutPanel1.Controls.Add(this.lblAccept, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.lblNumber, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.tbNumber, 1, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 6;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(425, 130);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // lblNumber
            // 
            this.lblNumber.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblNumber.AutoSize = true;
            this.lblNumber.Location = new System.Drawing.Point(3, 6);
            this.lblNumber.Margin = new System.Windows.Forms.Padding(3, 3, 48, 3);
            this.lblNumber.Name = "lblNumber";
            this.lblNumber.Size = new System.Drawing.Size(41, 13);
            this.lblNumber.TabIndex = 0;
            this.lblNumber.Text = "Numer:";
            // 
            // tbNumber
            // 
            this.tbNumber.Location = new System.Drawing.Point(147, 3);
            this.tbNumber.MaxLength = 256;
            this.tbNumber.Name = "tbNumber";
            this.tbNumber.Size = new System.Drawing.Size(200, 20);
            this.tbNumber.TabIndex = 4;
            // 
            // lblAccept
            // 
            this.lblAccept.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblAccept.AutoSize = true;
            this.lblAccept.Location = new System.Drawing.Point(3, 110);
            this.lblAccept.Margin = new System.Windows.Forms.Padding(3, 3, 48, 3);
            this.lblAccept.Name = "lblAccept";
            this.lblAccept.Size = new System.Drawing.Size(64, 13);
            this.lblAccept.TabIndex = 22;
            this.lblAccept.Text = "Akceptacja:";
            // 
            // chbAccept
            // 
            this.chbAccept.AutoSize = true;
            this.chbAccept.Location = new System.Drawing.Point(147, 107);
            this.chbAccept.Name = "chbAccept";
            this.chbAccept.Size = new System.Drawing.Size(15, 14);
            this.chbAccept.TabIndex = 24;
            this.chbAccept.UseVisualStyleBackColor = true;
            // 
            // lblContractor
            // 
            this.lblContractor.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblContractor.AutoSize = true;
            this.lblContractor.Location = new System.Drawing.Point(3, 84);
            this.lblContractor.Margin = new System.Windows.Forms.Padding(3, 3, 48, 3);
            this.lblContractor.Name = "lblContractor";
            this.lblContractor.Size = new System.Drawing.Size(62, 13);
            this.lblContractor.TabIndex = 26;
            this.lblContractor.Text = "Kontrahent:";
            // 
            // cbxContractor
            // 
            this.cbxContractor.Location = new System.Drawing.Point(144, 78);
            this.cbxContractor.Margin = new System.Windows.Forms.Padding(0);
            this.cbxContractor.Name = "cbxContractor";
            this.cbxContractor.SelectedElement = null;
            this.cbxContractor.Size = new System.Drawing.Size(221, 21);
            this.cbxContractor.TabIndex = 28;
            // 
            // lblReceiveData
            // 
            this.lblReceiveData.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblReceiveData.AutoSize = true;
            this.lblReceiveData.Location = new System.Drawing.Point(3, 58);
            this.lblReceiveData.Margin = new System.Windows.Forms.Padding(3, 3, 48, 3);
            this.lblReceiveData.Name = "lblReceiveData";
            this.lblReceiveData.Size = new System.Drawing.Size(83, 13);
            this.lblReceiveData.TabIndex = 30;
            this.lblReceiveData.Text = "Data odebrania:";
            // 
            // dtpReceiveData
            // 
            this.dtpReceiveData.Location = new System.Drawing.Point(147, 55);
            this.dtpReceiveData.Name = "dtpReceiveData";
            this.dtpReceiveData.Size = new System.Drawing.Size(200, 20);
            this.dtpReceiveData.TabIndex = 32;
            // 
            // lblIssueData
            // 
            this.lblIssueData.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblIssueData.AutoSize = true;
            this.lblIssueData.Location = new System.Drawing.Point(3, 32);
            this.lblIssueData.Margin = new System.Windows.Forms.Padding(3, 3, 48, 3);
            this.lblIssueData.Name = "lblIssueData";
            this.lblIssueData.Size = new System.Drawing.Size(93, 13);
            this.lblIssueData.TabIndex = 33;
            this.lblIssueData.Text = "Data wystawienia:";
            // 
            // dtpIssueData
            // 
            this.dtpIssueData.Format = System.Windows.Forms.DateTimePickerFormat.Long;
            this.dtpIssueData.Location = new System.Drawing.Point(147, 29);
            this.dtpIssueData.Name = "dtpIssueData";
            this.dtpIssueData.NullValue = "(nieokreślona)";
            this.dtpIssueData.Size = new System.Drawing.Size(200, 20);
            this.dtpIssueData.TabIndex = 34;
            this.dtpIssueData.Value = new System.DateTime(2011, 5, 16, 10, 32, 44, 760);
            // 
            // errProvider
            // 
            this.errProvider.ContainerControl = this;
            // 
            // NewForeignOrderDocControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "NewForeignOrderDocControl";
            this.Size = new System.Drawing.Size(425, 130);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errProvider)).EndInit();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private NullableDateTimePicker dtpIssueData;
        private System.Windows.Forms.Label lblIssueData;
        private System.Windows.Forms.DateTimePicker dtpReceiveData;
        private System.Windows.Forms.Label lblReceiveData;
        private ListedComboBox cbxContractor;
        private System.Windows.Forms.Label lblContractor;
        private System.Windows.Forms.CheckBox chbAccept;
        private System.Windows.Forms.Label lblAccept;
        private System.Windows.Forms.Label lblNumber;
        private System.Windows.Forms.TextBox tbNumber;
        #endregion old methods
    }
}

/*
 * Offers four destinations for the documents as radio buttons: contractor, tax office, fiscal
 * control or disk save. The constructor combines flags describing the documents being sent with
 * user rights and service settings to decide which options are shown and enabled; disk save is
 * never restricted. Recipient then maps the checked button to EDocumentSendRecipient.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using PrilaDex.DocumentsSystem;
using PrilaDex.DocumentsSystem.Services;
using PrilaDex.Tools;

namespace PrilaDex.DocumentsSystem.UI.Controls
{
  public class WizardDocumentsSendRecipient : UserControl
  {
    private GroupBox grpMain;
    private RadioButton rbContractor;
    private RadioButton rbDiscSave;
    private RadioButton rbFiscalControl;
    private RadioButton rbTaxOffice;
    private System.ComponentModel.IContainer components = null;

    public WizardDocumentsSendRecipient(bool multiple, bool ownElectronic, bool foreignElectronic, bool ownInvoices,
      bool foreignInvoices, bool agreements, bool ownOther, bool foreignOther, bool otherOther, bool notSent,
      bool canceledInvoice, bool poohAgreement )
    {
      InitializeComponent();
      if (multiple) grpMain.Text = "Wysyłka dokumentów";
      // The null check short-circuits, so AllowTaxOfficeSend is read only when a plugin exists;
      // when hidden, Enabled keeps its default.
      rbTaxOffice.Visible = CommonDataService.UseTaxOfficeService && DocumentsSystemManager.DocumentsSystemPlugin != null &&
                            DocumentsSystemManager.DocumentsSystemPlugin.AllowTaxOfficeSend;
      if (rbTaxOffice.Visible)
        rbTaxOffice.Enabled = SecurityManager.GetCurrentUserOperationRight(PermissionData.RDF_Permission_DocumentsSendToOuterDocumentsRepository) &&
                              !ownOther && !foreignOther && !otherOther && !CommonDataService.IsInTaxOfficeMode;
      // && binds tighter than ||, so the last group reads (ownElectronic && !notSent) ||
      // foreignElectronic || agreements; with only ownElectronic and notSent true, the result is
      // false.
      rbFiscalControl.Enabled =  SecurityManager.GetCurrentUserOperationRight(PermissionData.EDF_Permission_ElectronicInvoiceFiscalControlSend) && !ownInvoices && !foreignInvoices && !ownOther &&
                                !foreignOther && !otherOther && !canceledInvoice && (ownElectronic && !notSent || foreignElectronic || agreements);
      // Besides the send right and none of the foreign, otherOther, canceled or poohAgreement
      // flags, one case must hold. The options are: the electronic invoice usage check passes with
      // ownElectronic, or with agreements plus the agreement-send right; both ownInvoices and
      // ownElectronic; or ownOther.
      rbContractor.Enabled = SecurityManager.CheckCurrentUserOperationRight(PermissionData.RDF_Permission_DocumentsSend).Success && !foreignInvoices &&
                             !foreignElectronic && !foreignOther && !otherOther && !canceledInvoice && !poohAgreement &&
                             ((DocumentsSystemParametersService.CheckElectronicInvoicesUsage().Success && (ownElectronic ||
                              agreements && SecurityManager.GetCurrentUserOperationRight(PermissionData.EDF_Permission_AgreementsSend))) ||
                              ownInvoices && ownElectronic || ownOther);

    }

    public EDocumentSendRecipient Recipient
    {
      get
      {
        // Checks run in this order; None is returned when no button is checked, as none is by
        // default.
        if (rbTaxOffice.Checked) return EDocumentSendRecipient.TaxOffice;
        if (rbFiscalControl.Checked) return EDocumentSendRecipient.FiscalControl;
        if (rbContractor.Checked) return EDocumentSendRecipient.Contractor;
        if (rbDiscSave.Checked) return EDocumentSendRecipient.Save;
        return EDocumentSendRecipient.None;
      }
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// With Dock Top the control added last sits highest, so contractor shows first and disk save
    /// last.
    /// </summary>
    private void InitializeComponent()
    {
      grpMain = new GroupBox();
      rbDiscSave = new RadioButton();
      rbFiscalControl = new RadioButton();
      rbTaxOffice = new RadioButton();
      rbContractor = new RadioButton();
      grpMain.SuspendLayout();
      this.SuspendLayout();
      // 
      // grpMain
      // 
      grpMain.AutoSize = true;
      grpMain.AutoSizeMode = AutoSizeMode.GrowAndShrink;
      grpMain.Controls.Add(rbDiscSave);
      grpMain.Controls.Add(rbFiscalControl);
      grpMain.Controls.Add(rbTaxOffice);
      grpMain.Controls.Add(rbContractor);
      grpMain.Dock = DockStyle.Top;
      grpMain.Location = new Point(0, 0);
      grpMain.Name = "grpMain";
      grpMain.Size = new Size(341, 135);
      grpMain.TabIndex = 0;
      grpMain.TabStop = false;
      grpMain.Text = "Wysyłka dokumentu:";
      // 
      // rbDiscSave
      // 
      rbDiscSave.AutoSize = true;
      rbDiscSave.Dock = DockStyle.Top;
      rbDiscSave.Location = new Point(3, 103);
      rbDiscSave.Margin = new Padding(8);
      rbDiscSave.Name = "rbDiscSave";
      rbDiscSave.Padding = new Padding(6);
      rbDiscSave.Size = new Size(335, 29);
      rbDiscSave.TabIndex = 3;
      rbDiscSave.TabStop = true;
      rbDiscSave.Text = "zapis na dysk";
      rbDiscSave.UseVisualStyleBackColor = true;
      // 
      // rbFiscalControl
      // 
      rbFiscalControl.AutoSize = true;
      rbFiscalControl.Dock = DockStyle.Top;
      rbFiscalControl.Location = new Point(3, 74);
      rbFiscalControl.Margin = new Padding(8);
      rbFiscalControl.Name = "rbFiscalControl";
      rbFiscalControl.Padding = new Padding(6);
      rbFiscalControl.Size = new Size(335, 29);
      rbFiscalControl.TabIndex = 2;
      rbFiscalControl.TabStop = true;
      rbFiscalControl.Text = "do kontroli skarbowej";
      rbFiscalControl.UseVisualStyleBackColor = true;
      // 
      // rbTaxOffice
      // 
      rbTaxOffice.AutoSize = true;
      rbTaxOffice.Dock = DockStyle.Top;
      rbTaxOffice.Location = new Point(3, 45);
      rbTaxOffice.Margin = new Padding(8);
      rbTaxOffice.Name = "rbTaxOffice";
      rbTaxOffice.Padding = new Padding(6);
      rbTaxOffice.Size = new Size(335, 29);
      rbTaxOffice.TabIndex = 1;
      rbTaxOffice.TabStop = true;
      rbTaxOffice.Text = "do biura rachunkowego";
      rbTaxOffice.UseVisualStyleBackColor = true;
      // 
      // rbContractor
      // 
      rbContractor.AutoSize = true;
      rbContractor.Dock = DockStyle.Top;
      rbContractor.Location = new Point(3, 16);
      rbContractor.Margin = new Padding(8);
      rbContractor.Name = "rbContractor";
      rbContractor.Padding = new Padding(6);
      rbContractor.Size = new Size(335, 29);
      rbContractor.TabIndex = 0;
      rbContractor.TabStop = true;
      rbContractor.Text = "do kontrahenta";
      rbContractor.UseVisualStyleBackColor = true;
      // 
      // WizardDocumentsSendRecipient
      // 
      this.AutoScaleDimensions = new SizeF(6F, 13F);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.Controls.Add(grpMain);
      this.Margin = new Padding(0);
      this.Name = "WizardDocumentsSendRecipient";
      this.Size = new Size(341, 186);
      grpMain.ResumeLayout(false);
      grpMain.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();
    }
  }
}

/*
 * A dialog for confirming a sending-invoices agreement: the user picks the date it takes effect
 * and a file with the signed agreement. The constructor fills the date picker and the agreement
 * number label from the agreement. The browse button only fills the path box. The OK handler
 * checks the start date against the agreement's end date and asks AgreementService for overlapping
 * agreements. It then fills Attachment with the file's name, content type and content. Attachment
 * and StartDate hold the final choice only once the handler has set DialogResult to OK.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using PrilaDex.Documents;
using PrilaDex.Manager;
using PrilaDex.UI;
using PrilaDex.UI.Forms;
using Symfonia.Common.Clasifications;
using System.IO;
using Symfonia.Common.Defs;
using Symfonia.Common.StructTree;
using PrilaDex.DocumentsSystem.Services;
using PrilaDex.DocumentsSystem.UI.Plugins;

namespace PrilaDex.DocumentsSystem.UI.Controls
{
    public class ConfirmAgreement : FormWithHelpCtrl
    {
        /// <summary>
        /// The agreement being confirmed. It is set once in the constructor and read by the OK
        /// handler for dates, ids and the number.
        /// </summary>
        private ISendingInvoicesAgreement _agreement;

        #region Controls

        private System.Windows.Forms.Label mainLabel;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button btnBrowse;
        private System.Windows.Forms.TextBox textBoxDesc;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox textBoxFile;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label datelabel;
        private System.Windows.Forms.DateTimePicker dateTimePicker;
        private System.Windows.Forms.Button btOK;
        private System.Windows.Forms.Button btCancel;
        private System.Windows.Forms.ErrorProvider errorProvider1;
        /// <summary>
        /// Holds the attachment object, not only its type. textBoxDesc binds its Text to the
        /// Description property, so a typed description goes straight into Attachment.
        /// </summary>
        private System.Windows.Forms.BindingSource attachmentFileBindingSource;
        private System.Windows.Forms.Label labelNRAgr;
        private System.ComponentModel.IContainer components = null;

        #endregion

        public ConfirmAgreement(ISendingInvoicesAgreement agreement)
        {
            InitializeComponent();
            _agreement = agreement;
            HelpProvider.SetHelpKeyword(this, "150559");
            // Replaces the type-only DataSource set by the designer with a real instance, so the
            // description binding has an object to write to.
            Attachment = new AttachmentFile();
            // With no ValidFromDate, the picker keeps its own default value.
            if (agreement.ValidFromDate.HasValue)
                dateTimePicker.Value = agreement.ValidFromDate.Value;
            labelNRAgr.Text = agreement.Number;
        }

        public IAttachmentFile Attachment
        {
            get
            {
                // The as-cast gives null if DataSource is not an IAttachmentFile. After the
                // constructor it holds the AttachmentFile instance.
                return attachmentFileBindingSource.DataSource as IAttachmentFile;
            }
            set
            {
                attachmentFileBindingSource.DataSource = value;
            }
        }

        /// <summary>
        /// Read live from the picker with no setter. The constructor's seeding is the only code
        /// that changes it.
        /// </summary>
        public DateTime StartDate
        {
            get 
            {
                return dateTimePicker.Value;
            }
           
        }
        /// <summary>
        /// The file is not read here. A path typed by hand with autocomplete is handled the same
        /// way at OK.
        /// </summary>
        private void btnBrowse_Click(object sender, EventArgs e)
        {
            System.Windows.Forms.OpenFileDialog ofd = new System.Windows.Forms.OpenFileDialog();
            ofd.Title = "Wybierz plik";
            ofd.Multiselect = false;
            ofd.CheckFileExists = true;
            ofd.CheckPathExists = true;
            if (ofd.ShowDialog(this) == DialogResult.OK)
            {
                textBoxFile.Text = ofd.FileName;
            }
        }

        private void btOK_Click(object sender, EventArgs e)
        {
            // The check is strict, so a start equal to ValidToDate passes. On failure the error
            // marker is set and DialogResult stays unset, so the dialog stays open.
            if (_agreement.ValidToDate.HasValue && StartDate > _agreement.ValidToDate.Value)
            {
                errorProvider1.SetError(dateTimePicker, InternalResources.ValidateDateStart + " ("+_agreement.ValidToDate.Value.ToShortDateString()+")");

            }
            else
            {
                // The conflict check runs only when the agreement has a recipient, a source id and
                // a direction id, and is not from BiznesPortal. Otherwise control goes straight to
                // building the attachment.
                if (_agreement.Recipient != null && !_agreement.AgreementSourceId.IsNullOrEmpty()  &&
                    !_agreement.AgreementDirectionId.IsNullOrEmpty() && !AgreementService.IsAgreementFromBiznesPortal(_agreement))
                {
                    CResult result = CResult.New("Sprawdzenie istniejących aktywnych umów");
                    try
                    {
                        List<IAgreementInfo> additionallyActiveAgreementInSamePeriod;
                        List<IAgreementInfo> conflictedAgreement;
                        List<IAgreementInfo> notSimiliarAgreementInSamePeriod;
                        List<IAgreementInfo> reverseAgreementInTheSamePeriod;
                        // An open-ended agreement is checked up to SCTDateTime.MaxValue. Any
                        // exception from Verify or the service is caught below and collected in
                        // result.
                        SCTUtility.Verify(AgreementService.CheckConflictedAgreements(_agreement.Recipient.Id,_agreement.AgreementDirectionId.GuidId, StartDate, _agreement.ValidToDate.HasValue ? _agreement.ValidToDate.Value : SCTDateTime.MaxValue, _agreement.IsObjection, _agreement.Id,  out additionallyActiveAgreementInSamePeriod, out  conflictedAgreement, out  notSimiliarAgreementInSamePeriod, out  reverseAgreementInTheSamePeriod));
                        // Conflicting agreements and other active agreements in the same period
                        // both block confirmation, and null lists are skipped. The other two out
                        // lists are not used here.
                        List<IAgreementInfo> equallyConflictedAgreement = new List<IAgreementInfo>();
                        if (conflictedAgreement != null)
                        {
                            equallyConflictedAgreement.AddRange(conflictedAgreement);
                        }
                      
                        if (additionallyActiveAgreementInSamePeriod != null)
                        {
                            equallyConflictedAgreement.AddRange(additionallyActiveAgreementInSamePeriod);
                        }
                      
                        if (equallyConflictedAgreement.Count > 0)
                        {
                            Messenger.ShowError(UIAgreementManagementPlugin.PrepareMessageForConflictingAgreements("Nie można potwierdzić", null,
                       "Zmień datę początku obowiązywania, usuń lub dezaktywuj inne umowy z danego okresu.",
                       conflictedAgreement, _agreement.Number, _agreement.IsObjection, _agreement.AgreementDirectionId.GuidId));
                            errorProvider1.SetError(dateTimePicker, "Istnieje konflikt w istniejącą umową");
                            // Returning without setting DialogResult keeps the dialog open so the
                            // user can change the date.
                            return;
                        }
                    }
                    catch (Exception ex)
                    {
                        result.Add(ex);

                    }

                    // After a caught exception, the error is shown and the dialog stays open.
                    if (result.Error)
                    {
                        Messenger.ShowError(result);
                        return;
                    }
                }


                // Only the file-name part of the path is kept.
                Attachment.Name = Path.GetFileName(textBoxFile.Text);
                AttachmentContentType acntt = null;
                Symfonia.Common.StructTree.Struct.IElement elem;
                // If the lookup reports an error, the handler returns with no message of its own
                // and the dialog stays open. A null element leaves ContentType null.
                if (Symfonia.Common.StructTree.Struct.FElements.GetElementByGuid(DocumentsHierarchy.Dictionaries.AttachmentContentTypes.Elements.SendingInvoicesAgreement.Guid, out elem).Error)
                    return;
                if (elem != null)
                    acntt = new AttachmentContentType(elem);
                // Content is set only for an existing file. Otherwise it is left as it was and the
                // dialog still closes with OK.
                if (File.Exists(textBoxFile.Text))
                {
                    using (var s = new WaitCursorScope(this))
                    {
                        // The file is opened read-only and copied into memory, so it is closed
                        // before the dialog returns. The rewind at the next steps lets readers of
                        // Content start at byte zero.
                        using (FileStream fstrm = new FileStream(textBoxFile.Text, FileMode.Open, FileAccess.Read))
                        {
                            MemoryStream mstrm = new MemoryStream();
                            PrilaDex.Tools.StreamUtilities.CopyStream(fstrm, mstrm);
                            mstrm.Seek(0, SeekOrigin.Begin);
                            Attachment.Content = mstrm;
                        }
                    }
                }
                Attachment.ContentType = acntt;
                // Setting DialogResult closes the modal dialog with OK.
                this.DialogResult = DialogResult.OK;
            }
        }

        #region Disposal code

        /// <summary>
        /// Disposing the components container also disposes the binding source and error provider
        /// created with it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Visual controls initialization 

        /// <summary>
        /// btCancel closes the dialog through its DialogResult with no handler. btOK has no
        /// DialogResult, so only btOK_Click decides whether the dialog closes.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            mainLabel = new System.Windows.Forms.Label();
            groupBox1 = new System.Windows.Forms.GroupBox();
            btnBrowse = new System.Windows.Forms.Button();
            textBoxDesc = new System.Windows.Forms.TextBox();
            attachmentFileBindingSource = new System.Windows.Forms.BindingSource(components);
            label4 = new System.Windows.Forms.Label();
            textBoxFile = new System.Windows.Forms.TextBox();
            label3 = new System.Windows.Forms.Label();
            datelabel = new System.Windows.Forms.Label();
            dateTimePicker = new System.Windows.Forms.DateTimePicker();
            btOK = new System.Windows.Forms.Button();
            btCancel = new System.Windows.Forms.Button();
            errorProvider1 = new System.Windows.Forms.ErrorProvider(components);
            labelNRAgr = new System.Windows.Forms.Label();
            groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)attachmentFileBindingSource).BeginInit();
            ((System.ComponentModel.ISupportInitialize)errorProvider1).BeginInit();
            SuspendLayout();
            // 
            // mainLabel
            // 
            mainLabel.AutoSize = true;
            mainLabel.Location = new System.Drawing.Point(12, 9);
            mainLabel.Name = "mainLabel";
            mainLabel.Size = new System.Drawing.Size(284, 13);
            mainLabel.TabIndex = 0;
            mainLabel.Text = "Ustal datę obowiązywania oraz plik z podpisaną umową nr:";
            // 
            // groupBox1
            // 
            groupBox1.Controls.Add(btnBrowse);
            groupBox1.Controls.Add(textBoxDesc);
            groupBox1.Controls.Add(label4);
            groupBox1.Controls.Add(textBoxFile);
            groupBox1.Controls.Add(label3);
            groupBox1.Location = new System.Drawing.Point(18, 73);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new System.Drawing.Size(442, 87);
            groupBox1.TabIndex = 5;
            groupBox1.TabStop = false;
            groupBox1.Text = "Szczegóły pliku";
            // 
            // btnBrowse
            // 
            btnBrowse.Location = new System.Drawing.Point(361, 23);
            btnBrowse.Name = "btnBrowse";
            btnBrowse.Size = new System.Drawing.Size(75, 23);
            btnBrowse.TabIndex = 4;
            btnBrowse.Text = "Przeglądaj...";
            btnBrowse.UseVisualStyleBackColor = true;
            btnBrowse.Click += new System.EventHandler(btnBrowse_Click);
            // 
            // textBoxDesc
            // 
            textBoxDesc.DataBindings.Add(new System.Windows.Forms.Binding("Text", attachmentFileBindingSource, "Description", true));
            textBoxDesc.Location = new System.Drawing.Point(49, 52);
            textBoxDesc.Name = "textBoxDesc";
            textBoxDesc.Size = new System.Drawing.Size(387, 20);
            textBoxDesc.TabIndex = 3;
            // 
            // attachmentFileBindingSource
            // 
            attachmentFileBindingSource.DataSource = typeof(IAttachmentFile);
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.Location = new System.Drawing.Point(6, 55);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(31, 13);
            label4.TabIndex = 2;
            label4.Text = "Opis:";
            // 
            // textBoxFile
            // 
            textBoxFile.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            textBoxFile.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.FileSystem;
            textBoxFile.Location = new System.Drawing.Point(49, 24);
            textBoxFile.Name = "textBoxFile";
            textBoxFile.Size = new System.Drawing.Size(291, 20);
            textBoxFile.TabIndex = 1;
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Location = new System.Drawing.Point(6, 27);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(27, 13);
            label3.TabIndex = 0;
            label3.Text = "Plik:";
            // 
            // datelabel
            // 
            datelabel.AutoSize = true;
            datelabel.Location = new System.Drawing.Point(15, 39);
            datelabel.Name = "datelabel";
            datelabel.Size = new System.Drawing.Size(108, 13);
            datelabel.TabIndex = 6;
            datelabel.Text = "Data obowiązywania:";
            // 
            // dateTimePicker
            // 
            dateTimePicker.Location = new System.Drawing.Point(129, 37);
            dateTimePicker.Name = "dateTimePicker";
            dateTimePicker.Size = new System.Drawing.Size(200, 20);
            dateTimePicker.TabIndex = 7;
            // 
            // btOK
            // 
            btOK.Location = new System.Drawing.Point(304, 166);
            btOK.Name = "btOK";
            btOK.Size = new System.Drawing.Size(75, 23);
            btOK.TabIndex = 8;
            btOK.Text = "OK";
            btOK.UseVisualStyleBackColor = true;
            btOK.Click += new System.EventHandler(btOK_Click);
            // 
            // btCancel
            // 
            btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            btCancel.Location = new System.Drawing.Point(385, 166);
            btCancel.Name = "btCancel";
            btCancel.Size = new System.Drawing.Size(75, 23);
            btCancel.TabIndex = 9;
            btCancel.Text = "Anuluj";
            btCancel.UseVisualStyleBackColor = true;
            // 
            // errorProvider1
            // 
            errorProvider1.ContainerControl = this;
            // 
            // labelNRAgr
            // 
            labelNRAgr.AutoSize = true;
            labelNRAgr.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 238);
            labelNRAgr.Location = new System.Drawing.Point(295, 9);
            labelNRAgr.Name = "labelNRAgr";
            labelNRAgr.Size = new System.Drawing.Size(43, 13);
            labelNRAgr.TabIndex = 10;
            labelNRAgr.Text = "ewerw";
            // 
            // ConfirmAgreement
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(479, 198);
            Controls.Add(labelNRAgr);
            Controls.Add(btCancel);
            Controls.Add(btOK);
            Controls.Add(dateTimePicker);
            Controls.Add(datelabel);
            Controls.Add(groupBox1);
            Controls.Add(mainLabel);
            Name = "ConfirmAgreement";
            Text = "Potwierdzenie umowy";
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)attachmentFileBindingSource).EndInit();
            ((System.ComponentModel.ISupportInitialize)errorProvider1).EndInit();
            ResumeLayout(false);
            PerformLayout();

        }
        #endregion
    }
}

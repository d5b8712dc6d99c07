/*
 * Builds, for a list of documents, a scrollable set of check boxes for each document's extra
 * attachments that may be sent with it, and records which ones the user ticks. The constructor
 * filters each document's attachments into attachmentsToDisplay. It then nests a Panel, GroupBox,
 * FlowLayoutPanel and CheckBox controls inside groupBox1, and each check box carries its document
 * Id and attachment in Tag. Ticking or unticking a box runs cb_CheckedChanged, which keeps
 * attachmentsToSend in step. SetCheckBoxEnabled drives the same boxes through that handler by
 * setting Checked. Callers then read IsAnyAttachmentToShow, AttachmentsToSend and
 * AttachmentsToSendCount.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Forms;
using PrilaDex.Documents;
using PrilaDex.DocumentsSystem.Services;
using PrilaDex.DocumentsSystem.UI.Controls;
using Symfonia.Common.Defs;

namespace PrilaDex.DocumentsSystem.UI.Plugins.Controls
{
    public partial class WizardDocumentSendAttachmentsChoise : UserControl
    {
        /// <summary>
        /// Holds, per document Id, the attachments that passed the filter in the constructor; only
        /// its count is read, by IsAnyAttachmentToShow.
        /// </summary>
        Dictionary<IIdentifier, List<Attachment>> attachmentsToDisplay;
        /// <summary>
        /// Holds, per document Id, the attachments currently ticked; it is filled and emptied only
        /// through cb_CheckedChanged and handed out as is by AttachmentsToSend.
        /// </summary>
        Dictionary<IIdentifier, Collection<IAttachment>> attachmentsToSend;

        /// <summary>
        /// This form builds empty dictionaries and no check boxes, so IsAnyAttachmentToShow is
        /// false and SetCheckBoxEnabled finds nothing to change.
        /// </summary>
        public WizardDocumentSendAttachmentsChoise()
        {
            InitializeComponent();
            attachmentsToDisplay = new Dictionary<IIdentifier, List<Attachment>>();

            attachmentsToSend = new Dictionary<IIdentifier, Collection<IAttachment>>();
        }

        /// <summary>
        /// Both dictionaries exist before this body runs because the chained constructor creates
        /// them.
        /// </summary>
        public WizardDocumentSendAttachmentsChoise(List<IDocument> documents)
            : this()
        {
            // The panel holds one group box per document; AutoScroll lets the list grow past the
            // fixed 467 by 205 frame set in InitializeComponent.
            Panel panel = new Panel();
            panel.Dock = DockStyle.Fill;
            panel.AutoSize = true;
            panel.AutoScroll = true;
            panel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            groupBox1.Controls.Add(panel);
            panel.BringToFront();

            foreach (IDocument document in documents)
            {
                // wszystkie załączniki, które moga zostac dodane do wysyłki
                List<Attachment> attachments = new List<Attachment>();

                foreach (Attachment attachment in document.Attachments)
                {
                    // Only attachments with the Empty content type whose name ends in pdf or xml
                    // are offered, compared after ToLower so case is ignored; a document with none
                    // of these gets no UI at all.
                    if (attachment.ContentType.Equals(AttachmentContentType.Empty) && (attachment.Name.ToLower().EndsWith("pdf") || attachment.Name.ToLower().EndsWith("xml")))
                    {
                        attachments.Add(attachment);
                    }
                }

                // jeżeli dokument ma załączniki, które mogą zostać dodane do wysyłki
                // stwórz odpowiednie elementy UI
                if (attachments.Count > 0)
                {
                    // wszystkie załaczniki, ktore moga zostac dodane do wysyłki
                    // zapamietaj
                    if (!attachmentsToDisplay.ContainsKey(document.Id))
                    {
                        // A repeated document Id keeps its first list here, while a group box is
                        // still built for each occurrence.
                        attachmentsToDisplay.Add(document.Id, attachments);
                    }

                    // utwórz elementy UI

                    GroupBox groupBox = new GroupBox();
                    // The caption is whatever the document's ToString returns.
                    groupBox.Text = document.ToString();
                    groupBox.Dock = DockStyle.Top;

                    FlowLayoutPanel flp = new FlowLayoutPanel();
                    flp.FlowDirection = FlowDirection.TopDown;
                    flp.Dock = DockStyle.Fill;
                    flp.AutoSize = true;
                    flp.AutoSizeMode = AutoSizeMode.GrowAndShrink;

                    foreach (var attachment in attachments)
                    {
                        CheckBox checkBox = new CheckBox();
                        checkBox.Enabled = true;
                        checkBox.Checked = false;
                        // AutoSize is off and the width is fixed at 520, so a long name would be
                        // clipped; the text below is shortened instead.
                        checkBox.AutoSize = false;
                        checkBox.Width = 520;

                        // Names of 75 characters or more become the first 75 characters, six dots
                        // and the last three characters: an 80-character name ending in .pdf shows
                        // its first 75 characters followed by ......pdf.
                        if (attachment.Name.Length < 75)
                            checkBox.Text = attachment.Name;
                        else
                            checkBox.Text = attachment.Name.Substring(0, 75) + "......" + attachment.Name.Substring(attachment.Name.Length - 3, 3);

                        // Tag carries the document Id and the attachment for cb_CheckedChanged,
                        // which unboxes it with this exact KeyValuePair type.
                        checkBox.Tag = new KeyValuePair<IIdentifier, Attachment>(document.Id, attachment);
                        checkBox.CheckedChanged += new EventHandler(cb_CheckedChanged);

                        flp.Controls.Add(checkBox);
                        checkBox.BringToFront();
                    }

                    groupBox.Controls.Add(flp);
                    flp.BringToFront();

                    panel.Controls.Add(groupBox);
                    groupBox.AutoSize = true;
                    groupBox.AutoSizeMode = AutoSizeMode.GrowAndShrink;
                    // Top-docked controls are laid out from the back of the z-order forward, so
                    // bringing each new box to the front places it below the ones added before it,
                    // and the documents appear in list order.
                    groupBox.BringToFront();

                }
            }
        }

        /// <summary>
        /// For the ePuchatek recipient every box is disabled and ticked; otherwise every box is
        /// enabled and unticked. The walk follows the Panel, GroupBox, FlowLayoutPanel, CheckBox
        /// nesting built by the constructor and compares exact types, so a control of a derived
        /// type at any level is passed over.
        /// </summary>
        public void SetCheckBoxEnabled(WizardDocumentsSendRecipient recipient)
        {
            if (recipient.Recipient == EDocumentSendRecipient.ePuchatek)
            {
                foreach (Control control1 in this.groupBox1.Controls)
                {
                    if (control1.GetType() == typeof(Panel))
                    {
                        foreach (Control control2 in control1.Controls)
                        {
                            if (control2.GetType() == typeof(GroupBox))
                            {
                                foreach (Control control3 in control2.Controls)
                                {
                                    if (control3.GetType() == typeof(FlowLayoutPanel))
                                    {
                                        foreach (Control control4 in control3.Controls)
                                        {
                                            if (control4.GetType() == typeof(CheckBox))
                                            {
                                                CheckBox checkbox = (CheckBox)control4;
                                                checkbox.Enabled = false;
                                                // Setting Checked raises CheckedChanged only when
                                                // the value changes, so each attachment not yet
                                                // ticked is added to attachmentsToSend once, and
                                                // ticked ones are left as they are.
                                                checkbox.Checked = true;

                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                foreach (Control control1 in this.groupBox1.Controls)
                {
                    if (control1.GetType() == typeof(Panel))
                    {
                        foreach (Control control2 in control1.Controls)
                        {
                            if (control2.GetType() == typeof(GroupBox))
                            {
                                foreach (Control control3 in control2.Controls)
                                {
                                    if (control3.GetType() == typeof(FlowLayoutPanel))
                                    {
                                        foreach (Control control4 in control3.Controls)
                                        {
                                            if (control4.GetType() == typeof(CheckBox))
                                            {
                                                CheckBox checkbox = (CheckBox)control4;
                                                checkbox.Enabled = true;
                                                // Unticking removes each ticked attachment from
                                                // attachmentsToSend via cb_CheckedChanged; the
                                                // document's key stays, possibly with an empty
                                                // collection.
                                                checkbox.Checked = false;

                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Mirrors one check box into attachmentsToSend. Ticking adds the attachment under its
        /// document Id and creates the collection on first use; unticking removes the attachment
        /// from that collection if the key exists.
        /// </summary>
        void cb_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox checkBox = sender as CheckBox;
            if (checkBox != null)
            {
                KeyValuePair<IIdentifier, Attachment> idValueAttachment = (KeyValuePair<IIdentifier, Attachment>)checkBox.Tag;

                if (checkBox.Checked)
                {
                    if (attachmentsToSend.ContainsKey(idValueAttachment.Key))
                    {
                        attachmentsToSend[idValueAttachment.Key].Add(idValueAttachment.Value);
                    }
                    else
                    {
                        attachmentsToSend.Add(idValueAttachment.Key, new Collection<IAttachment>());
                        attachmentsToSend[idValueAttachment.Key].Add(idValueAttachment.Value);
                    }
                }
                else
                {
                    if (attachmentsToSend.ContainsKey(idValueAttachment.Key))
                    {
                        // Removal leaves the key in place even when its collection becomes empty.
                        attachmentsToSend[idValueAttachment.Key].Remove(idValueAttachment.Value);
                    }
                }
            }
        }

        /// <summary>
        /// Zwraca prawdę, gdy wystepuje możliwość wyboru załączników do wysłania
        /// </summary>
        public bool IsAnyAttachmentToShow
        {
            get
            {
                // Returns true when at least one document had a matching attachment, whether or
                // not any box is ticked.
                return this.attachmentsToDisplay.Count > 0;
            }
        }

        /// <summary>
        /// Zwraca załączniki zaznaczone przez użytkownika do wysłania
        /// </summary>
        public Dictionary<IIdentifier, Collection<IAttachment>> AttachmentsToSend
        {
            get
            {
                // Returns the live dictionary, not a copy, so it reflects later ticks and unticks,
                // and keys may map to empty collections.
                return attachmentsToSend;
            }
        }

        /// <summary>
        /// Zwraca ilość załączników zaznaczonych przez użytkownika do wysłania
        /// </summary>
        public int AttachmentsToSendCount
        {
            get
            {
                // Sums the sizes of all collections, and empty ones add nothing. With two boxes
                // ticked for one document and one box ticked then unticked for another, the result
                // is 2 + 0 = 2.
                int count = 0;
                if (attachmentsToSend != null)
                {
                    foreach (var item in attachmentsToSend.Values)
                    {
                        count += item.Count;
                    }
                }
                return count;
            }
        }
    }
}

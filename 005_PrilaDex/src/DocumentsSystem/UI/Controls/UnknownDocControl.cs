/*
 * Builds the tabbed editor for a document of unknown type on top of DocumentTabControl. It follows
 * the sales editor's layout without the linked-documents tab: details, attachments, links,
 * subjects and history. Each editing page gets both the service-provider check and CheckReadonly.
 * OnDocumentSet always locks the original document and document data attachments, with no
 * state-dependent rules.
 */
using PrilaDex.Defs;
using PrilaDex.DocumentsSystem;
using PrilaDex.DocumentsSystem.Services;
using PrilaDex.Documents;
using PrilaDex.Documents.UI;
using PrilaDex.UI;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace PrilaDex.DocumentsSystem.UI.Controls
{
    /// <summary>
    /// Control showing and allowing editing unknown document
    /// </summary>
    public class UnknownDocControl : PrilaDex.Documents.UI.DocumentTabControl
    {
        /// <summary>
        /// Kept as a field so OnDocumentSet can reset its lock lists.
        /// </summary>
        PageDocAttachmentsControl attachments;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Standard constructor
        /// </summary>
        public UnknownDocControl()
        {
            // Required for Windows.Forms Class Composition Designer support
            InitializeComponent();

            // Gives the base class the dimension GUID it treats as the read-only feature
            // indicator.
            this.ReadOnlyFeatureIndicator = DocumentsHierarchy.Dimensions.Anonymized.Guid;

            //Details page        
            PageUnknownDocDetailsControl detailsPage = new PageUnknownDocDetailsControl();
            detailsPage.Dock = System.Windows.Forms.DockStyle.Fill;
            // Relies on the base control already having a first tab page.
            tabControl1.TabPages[0].Controls.Add(detailsPage);
            // Lets the tab scroll rather than shrink the details page below its minimum.
            tabControl1.TabPages[0].AutoScrollMinSize = (detailsPage as ViewLayer.CustomPage).MinimumSize;

            //Attachements page
            TabPage pageAttach = new TabPage(DisplayResource.PageAttachments);
            attachments = new PageDocAttachmentsControl();
            // Four content types become single-instance, but OnDocumentSet later locks only two of
            // them. Accounting data and visualisation stay editable and deletable.
            attachments.SingleInstanceLockedContentTypes.Clear();
            attachments.SingleInstanceLockedContentTypes.Add(DocumentsHierarchy.Dictionaries.AttachmentContentTypes.Elements.OriginalDocument.Guid);
            attachments.SingleInstanceLockedContentTypes.Add(PrilaDex.Documents.PredefinedResources.Dictionaries.AttachmentContentTypes.Elements.DocumentData.Guid);
            attachments.SingleInstanceLockedContentTypes.Add(DocumentsHierarchy.Dictionaries.AttachmentContentTypes.Elements.AccountingData.Guid);
            attachments.SingleInstanceLockedContentTypes.Add(PrilaDex.Documents.PredefinedResources.Dictionaries.AttachmentContentTypes.Elements.DocumentVisualisation.Guid);
            attachments.Dock = System.Windows.Forms.DockStyle.Fill;
            // Two handlers run in subscription order: the service-provider check, then
            // CheckReadonly.
            attachments.CheckDocumentOperationPermissions += new DocumentPermissions(DocumentsSystemServiceProvider.PerformPermissionsCheck);
            attachments.CheckDocumentOperationPermissions += new DocumentPermissions(this.CheckReadonly);
            pageAttach.Controls.Add((Control)attachments);
            tabControl1.TabPages.Add(pageAttach);

            //Links page
            TabPage pageLinks = new TabPage(DisplayResource.PageLinks);
            PageDocLinksControl links = new PageDocLinksControl();
            links.Dock = System.Windows.Forms.DockStyle.Fill;
            links.CheckDocumentOperationPermissions += new DocumentPermissions(DocumentsSystemServiceProvider.PerformPermissionsCheck);
            links.CheckDocumentOperationPermissions += new DocumentPermissions(this.CheckReadonly);
            pageLinks.Controls.Add(links);
            tabControl1.TabPages.Add(pageLinks);

            //Subjects
            TabPage subjectPage = new TabPage(DisplayResource.PageSubjects);
            PageDocSubjectsControl subjectControl = new PageDocSubjectsControl();
            subjectControl.Dock = System.Windows.Forms.DockStyle.Fill;
            subjectControl.CheckDocumentOperationPermissions += new DocumentPermissions(DocumentsSystemServiceProvider.PerformPermissionsCheck);
            subjectControl.CheckDocumentOperationPermissions += new DocumentPermissions(this.CheckReadonly);
            subjectPage.Controls.Add(subjectControl);
            tabControl1.TabPages.Add(subjectPage);

            //Document history
            TabPage pageHistory = new TabPage(DisplayResource.PageDocHistory);
            // History gets no permission handlers.
            DocumentHistoryControl history = new DocumentHistoryControl();
            history.Dock = System.Windows.Forms.DockStyle.Fill;
            pageHistory.Controls.Add(history);
            tabControl1.TabPages.Add(pageHistory);
        }

        /// <summary>
        /// Invoked when hosted document is set
        /// </summary>
        public override void OnDocumentSet()
        {
            // Clearing first ensures that each assigned document starts with exactly these two
            // locks in each list.
            attachments.EditLockedContentTypes.Clear();
            attachments.DeleteLockedContentTypes.Clear();
            attachments.DeleteLockedContentTypes.Add(DocumentsHierarchy.Dictionaries.AttachmentContentTypes.Elements.OriginalDocument.Guid);
            attachments.EditLockedContentTypes.Add(DocumentsHierarchy.Dictionaries.AttachmentContentTypes.Elements.OriginalDocument.Guid);
            attachments.DeleteLockedContentTypes.Add(PrilaDex.Documents.PredefinedResources.Dictionaries.AttachmentContentTypes.Elements.DocumentData.Guid);
            attachments.EditLockedContentTypes.Add(PrilaDex.Documents.PredefinedResources.Dictionaries.AttachmentContentTypes.Elements.DocumentData.Guid);
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // components stays null here because InitializeComponent never assigns it.
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "SalesDocControl";
            this.ResumeLayout(false);
        }
        #endregion
    }
}

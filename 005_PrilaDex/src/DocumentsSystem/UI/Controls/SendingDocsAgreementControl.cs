/*
 * Builds the tabbed editor for a sending-documents agreement on top of DocumentTabControl. It has
 * the same tab layout as the sales editor: details in the first existing tab, then attachments,
 * links, subjects, linked documents and history. Each editing page gets only the service-provider
 * permission check, with no read-only check. The document-data attachment is hidden. OnDocumentSet
 * locks a fixed set of three content types against editing and deletion, whatever the document's
 * state.
 */
using PrilaDex.DocumentsSystem.Services;
using PrilaDex.Documents;
using PrilaDex.Documents.UI;
using System.Windows.Forms;

namespace PrilaDex.DocumentsSystem.UI.Controls
{   
    /// <summary>
    /// Control showing and allowing editing sending documents agreement
    /// </summary>
    public class SendingDocsAgreementControl : PrilaDex.Documents.UI.DocumentTabControl
    {
        /// <summary>
        /// Kept as a field so OnDocumentSet can rebuild this control's lock lists.
        /// </summary>
        PageDocAttachmentsControl attachments;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Standard constructor
        /// </summary>
        public SendingDocsAgreementControl()
        {
            // Required for Windows.Forms Class Composition Designer support
            InitializeComponent();

            //Details        
            PageSendingDocsAgreementDetails detailsPage = new PageSendingDocsAgreementDetails();
            detailsPage.Dock = System.Windows.Forms.DockStyle.Fill;
            // Relies on the base control already having at least one tab page.
            tabControl1.TabPages[0].Controls.Add(detailsPage);
            // Makes the tab scroll instead of shrinking the details page below its minimum size.
            tabControl1.TabPages[0].AutoScrollMinSize = (detailsPage as ViewLayer.CustomPage).MinimumSize;

            //Attachements page
            TabPage pageAttach = new TabPage(DisplayResource.PageAttachments);
            attachments = new PageDocAttachmentsControl();
            // Replaces any defaults with exactly four single-instance content types.
            // SendingInvoicesAgreement is not among them, even though OnDocumentSet locks it.
            attachments.SingleInstanceLockedContentTypes.Clear();
            attachments.SingleInstanceLockedContentTypes.Add(DocumentsHierarchy.Dictionaries.AttachmentContentTypes.Elements.OriginalDocument.Guid);
            attachments.SingleInstanceLockedContentTypes.Add(PrilaDex.Documents.PredefinedResources.Dictionaries.AttachmentContentTypes.Elements.DocumentData.Guid);
            attachments.SingleInstanceLockedContentTypes.Add(DocumentsHierarchy.Dictionaries.AttachmentContentTypes.Elements.AccountingData.Guid);
            attachments.SingleInstanceLockedContentTypes.Add(PrilaDex.Documents.PredefinedResources.Dictionaries.AttachmentContentTypes.Elements.DocumentVisualisation.Guid);
            // Document data is also hidden from the attachment list, in addition to being
            // single-instance and locked.
            attachments.HiddenContentTypes.Add(PrilaDex.Documents.PredefinedResources.Dictionaries.AttachmentContentTypes.Elements.DocumentData.Guid);
            attachments.Dock = System.Windows.Forms.DockStyle.Fill;
            // Only the service-provider check is attached here, so this editor's pages do not
            // consult CheckReadonly.
            attachments.CheckDocumentOperationPermissions +=new DocumentPermissions(DocumentsSystemServiceProvider.PerformPermissionsCheck);
            pageAttach.Controls.Add((Control)attachments);
            tabControl1.TabPages.Add(pageAttach);

            //Links page
            TabPage pageLinks = new TabPage(DisplayResource.PageLinks);
            PageDocLinksControl links = new PageDocLinksControl();
            links.Dock = System.Windows.Forms.DockStyle.Fill;
            links.CheckDocumentOperationPermissions += new DocumentPermissions(DocumentsSystemServiceProvider.PerformPermissionsCheck);
            pageLinks.Controls.Add(links);
            tabControl1.TabPages.Add(pageLinks);

            //Subjects
            TabPage subjectPage = new TabPage(DisplayResource.PageSubjects);
            PageDocSubjectsControl subjectControl = new PageDocSubjectsControl();
            subjectControl.Dock = System.Windows.Forms.DockStyle.Fill;
            subjectControl.CheckDocumentOperationPermissions += new DocumentPermissions(DocumentsSystemServiceProvider.PerformPermissionsCheck);
            subjectPage.Controls.Add(subjectControl);
            tabControl1.TabPages.Add(subjectPage);

            //Linked documentss
            TabPage linkedDocPage = new TabPage(DisplayResource.PageLinkedDocs);
            PageDocSubDocsControl linkedDocControl = new PageDocSubDocsControl();
            linkedDocControl.Dock = System.Windows.Forms.DockStyle.Fill;
            linkedDocControl.CheckDocumentOperationPermissions += new DocumentPermissions(DocumentsSystemServiceProvider.PerformPermissionsCheck);
            linkedDocPage.Controls.Add(linkedDocControl);
            tabControl1.TabPages.Add(linkedDocPage);


            //Document history
            TabPage pageHistory = new TabPage(DisplayResource.PageDocHistory);
            // History gets no permission handler.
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
            // Cleared first so that locks from a previously shown document do not remain.
            attachments.EditLockedContentTypes.Clear();
            attachments.DeleteLockedContentTypes.Clear();

            // The three locks are unconditional. Every agreement ends with original document,
            // document data and the agreement itself in both lists.
            attachments.DeleteLockedContentTypes.Add(DocumentsHierarchy.Dictionaries.AttachmentContentTypes.Elements.OriginalDocument.Guid);
            attachments.EditLockedContentTypes.Add(DocumentsHierarchy.Dictionaries.AttachmentContentTypes.Elements.OriginalDocument.Guid);

            attachments.DeleteLockedContentTypes.Add(PrilaDex.Documents.PredefinedResources.Dictionaries.AttachmentContentTypes.Elements.DocumentData.Guid);
            attachments.EditLockedContentTypes.Add(PrilaDex.Documents.PredefinedResources.Dictionaries.AttachmentContentTypes.Elements.DocumentData.Guid);

            attachments.DeleteLockedContentTypes.Add(DocumentsHierarchy.Dictionaries.AttachmentContentTypes.Elements.SendingInvoicesAgreement.Guid);
            attachments.EditLockedContentTypes.Add(DocumentsHierarchy.Dictionaries.AttachmentContentTypes.Elements.SendingInvoicesAgreement.Guid);
        } 

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Unlike the sibling controls, InitializeComponent here assigns components, so
                // this call actually disposes the container.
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
            this.components = new System.ComponentModel.Container();
        }
        #endregion
    }
}

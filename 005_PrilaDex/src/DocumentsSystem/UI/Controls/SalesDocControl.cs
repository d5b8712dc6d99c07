/*
 * Builds the tabbed editor for a sales document on top of DocumentTabControl. The constructor puts
 * the details page into the first existing tab and then appends attachments, links, subjects,
 * linked-documents and history tabs. Every page except history gets two permission delegates, the
 * service-provider check and the base class's CheckReadonly. The attachments control is kept in a
 * field because OnDocumentSet rebuilds its edit and delete lock lists from the assigned document's
 * sent flag and internal state.
 */
using DevExpress.XtraEditors;
using PrilaDex.Defs;
using PrilaDex.DocumentsSystem;
using PrilaDex.DocumentsSystem.Services;
using PrilaDex.Documents;
using PrilaDex.Documents.UI;
using PrilaDex.UI;
using Symfonia.Common.DAL;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace PrilaDex.DocumentsSystem.UI.Controls
{   
    /// <summary>
    /// Control showing and allowing editing sales document
    /// </summary>
    public class SalesDocControl : PrilaDex.Documents.UI.DocumentTabControl
    {
        /// <summary>
        /// Kept as a field, unlike the other pages, so OnDocumentSet can reset this control's lock
        /// lists for each new document.
        /// </summary>
        PageDocAttachmentsControl attachments;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Standard constructor
        /// </summary>
        public SalesDocControl()
        {
            // Required for Windows.Forms Class Composition Designer support
            InitializeComponent();

            // Gives the base class the dimension GUID it treats as the read-only feature
            // indicator.
            this.ReadOnlyFeatureIndicator = DocumentsHierarchy.Dimensions.Anonymized.Guid;

            //Details page        
            PageSalesDocDetailsControl  detailsPage = new PageSalesDocDetailsControl();
            detailsPage.Dock = System.Windows.Forms.DockStyle.Fill;
            // Relies on the base control already having at least one tab page, since index 0 is
            // used rather than a new page.
            tabControl1.TabPages[0].Controls.Add(detailsPage);
            // Makes the tab scroll instead of squeezing the details page below its own minimum
            // size.
            tabControl1.TabPages[0].AutoScrollMinSize = (detailsPage as ViewLayer.CustomPage).MinimumSize;

            //Attachements page
            TabPage pageAttach = new TabPage(DisplayResource.PageAttachments);
            attachments = new PageDocAttachmentsControl();
            // The defaults are cleared so exactly these four content types, and no others, are
            // limited to a single instance.
            attachments.SingleInstanceLockedContentTypes.Clear();
            attachments.SingleInstanceLockedContentTypes.Add(DocumentsHierarchy.Dictionaries.AttachmentContentTypes.Elements.OriginalDocument.Guid);
            attachments.SingleInstanceLockedContentTypes.Add(PrilaDex.Documents.PredefinedResources.Dictionaries.AttachmentContentTypes.Elements.DocumentData.Guid);
            attachments.SingleInstanceLockedContentTypes.Add(DocumentsHierarchy.Dictionaries.AttachmentContentTypes.Elements.AccountingData.Guid);
            attachments.SingleInstanceLockedContentTypes.Add(PrilaDex.Documents.PredefinedResources.Dictionaries.AttachmentContentTypes.Elements.DocumentVisualisation.Guid);
            attachments.Dock = System.Windows.Forms.DockStyle.Fill;
            // Both checks are subscribed to the same event and run in subscription order: the
            // service-provider check first, then the read-only check.
            attachments.CheckDocumentOperationPermissions +=new DocumentPermissions(DocumentsSystemServiceProvider.PerformPermissionsCheck);
            attachments.CheckDocumentOperationPermissions +=new DocumentPermissions(this.CheckReadonly);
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
            subjectControl.CheckDocumentOperationPermissions +=new DocumentPermissions(this.CheckReadonly);
            subjectPage.Controls.Add(subjectControl);
            tabControl1.TabPages.Add(subjectPage);

            //Linked documentss
            TabPage linkedDocPage = new TabPage(DisplayResource.PageLinkedDocs);
            PageDocSubDocsControl linkedDocControl = new PageDocSubDocsControl();
            linkedDocControl.Dock = System.Windows.Forms.DockStyle.Fill;
            linkedDocControl.CheckDocumentOperationPermissions += new DocumentPermissions(DocumentsSystemServiceProvider.PerformPermissionsCheck);
            linkedDocControl.CheckDocumentOperationPermissions +=new DocumentPermissions(this.CheckReadonly);
            linkedDocPage.Controls.Add(linkedDocControl);
            tabControl1.TabPages.Add(linkedDocPage);


            //Document history
            TabPage pageHistory = new TabPage(DisplayResource.PageDocHistory);
            // History gets no permission handlers, unlike the other pages.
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
            // Both lists are emptied first so that locks from a previously shown document do not
            // carry over.
            attachments.EditLockedContentTypes.Clear();
            attachments.DeleteLockedContentTypes.Clear();

            // Document must implement ISaleDocument; otherwise doc is null and reading IsSent
            // throws.
            ISaleDocument doc = this.Document as ISaleDocument;

            // Once sent, the visualisation attachment can be neither deleted nor edited.
            if (doc.IsSent)
            {
                attachments.DeleteLockedContentTypes.Add(PrilaDex.Documents.PredefinedResources.Dictionaries.AttachmentContentTypes.Elements.DocumentVisualisation.Guid);
                attachments.EditLockedContentTypes.Add(PrilaDex.Documents.PredefinedResources.Dictionaries.AttachmentContentTypes.Elements.DocumentVisualisation.Guid);                
            }
            // Accounting data is locked only in these two states. For example, a sent document in
            // AccountPosted ends with four types in each list, and an unsent one in any other
            // state ends with two.
            if (doc.InternalStateId.GuidId == DocumentsHierarchy.Dictionaries.Statuses.Elements.FKBuffer.Guid ||  doc.InternalStateId.GuidId == DocumentsHierarchy.Dictionaries.Statuses.Elements.AccountPosted.Guid)
            {
                attachments.DeleteLockedContentTypes.Add(DocumentsHierarchy.Dictionaries.AttachmentContentTypes.Elements.AccountingData.Guid);                
                attachments.EditLockedContentTypes.Add(DocumentsHierarchy.Dictionaries.AttachmentContentTypes.Elements.AccountingData.Guid);                
            }

            // Original document and document data are locked for every sales document, whatever
            // its state.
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
                // components starts as null and InitializeComponent here does not assign it, so
                // this guard skips the call.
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

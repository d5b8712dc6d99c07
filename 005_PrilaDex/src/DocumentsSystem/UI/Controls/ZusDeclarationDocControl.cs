/*
 * Builds the tabbed editor for a ZUS declaration document on top of DocumentTabControl, with a
 * details page followed by attachments, links and subjects tabs. Each page gets both the
 * service-provider check and CheckReadonly. No attachment content types are restricted, and there
 * is no OnDocumentSet override, so lock lists are never adjusted per document.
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
    /// There is no history or linked-documents tab, and no attachments field, because no
    /// per-document attachment handling follows construction.
    /// </summary>
    public class ZusDeclarationDocControl : PrilaDex.Documents.UI.DocumentTabControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Standard constructor
        /// </summary>
        public ZusDeclarationDocControl()
        {
            // Required for Windows.Forms Class Composition Designer support
            InitializeComponent();

            // Gives the base class the dimension GUID it treats as the read-only feature
            // indicator.
            this.ReadOnlyFeatureIndicator = DocumentsHierarchy.Dimensions.Anonymized.Guid;

            //Details page        
            PageZusDeclarationDocDetailsControl detailsPage = new PageZusDeclarationDocDetailsControl();
            detailsPage.Dock = System.Windows.Forms.DockStyle.Fill;
            // Relies on the base control already having a first tab page.
            tabControl1.TabPages[0].Controls.Add(detailsPage);
            // Lets the tab scroll rather than shrink the details page below its minimum.
            tabControl1.TabPages[0].AutoScrollMinSize = (detailsPage as ViewLayer.CustomPage).MinimumSize;

            //Attachements page
            TabPage pageAttach = new TabPage(DisplayResource.PageAttachments);
            // A local variable is enough here because nothing outside the constructor touches this
            // control again, and its content-type lists are left untouched.
            PageDocAttachmentsControl attachments = new PageDocAttachmentsControl();            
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
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // components stays null because InitializeComponent never assigns it, so this
                // guard skips the call.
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
            this.Name = "ZusDeclarationDocControl";
            this.ResumeLayout(false);
        }
        #endregion
    }
}

/*
 * Builds a tabbed editor for own-order documents by docking a details page into the base class's
 * first tab and appending attachments, links, subjects, linked-documents and history tabs at
 * indices 1 to 5. Each appended page except history has two handlers on its operation-check event,
 * the service provider's permission check and then the base CheckReadonly. The attachments field
 * links the constructor to OnDocumentSet. The constructor fixes that field's single-instance list,
 * and OnDocumentSet rebuilds its edit and delete lock lists so OriginalDocument and DocumentData
 * attachments cannot be changed or removed.
 */
using PrilaDex.Documents.UI;
using PrilaDex.DocumentsRepository;
namespace PrilaDex.DocumentsSystem.UI.Controls;

public class OwnOrderDocControl : DocumentTabControl
{
    /// <summary>
    /// Held as a field because OnDocumentSet updates this control's lock lists after construction.
    /// </summary>
    private PageDocAttachmentsControl attachments;
    private System.ComponentModel.IContainer components;

    public OwnOrderDocControl()
    {
        this.components = null;
        InitializeComponent();
        // Set ahead of handler wiring, so the read-only check has its indicator from the first
        // operation on any page.
        base.ReadOnlyFeatureIndicator = DocumentsHierarchy.Dimensions.Anonymized.Guid;
        PageOwnOrderDocDetailsControl pageOwnOrderDocDetailsControl = new PageOwnOrderDocDetailsControl();
        pageOwnOrderDocDetailsControl.Dock = System.Windows.Forms.DockStyle.Fill;
        // Relies on the base tab control already having a page at index 0; otherwise this line
        // throws ArgumentOutOfRangeException.
        this.tabControl1.TabPages[0].Controls.Add(pageOwnOrderDocDetailsControl);
        // Matching AutoScrollMinSize to the details control's MinimumSize gives the tab scroll
        // bars instead of letting Fill docking shrink the control too far.
        this.tabControl1.TabPages[0].AutoScrollMinSize = pageOwnOrderDocDetailsControl.MinimumSize;

        System.Windows.Forms.TabPage page2 = new System.Windows.Forms.TabPage(DisplayResource.PageAttachments);
        attachments = new PageDocAttachmentsControl();
        // Cleared so the list ends up with exactly the four content types added next.
        attachments.SingleInstanceLockedContentTypes.Clear();
        attachments.SingleInstanceLockedContentTypes.Add(DocumentsHierarchy.Dictionaries.AttachmentContentTypes.Elements.OriginalDocument.Guid);
        attachments.SingleInstanceLockedContentTypes.Add(PrilaDex.Documents.PredefinedResources.Dictionaries.AttachmentContentTypes.Elements.DocumentData.Guid);
        attachments.SingleInstanceLockedContentTypes.Add(DocumentsHierarchy.Dictionaries.AttachmentContentTypes.Elements.AccountingData.Guid);
        attachments.SingleInstanceLockedContentTypes.Add(PrilaDex.Documents.PredefinedResources.Dictionaries.AttachmentContentTypes.Elements.DocumentVisualisation.Guid);
        attachments.Dock = System.Windows.Forms.DockStyle.Fill;
        // Subscription order is invocation order, so the service provider's permission check runs
        // before CheckReadonly.
        attachments.CheckDocumentOperationPermissions += PrilaDex.DocumentsSystem.Services.DocumentsSystemServiceProvider.PerformPermissionsCheck;
        attachments.CheckDocumentOperationPermissions += base.CheckReadonly;
        page2.Controls.Add(attachments);
        this.tabControl1.TabPages.Add(page2);

        System.Windows.Forms.TabPage page3 = new System.Windows.Forms.TabPage(DisplayResource.PageLinks);
        PrilaDex.Documents.UI.PageDocLinksControl pageDocLinksControl = new PrilaDex.Documents.UI.PageDocLinksControl();
        pageDocLinksControl.Dock = System.Windows.Forms.DockStyle.Fill;
        pageDocLinksControl.CheckDocumentOperationPermissions += PrilaDex.DocumentsSystem.Services.DocumentsSystemServiceProvider.PerformPermissionsCheck;
        pageDocLinksControl.CheckDocumentOperationPermissions += base.CheckReadonly;
        page3.Controls.Add(pageDocLinksControl);
        this.tabControl1.TabPages.Add(page3);

        // Subjects page at tab index 3, checked the same way as attachments and links.
        System.Windows.Forms.TabPage page4 = new System.Windows.Forms.TabPage(DisplayResource.PageSubjects);
        PageDocSubjectsControl pageDocSubjectsControl = new PageDocSubjectsControl();
        pageDocSubjectsControl.Dock = System.Windows.Forms.DockStyle.Fill;
        pageDocSubjectsControl.CheckDocumentOperationPermissions += PrilaDex.DocumentsSystem.Services.DocumentsSystemServiceProvider.PerformPermissionsCheck;
        pageDocSubjectsControl.CheckDocumentOperationPermissions += base.CheckReadonly;
        page4.Controls.Add(pageDocSubjectsControl);
        this.tabControl1.TabPages.Add(page4);

        // Tab position follows the Add calls, not the variable names, so this page comes at index
        // 4, before history.
        System.Windows.Forms.TabPage page6 = new System.Windows.Forms.TabPage(DisplayResource.PageLinkedDocs);
        PageDocSubDocsControl pageDocSubDocsControl = new PageDocSubDocsControl();
        pageDocSubDocsControl.Dock = System.Windows.Forms.DockStyle.Fill;
        pageDocSubDocsControl.CheckDocumentOperationPermissions += PrilaDex.DocumentsSystem.Services.DocumentsSystemServiceProvider.PerformPermissionsCheck;
        pageDocSubDocsControl.CheckDocumentOperationPermissions += base.CheckReadonly;
        page6.Controls.Add(pageDocSubDocsControl);
        this.tabControl1.TabPages.Add(page6);

        // History is appended last, at index 5, and has no permission handlers.
        System.Windows.Forms.TabPage page5 = new System.Windows.Forms.TabPage(DisplayResource.PageDocHistory);
        PrilaDex.Documents.UI.DocumentHistoryControl documentHistoryControl = new PrilaDex.Documents.UI.DocumentHistoryControl();
        documentHistoryControl.Dock = System.Windows.Forms.DockStyle.Fill;
        page5.Controls.Add(documentHistoryControl);
        this.tabControl1.TabPages.Add(page5);
    }

    public override void OnDocumentSet()
    {
        // Clearing before adding keeps each call's result independent of earlier calls.
        attachments.EditLockedContentTypes.Clear();
        attachments.DeleteLockedContentTypes.Clear();
        // Both lists finish with the same two entries: OriginalDocument and DocumentData.
        attachments.DeleteLockedContentTypes.Add(DocumentsHierarchy.Dictionaries.AttachmentContentTypes.Elements.OriginalDocument.Guid);
        attachments.EditLockedContentTypes.Add(DocumentsHierarchy.Dictionaries.AttachmentContentTypes.Elements.OriginalDocument.Guid);
        attachments.DeleteLockedContentTypes.Add(PrilaDex.Documents.PredefinedResources.Dictionaries.AttachmentContentTypes.Elements.DocumentData.Guid);
        attachments.EditLockedContentTypes.Add(PrilaDex.Documents.PredefinedResources.Dictionaries.AttachmentContentTypes.Elements.DocumentData.Guid);
    }

    protected override void Dispose(bool disposing)
    {
        // Releases components only on explicit disposal. base.Dispose(disposing) then disposes the
        // tab pages' child controls.
        if (disposing && (components != null))
        {
            components.Dispose();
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
        // 
        // SalesDocControl
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.Name = "SalesDocControl";
        this.ResumeLayout(false);

    }
    #endregion
}

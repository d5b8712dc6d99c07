/*
 * Builds a tabbed editor that docks a details page into the base class's first tab and appends
 * attachments, links, subjects, linked-documents and history tabs at indices 1 to 5. The
 * attachments, links, subjects and linked-documents pages each run two handlers on their
 * operation-check event, the service provider's permission check and then the base CheckReadonly.
 * The history page has none. The attachments control is kept in a field because OnDocumentSet
 * rebuilds its edit and delete lock lists. Those lists always end with OriginalDocument and
 * DocumentData, whatever the document's state.
 */
using PrilaDex.Documents.UI;
using PrilaDex.DocumentsRepository;
namespace PrilaDex.DocumentsSystem.UI.Controls;

public class UniversalDocControl : DocumentTabControl
{
    /// <summary>
    /// Retained so OnDocumentSet can modify this attachments control's lock lists after
    /// construction.
    /// </summary>
    private PageDocAttachmentsControl attachments;
    private System.ComponentModel.IContainer components;

    public UniversalDocControl()
    {
        this.components = null;
        InitializeComponent();
        // Assigned before the handler subscriptions below, so the read-only check has its
        // indicator in place from the start.
        base.ReadOnlyFeatureIndicator = DocumentsHierarchy.Dimensions.Anonymized.Guid;
        PageUniversalDocDetailsControl pageUniversalDocDetailsControl = new PageUniversalDocDetailsControl();
        pageUniversalDocDetailsControl.Dock = System.Windows.Forms.DockStyle.Fill;

        // Assumes the base tab control already contains a page at index 0; an empty TabPages
        // collection makes this throw ArgumentOutOfRangeException.
        this.tabControl1.TabPages[0].Controls.Add(pageUniversalDocDetailsControl);
        // With Fill docking, copying MinimumSize here gives the first tab scroll bars instead of
        // shrinking the details control below that size.
        this.tabControl1.TabPages[0].AutoScrollMinSize = pageUniversalDocDetailsControl.MinimumSize;

        System.Windows.Forms.TabPage page2 = new System.Windows.Forms.TabPage(DisplayResource.PageAttachments);
        attachments = new PageDocAttachmentsControl();
        // Clears whatever the control started with, so exactly the four types below remain.
        attachments.SingleInstanceLockedContentTypes.Clear();
        attachments.SingleInstanceLockedContentTypes.Add(DocumentsHierarchy.Dictionaries.AttachmentContentTypes.Elements.OriginalDocument.Guid);
        attachments.SingleInstanceLockedContentTypes.Add(PrilaDex.Documents.PredefinedResources.Dictionaries.AttachmentContentTypes.Elements.DocumentData.Guid);
        attachments.SingleInstanceLockedContentTypes.Add(DocumentsHierarchy.Dictionaries.AttachmentContentTypes.Elements.AccountingData.Guid);
        attachments.SingleInstanceLockedContentTypes.Add(PrilaDex.Documents.PredefinedResources.Dictionaries.AttachmentContentTypes.Elements.DocumentVisualisation.Guid);
        attachments.Dock = System.Windows.Forms.DockStyle.Fill;
        // Invoked in subscription order: the permission check first, then CheckReadonly.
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

        // Subjects page, tab index 3, with the same pair of checks.
        System.Windows.Forms.TabPage page4 = new System.Windows.Forms.TabPage(DisplayResource.PageSubjects);
        PageDocSubjectsControl pageDocSubjectsControl = new PageDocSubjectsControl();
        pageDocSubjectsControl.Dock = System.Windows.Forms.DockStyle.Fill;
        pageDocSubjectsControl.CheckDocumentOperationPermissions += PrilaDex.DocumentsSystem.Services.DocumentsSystemServiceProvider.PerformPermissionsCheck;
        pageDocSubjectsControl.CheckDocumentOperationPermissions += base.CheckReadonly;
        page4.Controls.Add(pageDocSubjectsControl);
        this.tabControl1.TabPages.Add(page4);

        // Despite its name, page6 is added before page5, so linked documents take index 4 and
        // history index 5.
        System.Windows.Forms.TabPage page6 = new System.Windows.Forms.TabPage(DisplayResource.PageLinkedDocs);
        PageDocSubDocsControl pageDocSubDocsControl = new PageDocSubDocsControl();
        pageDocSubDocsControl.Dock = System.Windows.Forms.DockStyle.Fill;
        pageDocSubDocsControl.CheckDocumentOperationPermissions += PrilaDex.DocumentsSystem.Services.DocumentsSystemServiceProvider.PerformPermissionsCheck;
        pageDocSubDocsControl.CheckDocumentOperationPermissions += base.CheckReadonly;
        page6.Controls.Add(pageDocSubDocsControl);
        this.tabControl1.TabPages.Add(page6);

        // The history tab is added last and has no permission handlers.
        System.Windows.Forms.TabPage page5 = new System.Windows.Forms.TabPage(DisplayResource.PageDocHistory);
        PrilaDex.Documents.UI.DocumentHistoryControl documentHistoryControl = new PrilaDex.Documents.UI.DocumentHistoryControl();
        documentHistoryControl.Dock = System.Windows.Forms.DockStyle.Fill;
        page5.Controls.Add(documentHistoryControl);
        this.tabControl1.TabPages.Add(page5);
    }

    public override void OnDocumentSet()
    {
        // Resetting both lists first makes each call's result depend only on the additions below,
        // not on any earlier call.
        attachments.EditLockedContentTypes.Clear();
        attachments.DeleteLockedContentTypes.Clear();
        // Each list ends with two entries, OriginalDocument and DocumentData, on every call.
        attachments.DeleteLockedContentTypes.Add(DocumentsHierarchy.Dictionaries.AttachmentContentTypes.Elements.OriginalDocument.Guid);
        attachments.EditLockedContentTypes.Add(DocumentsHierarchy.Dictionaries.AttachmentContentTypes.Elements.OriginalDocument.Guid);
        attachments.DeleteLockedContentTypes.Add(PrilaDex.Documents.PredefinedResources.Dictionaries.AttachmentContentTypes.Elements.DocumentData.Guid);
        attachments.EditLockedContentTypes.Add(PrilaDex.Documents.PredefinedResources.Dictionaries.AttachmentContentTypes.Elements.DocumentData.Guid);
    }

    protected override void Dispose(bool disposing)
    {
        // Only an explicit Dispose (disposing true) releases components. The base call then
        // disposes the child controls on the tab pages.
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
        // ZusDeclarationDocControl
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.Name = "ZusDeclarationDocControl";
        this.ResumeLayout(false);

    }
    #endregion
}

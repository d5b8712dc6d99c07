/*
 * Builds a tabbed editor by putting a details page in the base class's first tab and appending
 * attachments, links and history tabs, so the tabs sit at indices 0 to 3 in that order. The
 * attachments and links pages send their operation checks through the service provider's
 * permission check and then the base read-only check. The attachments control is held in a field
 * because OnDocumentSet rebuilds its edit and delete lock lists each time it runs.
 */
using PrilaDex.Documents.UI;
using PrilaDex.DocumentsRepository;
namespace PrilaDex.DocumentsSystem.UI.Controls;

public class ArchiveDocControl : DocumentTabControl
{
    /// <summary>
    /// Kept as a field so OnDocumentSet can reach the same attachments control after the
    /// constructor has built it.
    /// </summary>
    private PageDocAttachmentsControl attachments;
    private System.ComponentModel.IContainer components;

    public ArchiveDocControl()
    {
        this.components = null;
        InitializeComponent();
        // Set before any page is wired, so the read-only indicator is already in place when
        // CheckReadonly is first invoked.
        base.ReadOnlyFeatureIndicator = DocumentsHierarchy.Dimensions.Anonymized.Guid;
        PageArchiveDocDetailsControl pageArchiveDocDetailsControl = new PageArchiveDocDetailsControl();
        pageArchiveDocDetailsControl.Dock = System.Windows.Forms.DockStyle.Fill;
        // TabPages[0] must already exist on the base tab control, otherwise this indexer throws
        // ArgumentOutOfRangeException.
        this.tabControl1.TabPages[0].Controls.Add(pageArchiveDocDetailsControl);
        // With the details control docked to Fill, this minimum scroll size makes the tab page
        // show scroll bars instead of shrinking the control below its MinimumSize.
        this.tabControl1.TabPages[0].AutoScrollMinSize = pageArchiveDocDetailsControl.MinimumSize;

        System.Windows.Forms.TabPage page2 = new System.Windows.Forms.TabPage(DisplayResource.PageAttachments);
        attachments = new PageDocAttachmentsControl();
        // Clearing first drops any entries the attachments control put there itself, leaving
        // exactly the four types added below.
        attachments.SingleInstanceLockedContentTypes.Clear();
        attachments.SingleInstanceLockedContentTypes.Add(DocumentsHierarchy.Dictionaries.AttachmentContentTypes.Elements.OriginalDocument.Guid);
        attachments.SingleInstanceLockedContentTypes.Add(PrilaDex.Documents.PredefinedResources.Dictionaries.AttachmentContentTypes.Elements.DocumentData.Guid);
        attachments.SingleInstanceLockedContentTypes.Add(DocumentsHierarchy.Dictionaries.AttachmentContentTypes.Elements.AccountingData.Guid);
        attachments.SingleInstanceLockedContentTypes.Add(PrilaDex.Documents.PredefinedResources.Dictionaries.AttachmentContentTypes.Elements.DocumentVisualisation.Guid);
        attachments.Dock = System.Windows.Forms.DockStyle.Fill;
        // Handlers on a multicast event run in subscription order, so the permission check runs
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

        // The history page gets no permission handlers.
        System.Windows.Forms.TabPage page5 = new System.Windows.Forms.TabPage(DisplayResource.PageDocHistory);
        PrilaDex.Documents.UI.DocumentHistoryControl documentHistoryControl = new PrilaDex.Documents.UI.DocumentHistoryControl();
        documentHistoryControl.Dock = System.Windows.Forms.DockStyle.Fill;
        page5.Controls.Add(documentHistoryControl);
        this.tabControl1.TabPages.Add(page5);
    }

    public override void OnDocumentSet()
    {
        // Both lists are emptied before the locks are re-added, so each call starts fresh instead
        // of keeping entries from an earlier call.
        attachments.EditLockedContentTypes.Clear();
        attachments.DeleteLockedContentTypes.Clear();
        attachments.DeleteLockedContentTypes.Add(DocumentsHierarchy.Dictionaries.AttachmentContentTypes.Elements.OriginalDocument.Guid);
        attachments.EditLockedContentTypes.Add(DocumentsHierarchy.Dictionaries.AttachmentContentTypes.Elements.OriginalDocument.Guid);
        attachments.DeleteLockedContentTypes.Add(PrilaDex.Documents.PredefinedResources.Dictionaries.AttachmentContentTypes.Elements.DocumentData.Guid);
        attachments.EditLockedContentTypes.Add(PrilaDex.Documents.PredefinedResources.Dictionaries.AttachmentContentTypes.Elements.DocumentData.Guid);
    }

    protected override void Dispose(bool disposing)
    {
        // Managed components are released only on an explicit Dispose call (disposing true), never
        // from a finalizer. base.Dispose then disposes the child controls added to the tab pages.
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

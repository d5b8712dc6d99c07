/*
 * Builds a tabbed editor whose first tab, taken from the base class, holds a foreign-order details
 * page. The constructor then appends attachments, links, subjects, linked-documents and history
 * tabs, giving indices 0 to 5. Every appended page except history sends its operation checks to
 * the service provider's permission check and then to the base CheckReadonly. Edit and delete
 * locks on attachment content types are not set in the constructor. OnDocumentSet rebuilds them on
 * the stored attachments control, so OriginalDocument and DocumentData attachments stay locked
 * each time it runs.
 */
using PrilaDex.Documents.UI;
using PrilaDex.DocumentsRepository;

namespace PrilaDex.DocumentsSystem.UI.Controls;

public class ForeignOrderDocControl : DocumentTabControl
{
    /// <summary>
    /// Stored so OnDocumentSet can reset the lock lists of this same attachments control.
    /// </summary>
    private PageDocAttachmentsControl attachments;
    private System.ComponentModel.IContainer components;

    public ForeignOrderDocControl()
    {
        this.components = null;
        InitializeComponent();
        // Assigned before the page handlers are subscribed, so CheckReadonly already sees this
        // indicator on its first call.
        base.ReadOnlyFeatureIndicator = DocumentsHierarchy.Dimensions.Anonymized.Guid;
        PageForeignOrderDocDetailsControl pageForeignOrderDocDetailsControl = new PageForeignOrderDocDetailsControl();
        pageForeignOrderDocDetailsControl.Dock = System.Windows.Forms.DockStyle.Fill;
        // Assumes the base tab control already has a first page; if TabPages is empty, index 0
        // throws ArgumentOutOfRangeException.
        this.tabControl1.TabPages[0].Controls.Add(pageForeignOrderDocDetailsControl);
        // Lets the first tab scroll once it gets smaller than the details control's MinimumSize,
        // because Fill docking alone would squeeze the control.
        this.tabControl1.TabPages[0].AutoScrollMinSize = pageForeignOrderDocDetailsControl.MinimumSize;

        System.Windows.Forms.TabPage page2 = new System.Windows.Forms.TabPage(DisplayResource.PageAttachments);
        attachments = new PageDocAttachmentsControl();
        // After the clear, the set holds exactly the four content types below, whatever the
        // control had by default.
        attachments.SingleInstanceLockedContentTypes.Clear();
        attachments.SingleInstanceLockedContentTypes.Add(DocumentsHierarchy.Dictionaries.AttachmentContentTypes.Elements.OriginalDocument.Guid);
        attachments.SingleInstanceLockedContentTypes.Add(PrilaDex.Documents.PredefinedResources.Dictionaries.AttachmentContentTypes.Elements.DocumentData.Guid);
        attachments.SingleInstanceLockedContentTypes.Add(DocumentsHierarchy.Dictionaries.AttachmentContentTypes.Elements.AccountingData.Guid);
        attachments.SingleInstanceLockedContentTypes.Add(PrilaDex.Documents.PredefinedResources.Dictionaries.AttachmentContentTypes.Elements.DocumentVisualisation.Guid);
        attachments.Dock = System.Windows.Forms.DockStyle.Fill;
        // Both handlers are invoked in the order they were added: the service provider's check
        // first, then CheckReadonly.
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

        // Subjects page, tab index 3, gets the same two checks as the other editable pages.
        System.Windows.Forms.TabPage page4 = new System.Windows.Forms.TabPage(DisplayResource.PageSubjects);
        PageDocSubjectsControl pageDocSubjectsControl = new PageDocSubjectsControl();
        pageDocSubjectsControl.Dock = System.Windows.Forms.DockStyle.Fill;
        pageDocSubjectsControl.CheckDocumentOperationPermissions += PrilaDex.DocumentsSystem.Services.DocumentsSystemServiceProvider.PerformPermissionsCheck;
        pageDocSubjectsControl.CheckDocumentOperationPermissions += base.CheckReadonly;
        page4.Controls.Add(pageDocSubjectsControl);
        this.tabControl1.TabPages.Add(page4);

        // The variable names page6 and page5 do not decide the order. The Add calls do, so linked
        // documents land at index 4 and history at index 5.
        System.Windows.Forms.TabPage page6 = new System.Windows.Forms.TabPage(DisplayResource.PageLinkedDocs);
        PageDocSubDocsControl pageDocSubDocsControl = new PageDocSubDocsControl();
        pageDocSubDocsControl.Dock = System.Windows.Forms.DockStyle.Fill;
        pageDocSubDocsControl.CheckDocumentOperationPermissions += PrilaDex.DocumentsSystem.Services.DocumentsSystemServiceProvider.PerformPermissionsCheck;
        pageDocSubDocsControl.CheckDocumentOperationPermissions += base.CheckReadonly;
        page6.Controls.Add(pageDocSubDocsControl);
        this.tabControl1.TabPages.Add(page6);

        // History is the only appended page with no permission handlers.
        System.Windows.Forms.TabPage page5 = new System.Windows.Forms.TabPage(DisplayResource.PageDocHistory);
        PrilaDex.Documents.UI.DocumentHistoryControl documentHistoryControl = new PrilaDex.Documents.UI.DocumentHistoryControl();
        documentHistoryControl.Dock = System.Windows.Forms.DockStyle.Fill;
        page5.Controls.Add(documentHistoryControl);
        this.tabControl1.TabPages.Add(page5);
    }

    public override void OnDocumentSet()
    {
        // Emptying both lists first keeps one call's locks from piling on top of the previous
        // call's.
        attachments.EditLockedContentTypes.Clear();
        attachments.DeleteLockedContentTypes.Clear();
        // After this method runs, each list holds OriginalDocument and DocumentData, two entries
        // in all.
        attachments.DeleteLockedContentTypes.Add(DocumentsHierarchy.Dictionaries.AttachmentContentTypes.Elements.OriginalDocument.Guid);
        attachments.EditLockedContentTypes.Add(DocumentsHierarchy.Dictionaries.AttachmentContentTypes.Elements.OriginalDocument.Guid);
        attachments.DeleteLockedContentTypes.Add(PrilaDex.Documents.PredefinedResources.Dictionaries.AttachmentContentTypes.Elements.DocumentData.Guid);
        attachments.EditLockedContentTypes.Add(PrilaDex.Documents.PredefinedResources.Dictionaries.AttachmentContentTypes.Elements.DocumentData.Guid);
    }

    protected override void Dispose(bool disposing)
    {
        // components is only disposed when disposing is true. The base call afterwards disposes
        // the child controls inside the tab pages.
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

/*
 * Builds a tabbed editor for purchase documents by docking a details page into the base class's
 * first tab and adding attachments, links, subjects, linked-documents and history tabs at indices
 * 1 to 5. The history tab has no check handlers. The attachments, links, subjects and
 * linked-documents tabs each send their operation checks to the service provider's permission
 * check and then to the base CheckReadonly. OnDocumentSet reads the purchase document's internal
 * state and rebuilds the attachments control's edit and delete lock lists from it.
 * OriginalDocument and DocumentData are always locked, and AccountingData is locked as well when
 * the status is FKBuffer or AccountPosted.
 */
using PrilaDex.Documents;
using PrilaDex.Documents.UI;
using PrilaDex.DocumentsRepository.BO;
using PrilaDex.DocumentsRepository;

namespace PrilaDex.DocumentsSystem.UI.Controls;

public class PurchaseDocControl : DocumentTabControl
{
    /// <summary>
    /// The field lets OnDocumentSet adjust the locks of the attachments control built in the
    /// constructor.
    /// </summary>
    private PageDocAttachmentsControl attachments;
    private System.ComponentModel.IContainer components;

    public PurchaseDocControl()
    {
        this.components = null;
        InitializeComponent();
        // Assigned before any handler is wired, so CheckReadonly sees this indicator from its
        // first call.
        base.ReadOnlyFeatureIndicator = DocumentsHierarchy.Dimensions.Anonymized.Guid;
        PagePurchaseDocDetailsControl pagePurchaseDocDetailsControl = new PagePurchaseDocDetailsControl();
        pagePurchaseDocDetailsControl.Dock = System.Windows.Forms.DockStyle.Fill;
        // Requires an existing first page on the base tab control; if there is none, index 0
        // throws ArgumentOutOfRangeException.
        this.tabControl1.TabPages[0].Controls.Add(pagePurchaseDocDetailsControl);
        // Keeps the details control at its MinimumSize inside the tab and scrolls the page instead
        // of shrinking the control.
        this.tabControl1.TabPages[0].AutoScrollMinSize = pagePurchaseDocDetailsControl.MinimumSize;

        System.Windows.Forms.TabPage page2 = new System.Windows.Forms.TabPage(DisplayResource.PageAttachments);
        attachments = new PageDocAttachmentsControl();
        // After clearing, the single-instance set holds only the four content types added below.
        attachments.SingleInstanceLockedContentTypes.Clear();
        attachments.SingleInstanceLockedContentTypes.Add(DocumentsHierarchy.Dictionaries.AttachmentContentTypes.Elements.OriginalDocument.Guid);
        attachments.SingleInstanceLockedContentTypes.Add(PrilaDex.Documents.PredefinedResources.Dictionaries.AttachmentContentTypes.Elements.DocumentData.Guid);
        attachments.SingleInstanceLockedContentTypes.Add(DocumentsHierarchy.Dictionaries.AttachmentContentTypes.Elements.AccountingData.Guid);
        attachments.SingleInstanceLockedContentTypes.Add(PrilaDex.Documents.PredefinedResources.Dictionaries.AttachmentContentTypes.Elements.DocumentVisualisation.Guid);
        attachments.Dock = System.Windows.Forms.DockStyle.Fill;
        page2.Controls.Add(attachments);
        // Subscribing after the control is placed on its page makes no difference, because the
        // handlers run only when an operation is checked, in subscription order.
        attachments.CheckDocumentOperationPermissions += PrilaDex.DocumentsSystem.Services.DocumentsSystemServiceProvider.PerformPermissionsCheck;
        attachments.CheckDocumentOperationPermissions += base.CheckReadonly;

        this.tabControl1.TabPages.Add(page2);

        System.Windows.Forms.TabPage page3 = new System.Windows.Forms.TabPage(DisplayResource.PageLinks);
        PrilaDex.Documents.UI.PageDocLinksControl pageDocLinksControl = new PrilaDex.Documents.UI.PageDocLinksControl();
        pageDocLinksControl.Dock = System.Windows.Forms.DockStyle.Fill;
        page3.Controls.Add(pageDocLinksControl);
        // The service provider's permission check runs first and CheckReadonly second, as on every
        // other checked page.
        pageDocLinksControl.CheckDocumentOperationPermissions += PrilaDex.DocumentsSystem.Services.DocumentsSystemServiceProvider.PerformPermissionsCheck;
        pageDocLinksControl.CheckDocumentOperationPermissions += base.CheckReadonly;
        this.tabControl1.TabPages.Add(page3);

        System.Windows.Forms.TabPage page4 = new System.Windows.Forms.TabPage(DisplayResource.PageSubjects);
        PageDocSubjectsControl pageDocSubjectsControl = new PageDocSubjectsControl();
        pageDocSubjectsControl.Dock = System.Windows.Forms.DockStyle.Fill;
        pageDocSubjectsControl.CheckDocumentOperationPermissions += PrilaDex.DocumentsSystem.Services.DocumentsSystemServiceProvider.PerformPermissionsCheck;
        pageDocSubjectsControl.CheckDocumentOperationPermissions += base.CheckReadonly;
        page4.Controls.Add(pageDocSubjectsControl);
        this.tabControl1.TabPages.Add(page4);

        // The Add order, not the names page6 and page5, places linked documents at index 4 and
        // history at index 5.
        System.Windows.Forms.TabPage page6 = new System.Windows.Forms.TabPage(DisplayResource.PageLinkedDocs);
        PageDocSubDocsControl pageDocSubDocsControl = new PageDocSubDocsControl();
        pageDocSubDocsControl.Dock = System.Windows.Forms.DockStyle.Fill;
        pageDocSubDocsControl.CheckDocumentOperationPermissions += PrilaDex.DocumentsSystem.Services.DocumentsSystemServiceProvider.PerformPermissionsCheck;
        pageDocSubDocsControl.CheckDocumentOperationPermissions += base.CheckReadonly;
        page6.Controls.Add(pageDocSubDocsControl);
        this.tabControl1.TabPages.Add(page6);

        // History is the only page added without permission handlers.
        System.Windows.Forms.TabPage page5 = new System.Windows.Forms.TabPage(DisplayResource.PageDocHistory);
        PrilaDex.Documents.UI.DocumentHistoryControl documentHistoryControl = new PrilaDex.Documents.UI.DocumentHistoryControl();
        documentHistoryControl.Dock = System.Windows.Forms.DockStyle.Fill;
        page5.Controls.Add(documentHistoryControl);
        this.tabControl1.TabPages.Add(page5);
    }

    public override void OnDocumentSet()
    {
        // Both lists are reset on every call, so an AccountingData lock left by a document in a
        // locking status does not carry over to the next document.
        attachments.EditLockedContentTypes.Clear();
        attachments.DeleteLockedContentTypes.Clear();
        // For a document that is not an IPurchaseDocument, the as-cast gives null, and reading
        // InternalStateId on the next line throws NullReferenceException.
        IPurchaseDocument purchaseDocument = base.Document as IPurchaseDocument;

        // Only the two statuses FKBuffer and AccountPosted add the AccountingData lock. For
        // example, a document in AccountPosted ends with three entries in each list, while one in
        // any other status ends with two.
        if (purchaseDocument.InternalStateId.GuidId == PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Statuses.Elements.FKBuffer.Guid ||
            purchaseDocument.InternalStateId.GuidId == PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.Statuses.Elements.AccountPosted.Guid)
        {
            attachments.DeleteLockedContentTypes.Add(PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.AttachmentContentTypes.Elements.AccountingData.Guid);
            attachments.EditLockedContentTypes.Add(PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries.AttachmentContentTypes.Elements.AccountingData.Guid);

        }
        // These two locks are added whatever the status.
        attachments.DeleteLockedContentTypes.Add(DocumentsHierarchy.Dictionaries.AttachmentContentTypes.Elements.OriginalDocument.Guid);
        attachments.EditLockedContentTypes.Add(DocumentsHierarchy.Dictionaries.AttachmentContentTypes.Elements.OriginalDocument.Guid);
        attachments.DeleteLockedContentTypes.Add(PrilaDex.Documents.PredefinedResources.Dictionaries.AttachmentContentTypes.Elements.DocumentData.Guid);
        attachments.EditLockedContentTypes.Add(PrilaDex.Documents.PredefinedResources.Dictionaries.AttachmentContentTypes.Elements.DocumentData.Guid);
    }

    protected override void Dispose(bool disposing)
    {
        // components is disposed only when disposing is true. base.Dispose(disposing) then
        // disposes the controls placed on the tab pages.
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
    }
    #endregion
}

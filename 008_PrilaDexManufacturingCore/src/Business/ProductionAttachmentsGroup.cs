/*
 * Maps a named attachment group to table MF.ProductionAttachmentsGroup. Each group belongs to one
 * ProductionGroupType and is the parent end of five one-to-many associations, one for each kind of
 * attachment row: order, order operation, receipt, receipt operation and operation. XPO fills each
 * collection lazily from rows on the other side that point back through the same association name.
 */
using DevExpress.Xpo;

namespace PrilaDex.Manufacturing.Core.Business
{
    [Persistent("MF.ProductionAttachmentsGroup")]
    public class ProductionAttachmentsGroup : XPBaseObject
    {
        int fID;
        ProductionGroupType fGroupTypID;
        string fGroupDescription;

        public ProductionAttachmentsGroup(Session session) : base(session) { }

        public override void AfterConstruction() { base.AfterConstruction(); }

        [Key(true)]
        public int ID { set { SetPropertyValue<int>("ID", ref fID, value); } get { return fID; } }

        /// <summary>
        /// Many-to-one end paired with ProductionGroupType.ProductionAttachmentsGroups; it holds
        /// the group type object itself, and XPO stores it as a foreign key.
        /// </summary>
        [Association(@"ProductionAttachmentsGroupReferencesProductionGroupType")]
        public ProductionGroupType GroupTypID { get { return fGroupTypID; } set { SetPropertyValue<ProductionGroupType>("GroupTypID", ref fGroupTypID, value); } }

        [Size(50)]
        public string GroupDescription { get { return fGroupDescription; } set { SetPropertyValue<string>("GroupDescription", ref fGroupDescription, value); } }

        /// <summary>
        /// The association names on these collections must match the names declared on the
        /// attachment classes, otherwise XPO cannot pair the two ends.
        /// </summary>
        [Association(@"ProductionOrderOperationAttachmentsReferencesProductionAttachmentsGroup")]
        public XPCollection<ProductionOrderOperationAttachments> ProductionOrderOperationAttachmentsCollection { get { return GetCollection<ProductionOrderOperationAttachments>("ProductionOrderOperationAttachmentsCollection"); } }

        [Association(@"ProductionOrderAttachmentsReferencesProductionAttachmentsGroup")]
        public XPCollection<ProductionOrderAttachments> ProductionOrderAttachmentsCollection { get { return GetCollection<ProductionOrderAttachments>("ProductionOrderAttachmentsCollection"); } }

        [Association(@"ProductionReceiptAttachmentsReferencesProductionAttachmentsGroup")]
        public XPCollection<ProductionReceiptAttachments> ProductionReceiptAttachmentsCollection { get { return GetCollection<ProductionReceiptAttachments>("ProductionReceiptAttachmentsCollection"); } }

        [Association(@"ProductionReceiptOperationAttachmentsReferencesProductionAttachmentsGroup")]
        public XPCollection<ProductionReceiptOperationAttachments> ProductionReceiptOperationAttachmentsCollection { get { return GetCollection<ProductionReceiptOperationAttachments>("ProductionReceiptOperationAttachmentsCollection"); } }

        [Association(@"ProductionOperationAttachmentsReferencesProductionAttachmentsGroup")]
        public XPCollection<ProductionOperationAttachments> ProductionOperationAttachmentsCollection { get { return GetCollection<ProductionOperationAttachments>("ProductionOperationAttachmentsCollection"); } }

    }
}

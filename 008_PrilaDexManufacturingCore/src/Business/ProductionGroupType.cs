/*
 * Lookup table MF.ProductionGroupType that names a kind of attachment group; each type is the
 * parent of the ProductionAttachmentsGroup rows that point to it through GroupTypID.
 */
using DevExpress.Xpo;

namespace PrilaDex.Manufacturing.Core.Business
{
    [Persistent("MF.ProductionGroupType")]
    public class ProductionGroupType : XPBaseObject
    {
        int fID;
        string fGroupTypName;

        public ProductionGroupType(Session session) : base(session) { }

        public override void AfterConstruction() { base.AfterConstruction(); }

        /// <summary>
        /// Key(true) lets XPO generate the ID on first save.
        /// </summary>
        [Key(true)]
        public int ID { set { SetPropertyValue<int>("ID", ref fID, value); } get { return fID; } }

        [Size(150)]
        public string GroupTypName { get { return fGroupTypName; } set { SetPropertyValue<string>("GroupTypName", ref fGroupTypName, value); } }

        [Association(@"ProductionAttachmentsGroupReferencesProductionGroupType")]
        public XPCollection<ProductionAttachmentsGroup> ProductionAttachmentsGroups { get { return GetCollection<ProductionAttachmentsGroup>("ProductionAttachmentsGroups"); } }

    }
}

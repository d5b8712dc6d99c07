/*
 * Maps table MF.ProductionInventoryItemGroup to this class, whose name differs from the table's.
 * Each row is an item group with a code of up to 40 characters, a name and an optional default
 * product label.
 */
using DevExpress.Xpo;

namespace PrilaDex.Manufacturing.Core.Business
{
    [Persistent("MF.ProductionInventoryItemGroup")]
    public class ProductionInventoryItemGroup1 : XPBaseObject
    {
        int fID;
        string fCode;
        string fName;
        ProductionProductLabel fDefaultProductLabelId;

        public ProductionInventoryItemGroup1(Session session) : base(session) { }

        public override void AfterConstruction() { base.AfterConstruction(); }

        [Key(true)]
        public int ID { set { SetPropertyValue<int>("ID", ref fID, value); } get { return fID; } }

        [Size(40)]
        public string Code { get { return fCode; } set { SetPropertyValue<string>("Code", ref fCode, value); } }

        public string Name { get { return fName; } set { SetPropertyValue<string>("Name", ref fName, value); } }

        /// <summary>
        /// Many-to-one end of the association with ProductionProductLabel; the label class must
        /// declare the same association name.
        /// </summary>
        [Association(@"ProductionInventoryItemGroup1ReferencesProductionProductLabel")]
        public ProductionProductLabel DefaultProductLabelId { get { return fDefaultProductLabelId; } set { SetPropertyValue<ProductionProductLabel>("DefaultProductLabelId", ref fDefaultProductLabelId, value); } }

    }
}

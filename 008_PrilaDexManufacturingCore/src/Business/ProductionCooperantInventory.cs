/*
 * Maps table ProductionCooperantInventory in the MF schema. Each row ties a production order, an
 * operation and a contractor from HmContractors together with two dates and a note. Each reference
 * is stored in an explicitly named column through Persistent, and the contractor side is visible
 * from HmContractors.ProductionCooperantInventories.
 */
using System;
using DevExpress.Xpo;

namespace PrilaDex.Manufacturing.Core.Business
{
    [Persistent("MF.ProductionCooperantInventory")]
    public class ProductionCooperantInventory : XPLiteObject
    {
        private int fId;
        private ProductionOrder fOrder;
        private ProductionOperation fOperation;
        private HmContractors fCooperant;
        private DateTime fDateCreate;
        private DateTime fDateReceipt;
        private String fNote;
        public ProductionCooperantInventory(Session session) : base(session) { }
        public override void AfterConstruction() { base.AfterConstruction(); }

        [Key(true)]
        public int Id { get => fId; set => SetPropertyValue<int>("Id", ref fId, value); }


        /// <summary>
        /// Stored in column OrderId rather than in a column named after the property.
        /// </summary>
        [Association(@"ProductionCooperantInventoryReferencesProductionOrder"), Persistent("OrderId")]
        public ProductionOrder Order { get => fOrder; set => SetPropertyValue<ProductionOrder>("Order", ref fOrder, value); }

        [Association(@"ProductionCooperantInventoryReferencesProductionOperation"), Persistent("OperationId")]
        public ProductionOperation Operation { get => fOperation; set => SetPropertyValue<ProductionOperation>("Operation", ref fOperation, value); }


        /// <summary>
        /// Stored in column CooperantId and paired with
        /// HmContractors.ProductionCooperantInventories through the shared association name.
        /// </summary>
        [Association(@"ProductionCooperantInventoryReferencesHmContractors"), Persistent("CooperantId")]
        public HmContractors Cooperant { get => fCooperant; set => SetPropertyValue<HmContractors>("Cooperant", ref fCooperant, value); }

        /// <summary>
        /// Not nullable, so both dates read DateTime.MinValue until they are set.
        /// </summary>
        public DateTime DateCreate { get => fDateCreate; set => SetPropertyValue<DateTime>("DateCreate", ref fDateCreate, value); }

        public DateTime DateReceipt { get => fDateReceipt; set => SetPropertyValue<DateTime>("DateReceipt", ref fDateReceipt, value); }

        public String Note { get => fNote; set => SetPropertyValue<String>("Note", ref fNote, value); }
    }
}

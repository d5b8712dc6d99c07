/*
 * Maps table ProductionCooperantSettings in the MF schema; each row links one ProductionOperation
 * to one contractor. Both references live in named columns, and the contractor side shows up in
 * HmContractors.ProductionCooperantSettingsCollection.
 */
using DevExpress.Xpo;

namespace PrilaDex.Manufacturing.Core.Business
{
    [Persistent("MF.ProductionCooperantSettings")]
    public class ProductionCooperantSettings : XPLiteObject
    {
        private int fId;
        private ProductionOperation fOperation;
        private HmContractors fCooperant;
        
        public ProductionCooperantSettings(Session session) : base(session) { }
        public override void AfterConstruction() { base.AfterConstruction(); }

        [Key(true)]
        public int Id { get => fId; set => SetPropertyValue<int>("Id", ref fId, value); }


        /// <summary>
        /// Stored in column OperationId through the
        /// ProductionCooperantSettingsReferencesProductionOperation association.
        /// </summary>
        [Association(@"ProductionCooperantSettingsReferencesProductionOperation"), Persistent("OperationId")]
        public ProductionOperation Operation { get => fOperation; set => SetPropertyValue<ProductionOperation>("Operation", ref fOperation, value); }


        /// <summary>
        /// Stored in column CooperantId and paired by association name with the collection on
        /// HmContractors.
        /// </summary>
        [Association(@"ProductionCooperantSettingsReferencesHmContractors"), Persistent("CooperantId")]
        public HmContractors Cooperant { get => fCooperant; set => SetPropertyValue<HmContractors>("Cooperant", ref fCooperant, value); }


    }
}

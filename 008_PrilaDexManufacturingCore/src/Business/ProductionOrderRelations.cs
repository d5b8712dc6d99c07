/*
 * One directed dependency between two production order operations: Predecesor is the step that
 * comes first and OperationLine the step that depends on it. Each reference pairs with an
 * aggregated collection on ProductionOrderOperation, so deleting either operation deletes the
 * link. Delay and Direction are stored as given and are not interpreted here.
 */
using DevExpress.Xpo;
using PrilaDex.Manufacturing.Core.Enums;

namespace PrilaDex.Manufacturing.Core.Business
{
    [DeferredDeletion(false)]
    public class ProductionOrderRelations : XPCustomObject
    {
        

        #region members
        int fID;
        private ProductionOrderOperation fPredecesor;
        private ProductionOrderOperation fOperationLine;
        private decimal fDelay;
        private OperationRelationType fDirection;
        #endregion Members
        #region Constructors

        public ProductionOrderRelations(Session session)
            : base(session)
        {
        }

        public override void AfterConstruction()
        {
            base.AfterConstruction();
        }
        #endregion
        #region Properities

        /// <summary>
        /// Identity key assigned by the data store on the first save.
        /// </summary>
        [Key(AutoGenerate = true)]
        public int ID {
            get { return fID; }
            set { SetPropertyValue("ID", ref fID, value);}
        }

        [Persistent("PredecesorLineID")]
        [Association("ProductionOrderRelationsReferencesProductionOrderOperation")]
        public ProductionOrderOperation Predecesor {
            // Setting this also adds the link to the predecessor's
            // ProductionOrderRelationsPredecesorCollection.
            get { return fPredecesor; }
            set { SetPropertyValue("Predecesor", ref fPredecesor, value); }
        }

        [Persistent("OperationLineID")]
        [Association("ProductionOrderRelationsReferencesProductionOrderOperation1")]
        public ProductionOrderOperation OperationLine {
            // Setting this also adds the link to the dependent operation's
            // ProductionOrderRelationsOperationsCollection.
            get { return fOperationLine; }
            set { SetPropertyValue("OperationLine", ref fOperationLine, value); }
        }

        [DbType("decimal(28,5)")]
        public decimal Delay {
            get { return fDelay; }
            set { SetPropertyValue("Delay", ref fDelay, value); }
        }


        public OperationRelationType Direction {
            get { return fDirection; }
            set { SetPropertyValue("Direction", ref fDirection, value); }
        }

        #endregion

    }
}

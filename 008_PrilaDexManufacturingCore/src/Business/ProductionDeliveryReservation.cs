/*
 * Describes a planned delivery of finished output for a production order: the planned quantity, a
 * name, comments, and whether units are serial-numbered. Through two associations it owns the
 * material lines (ProductionDeliveryBom) and the links to receiving documents
 * (ProductionDeliveryPwRelation). QuantityToIncome and IncomeQuantity are held only in memory for
 * editing. GetError checks QuantityToIncome against the serial flag so editors can mark the row as
 * critical. Deferred deletion is off, so a delete removes the row outright.
 */
using DevExpress.Xpo;
using DevExpress.XtraEditors.DXErrorProvider;
using Symfonia.Common.Messages;

namespace PrilaDex.Manufacturing.Core.Business
{
    [DeferredDeletion(false)]
    public class ProductionDeliveryReservation : XPLiteObject, IDXDataErrorInfo
    {
        public ProductionDeliveryReservation(Session session)
            : base(session)
        {
        }

        public override void AfterConstruction()
        {
            base.AfterConstruction();
        }
        public void GetPropertyError(string propertyName, ErrorInfo info)
        {
        }

        public void GetError(ErrorInfo info)
        {
            var number = 1;
            if (IsNumberSeries)
            {
                // A serial-numbered reservation may take in at most one unit: 2 is flagged, while
                // 1 or 0.5 passes. A null QuantityToIncome compares as false and also passes.
                // Without the serial flag, any quantity is accepted.
                if (QuantityToIncome > number)
                {
                    info.ErrorText = "Ilość do przyjęcia dla numeru seryjnego nie może być większa od 1.";
                    info.ErrorType = ErrorType.Critical;
                }
            }
        }

        private int fID;

        [Key(true)]
        public int ID
        {
            get { return fID; }
            set { SetPropertyValue("ID", ref fID, value); }
        }
        private ProductionOrder fOrder;

        /// <summary>
        /// Stored as column OrderID; the association name must match the one on ProductionOrder for
        /// XPO to fill that side's collection.
        /// </summary>
        [Persistent("OrderID"), Association(@"ProductionDeliveryReservationReferencesProductionOrder")]
        public ProductionOrder Order
        {
            get { return fOrder; }
            set { SetPropertyValue("Order", ref fOrder, value); }
        }

        private bool fIsNumberSeries;
        public bool IsNumberSeries
        {
            get { return fIsNumberSeries; }
            set { SetPropertyValue("IsNumberSeries", ref fIsNumberSeries, value); }
        }

        private decimal fPlannedIncomeQuantity;

        [DbType("decimal(28,5)")]
        public decimal PlannedIncomeQuantity
        {
            get { return fPlannedIncomeQuantity; }
            set { SetPropertyValue("PlannedIncomeQuantity", ref fPlannedIncomeQuantity, value); }
        }

        private string fDeliveryName;
        [Size(SizeAttribute.Unlimited)]
        public string DeliveryName
        {
            get { return fDeliveryName; }
            set { SetPropertyValue("DeliveryName", ref fDeliveryName, value); }
        }

        private decimal? fQuantityToIncome;
        /// <summary>
        /// Not saved to the database; the nullable type lets an editor hold no value, and GetError
        /// accepts that.
        /// </summary>
        [NonPersistent, ColumnDefaultValue(0), DbType("decimal(28,5)")]
        public decimal? QuantityToIncome
        {
            get { return fQuantityToIncome; }
            set { SetPropertyValue("QuantityToIncome", ref fQuantityToIncome, value); }
        }
        
        private decimal fIncomeQuantity;
        [NonPersistent, DbType("decimal(28,5)")]
        public decimal IncomeQuantity
        {
            get { return fIncomeQuantity; }
            set { SetPropertyValue("IncomeQuantity", ref fIncomeQuantity, value); }
        }

        [Association(@"ProductionDeliveryBomReferencesProductionDeliveryReservation")]
        public XPCollection<ProductionDeliveryBom> ProductionDeliveryBoms
        {
            get { return GetCollection<ProductionDeliveryBom>("ProductionDeliveryBoms"); }
        }

        [Association(@"ProductionDeliveryPwRelationReferencesProductionDeliveryReservation")]
        public XPCollection<ProductionDeliveryPwRelation> ProductionDeliveryPwRelations
        {
            get { return GetCollection<ProductionDeliveryPwRelation>("ProductionDeliveryPwRelations"); }
        }

        string fComments;
        /// <summary>
        /// No Size attribute, so XPO's default string column length applies.
        /// </summary>
        public string Comments
        {
            get { return fComments; }
            set { SetPropertyValue("Comments", ref fComments, value); }
        }
    }
}

/*
 * Represents one material line of a delivery reservation. It points to a ProductionOrderBOM line,
 * records how much should be taken from stock, and links to issue documents through
 * ProductionDeliveryRwRelation rows. DevExpress editors that use IDXDataErrorInfo call GetError,
 * which flags the row when the required quantity exceeds the BOM line's current stock.
 * RequiredQuantityToGet and the list of inventory deliveries are kept consistent: setting the
 * quantity to anything other than the list's total drops the list.
 */
using System.Collections.Generic;
using System.Linq;
using DevExpress.Xpo;
using DevExpress.XtraEditors.DXErrorProvider;
using Symfonia.Common.Messages;

namespace PrilaDex.Manufacturing.Core.Business
{
    [DeferredDeletion(false)]
    public class ProductionDeliveryBom : XPLiteObject, IDXDataErrorInfo
    {
        private List<ProductionInventoryDelivery> _productionInventoryDeliveries;

        public ProductionDeliveryBom(Session session)
            : base(session)
        {
        }

        public ProductionDeliveryBom()
        {
        }

        public override void AfterConstruction()
        {
            base.AfterConstruction();
        }

        #region Implementation of IDXDataErrorInfo

        public void GetPropertyError(string propertyName, ErrorInfo info)
        {
        }

        public void GetError(ErrorInfo info)
        {
            // When OrderBom is null, the comparison is against null and yields false, so no error
            // is shown. With 10 required and a stock of 8, the row is marked critical; 8 against 8
            // passes.
            if (RequiredQuantityToGet > OrderBom?.CurrentStock)
            {
                info.ErrorText = "Brak surowca w magazynie.";
                info.ErrorType = ErrorType.Critical;
            }
        }

        #endregion

        /// <summary>
        /// The setter raises OnChanged, so bound views refresh when a new delivery split is
        /// assigned or when the quantity setter drops the list.
        /// </summary>
        public List<ProductionInventoryDelivery> ProductionInventoryDeliveries
        {
            get { return _productionInventoryDeliveries; }
            set
            {
                _productionInventoryDeliveries = value;
                OnChanged("ProductionInventoryDeliveries");
            }
        }

        private decimal fRequiredQuantityToGet;

        [NonPersistent, ColumnDefaultValue(0)]
        public decimal RequiredQuantityToGet
        {
            get { return fRequiredQuantityToGet; }
            set
            {
                SetPropertyValue("RequiredQuantityToGet", ref fRequiredQuantityToGet, value);
                // A list built for an earlier quantity no longer fits. With deliveries taking 3
                // and 2 (total 5), setting 5 keeps the list and setting 6 clears it to null, so
                // the split must be rebuilt for the new amount.
                if (ProductionInventoryDeliveries != null)
                {
                    var total = ProductionInventoryDeliveries.Sum(c => c.QTYToGet);
                    if (RequiredQuantityToGet != total)
                    {
                        ProductionInventoryDeliveries = null;
                    }
                }
            }
        }
        
        private int fId;
        [Key(true)]
        public int Id
        {
            get { return fId; }
            set { SetPropertyValue("Id", ref fId, value); }
        }

        private ProductionDeliveryReservation fDeliveryReservation;
        [Persistent("DeliveryReservationId"), Association(@"ProductionDeliveryBomReferencesProductionDeliveryReservation")]
        public ProductionDeliveryReservation DeliveryReservation
        {
            get { return fDeliveryReservation; }
            set { SetPropertyValue("DeliveryReservation", ref fDeliveryReservation, value); }
        }

        private ProductionOrderBOM fOrderBom;
        /// <summary>
        /// Plain reference stored in column OrderBomId with no association, so ProductionOrderBOM
        /// gets no back collection from this side.
        /// </summary>
        [Persistent("OrderBomId")]
        public ProductionOrderBOM OrderBom
        {
            get { return fOrderBom; }
            set { SetPropertyValue("OrderBom", ref fOrderBom, value); }
        }
        
        private decimal fReleasedQuantity;
        [NonPersistent, DbType("decimal(28,5)")]
        public decimal ReleasedQuantity
        {
            get { return fReleasedQuantity; }
            set { SetPropertyValue("ReleasedQuantity", ref fReleasedQuantity, value); }
        }

        /// <summary>
        /// Paired with ProductionDeliveryRwRelation.DeliveryReservationBom; each row there links
        /// this line to one inventory document.
        /// </summary>
        [Association(@"ProductionDeliveryRwRelationReferencesProductionDeliveryBom")]
        public XPCollection<ProductionDeliveryRwRelation> ProductionDeliveryRwRelations
        {
            get { return GetCollection<ProductionDeliveryRwRelation>("ProductionDeliveryRwRelations"); }
        }
    }
}

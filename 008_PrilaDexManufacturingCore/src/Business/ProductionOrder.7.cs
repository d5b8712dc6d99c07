/*
 * Declares the stored fields of a production order as XPO properties, along with its links to
 * related records. Stored properties read a backing field and write through SetPropertyValue,
 * which records the change for the next save and raises change notification. Alias properties are
 * not stored: they compute text and counts from related objects through criteria expressions.
 * Collection properties return XPO association collections, and the aggregated ones tie
 * operations, BOM lines, costs, jobs and trash entries to the order's lifetime. A delegate type at
 * the end gives the signature for hooking into correction-document generation when an order is
 * closed.
 */
using DevExpress.Xpo;
using PrilaDex.Manufacturing.Common;
using PrilaDex.Manufacturing.Core.Enums;
using PrilaDex.Manufacturing.Integration;
using PrilaDex.Manufacturing.Integration.Model;
using PrilaDex.Manufacturing.Integration.Model.Enums;
using PrilaDex.Manufacturing.Integration.Model.Reservation;
using PrilaDex.Manufacturing.Module;
using System;
using System.Linq;

namespace PrilaDex.Manufacturing.Core.Business
{
    /// <summary> Zlecenie produkcyjne </summary>
    public partial class ProductionOrder : XPCustomObject
    {
        #region Public properties

        /// <summary>
        /// The column holds 28 digits, five of them after the decimal point. That leaves room for
        /// 23 integer digits, and a value such as 12.3456789 is stored at five places.
        /// </summary>
        [DbType("decimal(28,5)")]
        public decimal CalcNonStockValue
        {
            get { return fCalcNonStockValue; }
            set { SetPropertyValue(nameof(CalcNonStockValue), ref fCalcNonStockValue, value); }
        }

        /// <summary>
        /// The explicit generic argument of SetPropertyValue behaves the same as the inferred form
        /// used by the other setters.
        /// </summary>
        public int OrderGroupSequence
        {
            get { return fOrderGroupSequence; }
            set { SetPropertyValue<int>(nameof(OrderGroupSequence), ref fOrderGroupSequence, value); }
        }

        public DateTime Period
        {
            get { return fPeriod; }
            set { SetPropertyValue(nameof(Period), ref fPeriod, value); }
        }

        /// <summary>
        /// User names for closing, creating and cancelling are limited to 128-character columns, so
        /// longer values will not fit the database.
        /// </summary>
        [Size(128)]
        public string ClosedBy
        {
            get { return fClosedBy; }
            set { SetPropertyValue(nameof(ClosedBy), ref fClosedBy, value); }
        }

        [Size(128)]
        public string CreatedBy
        {
            get { return fCreatedBy; }
            set { SetPropertyValue(nameof(CreatedBy), ref fCreatedBy, value); }
        }

        [Size(128)]
        public string CancelledBy
        {
            get { return fCancelledBy; }
            set { SetPropertyValue(nameof(CancelledBy), ref fCancelledBy, value); }
        }

        /// <summary>
        /// CreateDate, CloseDate and CancelledDate are non-nullable, so an unset date cannot be
        /// stored as null and has to be read as a DateTime value.
        /// </summary>
        public DateTime CreateDate
        {
            get { return fCreateDate; }
            set { SetPropertyValue(nameof(CreateDate), ref fCreateDate, value); }
        }
        public DateTime CloseDate
        {
            get { return fCloseDate; }
            set { SetPropertyValue(nameof(CloseDate), ref fCloseDate, value); }
        }

        public DateTime CancelledDate
        {
            get { return fCancelledDate; }
            set { SetPropertyValue(nameof(CancelledDate), ref fCancelledDate, value); }
        }
        /// <summary>
        /// DueDate, DateStart and DateStop are nullable, so null can mark a date that has not been
        /// set.
        /// </summary>
        public DateTime? DueDate
        {
            get { return fDueDate; }
            set { SetPropertyValue(nameof(DueDate), ref fDueDate, value); }
        }
        public DateTime? DateStart
        {
            get { return fDateStart; }
            set { SetPropertyValue(nameof(DateStart), ref fDateStart, value); }
        }
        public DateTime? DateStop
        {
            get { return fDateStop; }
            set { SetPropertyValue(nameof(DateStop), ref fDateStop, value); }
        }
        public DateTime AdditionalDate
        {
            get { return fAdditionalDate; }
            set { SetPropertyValue(nameof(AdditionalDate), ref fAdditionalDate, value); }
        }
        public DateTime AdditionalDate2
        {
            get { return fAdditionalDate2; }
            set { SetPropertyValue(nameof(AdditionalDate2), ref fAdditionalDate2, value); }
        }
        /// <summary>
        /// The generic additional text fields each map to a 200-character column.
        /// </summary>
        [Size(200)]
        public String AdditionalString1
        {
            get { return fAdditionalString1; }
            set { SetPropertyValue(nameof(AdditionalString1), ref fAdditionalString1, value); }
        }
        [Size(200)]
        public String AdditionalString2
        {
            get { return fAdditionalString2; }
            set { SetPropertyValue(nameof(AdditionalString2), ref fAdditionalString2, value); }
        }

        /// <summary>
        /// The additional numbers use the same decimal(28,5) precision as CalcNonStockValue.
        /// </summary>
        [DbType("decimal(28,5)")]
        public decimal AdditionalNum1
        {
            get { return fAdditionalNum1; }
            set { SetPropertyValue(nameof(AdditionalNum1), ref fAdditionalNum1, value); }
        }
        [DbType("decimal(28,5)")]
        public decimal AdditionalNum2
        {
            get { return fAdditionalNum2; }
            set { SetPropertyValue(nameof(AdditionalNum2), ref fAdditionalNum2, value); }
        }
        public bool AdditionalBool1
        {
            get { return fAdditionalBool1; }
            set { SetPropertyValue(nameof(AdditionalBool1), ref fAdditionalBool1, value); }
        }
        public bool AdditionalBool2
        {
            get { return fAdditionalBool2; }
            set { SetPropertyValue(nameof(AdditionalBool2), ref fAdditionalBool2, value); }
        }
        /// <summary>
        /// Combo-box selections are stored as their plain string value, up to 200 characters, not
        /// as a reference to another object.
        /// </summary>
        [Size(200)]
        public String AdditionalCmbValue1
        {
            get { return fAdditionalCmbValue1; }
            set { SetPropertyValue(nameof(AdditionalCmbValue1), ref fAdditionalCmbValue1, value); }
        }
        [Size(200)]
        public String AdditionalCmbValue2
        {
            get { return fAdditionalCmbValue2; }
            set { SetPropertyValue(nameof(AdditionalCmbValue2), ref fAdditionalCmbValue2, value); }
        }

        /// <summary>
        /// Pozycja planu
        /// </summary>
        [Persistent("PlanDetailID")]
        public ProductionPlanDetail PlanDetail
        {
            // The Persistent attribute stores this reference in the PlanDetailID column instead of
            // a column named after the property.
            get { return fPlanDetail; }
            set { SetPropertyValue(nameof(PlanDetail), ref fPlanDetail, value); }
        }

        /// <summary>
        /// Zlecenie pierwotne dla korekty zlecenia
        /// </summary>
        [Persistent("OriginalOrderID"), Delayed(true)]
        public ProductionOrder OriginalOrder
        {
            // Delayed loading means the original order is fetched only on the first read of this
            // property. Loading a correction order therefore does not pull in its original, and
            // the getter and setter work through XPO's delayed-value methods instead of a backing
            // field.
            get { return GetDelayedPropertyValue<ProductionOrder>(nameof(OriginalOrder)); }
            set { SetDelayedPropertyValue(nameof(OriginalOrder), value); }
        }

        /// <summary>
        /// The association name must match the one on the related class's reference back to the
        /// order, which is how XPO pairs the two sides of the relation.
        /// </summary>
        [Association("ProductionInventoryDocReferencesProductionOrder")]
        public XPCollection<ProductionInventoryDoc> ProductionInventoryDocs
        {
            get { return GetCollection<ProductionInventoryDoc>(nameof(ProductionInventoryDocs)); }
        }

        /// <summary>
        /// Towar
        /// </summary>
        [PersistentAlias("[Item.ItemCode]")]
        public string ItemCode
        {
            get
            {
                // EvaluateAlias computes the PersistentAlias expression against this object. The
                // same expression can also be used in queries and filters, which a plain computed
                // getter would not allow.
                return (string)EvaluateAlias(nameof(ItemCode));
            }
        }

        /// <summary>
        /// Nazwa towaru
        /// </summary>
        [PersistentAlias("[Item.ItemName]")]
        public string ItemName
        {
            get
            {
                return (string)EvaluateAlias(nameof(ItemName));
            }
        }

        /// <summary>
        /// Numer odbioru
        /// </summary>
        [PersistentAlias("[Receipt.ReceiptCode]")]
        public string ReceiptCode
        {
            // Reads the code through the Receipt reference, so the value follows any change to the
            // linked receipt.
            get
            {
                return (string)EvaluateAlias(nameof(ReceiptCode));
            }
        }

        /// <summary>
        /// Plan
        /// </summary>
        [PersistentAlias("[Plan.DocNumber]")]
        public string PlanNumber
        {
            get
            {
                return (string)EvaluateAlias(nameof(PlanNumber));
            }
        }

        /// <summary>
        /// Numer nadrzędnego zlecenia
        /// </summary>
        [PersistentAlias("[ParentOrderLine.Order.DocNumber]")]
        public string ParentOrderNumber
        {
            get
            {
                // The expression goes two references deep, from ParentOrderLine to its Order and
                // then to DocNumber.
                return (string)EvaluateAlias(nameof(ParentOrderNumber));
            }
        }

        /// <summary>
        /// QTYToGet, QTYToPut and QTYToReturn are NonPersistent, so their values exist only on the
        /// loaded instance. They are lost when the object is reloaded from the database.
        /// </summary>
        [DbType("decimal(28,5)"), NonPersistent]
        public decimal QTYToGet
        {
            get { return fQTYToGet; }
            set { SetPropertyValue(nameof(QTYToGet), ref fQTYToGet, value); }
        }
        [DbType("decimal(28,5)"), NonPersistent]
        public decimal QTYToPut
        {
            get { return fQTYToPut; }
            set { SetPropertyValue(nameof(QTYToPut), ref fQTYToPut, value); }
        }
        [DbType("decimal(28,5)"), NonPersistent]
        public decimal QTYToReturn
        {
            get { return fQTYToReturn; }
            set { SetPropertyValue(nameof(QTYToReturn), ref fQTYToReturn, value); }
        }

        /// <summary>
        /// Reservations are linked but not aggregated, so they are not deleted together with the
        /// order through this relation.
        /// </summary>
        [Association("ProductionDeliveryReservationReferencesProductionOrder")]
        public XPCollection<ProductionDeliveryReservation> ProductionDeliveryReservations
        {
            get { return GetCollection<ProductionDeliveryReservation>(nameof(ProductionDeliveryReservations)); }
        }

        /// <summary>
        /// Counts linked inventory documents whose DocStatus is 0. For example, documents with
        /// statuses 0, 0, 1 and -1 give 2 here and 1 for CancelledStockDocsCount. Documents with
        /// any other status are counted by neither property.
        /// </summary>
        [DisplayName("Liczba pozycji oczekujących")]
        [PersistentAlias("[ProductionInventoryDocs][[DocStatus] = 0].Count()")]
        public int AwaitingStockDocsCount
        {
            // The count expression produces an integer, so the cast unboxes the evaluated result.
            get { return (int)EvaluateAlias(nameof(AwaitingStockDocsCount)); }
        }

        [DisplayName("Liczba pozycji anulowanych")]
        [PersistentAlias("[ProductionInventoryDocs][[DocStatus] = -1].Count()")]
        public int CancelledStockDocsCount
        {
            get { return (int)EvaluateAlias(nameof(CancelledStockDocsCount)); }
        }

        [Association("ProductionOrderAttachmentsReferencesProductionOrder")]
        public XPCollection<ProductionOrderAttachments> ProductionOrderAttachmentsCollection
        {
            get { return GetCollection<ProductionOrderAttachments>(nameof(ProductionOrderAttachmentsCollection)); }
        }

        [Association("ProductionOrderAdditionalFieldsReferencesProductionOrder")]
        public XPCollection<ProductionOrderAdditionalFields> ProductionOrderAdditionalFieldsCollection
        {
            get { return GetCollection<ProductionOrderAdditionalFields>(nameof(ProductionOrderAdditionalFieldsCollection)); }
        }

        /// <summary>
        /// EnableLotNumbers and EnableSerialNumbers are three-state, and null is a value distinct
        /// from both true and false.
        /// </summary>
        public bool? EnableLotNumbers
        {
            get { return fEnableLotNumbers; }
            set { SetPropertyValue(nameof(EnableLotNumbers), ref fEnableLotNumbers, value); }
        }

        public bool? EnableSerialNumbers
        {
            get { return fEnableSerialNumbers; }
            set { SetPropertyValue(nameof(EnableSerialNumbers), ref fEnableSerialNumbers, value); }
        }

        public string SequencePattern
        {
            get { return fSequencePattern; }
            set { SetPropertyValue(nameof(SequencePattern), ref fSequencePattern, value); }
        }

        /// <summary>
        /// Traceability and ReservationOfOrderDeliveryNumber are plain flags with no null state.
        /// </summary>
        public bool Traceability
        {
            get { return fTraceability; }
            set { SetPropertyValue(nameof(Traceability), ref fTraceability, value); }
        }

        public bool ReservationOfOrderDeliveryNumber
        {
            get { return fReservationOfOrderDeliveryNumber; }
            set { SetPropertyValue(nameof(ReservationOfOrderDeliveryNumber), ref fReservationOfOrderDeliveryNumber, value); }
        }
        /// <summary>
        /// Type, Catalog and Marker are stored as raw integers, and no enum or range check is
        /// applied in the setters.
        /// </summary>
        public int Type
        {
            get { return fType; }
            set { SetPropertyValue(nameof(Type), ref fType, value); }
        }

        public int Catalog
        {
            get { return fCatalog; }
            set { SetPropertyValue(nameof(Catalog), ref fCatalog, value); }
        }

        public int Marker
        {
            get { return fMarker; }
            set { SetPropertyValue(nameof(Marker), ref fMarker, value); }
        }
        #endregion

        /// <summary>
        /// Aggregated makes operations part of the order, so deleting the order also deletes them.
        /// </summary>
        [Association("ProductionOrderOperationReferencesProductionOrder"), Aggregated]
        public XPCollection<ProductionOrderOperation> ProductionOrderOperations
        {
            get { return GetCollection<ProductionOrderOperation>(nameof(ProductionOrderOperations)); }
        }

        /// <summary>
        /// Cooperant inventories are not aggregated, unlike the neighbouring collections, so they
        /// outlive deletion of the order.
        /// </summary>
        [Association("ProductionCooperantInventoryReferencesProductionOrder")]
        public XPCollection<ProductionCooperantInventory> ProductionCooperantInventories
        {
            get { return GetCollection<ProductionCooperantInventory>(nameof(ProductionCooperantInventories)); }
        }

        /// <summary>
        /// BOM lines, costs, jobs and trash entries are aggregated like operations and are removed
        /// together with their order.
        /// </summary>
        [Association("ProductionOrderBOMReferencesProductionOrder"), Aggregated]
        public XPCollection<ProductionOrderBOM> ProductionOrderBOMs
        {
            get { return GetCollection<ProductionOrderBOM>(nameof(ProductionOrderBOMs)); }
        }

        [Association("ProductionOrderCostReferencesProductionOrder"), Aggregated]
        public XPCollection<ProductionOrderCost> ProductionOrderCosts
        {
            get { return GetCollection<ProductionOrderCost>(nameof(ProductionOrderCosts)); }
        }

        [Association("ProductionOrderJobReferencesProductionOrder"), Aggregated]
        public XPCollection<ProductionOrderJob> ProductionOrderJobs
        {
            get { return GetCollection<ProductionOrderJob>(nameof(ProductionOrderJobs)); }
        }

        [Association("ProductionOrderTrashReferencesProductionOrder"), Aggregated]
        public XPCollection<ProductionOrderTrash> ProductionOrderTrashes
        {
            get { return GetCollection<ProductionOrderTrash>(nameof(ProductionOrderTrashes)); }
        }

        /// <summary>
        /// Handlers receive the order, the income document being corrected and the correction being
        /// built. The two ref flags let a handler pass changed values back to whoever invokes it.
        /// </summary>
        public delegate void OnBeforeGeneratingCorrectionDocumentOnClosingOrderDelegate(ProductionOrder productionOrder, ProductionInventoryDoc incomeDocumentToCorrect, InventoryDocument incomeDocumentCorrection, ref bool isBufor, ref bool continueGenerating);
    }
}

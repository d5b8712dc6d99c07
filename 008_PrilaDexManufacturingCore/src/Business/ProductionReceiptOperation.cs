/*
 * Represents one routing step of a production receipt: an operation with setup time (Tpz), unit
 * time and unit price, which can be bound to a machine center and machine, stored through XPO with
 * immediate deletion. New rows start with OutputQTY and MaxEntities of 1, and each save of a row
 * not being deleted must pass Validate or throw ValidationError. Deleting a step first detaches
 * the receipt's BOM lines that point at it, and changing the machine center clears the chosen
 * machine. Calculation properties convert unit time to hours by its unit and scale time and value
 * by the receipt's QTYToMake unless FixedTime is set.
 */
using System;
using System.Drawing;
using System.Linq;
using DevExpress.Xpo;

using PrilaDex.Manufacturing.Core.BaseObjects;
using PrilaDex.Manufacturing.Core.Services;
using PrilaDex.Manufacturing.Integration.Exceptions;
using PrilaDex.Manufacturing.Module;


namespace PrilaDex.Manufacturing.Core.Business
{
    [DeferredDeletion(false)]
    public class ProductionReceiptOperation : XPCustomObject
    {
        public ProductionReceiptOperation(Session session) : base(session) { }

        private Int32 fID;
        private ProductionReceipt fReceipt;
        private Int32 fOperationSequence;
        private ProductionOperation fOperation;
        private String fDescription;
        private Decimal fSetupTime;
        private Decimal fUnitTime;
        private String fUnitTimeUoM;
        private Decimal fUnitPrice;
        private String fComments;
        private Boolean fFixedTime;
        private ProductionMachineCenter fMachineCenter;
        private ProductionMachine fMachine;
        private Decimal fOutputQTY;
        private String fTools;
		private ProductionTool fToolID;
		private Decimal fUnitQTY;
        private Int32 fMaxEntities;
        /// <summary>
        /// Holds the first failed rule from Validate, or stays empty; OnSaving puts it into the
        /// thrown ValidationError.
        /// </summary>
        [NonPersistent] public String ValidationMessage = "";

        public override void AfterConstruction()
        {
            base.AfterConstruction();
            // Defaults for new rows only; rows loaded from the database keep their stored values.
            this.OutputQTY = 1;
            this.MaxEntities = 1;
        }

        /// <summary>
        /// Checks run in order and stop at the first failure: OperationSequence at least 1,
        /// non-negative unit and setup times, MaxEntities at least 0, and a non-negative UnitPrice.
        /// For example, UnitTime 0 with SetupTime 0.5 passes, while both at 0 fail.
        /// </summary>
        public Boolean Validate()
        {
            this.ValidationMessage = "";
            if (!(this.OperationSequence > 0))
            {
                this.ValidationMessage = String.Format("Nieprawidłowy nr operacji w marszrucie dla kodu {0}", this.Operation.OperationCode);
                return false;
            }
            else if (this.UnitTime < 0)
            {
                this.ValidationMessage = String.Format("Nieprawidłowy czas Ti w marszrucie dla operacji nr {0}", this.OperationSequence);
                return false;
            }
            else if (this.SetupTime < 0)
            {
                this.ValidationMessage = String.Format("Nieprawidłowy czas Tpz w marszrucie dla operacji nr {0}", this.OperationSequence);
                return false;
            }
            else if (this.MaxEntities < 0)
            {
                this.ValidationMessage = String.Format("Współbieżność nie może być mniejsza od zera! Operacja nr {0}", this.OperationSequence);
                return false;
            }
            else
            {
                // At least one of the two times must be above zero for the step to count.
                if (this.UnitTime == 0)
                {
                    if (this.SetupTime == 0)
                    {
                        this.ValidationMessage = String.Format("Nieprawidłowy czas Ti/Tpz w marszrucie dla operacji nr {0}", this.OperationSequence);
                        return false;
                    }
                }

                if (this.UnitPrice < 0)
                {
                    this.ValidationMessage = String.Format("Nieprawidłowa cena w marszrucie dla operacji nr {0}", this.OperationSequence);
                    return false;
                }
                else return true;
            }
        }

        /// <summary>
        /// Before the step is deleted, the receipt's BOM lines that use it get OperationLine
        /// cleared, so they stay on the receipt with no link. Nothing is detached when Receipt is
        /// null, because only the receipt's own BOM collection is searched.
        /// </summary>
        protected override void OnDeleting()
        {
            base.OnDeleting();
            if (this.Receipt != null)
            {
                var bomLines = from c in this.Receipt.ProductionReceiptBOMs where c.OperationLine == this select c;
                foreach (ProductionReceiptBOM subline in bomLines)
                {
                    subline.OperationLine = null;
                }
            }
        }

        /// <summary>
        /// Skipped while loading, so a machine read from the database is not wiped when its machine
        /// center is loaded.
        /// </summary>
        protected override void OnChanged(String propertyName, Object oldValue, Object newValue)
        {
            if(!this.IsLoading)
            {
                // The values are compared by reference. Setting Machine to null fires OnChanged
                // again with "Machine", which does not match, so there is no loop.
                if (propertyName == "MachineCenter" && newValue != oldValue)
                {
                    Machine = null;
                }
            }
            base.OnChanged(propertyName, oldValue, newValue);
        }

        protected override void OnSaving()
        {
            base.OnSaving();
            if (!this.IsDeleted)
            {
                if (!this.Validate())
                {
                    throw new ValidationError(this.ValidationMessage);
                }
            }
        }

        [Key(true)]
        public Int32 ID
        {
            get { return this.fID; }
            set { SetPropertyValue<Int32>("ID", ref this.fID, value); }
        }

        [Association("ProductionReceiptOperationReferencesProductionReceipt"), Persistent("ReceiptID")]
        public ProductionReceipt Receipt
        {
            get { return this.fReceipt; }
            set { SetPropertyValue<ProductionReceipt>("Receipt", ref this.fReceipt, value); }
        }

        [DisplayName("Indeks")]
        public Int32 OperationSequence
        {
            get { return this.fOperationSequence; }
            set { SetPropertyValue<Int32>("OperationSequence", ref this.fOperationSequence, value); }
        }

        [Association("ProductionReceiptOperationReferencesProductionOperation"), Persistent("OperationID")]
        public ProductionOperation Operation
        {
            get { return this.fOperation; }
            set { SetPropertyValue<ProductionOperation>("Operation", ref this.fOperation, value); }
        }

        [Size(200), DisplayName("Opis")]
        public String Description
        {
            get { return this.fDescription; }
            set { SetPropertyValue<String>("Description", ref this.fDescription, value); }
        }

        [DbType("decimal(28,5)"), DisplayName("Tpz")]
        public Decimal SetupTime
        {
            get { return this.fSetupTime; }
            set { SetPropertyValue<Decimal>("SetupTime", ref this.fSetupTime, value); }
        }

        [DbType("decimal(28,5)"), DisplayName("Czas jednostkowy")]
        public Decimal UnitTime
        {
            get { return this.fUnitTime; }
            set { SetPropertyValue<Decimal>("UnitTime", ref this.fUnitTime, value); }
        }

        /// <summary>
        /// The calculation aliases read 'rbg' as hours and 's' as seconds; any other value is
        /// treated as minutes.
        /// </summary>
        [Size(20), DisplayName("Jednostka czasu")]
        public String UnitTimeUoM
        {
            get { return this.fUnitTimeUoM; }
            set { SetPropertyValue<String>("UnitTimeUoM", ref this.fUnitTimeUoM, value); }
        }

        [DbType("decimal(28,5)"), DisplayName("Cena jednostkowa")]
        public Decimal UnitPrice
        {
            get { return this.fUnitPrice; }
            set { SetPropertyValue<Decimal>("UnitPrice", ref this.fUnitPrice, value); }
        }

        [Size(-1), DisplayName("Uwagi")]
        public String Comments
        {
            get { return this.fComments; }
            set { SetPropertyValue<String>("Comments", ref this.fComments, value); }
        }

        /// <summary>
        /// When true, unit time counts once for the receipt instead of per unit made; see
        /// CalculationTime and CalculationValue.
        /// </summary>
        [DisplayName("Stały czas")]
        public Boolean FixedTime
        {
            get { return this.fFixedTime; }
            set { SetPropertyValue<Boolean>("FixedTime", ref this.fFixedTime, value); }
        }

        [Association("ProductionReceiptOperationReferencesProductionMachineCenter"), Persistent("MachineCenterID")]
        public ProductionMachineCenter MachineCenter
        {
            get { return this.fMachineCenter; }
            set { SetPropertyValue<ProductionMachineCenter>("MachineCenter", ref this.fMachineCenter, value); }
        }

        [Size(20)]
        [Association("ProductionReceiptOperationReferencesProductionMachine"), Persistent("MachineID")]
        public ProductionMachine Machine
        {
            get { return this.fMachine; }
            set { SetPropertyValue<ProductionMachine>("Machine", ref this.fMachine, value); }
        }

        [DbType("decimal(28,5)"), DisplayName("Ilość wyjściowa")]
        public Decimal OutputQTY
        {
            get { return this.fOutputQTY; }
            set { SetPropertyValue<Decimal>("OutputQTY", ref this.fOutputQTY, value); }
        }

        [Size(-1), DisplayName("Narzędzia")]
        public String Tools
        {
            get { return this.fTools; }
            set { SetPropertyValue<String>("Tools", ref this.fTools, value); }
        }

        [DevExpress.Xpo.DisplayName("Narzędzia")]
        public ProductionTool ToolID
        {
            get { return this.fToolID; }
            set { SetPropertyValue<ProductionTool>("ToolID", ref this.fToolID, value); }
        }

        [ValueConverter(typeof(DevExpress.Xpo.Metadata.ImageValueConverter)), Size(-1), MemberDesignTimeVisibility(true), Delayed(true), DisplayName("Obraz")]
        public Image Picture
        {
            get { return this.GetDelayedPropertyValue<Image>("Picture"); }
            set { this.SetDelayedPropertyValue<Image>("Picture", value); }
        }

        [DisplayName("Norma"), DbType("decimal(28,5)")]
        public Decimal UnitQTY
        {
            get { return this.fUnitQTY; }
            set { SetPropertyValue<Decimal>("UnitQTY", ref this.fUnitQTY, value); }
        }

        /// <summary>
        /// Validate accepts 0 and above; new rows start at 1.
        /// </summary>
        [DisplayName("Współbieżność")]
        public Int32 MaxEntities
        {
            get { return this.fMaxEntities; }
            set { SetPropertyValue<Int32>("MaxEntities", ref this.fMaxEntities, value); }
        }

        /// <summary>
        /// Obliczona wartość pozycji marszruty.
        /// </summary>
        [PersistentAlias("[UnitPrice] * ([UnitTime] + [SetupTime])")]
        [DisplayName("Wartość")]
        public Decimal ItemValue
        {
            // Uses raw times with no unit conversion or QTYToMake; for example, 40 × (2 + 0.5) =
            // 100.
            get { return (Decimal)this.EvaluateAlias("ItemValue"); }
        }

        [DisplayName("Czas do kalkulacji rbg")]
        public Decimal CalculationTime
        {
            get
            {
                // Unit time comes in hours through UnitTimeHRS, SetupTime is added as stored, and
                // the sum is rounded to 5 decimals. For example, UnitTime 30 with UnitTimeUoM
                // 'min' gives 0.5 h; with SetupTime 2 the result is 2.5 when fixed and 10 × 0.5 +
                // 2 = 7 when QTYToMake is 10.
                if (this.FixedTime)
                {
                    return Math.Round(this.UnitTimeHRS + this.SetupTime, 5);
                }
                else
                {
                    return Math.Round(this.Receipt.QTYToMake * this.UnitTimeHRS + this.SetupTime, 5);
                }
            }
        }

        /// <summary>
        /// When FixedTime is set this equals ItemValue; otherwise, for example, QTYToMake 10,
        /// UnitTime 0.5, SetupTime 2 and UnitPrice 40 give (5 + 2) × 40 = 280, all in raw time
        /// units.
        /// </summary>
        [PersistentAlias("Iif([FixedTime], [ItemValue], ([Receipt.QTYToMake] * [UnitTime] + [SetupTime]) * [UnitPrice])")]
        [DisplayName("Wartość do kalkulacji")]
        public Decimal CalculationValue
        {
            get { return (Decimal)this.EvaluateAlias("CalculationValue"); }
        }

        /// <summary>
        /// Examples: 90 with 's' gives 0.025, 90 with 'min' gives 1.5, and 90 with 'rbg' stays 90.
        /// </summary>
        [PersistentAlias("Iif([UnitTimeUoM] = 'rbg', [UnitTime], Iif([UnitTimeUoM] = 's', [UnitTime] / 3600, [UnitTime] / 60))")]
        [DisplayName("Czas jednostkowy w rbg")]
        public Decimal UnitTimeHRS
        {
            get { return (Decimal)this.EvaluateAlias("UnitTimeHRS"); }
        }

        /// <summary>
        /// The same conversion as UnitTimeHRS, applied to SetupTime.
        /// </summary>
        [PersistentAlias("Iif([UnitTimeUoM] = 'rbg', [SetupTime], Iif([UnitTimeUoM] = 's', [SetupTime] / 3600, [SetupTime] / 60))")]
        [DisplayName("Czas Tpz w rbg")]
        public Decimal SetupTimeHRS
        {
            get { return (Decimal)this.EvaluateAlias("SetupTimeHRS"); }
        }

        /// <summary>
        /// This collection is the other side of the BOM line's OperationLine. It is not aggregated,
        /// so BOM lines outlive the step, and OnDeleting detaches them first.
        /// </summary>
        [Association("ProductionReceiptBOMReferencesProductionReceiptOperation")]
        public XPCollection<ProductionReceiptBOM> ProductionReceiptBOMs
        {
            get { return GetCollection<ProductionReceiptBOM>("ProductionReceiptBOMs"); }
        }

        [Association("ProductionReceiptOperationAttachmentsReferencesProductionReceiptOperation")]
        public XPCollection<ProductionReceiptOperationAttachments> ProductionReceiptOperationAttachmentsCollection
        {
            get { return GetCollection<ProductionReceiptOperationAttachments>("ProductionReceiptOperationAttachmentsCollection"); }
        }


        /// <summary>
        /// Aggregated, so XPO deletes these relation rows together with this operation.
        /// </summary>
        [Association("ProductionReceiptRelationReferencesProductionReceiptOperation"), Aggregated]
        public XPCollection<ProductionReceiptRelation> ProductionReceiptRelationsPredecesors
        {
            get { return GetCollection<ProductionReceiptRelation>("ProductionReceiptRelationsPredecesors"); }
        }

        /// <summary>
        /// Also aggregated: relation rows on this side of the second association are removed
        /// together with the operation.
        /// </summary>
        [Association("ProductionReceiptRelationReferencesProductionReceiptOperation1"), Aggregated]
        public XPCollection<ProductionReceiptRelation> ProductionReceiptRelationsOperations
        {
            get { return GetCollection<ProductionReceiptRelation>("ProductionReceiptRelationsOperations"); }
        }

    }
}

/*
 * Represents one extra cost line of a production receipt, linking a ProductionCosts entry with a
 * quantity and price, stored through XPO with immediate deletion. Each save of a line that is not
 * being deleted runs Validate and throws ValidationError when the quantity is not positive. Values
 * come from PersistentAlias expressions evaluated in memory: a plain value, plus calculation
 * figures that scale the quantity by the receipt's QTYToMake unless FixedPrice is set.
 */
using System;

using DevExpress.Xpo;

using PrilaDex.Manufacturing.Core.BaseObjects;
using PrilaDex.Manufacturing.Integration.Exceptions;


namespace PrilaDex.Manufacturing.Core.Business
{
    [DeferredDeletion(false)]
    public class ProductionReceiptCost : XPCustomObject
    {
        public ProductionReceiptCost(Session session) : base(session) { }

        private Int32 fID;
        private ProductionReceipt fReceipt;
        private ProductionCosts fCost;
        private String fDescription;
        private Decimal fQTY;
        private String fUoM;
        private Decimal fPrice;
        private Int32 fLP;
        private String fComments;
        private Boolean fFixedPrice;
        /// <summary>
        /// Set by Validate and put into the ValidationError thrown from OnSaving; empty when the
        /// line is valid.
        /// </summary>
        [NonPersistent] public String ValidationMessage = "";

        public override void AfterConstruction()
        {
            base.AfterConstruction();
        }

        public Boolean Validate()
        {
            this.ValidationMessage = "";
            // Quantity is the only rule: zero or negative is rejected, and Price is not checked
            // here.
            if(this.QTY <= 0)
            {
                this.ValidationMessage = String.Format("Nieprawdidłowa ilość w kosztach dla kodu {0}", this.Cost.Code);
                return false;
            }
            else return true;
        }

        protected override void OnSaving()
        {
            base.OnSaving();
            // Lines being deleted skip validation, so an invalid line can still be removed.
            if(!this.IsDeleted)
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

        [Association("ProductionReceiptCostReferencesProductionReceipt"), Persistent("ReceiptID")]
        public ProductionReceipt Receipt
        {
            get { return this.fReceipt; }
            set { SetPropertyValue<ProductionReceipt>("Receipt", ref this.fReceipt, value); }
        }

        [Association("ProductionReceiptCostReferencesProductionCosts"), Persistent("CostID")]
        public ProductionCosts Cost
        {
            get { return this.fCost; }
            set { SetPropertyValue<ProductionCosts>("Cost", ref this.fCost, value); }
        }

        [Size(200), DisplayName("Opis")]
        public String Description
        {
            get { return this.fDescription; }
            set { SetPropertyValue<String>("Description", ref this.fDescription, value); }
        }

        [DbType("decimal(28,5)")]
        public Decimal QTY
        {
            get { return this.fQTY; }
            set { SetPropertyValue<Decimal>("QTY", ref this.fQTY, value); }
        }

        [Size(20)]
        public String UoM
        {
            get { return this.fUoM; }
            set { SetPropertyValue<String>("UoM", ref this.fUoM, value); }
        }

        [DbType("decimal(28,5)")]
        public Decimal Price
        {
            get { return this.fPrice; }
            set { SetPropertyValue<Decimal>("Price", ref this.fPrice, value); }
        }

        public Int32 LP
        {
            get { return this.fLP; }
            set { SetPropertyValue<Int32>("LP", ref this.fLP, value); }
        }

        [Size(SizeAttribute.Unlimited)]
        public String Comments
        {
            get { return this.fComments; }
            set { SetPropertyValue<String>("Comments", ref this.fComments, value); }
        }

        /// <summary>
        /// When true, QTY counts once for the whole receipt; when false, it counts per unit made,
        /// as the CalculationQTY alias shows.
        /// </summary>
        public Boolean FixedPrice
        {
            get { return this.fFixedPrice; }
            set { SetPropertyValue<Boolean>("FixedPrice", ref this.fFixedPrice, value); }
        }

        /// <summary>
        /// Obliczona wartość pozycji kosztów.
        /// </summary>
        [PersistentAlias("[QTY] * [Price]")]
        [DisplayName("Wartość")]
        public Decimal ItemValue
        {
            // Evaluates QTY × Price in memory. Unlike the BOM line, errors are not caught here and
            // reach the caller.
            get { return (Decimal)this.EvaluateAlias("ItemValue");  }
        }

        [PersistentAlias("Iif([FixedPrice], [QTY], [Receipt.QTYToMake] * [QTY])")]
        [DisplayName("Ilość do kalkulacji")]
        public Decimal CalculationQTY
        {
            // With QTY 2 and QTYToMake 50, the result is 100 when FixedPrice is false and 2 when
            // it is true.
            get { return (Decimal)this.EvaluateAlias("CalculationQTY"); }
        }

        [PersistentAlias("[CalculationQTY] * [Price]")]
        [DisplayName("Wartość do kalkulacji")]
        public Decimal CalculationValue
        {
            // The expression reuses the CalculationQTY alias; for example, 100 × 3.50 = 350.
            get { return (Decimal)this.EvaluateAlias("CalculationValue"); }
        }
    }
}

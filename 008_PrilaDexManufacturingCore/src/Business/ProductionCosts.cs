/*
 * Defines a production cost item: a code, a name, a quantity with a unit of measure, a unit price,
 * a hidden factor, a cost type, two hidden general-ledger account strings and a fixed-cost flag.
 * Receipt cost rows and order cost rows point back to it through the two associations. OnSaving is
 * the only validation. It requires a code, a name and a cost type, and leaves all numeric values
 * unchecked.
 */
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using PrilaDex.Common.Log;
using PrilaDex.Common.Log.Extensions;
using PrilaDex.Defs;
using PrilaDex.Manufacturing.Core.BaseObjects;
using PrilaDex.Manufacturing.Core.Business;

namespace PrilaDex.Manufacturing.Core.Business
{
    [DeferredDeletion(false)]
    public class ProductionCosts : XPCustomObject
    {
        private int fID;
        [Key(true)]
        public int ID
        {
            get { return fID; }
            set { SetPropertyValue<int>("ID", ref fID, value); }
        }

        private string fCode;
        /// <summary>
        /// The unique index rejects duplicate codes at the database. Size(50) sets the column
        /// length for the code.
        /// </summary>
        [Indexed(Name = "iCode_ProductionCosts", Unique = true)]
        [Size(50)]
        [DisplayName("Kod")]
        public string Code
        {
            get { return fCode; }
            set { SetPropertyValue<string>("Code", ref fCode, value); }
        }

        private string fName;
        [Size(200)]
        [DisplayName("Nazwa")]
        public string Name
        {
            get { return fName; }
            set { SetPropertyValue<string>("Name", ref fName, value); }
        }

        private decimal fQTY;
        /// <summary>
        /// The column type keeps five digits after the decimal point. The same type is used for
        /// UnitPrice and Factor.
        /// </summary>
        [DbType("decimal(28,5)")]
        [DisplayName("Ilość")]
        public decimal QTY
        {
            get { return fQTY; }
            set { SetPropertyValue<decimal>("QTY", ref fQTY, value); }
        }

        private string fUoM;
        [Size(20)]
        [DisplayName("JM")]
        public string UoM
        {
            get { return fUoM; }
            set { SetPropertyValue<string>("UoM", ref fUoM, value); }
        }

        private decimal fUnitPrice;
        [DbType("decimal(28,5)")]
        [DisplayName("Cena")]
        public decimal UnitPrice
        {
            get { return fUnitPrice; }
            set { SetPropertyValue<decimal>("UnitPrice", ref fUnitPrice, value); }
        }

        private decimal fFactor;
        /// <summary>
        /// Hidden from designers, and no code shown here sets or reads it, so it keeps the default
        /// 0 unless set elsewhere.
        /// </summary>
        [MemberDesignTimeVisibility(false)]
        [DbType("decimal(28,5)")]
        public decimal Factor
        {
            get { return fFactor; }
            set { SetPropertyValue<decimal>("Factor", ref fFactor, value); }
        }

        private ProductionCostType fCostType;
        public ProductionCostType CostType
        {
            get { return fCostType; }
            set { SetPropertyValue<ProductionCostType>("CostType", ref fCostType, value); }
        }

        private string fGLAccountMA;
        /// <summary>
        /// The two account strings are hidden from design-time tools and are not validated on save.
        /// Null and empty values are both stored as they are.
        /// </summary>
        [MemberDesignTimeVisibility(false)]
        public string GLAccountMA
        {
            get { return fGLAccountMA; }
            set { SetPropertyValue<string>("GLAccountMA", ref fGLAccountMA, value); }
        }

        private string fGLAccountWN;
        [MemberDesignTimeVisibility(false)]
        public string GLAccountWN
        {
            get { return fGLAccountWN; }
            set { SetPropertyValue<string>("GLAccountWN", ref fGLAccountWN, value); }
        }

        private bool fFixedPrice;
        /// <summary>
        /// A plain flag. Nothing shown here changes how QTY or UnitPrice behave when it is set.
        /// </summary>
        [DisplayName("Stały koszt")]
        public bool FixedPrice
        {
            get { return fFixedPrice; }
            set { SetPropertyValue<bool>("FixedPrice", ref fFixedPrice, value); }
        }


        /// <summary>
        /// This collection and ProductionOrderCosts are the parent ends of associations whose child
        /// rows reference this cost.
        /// </summary>
        [Association("ProductionReceiptCostReferencesProductionCosts")]
        public XPCollection<ProductionReceiptCost> ProductionReceiptCosts
        {
            get
            {
                return GetCollection<ProductionReceiptCost>("ProductionReceiptCosts");
            }
        }

        [Association("ProductionOrderCostReferencesProductionCosts")]
        public XPCollection<ProductionOrderCost> ProductionOrderCosts
        {
            get
            {
                return GetCollection<ProductionOrderCost>("ProductionOrderCosts");
            }
        }


        public ProductionCosts(Session session) : base(session)
        {
        }

        public override void AfterConstruction()
        {
            base.AfterConstruction();
        }

        protected override void OnSaving()
        {
            // During a delete none of the checks below run, so a cost can be removed without a
            // code or type.
            if (!IsDeleted)
            {
                if (string.IsNullOrEmpty(this.Code))
                    throw new RequiredPropertyValueMissing("Koszty", "Kod");

                if (string.IsNullOrEmpty(this.Name))
                    throw new RequiredPropertyValueMissing("Koszty", "Nazwa");

                // Only a null reference is rejected. Zero or negative QTY and UnitPrice pass
                // OnSaving unchanged.
                if (this.CostType == null)
                    throw new RequiredPropertyValueMissing("Koszty", "Rodzaj");
            }
        }
    }
}

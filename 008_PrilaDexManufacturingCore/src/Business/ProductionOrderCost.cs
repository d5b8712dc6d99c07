/*
 * Represents one cost line of a production order, stored through DevExpress XPO, with planned and
 * real quantities, a unit price and a fixed-price flag. Its value properties are XPO persistent
 * aliases: RealValue prices the real quantity, and NominalValue prices QTYNominal, which follows
 * the order's production progress unless the price is fixed. Because they are aliases, the same
 * formulas can be evaluated in memory by EvaluateAlias or used in query criteria.
 */
using DevExpress.Xpo;
using DevExpress.Xpo.Metadata;
using PrilaDex.Manufacturing.Core.BaseObjects;
using PrilaDex.Manufacturing.Core.Enums;
using PrilaDex.Manufacturing.Core.Interfaces;
using PrilaDex.Manufacturing.Module;
using System;

namespace PrilaDex.Manufacturing.Core.Business
{
    [DeferredDeletion(false)]
    public class ProductionOrderCost : XPCustomObject
    {
        public override void AfterConstruction()
        {
            base.AfterConstruction();
        }
        private int fID;
        /// <summary>
        /// The database generates the key value on insert.
        /// </summary>
        [Key(true)]
        public int ID
        {
            get
            {
                return this.fID;
            }
            set
            {
                base.SetPropertyValue<int>("ID", ref this.fID, value);
            }
        }

        private ProductionOrder fOrder;
        [Persistent("OrderID")]
        [Association("ProductionOrderCostReferencesProductionOrder")]
        public ProductionOrder Order
        {
            get
            {
                return this.fOrder;
            }
            set
            {
                base.SetPropertyValue<ProductionOrder>("Order", ref this.fOrder, value);
            }
        }

        private int fLP;
        public int LP
        {
            get
            {
                return this.fLP;
            }
            set
            {
                base.SetPropertyValue<int>("LP", ref this.fLP, value);
            }
        }

        private ProductionCosts fCost;
        [Persistent("CostID")]
        [Association("ProductionOrderCostReferencesProductionCosts")]
        [Size(50)]
        public ProductionCosts Cost
        {
            get
            {
                return this.fCost;
            }
            set
            {
                base.SetPropertyValue<ProductionCosts>("Cost", ref this.fCost, value);
            }
        }

        private decimal fQTYPlanned;
        [DbType("decimal(28,5)")]
        public decimal QTYPlanned
        {
            get
            {
                return this.fQTYPlanned;
            }
            set
            {
                base.SetPropertyValue<decimal>("QTYPlanned", ref this.fQTYPlanned, value);
            }
        }

        private decimal fQTYReal;
        [DbType("decimal(28,5)")]
        public decimal QTYReal
        {
            get
            {
                return this.fQTYReal;
            }
            set
            {
                base.SetPropertyValue<decimal>("QTYReal", ref this.fQTYReal, value);
                
            }
        }

        private string fUoM;
        [Size(20)]
        public string UoM
        {
            get
            {
                return this.fUoM;
            }
            set
            {
                base.SetPropertyValue<string>("UoM", ref this.fUoM, value);
            }
        }

        private decimal fUnitPrice;
        [DbType("decimal(28,5)")]
        public decimal UnitPrice
        {
            get
            {
                return this.fUnitPrice;
            }
            set
            {
                base.SetPropertyValue<decimal>("UnitPrice", ref this.fUnitPrice, value);
            }
        }

        /// <summary>
        /// When true, QTYNominal is always 1, so NominalValue equals UnitPrice no matter how much
        /// the order has produced.
        /// </summary>
        private bool fFixedPrice;
        public bool FixedPrice
        {
            get
            {
                return this.fFixedPrice;
            }
            set
            {
                base.SetPropertyValue<bool>("FixedPrice", ref this.fFixedPrice, value);
            }
        }


        private string fStatus;
        [Size(20)]
        public string Status
        {
            get
            {
                return this.fStatus;
            }
            set
            {
                base.SetPropertyValue<string>("Status", ref this.fStatus, value);
            }
        }

        private string fComments;
        [Size(-1)]
        public string Comments
        {
            get
            {
                return this.fComments;
            }
            set
            {
                base.SetPropertyValue<string>("Comments", ref this.fComments, value);
            }
        }

        private DateTime fCostDate;
        /// <summary>
        /// A DateTime value type, so a line that never had a date set holds DateTime.MinValue and
        /// never null.
        /// </summary>
        public DateTime CostDate 
        {
            get
            {
                return this.fCostDate;
            }
            set
            {
                base.SetPropertyValue<DateTime>("CostDate", ref this.fCostDate, value);
            }
        }
        /// <summary>
        /// Prices the recorded quantity; for example UnitPrice 12.5 and QTYReal 4 gives 50.
        /// </summary>
        [DisplayName("Wartość")]
        [PersistentAlias("[UnitPrice] * [QTYReal]")]
        public decimal RealValue {
            get
            {
                return (decimal)EvaluateAlias("RealValue");
            }
        }


        /// <summary>
        /// For a non-fixed line, the planned cost quantity is scaled by the order's progress. With
        /// QTYProduced 30, order QTYPlanned 120 and line QTYPlanned 8, the result is 30 / 120 * 8 =
        /// 2. If nothing is produced yet the result is 0, and a line with no planned quantity
        /// counts as 1 once production starts. ToDecimal keeps every branch decimal so the
        /// (decimal) cast succeeds.
        /// </summary>
        [PersistentAlias("Iif([FixedPrice], ToDecimal(1), Iif([Order.QTYProduced] > 0, Iif([QTYPlanned] > 0, [Order.QTYProduced] / [Order.QTYPlanned] * [QTYPlanned], ToDecimal(1)), ToDecimal(0)))")]
        public decimal QTYNominal {
            get
            {
                return (decimal)EvaluateAlias("QTYNominal");
            }
        }

        /// <summary>
        /// Builds on the QTYNominal alias, so it follows the same fixed-price and
        /// production-progress rules; a fixed line gives UnitPrice times 1.
        /// </summary>
        [DisplayName("Wartość")]
        [PersistentAlias("[UnitPrice] * [QTYNominal]")]
        public decimal NominalValue {
            get
            {
                return (decimal)EvaluateAlias("NominalValue");
            }
        }

        /// <summary>
        /// XPO uses this constructor to create and load instances bound to the given session.
        /// </summary>
        public ProductionOrderCost(Session session) : base(session) { }
    }
}

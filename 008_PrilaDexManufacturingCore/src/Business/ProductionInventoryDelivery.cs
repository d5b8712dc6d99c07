/*
 * Holds a non-persistent, in-memory row for picking an inventory item from one delivery: its code,
 * date, source site, price, available quantity and a selection flag. The QTYToGet setter caps the
 * requested quantity at QTYAvailable, and at zero when availability is negative. Through
 * IDXDataErrorInfo, GetPropertyError flags a requested quantity above a positive availability.
 * That can only happen when QTYAvailable is lowered after QTYToGet was set.
 */
using System;
using DevExpress.Data;
using DevExpress.Xpo;
using DevExpress.XtraEditors.DXErrorProvider;
using DevExpress.XtraLayout.Utils;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using Symfonia.Common.Business;
using Symfonia.Common.Subjects;
using PrilaDex.Manufacturing.Common.Enums;
using PrilaDex.Manufacturing.Core.Business;

namespace PrilaDex.Manufacturing.Core.Business
{
    /// <summary>
    /// NonPersistent means XPO maps no table for this class, so the objects are never loaded from
    /// or saved to the database.
    /// </summary>
    [NonPersistent]
    public class ProductionInventoryDelivery : XPLiteObject, IDXDataErrorInfo
    {
        private decimal _qtyToGet;

        public decimal QTYToGet
        {
            get
            {
                return this._qtyToGet;
            }
            set
            {
                // The cap reads the current QTYAvailable, so QTYAvailable must be set first: at
                // its default of 0, any positive value is stored as 0. With 5 available, setting 8
                // stores 5. With -2 available, setting 3 stores 0. Values at or below
                // availability, negative ones included, are stored as given.
                if (value > QTYAvailable)
                {
                    this.SetPropertyValue<decimal>("QTYToGet", ref this._qtyToGet, QTYAvailable < decimal.Zero ? decimal.Zero : QTYAvailable);
                }
                else
                {
                    this.SetPropertyValue<decimal>("QTYToGet", ref this._qtyToGet, value);
                }
            }
        }

        private int fID;
        /// <summary>
        /// Key without true means no ID is generated, so the code that creates the row must assign
        /// it.
        /// </summary>
        [Key]
        public int ID
        {
            get { return fID; }
            set { SetPropertyValue<int>("ID", ref fID, value); }
        }

        private Boolean fSelection;
        public Boolean Selection
        {
            get { return fSelection; }
            set { SetPropertyValue<Boolean>("Selection", ref fSelection, value); }
        }

        private ProductionInventoryItem fItem;
        public ProductionInventoryItem Item
        {
            get { return fItem; }
            set { SetPropertyValue<ProductionInventoryItem>("Item", ref fItem, value); }
        }

        private string fDeliveryCode;
        public string DeliveryCode
        {
            get { return fDeliveryCode; }
            set { SetPropertyValue<string>("DeliveryCode", ref fDeliveryCode, value); }
        }

        private decimal fQTYAvailable;
        [DbType("decimal(28,5)")]
        public decimal QTYAvailable
        {
            get { return fQTYAvailable; }
            set { SetPropertyValue<decimal>("QTYAvailable", ref fQTYAvailable, value); }
        }

        private ProductionSites fSourceSite;
        public ProductionSites SourceSite
        {
            get { return fSourceSite; }
            set { SetPropertyValue<ProductionSites>("SourceSite", ref fSourceSite, value); }
        }


        private decimal fPrice;
        [DbType("decimal(28,5)")]
        public decimal Price
        {
            get { return fPrice; }
            set { SetPropertyValue<decimal>("Price", ref fPrice, value); }
        }

        private DateTime fDeliveryDate;
        public DateTime DeliveryDate
        {
            get { return fDeliveryDate; }
            set { SetPropertyValue<DateTime>("DeliveryDate", ref fDeliveryDate, value); }
        }

        public ProductionInventoryDelivery(Session session) : base(session)
        {
        }

        /// <summary>
        /// The override has an empty body, so nothing runs before a change made through an XPO
        /// property descriptor.
        /// </summary>
        protected override void BeforeChangeByXPPropertyDescriptor()
        {
        }

        public override void AfterConstruction()
        {
            base.AfterConstruction();
        }

        public void GetPropertyError(string propertyName, ErrorInfo info)
        {
            if (propertyName == "QTYToGet")
            {
                // The error is raised only when availability is positive. With 5 available and 7
                // requested, the field shows a critical error. With 0 or less available, nothing
                // is reported.
                if (QTYToGet > QTYAvailable && QTYAvailable > decimal.Zero)
                {
                    info.ErrorText = "Zmniejsz ilość do pobrania";
                    info.ErrorType = ErrorType.Critical;
                }
            }
        }

        /// <summary>
        /// The empty body reports no object-level error. Only the per-property check above produces
        /// messages.
        /// </summary>
        public void GetError(ErrorInfo info)
        {
        }
    }
}

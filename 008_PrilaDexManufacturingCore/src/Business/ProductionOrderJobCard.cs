/*
 * Non-persistent working row for recording work on one production order operation: quantities
 * produced and rejected, a time window or an entered duration, a completion flag and the machine
 * used. XPO stores nothing for it, and the string ID must be assigned by the creator. OnChanged
 * keeps DateTo after DateFrom. Setting DateFrom always moves DateTo to 30 minutes after it, and a
 * DateTo that is not later than DateFrom is pushed to that same point.
 */
using DevExpress.Xpo;
using PrilaDex.Manufacturing.Core.Actions;
using PrilaDex.Manufacturing.Core.BaseObjects;
using System;


namespace PrilaDex.Manufacturing.Core.Business
{
    [DeferredDeletion(false)]
    [NonPersistent]
    public class ProductionOrderJobCard : XPLiteObject
    {
        private string fID;
        private ProductionOrderOperation fOrderLine;
        private bool fEntry;
        private decimal? fQTYProduced;
        private decimal? fQTYRejected;
        private DateTime? fDateFrom;
        private DateTime? fDateTo;
        private DateTime? fJobDate;
        private decimal? fJobTime;
        private bool fCompleted;
        private DateTime? fStartDate;
        private DateTime? fEndDate;
        private ProductionMachine fMachine;

        public ProductionOrderJobCard(Session session) : base(session) { }
        public override void AfterConstruction()
        {
            base.AfterConstruction();
        }

        [Key]
        public string ID
        {
            get { return fID; }
            set { SetPropertyValue<string>(nameof(ID), ref fID, value); }
        }
        public ProductionOrderOperation OrderLine
        {
            get { return fOrderLine; }
            set { SetPropertyValue<ProductionOrderOperation>(nameof(OrderLine), ref fOrderLine, value); }
        }

        /// <summary>
        /// true - czas wyliczany z różnicy DateTo - DateFrom; false - czas wprowadzony w polu JobTime
        /// </summary>
        public bool Entry
        {
            get { return fEntry; }
            set { SetPropertyValue<bool>(nameof(Entry), ref fEntry, value); }
        }

        [DbType(@"decimal(28,5)")]
        public decimal? QTYProduced
        {
            get { return fQTYProduced; }
            set { SetPropertyValue<decimal?>(nameof(QTYProduced), ref fQTYProduced, value); }
        }

        [DbType(@"decimal(28,5)")]
        public decimal? QTYRejected
        {
            get { return fQTYRejected; }
            set { SetPropertyValue<decimal?>(nameof(QTYRejected), ref fQTYRejected, value); }
        }

        /// <summary>
        /// Changing DateFrom overwrites DateTo through OnChanged, so when filling both, set
        /// DateFrom before DateTo.
        /// </summary>
        public DateTime? DateFrom
        {
            get { return fDateFrom; }
            set { SetPropertyValue<DateTime?>(nameof(DateFrom), ref fDateFrom, value); }
        }

        public DateTime? DateTo
        {
            get { return fDateTo; }
            set { SetPropertyValue<DateTime?>(nameof(DateTo), ref fDateTo, value); }
        }

        public DateTime? JobDate
        {
            get { return fJobDate; }
            set { SetPropertyValue<DateTime?>(nameof(JobDate), ref fJobDate, value); }
        }

        [DbType(@"decimal(28,5)")]
        public decimal? JobTime
        {
            get { return fJobTime; }
            set { SetPropertyValue<decimal?>(nameof(JobTime), ref fJobTime, value); }
        }

        public bool Completed
        {
            get { return fCompleted; }
            set { SetPropertyValue<bool>(nameof(Completed), ref fCompleted, value); }
        }

        /// <summary>
        /// Data i czas od kiedy ma być wykonana dana operacja
        /// </summary>
        public DateTime? StartDate
        {
            get { return fStartDate; }
            set { SetPropertyValue<DateTime?>(nameof(StartDate), ref fStartDate, value); }
        }

        /// <summary>
        /// Data i czas do kiedy ma być wykonana dana operacja
        /// </summary>
        public DateTime? EndDate
        {
            get { return fEndDate; }
            set { SetPropertyValue<DateTime?>(nameof(EndDate), ref fEndDate, value); }
        }

        public ProductionMachine Machine
        {
            get { return fMachine; }
            set { SetPropertyValue<ProductionMachine>(nameof(Machine), ref fMachine, value); }
        }

        /// <summary>
        /// SetPropertyValue has already stored the new value when this runs, so DateFrom reads as
        /// current here. Example: setting DateFrom to 10:00 makes DateTo 10:30. A later DateTo of
        /// 09:45 or 10:00 is then replaced by 10:30, while 11:15 is kept.
        /// </summary>
        protected override void OnChanged(string propertyName, object oldValue, object newValue)
        {
            // A null DateFrom leaves DateTo unchanged, and a null DateTo is accepted even when
            // DateFrom is set.
            if (propertyName == "DateFrom" && newValue != null)
            {
                DateTime dt = (DateTime)newValue;
                // This assignment re-enters OnChanged for DateTo. The new value lies after
                // DateFrom, so the second check does not fire and the recursion stops there.
                this.DateTo = dt.AddMinutes(30);
            }

            if (propertyName == "DateTo" && newValue != null && DateFrom != null && (DateTime)newValue <= DateFrom)
            {
                // The corrected value re-enters OnChanged and is accepted, so its change
                // notification is raised before the outer call reaches base.OnChanged with the
                // value that was rejected.
                this.DateTo = ((DateTime)DateFrom).AddMinutes(30);
            }

            base.OnChanged(propertyName, oldValue, newValue);
        }
    }
}

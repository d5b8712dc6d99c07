/*
 * Defines a production calendar header with a unique code and a name. It is the parent end of
 * three associations: calendar exceptions, the machines that use the calendar, and the weekday
 * hour rows in ProductionCalendarDetails. OnSaving refuses to store a calendar whose code or name
 * is null or empty.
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
    public class ProductionCalendarTypes : XPCustomObject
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
        /// The unique index makes the database reject a second calendar with the same code.
        /// OnSaving only checks that the code is not empty.
        /// </summary>
        [Indexed(Name = "iCode_ProductionCalendarTypes", Unique = true)]
        [DisplayName("Kod kalendarza")]
        public string Code
        {
            get { return fCode; }
            set { SetPropertyValue<string>("Code", ref fCode, value); }
        }

        private string fName;
        [DisplayName("Nazwa kalendarza")]
        public string Name
        {
            get { return fName; }
            set { SetPropertyValue<string>("Name", ref fName, value); }
        }

        [Association("ProductionCalendarExceptionsReferencesProductionCalendarTypes")]
        public XPCollection<ProductionCalendarExceptions> ProductionCalendarExceptionsCollection
        {
            get
            {
                return GetCollection<ProductionCalendarExceptions>("ProductionCalendarExceptionsCollection");
            }
        }

        [Association("ProductionMachineReferencesProductionCalendarTypes")]
        public XPCollection<ProductionMachine> ProductionMachines
        {
            get
            {
                return GetCollection<ProductionMachine>("ProductionMachines");
            }
        }

        /// <summary>
        /// This is the other end of ProductionCalendarDetails.Calendar. The detail overlap check
        /// filters on that reference, so each detail row belongs to exactly one calendar.
        /// </summary>
        [Association("ProductionCalendarDetailsReferencesProductionCalendarTypes")]
        public XPCollection<ProductionCalendarDetails> ProductionCalendarDetailsCollection
        {
            get
            {
                return GetCollection<ProductionCalendarDetails>("ProductionCalendarDetailsCollection");
            }
        }


        public ProductionCalendarTypes(Session session) : base(session)
        {
        }

        public override void AfterConstruction()
        {
            base.AfterConstruction();
        }

        protected override void OnSaving()
        {
            // The checks are skipped when saving a deletion.
            if (!IsDeleted)
            {
                // IsNullOrEmpty lets a whitespace-only code through. Only null and "" raise
                // RequiredPropertyValueMissing.
                if (string.IsNullOrEmpty(this.Code))
                    throw new RequiredPropertyValueMissing("Kalendarze", "Kod");

                if (string.IsNullOrEmpty(this.Name))
                    throw new RequiredPropertyValueMissing("Kalendarze", "Nazwa");
            }
        }
    }
}

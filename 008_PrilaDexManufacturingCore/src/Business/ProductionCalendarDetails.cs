/*
 * Stores one working-hours interval for a weekday of a production calendar, linked to
 * ProductionCalendarTypes through the ProductionCalendarDetailsReferencesProductionCalendarTypes
 * association. OnSaving checks the record before it is written. It rejects a missing calendar or
 * day and a start that is not before the end. It then compares the new interval's clock times with
 * the other rows of the same calendar and day, and rejects any overlap.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using PrilaDex.Common.Log;
using PrilaDex.Common.Log.Extensions;
using PrilaDex.Defs;
using PrilaDex.Manufacturing.Core.BaseObjects;
using PrilaDex.Manufacturing.Core.Enums;
using PrilaDex.Manufacturing.Module;
using PrilaDex.Manufacturing.Core.Business;

namespace PrilaDex.Manufacturing.Core.Business
{
    /// <summary>
    /// With deferred deletion switched off, deleting a record removes its row outright rather than
    /// marking it as deleted.
    /// </summary>
    [DeferredDeletion(false)]
    public class ProductionCalendarDetails : XPCustomObject
    {
        private int fID;
        /// <summary>
        /// Key(true) lets XPO generate the ID value when the row is first saved.
        /// </summary>
        [Key(true)]
        public int ID
        {
            get { return fID; }
            set { SetPropertyValue<int>("ID", ref fID, value); }
        }

        private ProductionCalendarTypes fCalendar;
        /// <summary>
        /// The composite index covers CalendarID and Day, the two columns the overlap query in
        /// OnSaving filters on.
        /// </summary>
        [Indexed("Day", Name = "iCalendarDay_ProductionCalendarDetails")]
        [Persistent("CalendarID")]
        [Association("ProductionCalendarDetailsReferencesProductionCalendarTypes")]
        public ProductionCalendarTypes Calendar
        {
            get { return fCalendar; }
            set { SetPropertyValue<ProductionCalendarTypes>("Calendar", ref fCalendar, value); }
        }

        private WeekDay fDay;
        public WeekDay Day
        {
            get { return fDay; }
            set { SetPropertyValue<WeekDay>("Day", ref fDay, value); }
        }

        private DateTime fStartTime;
        public DateTime StartTime
        {
            get { return fStartTime; }
            set { SetPropertyValue<DateTime>("StartTime", ref fStartTime, value); }
        }

        private DateTime fEndTime;
        public DateTime EndTime
        {
            get { return fEndTime; }
            set { SetPropertyValue<DateTime>("EndTime", ref fEndTime, value); }
        }

        public ProductionCalendarDetails(Session session) : base(session)
        {
        }

        public override void AfterConstruction()
        {
            base.AfterConstruction();
        }

        protected override void OnSaving()
        {
            // Validation is skipped when the object is being saved as part of a deletion.
            if (!IsDeleted)
            {
                if (this.Calendar == null)
                    throw new RequiredPropertyValueMissing("Kalendarze", "ID");

                // An unset day (0, no WeekDay) counts as a missing day.
                if (this.Day == default(WeekDay))
                    throw new RequiredPropertyValueMissing("Kalendarze", "Dzień");

                // Both values are compared as full DateTime values, date part included. An equal
                // start and end is rejected, so every interval that passes here has a positive
                // length.
                if (StartTime >= EndTime)
                    throw new ValidationErrorMessage("Niepoprawny przedział godzin pracy!");

                // The times are rebuilt on 0001-01-01 from hour, minute and second only, so the
                // overlap test ignores dates and milliseconds.
                var start = new DateTime(1, 1, 1, StartTime.Hour, StartTime.Minute, StartTime.Second);
                var end = new DateTime(1, 1, 1, EndTime.Hour, EndTime.Minute, EndTime.Second);
                // The criteria select the other rows of the same calendar and day, excluding this
                // record itself.
                var cc = new GroupOperator()
                {
                    OperatorType = GroupOperatorType.And,
                    Operands = {
                    new BinaryOperator("ID", this, BinaryOperatorType.NotEqual),
                    new BinaryOperator("Calendar", Calendar, BinaryOperatorType.Equal),
                    new BinaryOperator("Day", Day, BinaryOperatorType.Equal) }
                };

                // XPO returns at most 100 matching rows here and excludes rows already marked
                // deleted.
                foreach (ProductionCalendarDetails item in Session.GetObjects(Session.GetClassInfo(this), cc, null, 100, false, false))
                {
                    var dstart = new DateTime(1, 1, 1, item.StartTime.Hour, item.StartTime.Minute, item.StartTime.Second);
                    var dend = new DateTime(1, 1, 1, item.EndTime.Hour, item.EndTime.Minute, item.EndTime.Second);
                    // Intervals are treated as half-open, so touching intervals are allowed:
                    // against an existing 08:00–12:00, a new 12:00–16:00 passes because 12:00 <
                    // 12:00 is false, while 11:00–13:00 fails. The day name in the message is read
                    // from the EnumHelper list at index Day minus one.
                    if ((end > dstart) && (start < dend))
                        throw new ValidationErrorMessage("Godziny pracy pokrywają się z istniejącymi już dla kalendarza " + Calendar.Name + " (" + Calendar.Code + ") dla dnia: " + ((KeyValuePair<Enum, string>)EnumHelper.ToList(typeof(WeekDay))[(int)Day - 1]).Value + "! Nie można wprowadzić godzin pracy dla tego kalendarza w tym dniu.");
                }
            }

        }
    }
}

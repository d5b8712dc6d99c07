/*
 * Stores one dated exception to working time, marking either a day off or replacement working
 * hours, owned by either a production calendar type or a single machine. OnSaving first moves the
 * time of day of StartTime and EndTime onto Date. It then calls Validate, which checks the fields
 * and looks up, through the Session, other exceptions with the same owner on the same date. A
 * failure throws ValidationErrorMessage carrying the text that Validate left in ValidationMessage.
 * Rows are deleted physically, because deferred deletion is off.
 */
using System;
using PrilaDex.Manufacturing.Core.BaseObjects;
using DevExpress.Xpo;
using PrilaDex.Manufacturing.Core.Subjects;
using DevExpress.Data.Filtering;

namespace PrilaDex.Manufacturing.Core.Business
{
    [DeferredDeletion(false)]
    public class ProductionCalendarExceptions : XPCustomObject
    {
        /// <summary>
        /// Holds the text from the last Validate run. Validate resets it to an empty string at the
        /// start, and OnSaving passes it to the exception it throws; no property exposes it.
        /// </summary>
        private string ValidationMessage;
        private int fID;
        private ProductionCalendarTypes fCalendar;
        private ProductionMachine fMachine;
        private DateTime fDate;
        private bool fIsNonWorkingDay;
        private DateTime? fStartTime;
        private DateTime? fEndTime;
        private string fDescription;

        public ProductionCalendarExceptions(Session session) : base(session) { }
        public override void AfterConstruction()
        {
            base.AfterConstruction();
        }

        /// <summary>
        /// The index covers CalendarID together with Date, which matches the Calendar-and-Date
        /// lookups that Validate runs for other exceptions.
        /// </summary>
        [Persistent(@"CalendarID")]
        [Association(@"ProductionCalendarExceptionsReferencesProductionCalendarTypes")]
        [Indexed(nameof(Date), Name = "iCalendarDate_ProductionCalendarExceptions")]
        public ProductionCalendarTypes Calendar
        {
            get { return fCalendar; }
            set { SetPropertyValue<ProductionCalendarTypes>(nameof(Calendar), ref fCalendar, value); }
        }

        [Persistent(@"MachineID")]
        [Association(@"ProductionCalendarExceptionsReferencesProductionMachine")]
        public ProductionMachine Machine
        {
            get { return fMachine; }
            set { SetPropertyValue<ProductionMachine>(nameof(Machine), ref fMachine, value); }
        }

        [Size(200)]
        public string Description
        {
            get { return fDescription; }
            set { SetPropertyValue<string>(nameof(Description), ref fDescription, value); }
        }

        /// <summary>
        /// DateTime.MinValue stands for an unset date: OnSaving then skips time normalization, and
        /// Validate rejects the record.
        /// </summary>
        public DateTime Date
        {
            get { return fDate; }
            set { SetPropertyValue<DateTime>(nameof(Date), ref fDate, value); }
        }

        [Key(true)]
        public int ID
        {
            get { return fID; }
            set { SetPropertyValue<int>(nameof(ID), ref fID, value); }
        }

        public bool IsNonWorkingDay
        {
            get { return fIsNonWorkingDay; }
            set { SetPropertyValue<bool>(nameof(IsNonWorkingDay), ref fIsNonWorkingDay, value); }
        }

        public DateTime? StartTime
        {
            get { return fStartTime; }
            set { SetPropertyValue<DateTime?>(nameof(StartTime), ref fStartTime, value); }
        }
        public DateTime? EndTime
        {
            get { return fEndTime; }
            set { SetPropertyValue<DateTime?>(nameof(EndTime), ref fEndTime, value); }
        }

        protected override void OnSaving()
        {
            base.OnSaving();

            // Deleted objects skip both normalization and validation, so removing an exception
            // never fails on these rules.
            if (!this.IsDeleted)
            {
                // Godziny rozpoczęcia i zakończenia przesunięć muszą mieć daty identyczne z datą modyfikacji
                if (!IsNonWorkingDay && StartTime != null && EndTime != null && Date != DateTime.MinValue)
                {
                    // Only the hour, minute and second of each stored time are kept and placed on
                    // Date, so milliseconds are dropped. For example, a StartTime of 07:30:15 on
                    // any day becomes 07:30:15 on Date. Validate depends on this so it can compare
                    // times directly with neighbours rebuilt the same way.
                    StartTime = new DateTime(Date.Year, Date.Month, Date.Day, StartTime.Value.Hour, StartTime.Value.Minute, StartTime.Value.Second);
                    EndTime = new DateTime(Date.Year, Date.Month, Date.Day, EndTime.Value.Hour, EndTime.Value.Minute, EndTime.Value.Second);
                }

                // Walidacja
                if (!this.Validate())
                {
                    throw new ValidationErrorMessage(ValidationMessage);
                }
            }
        }

        /// <summary>
        /// Checks the basic rules in a fixed order and stops at the first that fails. Only when
        /// they all pass does it query for other exceptions of the same owner on the same Date. It
        /// returns false with ValidationMessage set, or true with ValidationMessage empty.
        /// </summary>
        private bool Validate()
        {
            ValidationMessage = "";
            bool result = true;

            // Exactly one owner is required: a calendar type or a machine, not both and not
            // neither.
            if (Calendar != null && Machine != null)
            {
                ValidationMessage = "Nie można określić typu kalendarza i stanowiska jednocześnie!";
                result = false;
            }
            else if (Calendar == null && Machine == null)
            {
                ValidationMessage = "Brak typu kalendarza lub stanowiska!";
                result = false;
            }
            else if (Date == DateTime.MinValue)
            {
                ValidationMessage = "Brak daty obowiązywania wyjątku!";
                result = false;
            }
            else if (IsNonWorkingDay && (StartTime != null || EndTime != null))
            {
                // A day off may carry no times at all, not even one of them; both must be cleared
                // before saving.
                ValidationMessage = "Nie można określić przedziału godzin pracy dla dnia wolnego!";
                result = false;
            }
            else if (!IsNonWorkingDay && (StartTime == null || EndTime == null))
            {
                ValidationMessage = "Brak przedziału godzin pracy!";
                result = false;
            }
            else if (!IsNonWorkingDay && StartTime >= EndTime)
            {
                // Both times are non-null at this point, because the previous branch catches a
                // missing one, so this is a plain time comparison; equal start and end times are
                // rejected too.
                ValidationMessage = "Niepoprawny przedział godzin pracy!";
                result = false;
            }
            else
            {
                CriteriaOperator filt;

                if (IsNonWorkingDay)
                {
                    // Matches rows with the same owner ID and the same Date, and ID != ? leaves
                    // out this object's own row. Whichever of Calendar or Machine is set supplies
                    // the second parameter.
                    filt = CriteriaOperator.Parse(@"ID!=?" + (Calendar != null ? @" and Calendar=?" : @" and Machine=?") + @" and Date = ?",
                                                  ID, Calendar != null ? Calendar.ID : Machine.ID, Date);

                    // dla danego typu kalendarza/stanowiska, na ten dzień nie istnieje już inny wyjątek - dzień wolny
                    if (Session.FindObject(Session.GetClassInfo(this), filt) != null)
                    {
                        ValidationMessage = Calendar != null ?
                            $"Istnieje już wyjątek dla kalendarza {Calendar.Name} ({Calendar.Code}) w dniu {Date.ToShortDateString()}! Nie można wprowadzić dnia wolnego dla tego kalendarza w tym dniu." :
                            $"Istnieje już wyjątek dla stanowiska {Machine.Name} ({Machine.Code}) w dniu {Date.ToShortDateString()}! Nie można wprowadzić dnia wolnego dla tego stanowiska w tym dniu.";
                        result = false;
                    }
                }
                else
                {
                    filt = CriteriaOperator.Parse(@"ID!=?" + (Calendar != null ? @" and Calendar=?" : @" and Machine=?") + @" and Date = ?",
                                                      ID, Calendar != null ? Calendar.ID : Machine.ID, Date);

                    // dla danego typu kalendarza/stanowiska, na ten dzień istnieje już inny wyjątek - dzień wolny, godziny pracy się nie sumują
                    foreach (ProductionCalendarExceptions calEx in Session.GetObjects(Session.GetClassInfo(this), filt, null, 100, false, false))
                    {
                        if (calEx.IsNonWorkingDay)
                        {
                            ValidationMessage = Calendar != null ?
                            $"Istnieje już dzień wolny dla kalendarza {Calendar.Name} ({Calendar.Code}) w dniu {Date.ToShortDateString()}! Nie można wprowadzić zmienionych godzin pracy dla tego kalendarza w tym dniu." :
                            $"Istnieje już dzień wolny dla stanowiska {Machine.Name} ({Machine.Code}) w dniu {Date.ToShortDateString()}! Nie można wprowadzić zmienionych godzin pracy dla tego stanowiska w tym dniu.";
                            result = false;
                        }
                        else
                        {
                            // Rebuilds the neighbour's times on its own Date, which the filter
                            // makes equal to this Date, mirroring the normalization in OnSaving.
                            DateTime st = new DateTime(calEx.Date.Year, calEx.Date.Month, calEx.Date.Day, calEx.StartTime.Value.Hour, calEx.StartTime.Value.Minute, calEx.StartTime.Value.Second);
                            DateTime et = new DateTime(calEx.Date.Year, calEx.Date.Month, calEx.Date.Day, calEx.EndTime.Value.Hour, calEx.EndTime.Value.Minute, calEx.EndTime.Value.Second);

                            // Intervals that only touch at an end do not overlap. With an existing
                            // 08:00–12:00, a new 12:00–14:00 passes because StartTime >= et. A new
                            // 11:00–13:00 fails because neither bound clears the other interval.
                            if (!(EndTime <= st || StartTime >= et))
                            {
                                ValidationMessage = Calendar != null ?
                                $"Zmienione godziny pracy pokrywają się z istniejącym już wyjątkiem dla kalendarza {Calendar.Name} ({Calendar.Code}) w dniu {Date.ToShortDateString()}! Nie można wprowadzić zmienionych godzin pracy dla tego kalendarza w tym dniu." :
                                $"Zmienione godziny pracy pokrywają się z istniejącym już wyjątkiem dla stanowiska {Machine.Name} ({Machine.Code}) w dniu {Date.ToShortDateString()}! Nie można wprowadzić zmienionych godzin pracy dla tego stanowiska w tym dniu.";
                                result = false;
                            }
                        }
                    }
                }
            }

            return result;
        }
    }
}

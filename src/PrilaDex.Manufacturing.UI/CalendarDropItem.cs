namespace PrilaDex.Manufacturing.UI
{
    /// <summary>A calendar of the schedule as an entry of the task dialog's calendar list: shown by its text (else its key).</summary>
    public class CalendarDropItem
    {
        public CalendarDropItem(KS.Gantt.Calendars.Calendar calendar)
        {
            Calendar = calendar;
        }

        public KS.Gantt.Calendars.Calendar Calendar { get; }

        public override string ToString() => string.IsNullOrEmpty(Calendar.Text) ? Calendar.Key : Calendar.Text;
    }
}

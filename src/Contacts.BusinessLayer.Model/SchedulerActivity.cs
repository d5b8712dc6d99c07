using System;

namespace Contacts.BusinessLayer.Model
{
    /// <summary>
    /// An activity of the calendar.
    /// </summary>
    public class SchedulerActivity
    {
        public int Id { get; set; }

        public string Subject { get; set; }

        public DateTime Start { get; set; }

        public DateTime End { get; set; }
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using Contacts.Interfaces.Managers;
using DevExpress.Xpf.Scheduler;
using DevExpress.XtraScheduler;

namespace Contacts.ApplicationLayer.Managers
{
    /// <summary>
    /// Reminders of the calendar's appointments: the appointments of the registered scheduler that start within
    /// the reminder time (one instance in the container).
    /// </summary>
    public class ReminderManager : IReminderManager
    {
        private SchedulerControl control;

        /// <summary>How long before its start an appointment is due for a reminder.</summary>
        public TimeSpan ReminderTime { get; set; } = TimeSpan.FromMinutes(15);

        public void RegisterEvents(SchedulerControl control)
        {
            this.control = control;
        }

        /// <summary>The appointments that start between now and the reminder time.</summary>
        public IEnumerable<Appointment> GetDueAppointments(DateTime now)
        {
            if (control == null)
                return Enumerable.Empty<Appointment>();

            return control.Storage.AppointmentStorage.Items.Where(a => a.Start >= now && a.Start <= now + ReminderTime).ToList();
        }
    }
}

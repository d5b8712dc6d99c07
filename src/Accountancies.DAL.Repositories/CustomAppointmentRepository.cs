using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using Accountancies.BusinessServices.Entities;

namespace Accountancies.DAL.Repositories
{
    /// <summary>
    /// The users' reminders; each call works in a context of its own.
    /// </summary>
    public class CustomAppointmentRepository
    {
        public List<CustomAppointment> GetAppointments(int userId)
        {
            using (var context = new AccountanciesDbContext())
                return context.CustomAppointments.AsNoTracking().Where(a => a.UserId == userId).OrderBy(a => a.Start).ToList();
        }

        /// <summary>
        /// Adds an appointment with an Id of zero or less (and the Id it gets is set on it),
        /// updates any other.
        /// </summary>
        public void SaveAppointment(CustomAppointment appointment)
        {
            using (var context = new AccountanciesDbContext())
            {
                if (appointment.Id <= 0)
                    context.CustomAppointments.Add(appointment);
                else
                    context.Entry(appointment).State = EntityState.Modified;
                context.SaveChanges();
            }
        }

        /// <summary>
        /// An appointment never stored is left alone.
        /// </summary>
        public void DeleteAppointment(CustomAppointment appointment)
        {
            if (appointment == null || appointment.Id <= 0)
                return;
            using (var context = new AccountanciesDbContext())
            {
                var stored = context.CustomAppointments.Find(appointment.Id);
                if (stored == null)
                    return;
                context.CustomAppointments.Remove(stored);
                context.SaveChanges();
            }
        }
    }
}

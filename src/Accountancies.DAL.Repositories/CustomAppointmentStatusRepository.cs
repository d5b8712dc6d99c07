/*
 * Reads and adds reminder statuses, each call in a short-lived AccountanciesDbContext, so no
 * status stays attached between calls.
 */
using System.Collections.Generic;
using System.Linq;
using Accountancies.BusinessServices.Entities;

namespace Accountancies.DAL.Repositories
{
    /// <summary>
    /// The reminder statuses; each call works in a context of its own.
    /// </summary>
    public class CustomAppointmentStatusRepository
    {
        public List<CustomAppointmentStatus> GetAllStatuses()
        {
            // The read is untracked and ordered by Id, so the order is stable and edits to
            // returned statuses are never saved.
            using (var context = new AccountanciesDbContext())
                return context.CustomAppointmentStatuses.AsNoTracking().OrderBy(s => s.Id).ToList();
        }

        public void AddStatus(CustomAppointmentStatus status)
        {
            using (var context = new AccountanciesDbContext())
            {
                // SaveChanges writes the added status.
                context.CustomAppointmentStatuses.Add(status);
                context.SaveChanges();
            }
        }
    }
}

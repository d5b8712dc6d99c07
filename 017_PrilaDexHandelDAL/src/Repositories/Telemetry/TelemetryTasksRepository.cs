/*
 * Reads and updates telemetry task records. Tasks are listed either all together or only when due,
 * both sorted by TelemetryTrackName, and Update records an extra execution count and the execution
 * date. Every method opens and disposes its own context from the factory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Handel.Interfaces.DTO.Telemetry;
using PrilaDex.Handel.Interfaces.Repositories.Telemetry;
using TelemetryTask = PrilaDex.Handel.Interfaces.DTO.Telemetry.TelemetryTask;

namespace PrilaDex.Handel.Dal.Repositories.Telemetry
{

    public class TelemetryTasksRepository : ITelemetryTasksRepository
    {
        private readonly ITradeDbContextFactory _tradeDbContextFactory;

        public TelemetryTasksRepository(ITradeDbContextFactory tradeDbContextFactory)
        {
            _tradeDbContextFactory = tradeDbContextFactory;
        }

        public TelemetryTask GetById(int id)
        {
            using (var context = _tradeDbContextFactory.Create())
            {
                // Returns null when no task has the given id.
                return context.TelemetryTasks.FirstOrDefault(x => x.Id == id);
            }
        }
        
        public IList<TelemetryTask> GetActive()
        {
            using (var context = _tradeDbContextFactory.Create())
            {
                // Local time is captured once and sent to SQL Server, where DateDiff("day") counts
                // midnight boundaries: a task run at 23:00 yesterday and checked at 01:00 today
                // gives 1, so it is due with an interval of 1. A task that has never run is always
                // due.
                DateTime today = DateTime.Now;
                return context.TelemetryTasks
                    .Where(x =>
                        x.ExecutionDate == null || System.Data.Entity.SqlServer.SqlFunctions.DateDiff("day", x.ExecutionDate, today) >= x.ExecutionIntervalDays)
                        .OrderBy(x => x.TelemetryTrackName).ToList();
            }

        }

        public IList<TelemetryTask> GetAll()
        {
            using (var context = _tradeDbContextFactory.Create())
            {
                return context.TelemetryTasks
                    .OrderBy(x => x.TelemetryTrackName).ToList();
            }
        }

        public void Update(IList<int> ids, DateTime executionDate) 
        {
            using (var context = _tradeDbContextFactory.Create())
            {
                foreach (var id in ids)
                {
                    // Ids with no matching task are skipped, a repeated id increments the same
                    // tracked task again, and the single SaveChanges writes all changes together.
                    TelemetryTask task = context.TelemetryTasks.FirstOrDefault(x => x.Id == id);
                    if (task != null)
                    {
                        task.ExecutionCount = task.ExecutionCount + 1;
                        task.ExecutionDate = executionDate;
                    }
                }
                context.SaveChanges();
            }
        }
    }
}

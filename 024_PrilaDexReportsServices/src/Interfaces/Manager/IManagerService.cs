using System;
using System.Collections.Generic;
using PrilaDex.Reports.Model.DataLayer.Job;
using PrilaDex.Reports.Model.Operations;

namespace PrilaDex.Reports.Services.Interfaces.Manager
{
    public interface IManagerService
    {
        IEnumerable<StartedJob> GetStartedJobs();

        /// <summary>
        /// Machines with no job currently started.
        /// </summary>
        IEnumerable<Machine> GetFreeMachines();

        /// <summary>
        /// Finished jobs from the given start time.
        /// </summary>
        IEnumerable<FinishedJob> GetFinishedJobs(DateTime start);
        IEnumerable<StartedJob> GetStartedJobsForOrder(int orderId);
    }
}

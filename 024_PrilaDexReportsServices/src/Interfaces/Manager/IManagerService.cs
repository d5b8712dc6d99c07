/*
 * Declares read-only queries for a supervisor view: started jobs overall or for one order, free
 * machines, and finished jobs from a start time.
 */
using System;
using System.Collections.Generic;
using Symfonia.MF.Reports.Models.Operation;
using Symfonia.MF.Reports.Models.Operation;
using Symfonia.MF.Reports.Models.Machine;

namespace PrilaDex.Reports.Services.Interfaces.Manager
{
    public interface IManagerService
    {
        IEnumerable<StartedJob> GetStartedJobs();

        IEnumerable<Machine> GetFreeMachines();

        /// <summary>
        /// Takes only a start time, so the signature sets no upper bound on the range.
        /// </summary>
        IEnumerable<FinishedJob> GetFinishedJobs(DateTime start);
        IEnumerable<StartedJob> GetStartedJobsForOrder(int orderId);
    }
}

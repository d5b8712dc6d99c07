/*
 * Reads job data for manager views through the database repository's context and combines it with
 * the machine center repository's merged machines. A started job counts as running while
 * FinishedJobId is null, and a machine is free when no running job uses it.
 */
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using Symfonia.MF.Reports.Data.DbContext;
using PrilaDex.Reports.Services.Interfaces.Database;
using PrilaDex.Reports.Services.Interfaces.Machines;
using PrilaDex.Reports.Services.Interfaces.Manager;
using Symfonia.MF.Reports.Models.Operation;
using Symfonia.MF.Reports.Models.Operation;
using Symfonia.MF.Reports.Models.Machine;

namespace PrilaDex.Reports.Services.Services.Manager
{
    public class ManagerService : IManagerService
    {
        //Services
        private readonly IDatabaseRepository _databaseRepository;
        private readonly IMachineCenterRepository _machineCenterRepository;

        public ManagerService(IDatabaseRepository databaseRepository,
            IMachineCenterRepository machineCenterRepository)
        {
            _databaseRepository = databaseRepository;
            _machineCenterRepository = machineCenterRepository;
        }

        /// <summary>
        /// Eager-loads machine, center, planned job, order operation, operation, order and product
        /// view so callers can walk those links afterwards; AsNoTracking keeps results detached.
        /// </summary>
        public IEnumerable<StartedJob> GetStartedJobs()
            => _databaseRepository.GetDbContext().StartedJobs.Where(c => c.FinishedJobId == null).Include(c => c.Machine)
                .Include(c => c.Machine.MachineCenter).Include(c => c.PlannedJob).Include(c=>c.PlannedJob.OrderOperation)
                .Include(c=>c.PlannedJob.OrderOperation.Order).Include(c => c.PlannedJob.OrderOperation.Operation)
                .Include(c => c.PlannedJob.OrderOperation.Order.ProductView).Include(c => c.PlannedJob).AsNoTracking().ToList();

        /// <summary>
        /// Same shape as GetStartedJobs, narrowed to jobs of one order id.
        /// </summary>
        public IEnumerable<StartedJob> GetStartedJobsForOrder(int orderId)
            => _databaseRepository.GetDbContext().StartedJobs.Where(c => c.FinishedJobId == null && c.PlannedJob.OrderOperation.Order.ID == orderId)
                .Include(c => c.Machine)
                .Include(c => c.Machine.MachineCenter).Include(c => c.PlannedJob).Include(c => c.PlannedJob.OrderOperation)
                .Include(c => c.PlannedJob.OrderOperation.Order).Include(c => c.PlannedJob.OrderOperation.Operation)
                .Include(c => c.PlannedJob.OrderOperation.Order.ProductView).Include(c => c.PlannedJob).AsNoTracking().ToList();

        /// <summary>
        /// An iterator: nothing runs until enumeration. Each enumeration queries started jobs once,
        /// then compares machine IDs for every merged machine. With no started jobs, every merged
        /// machine is yielded.
        /// </summary>
        public IEnumerable<Machine> GetFreeMachines()
        {
            var startedJobs = GetStartedJobs().ToList();
            foreach (var mergedMachine in _machineCenterRepository.MergedMachinesCollection)
                if (startedJobs.All(c => c?.Machine?.ID != mergedMachine?.Machine?.ID))
                    yield return mergedMachine.Machine;
        }

        /// <summary>
        /// Takes jobs that started strictly after start, with order operation, operation and order
        /// loaded; unlike the started-job queries, these results are not AsNoTracking.
        /// </summary>
        public IEnumerable<FinishedJob> GetFinishedJobs(System.DateTime start)
            => _databaseRepository.GetDbContext().FinishedJobs.Where(c => c.DateStart > start).Include(c => c.OrderOperation)
                .Include(c => c.OrderOperation.Operation).Include(c => c.OrderOperation.Order).ToList();
    }
}

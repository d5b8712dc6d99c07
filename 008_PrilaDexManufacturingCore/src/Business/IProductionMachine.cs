/*
 * Declares the contract for a production machine: ID, code and name, a settable link to its
 * machine center and calendar, and decimal direct unit cost and efficiency. Read-only list
 * properties hold related calendar exceptions, plan details, receipt operations, order jobs and
 * machine allocations.
 */
using System.Collections.Generic;
using DevExpress.Xpo;
using DevExpress.Data.Filtering;
using PrilaDex.Manufacturing.Core.Helpers;

namespace PrilaDex.Manufacturing.Core.Business
{
    public interface IProductionMachine
    {
        int ID { get; set; }

        string Code { get; set; }

        string Name { get; set; }

        IProductionMachineCenter MachineCenter { get; set; }

        decimal DirectUnitCost { get; set; }

        decimal Efficiency { get; set; }

        IProductionCalendarTypes Calendar { get; set; }

        IList<IProductionCalendarExceptions> ProductionCalendarExceptionsCollection { get; }

        IList<IProductionPlanDetail> ProductionPlanDetails { get; }

        IList<IProductionReceiptOperation> ProductionReceiptOperations { get; }

        IList<IProductionOrderJob> ProductionOrderJobs { get; }

        IList<IProductionMachineAllocation> ProductionMachineAllocations { get; }
    }
}

/*
 * Declares one operation line of a production order along with its scheduling data. It links an
 * order, schedule, operation, receipt operation, plan detail, calendar, machine center and
 * machine. Time is held in settable planned, setup and duration figures and nullable start and end
 * DateTimes, with get-only hour, nominal and progress figures beside them. Two lists of
 * IProductionOrderRelations, one for predecessors and one for the operation side, connect
 * operation lines to each other.
 */
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using PrilaDex.Manufacturing.Core.Enums;
using PrilaDex.Manufacturing.Core.Helpers;
using System;
using System.Collections.Generic;

namespace PrilaDex.Manufacturing.Core.Business
{
    #region ProductionOrderOperation

    public interface IProductionOrderOperation
    {
        void AfterConstruction();

        int ID { get; set; }

        IProductionOrder Order { get; set; }

        IProductionSchedule Schedule { get; set; }

        int LP { get; set; }

        int OperationSequence { get; set; }

        IProductionOperation Operation { get; set; }

        IProductionReceiptOperation ReceiptOperation { get; set; }

        decimal PlanedTime { get; set; }

        decimal RealTime { get; set; }

        decimal QTYRejected { get; set; }

        decimal QTYProduced { get; set; }

        string UoM { get; set; }

        decimal UnitPrice { get; set; }

        bool FixedTime { get; set; }

        IProductionMachineCenter MachineCenter { get; set; }

        IProductionMachine Machine { get; set; }

        OperationStatus OperationStatus { get; set; }

        string StatusComment { get; set; }

        string LineComment { get; set; }

        decimal UnitQTY { get; set; }

        decimal SetupTime { get; set; }

        int MaxEntities { get; set; }

        decimal OutputQTY { get; set; }

        /// <summary>
        /// Both dates are nullable, so an operation line can exist before it has been given a start
        /// or end. LockedDates, EarliestStartDate and ASAP are further settable scheduling inputs.
        /// </summary>
        DateTime? StartDatetime { get; set; }

        DateTime? EndDatetime { get; set; }

        decimal Duration { get; set; }

        bool Completed { get; set; }

        bool LockedDates { get; set; }

        decimal RealValue { get; }

        decimal NominalValue { get; }

        IProductionPlanDetail PlanDetail { get; set; }

        IProductionCalendarTypes Calendar { get; set; }

        /// <summary>
        /// Gets planned time in hours
        /// </summary>
        decimal PlannedTimeHRS { get; }

        /// <summary>
        /// Gets setup time in hours
        /// </summary>
        decimal SetupTimeHRS { get; }

        /// <summary>
        /// Gets nominal time in hours
        /// </summary>
        decimal NominalTime { get; }

        /// <summary>
        /// NominalQTY, ProgressTime, ProgressQTY and NominalQTYRemaining are get-only, so only an
        /// implementation can supply them.
        /// </summary>
        decimal NominalQTY { get; }

        decimal ProgressTime { get; }

        decimal ProgressQTY { get; }

        decimal NominalQTYRemaining { get; }

        DateTime? EarliestStartDate { get; set; }

        Boolean ASAP { get; set; }

        IList<IProductionMachineAllocation> ProductionMachineAllocations { get; }

        IList<IProductionOrderJob> ProductionOrderJobs { get; }

        IList<IProductionOrderRelations> ProductionOrderRelationsPredecesorCollection { get; }

        IList<IProductionOrderRelations> ProductionOrderRelationsOperationsCollection { get; }
    }

    #endregion
}

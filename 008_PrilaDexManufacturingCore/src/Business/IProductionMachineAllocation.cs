/*
 * Declares one machine allocation record. It ties a schedule, an order operation, a plan detail
 * and a machine to a start and end DateTime. It also holds two decimal amounts, Unit and
 * AllocatedWork, and every member is settable.
 */
using System;
using DevExpress.Xpo;
using DevExpress.Data.Filtering;
using PrilaDex.Manufacturing.Core.Helpers;
using PrilaDex.Manufacturing.Core.Enums;

namespace PrilaDex.Manufacturing.Core.Business
{
    public interface IProductionMachineAllocation
    {
        int ID { get; set; }

        IProductionSchedule Schedule { get; set; }

        IProductionOrderOperation OrderLine { get; set; }

        IProductionPlanDetail PlanDetail { get; set; }

        IProductionMachine Machine { get; set; }

        DateTime StartDate { get; set; }

        DateTime EndDate { get; set; }

        decimal Unit { get; set; }

        decimal AllocatedWork { get; set; }
    }  
}

/*
 * Declares one demand line of a plan. It holds the required quantity of an item with UoM, site,
 * receipt and calendar, a PlanningDemandType and PlanningPriority, and sales order fields, and it
 * points to both its plan and a plan detail. OrderDate is non-nullable, while DueDate,
 * PlannedDueDate and SalesOrderLine may be null.
 */
using System;
using DevExpress.Xpo;
using DevExpress.Data.Filtering;
using PrilaDex.Manufacturing.Core.Enums;
using PrilaDex.Manufacturing.Core.Helpers;

namespace PrilaDex.Manufacturing.Core.Business
{
    public interface IProductionPlanDemand
    {
        int ID { get; set; }

        IProductionPlan Plan { get; set; }

        IProductionPlanDetail PlanDetail { get; set; }

        int LP { get; set; }

        IProductionInventoryItem Item { get; set; }

        decimal QTYRequired { get; set; }

        string ItemUoM { get; set; }

        string Comment { get; set; }

        IProductionReceipt Receipt { get; set; }

        int? SalesOrderLine { get; set; }

        string SalesOrderNumber { get; set; }

        DateTime OrderDate { get; set; }

        IProductionSites Site { get; set; }

        PlanningDemandType DemandType { get; set; }

        DateTime? DueDate { get; set; }

        PlanningPriority Priority { get; set; }

        DateTime? PlannedDueDate { get; set; }

        IProductionCalendarTypes Calendar { get; set; }

        string AdditionalAttributeValue { get; set; }
    }
}

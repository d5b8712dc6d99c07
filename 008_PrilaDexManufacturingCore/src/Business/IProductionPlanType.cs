/*
 * Declares a plan type with numbering Prefix, Sufix and SufixYear, an order type plus a separate
 * one for semiproducts, and a department. It also holds sales order type text, two
 * PlanningPriority values, two PlanningDefaultDueDate values, a NoItemExpand flag and a default
 * calendar.
 */
using DevExpress.Xpo;
using DevExpress.Data.Filtering;
using PrilaDex.Manufacturing.Core.Enums;
using PrilaDex.Manufacturing.Core.Helpers;

namespace PrilaDex.Manufacturing.Core.Business
{
    public interface IProductionPlanType
    {
        int ID { get; set; }

        string Code { get; set; }

        string Description { get; set; }

        string Prefix { get; set; }

        string Sufix { get; set; }

        bool SufixYear { get; set; }

        IProductionOrderType OrderType { get; set; }

        IProductionOrderType OrderTypeForSemiproducts { get; set; }

        bool NoItemExpand { get; set; }

        IProductionDepartment Department { get; set; }

        string SalesOrderType { get; set; }

        PlanningPriority SalesItemPriority { get; set; }

        PlanningPriority ManualItemPriority { get; set; }

        PlanningDefaultDueDate DueDateOrders { get; set; }

        PlanningDefaultDueDate DueDateOther { get; set; }

        IProductionCalendarTypes DefaultCalendar { get; set; }
    }
}

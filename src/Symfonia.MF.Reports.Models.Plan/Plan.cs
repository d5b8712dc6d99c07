using System.Collections.Generic;

namespace Symfonia.MF.Reports.Models.Plan
{
    /// <summary>The production plan an order was made from: its number and its demands.</summary>
    public class Plan
    {
        public int Id { get; set; }

        public string Number { get; set; }

        public ICollection<PlanDemand> PlanDemands { get; set; } = new List<PlanDemand>();
    }

    /// <summary>A demand of a plan; the line of the sales order it answers, when it answers one.</summary>
    public class PlanDemand
    {
        public int Id { get; set; }

        public int? SalesOrderLineId { get; set; }
    }
}

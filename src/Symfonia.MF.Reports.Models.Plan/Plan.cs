using System;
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

        /// <summary>The same as <see cref="SalesOrderLineId"/>, as the material documents read it.</summary>
        public int? SalesOrderLineID { get => SalesOrderLineId; set => SalesOrderLineId = value; }

        /// <summary>The ERP's product demanded.</summary>
        public int? ItemID { get; set; }

        public decimal QTYRequired { get; set; }

        public DateTime? DueDate { get; set; }

        /// <summary>Whether the demand is the one the current reservation serves first.</summary>
        public bool IsCurrentReservation { get; set; }
    }

    /// <summary>A line (product) of a plan with its demands; a semi-product's line has the line of the product it goes into.</summary>
    public class PlanDetail
    {
        public int Id { get; set; }

        public ICollection<PlanDemand> PlanDemands { get; set; } = new List<PlanDemand>();

        public PlanDetail MasterProduct { get; set; }
    }
}

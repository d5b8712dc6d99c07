using System;

namespace PrilaDex.FK.Api.Interfaces.Models
{
    /// <summary>A financial year of the company: id, name, first and last day, and the number of closed periods.</summary>
    public class FinancialYear
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public DateTime BeginDate { get; set; }
        public DateTime EndDate { get; set; }
        public int ClosedPeriod { get; set; }
    }
}

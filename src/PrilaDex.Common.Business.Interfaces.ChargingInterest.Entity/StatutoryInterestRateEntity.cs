using System;

namespace PrilaDex.Common.Business.Interfaces.ChargingInterest.Entity
{
    /// <summary>
    /// A stored statutory interest rate: from which date it applies, its yearly and daily rate, how
    /// the period is counted and which interest (subject) it belongs to.
    /// </summary>
    public class StatutoryInterestRateEntity
    {
        public int Id { get; set; }

        public DateTime Date { get; set; }

        public decimal Yearly { get; set; }

        public decimal Daily { get; set; }

        public Int16 InterestPeriodType { get; set; }

        public Int16 InterestSubject { get; set; }
    }
}

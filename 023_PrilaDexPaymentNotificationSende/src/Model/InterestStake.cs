/*
 * One interest rate entry: the debtor kind it applies to, its start date, yearly and daily
 * percentages, and a free-text type.
 */
using System;

namespace PrilaDex.PaymentNotificationSender.Model
{
    public class InterestStake
    {
        public InterestKind Kind { get; set; }
        public DateTime FromDate { get; set; }
        public decimal PerYearPercent { get; set; }
        public decimal PerDayPercent { get; set; }
        public string Type { get; set; }


        public enum InterestKind
        {
            Commercial = 0,
            NaturalPerson = 1,
        }    
    }
}

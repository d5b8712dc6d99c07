/*
 * Flat row for a price-list card index with name, history flag, priority, kind, activity,
 * contractor, department and a date range; no logic.
 */
using System;

namespace PrilaDex.Handel.Interfaces.DTO.PricesList
{
    public class PricesListCardIndexDTO
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public bool IsPriceHistoryEnabled { get; set; }

        public int? Priority { get; set; }

        public string Connect { get; set; }

        public string Kind { get; set; }

        public string Activity { get; set; }

        public string Time { get; set; }

        public string Contractor { get; set; }

        public string Department { get; set; }

        /// <summary>
        /// Both dates are nullable, so either end of the range may be null.
        /// </summary>
        public DateTime? DateFrom { get; set; }

        public DateTime? DateTo { get; set; }


    }
}

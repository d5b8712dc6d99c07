using System;

namespace PrilaDex.Common.Business.Interfaces.CurrencyRate.DTO
{
    /// <summary>
    /// A currency rate of a day.
    /// </summary>
    public class CurrencyRateDTO
    {
        public DateTime Date { get; set; }
    }
}

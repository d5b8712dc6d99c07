using System;
using System.Globalization;

namespace PrilaDex.FK.Api.Interfaces
{
    /// <summary>
    /// The posting date the user works on (today until the user sets another) and its financial
    /// year; the year is known by its number.
    /// </summary>
    public class DateProvider : IDateProvider
    {
        private DateTime postingDate = DateTime.Today;

        public short GetCurrentYearId() => (short)postingDate.Year;

        public string GetCurrentYear() => postingDate.Year.ToString(CultureInfo.InvariantCulture);

        public DateTime GetCurrentPostingDate() => postingDate;

        public void SetCurrentPostingDate(DateTime postingDate) => this.postingDate = postingDate.Date;
    }
}

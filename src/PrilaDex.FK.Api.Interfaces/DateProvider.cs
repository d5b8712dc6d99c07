using System;
using System.Globalization;

namespace PrilaDex.FK.Api.Interfaces
{
    /// <summary>
    /// The posting date the user works on (today until the user sets another) and its financial
    /// year; the year is known by its number. A posting date in another year tells YearChanged.
    /// </summary>
    public class DateProvider : IDateProvider, IDateChangedProvider
    {
        private DateTime postingDate = DateTime.Today;

        public short GetCurrentYearId() => (short)postingDate.Year;

        public string GetCurrentYear() => postingDate.Year.ToString(CultureInfo.InvariantCulture);

        public DateTime GetCurrentPostingDate() => postingDate;

        public void SetCurrentPostingDate(DateTime postingDate)
        {
            var year = this.postingDate.Year;
            this.postingDate = postingDate.Date;
            if (postingDate.Year != year)
                YearChanged?.Invoke();
        }

        public event Action YearChanged;
    }
}

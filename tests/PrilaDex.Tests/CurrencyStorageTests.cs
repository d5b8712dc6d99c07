using System;
using PrilaDex.FK.Api.CurrencyStorageModule.Helpers;
using Xunit;

namespace PrilaDex.Tests
{
    public class CurrencyStorageTests
    {
        [Theory]
        [InlineData("2024-04-02", "2024-03-29")] // Easter Monday and the weekend are skipped
        [InlineData("2024-05-31", "2024-05-29")] // Corpus Christi, 60 days after Easter
        [InlineData("2024-11-12", "2024-11-08")] // Independence Day on a Monday
        public void WorkingDayBeforeSkipsWeekendsAndHolidays(string date, string expected)
        {
            Assert.Equal(DateTime.Parse(expected), WorkingDatesHelper.GetWorkingDayBefore(DateTime.Parse(date)));
        }
    }
}

/*
 * Maps a date to its calendar quarter: one method returns the quarter's first day, the other
 * returns its first and last day. Neither method keeps state, and the result carries no time of
 * day.
 */
using PrilaDex.FK.Api.Interfaces;
using System;

namespace PrilaDex.FK.Api.ApplicationLayer.Server.Services
{
    public class QuarterOfTheYearService : IQuarterOfTheYearService
    {
        public DateTime GetQuarterBeginDate(DateTime date)
		{
			// Checks run from the highest threshold down, so the first match wins. For example,
			// May (5) fails the checks for 10 and 7, passes the check for 4, and yields 1 April.
			if (date.Month >= 10)
				return new DateTime(date.Year, 10, 1);
			else
				if (date.Month >= 7)
				return new DateTime(date.Year, 7, 1);
			else
					if (date.Month >= 4)
				return new DateTime(date.Year, 4, 1);
			else
				return new DateTime(date.Year, 1, 1);
		}

        public (DateTime StartDate, DateTime EndDate) GetQuarterDateRange(DateTime period)
        {
			int month = period.Month;
			// Every month from 1 to 12 matches exactly one branch, so these zero defaults are
			// always overwritten.
			int startMonth = 0;
			int endMonth = 0;
			if (month >= 1 && month <= 3)
			{
				startMonth = 1;
				endMonth = 3;
			}
			else if (month >= 4 && month <= 6)
			{
				startMonth = 4;
				endMonth = 6;
			}
			else if (month >= 7 && month <= 9)
			{
				startMonth = 7;
				endMonth = 9;
			}
			else if (month >= 10 && month <= 12)
			{
				startMonth = 10;
				endMonth = 12;
			}
			DateTime startDate = new DateTime(period.Year, startMonth, 1);
			// DaysInMonth gives the quarter's last day. For example, 2024-11-15 gives endMonth 12
			// and 31 days, so the range is 1 Oct to 31 Dec.
			int daysInMonth = DateTime.DaysInMonth(period.Year, endMonth);
			DateTime endDate = new DateTime(period.Year, endMonth, daysInMonth);

			return (startDate, endDate);
		}
	}
}

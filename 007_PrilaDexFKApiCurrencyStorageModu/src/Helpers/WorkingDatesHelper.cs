/*
 * Finds the nearest working day strictly before a given date by stepping back one day at a time. A
 * day counts as off when it is a Saturday or Sunday, falls on a fixed month-and-day holiday, or
 * lies at a set offset from Easter Sunday, which is computed for the date's year.
 */
using System;

namespace PrilaDex.FK.Api.CurrencyStorageModule.Helpers
{
    internal class WorkingDatesHelper
    {
        public static DateTime GetWorkingDayBefore(DateTime date)
        {
            // Stepping back once before any check means a date that is itself a working day still
            // yields an earlier one; a Monday steps to Sunday, then Saturday, and returns Friday
            // unless Friday is a holiday.
            date = date.AddDays(-1);

            // AddDays throws ArgumentOutOfRangeException if stepping back would go below
            // DateTime.MinValue.
            while (isDayOffWork(date))
            {
                date = date.AddDays(-1);
            }

            return date;
        }

        private static bool isDayOffWork(DateTime date)
        {
            if (date.DayOfWeek == DayOfWeek.Saturday || date.DayOfWeek == DayOfWeek.Sunday)
                return true;

            #region Święta

            // Fixed holidays by month and day: 1 and 6 January, 1 and 3 May, 15 August, 1 and 11
            // November, 25 and 26 December.
            switch (date.Month)
            {
                case 1:
                    if (date.Day == 1 || date.Day == 6)
                    {
                        return true;
                    }
                    break;
                case 5:
                    if (date.Day == 1 || date.Day == 3)
                    {
                        return true;
                    }
                    break;
                case 8:
                    if (date.Day == 15)
                    {
                        return true;
                    }
                    break;
                case 11:
                    if (date.Day == 1 || date.Day == 11)
                    {
                        return true;
                    }
                    break;
                case 12:
                    if (date.Day == 25 || date.Day == 26)
                    {
                        return true;
                    }
                    break;
                default:
                    break;
            }

            if (date.Month >= 3 || date.Month <= 6)
            {
                // Anonymous Gregorian Easter computation; int division already truncates before
                // Math.Floor, and m2 and d1 come out as Easter Sunday's month and day.
                int a = date.Year % 19;
                int b = (int)Math.Floor((decimal)(date.Year / 100));
                int c = date.Year % 100;
                int d = (int)Math.Floor((decimal)(b / 4));
                int e = b % 4;
                int f = (int)Math.Floor((decimal)((b + 8) / 25));
                int g = (int)Math.Floor((decimal)((b - f + 1) / 3));
                int h = ((19 * a) + b - d - g + 15) % 30;
                int i = (int)Math.Floor((decimal)(c / 4));
                int k = c % 4;
                int l = (32 + 2 * e + 2 * i - h - k) % 7;
                int m = (int)Math.Floor((decimal)((a + 11 * h + 22 * l) / 451));
                int l1 = (h + l - 7 * m + 114) % 31;
                int d1 = l1 + 1;
                int m2 = (int)Math.Floor((decimal)((h + l - 7 * m + 114) / 31));

                DateTime telo = new DateTime(date.Year, m2, d1);

                // Easter Sunday, the day after it, and the days 49 and 60 days later are treated
                // as days off.
                if ((date == telo) || (date == telo.AddDays(1)) || (date == telo.AddDays(49)) || (date == telo.AddDays(60)))
                {
                    return true;
                }
            }
            #endregion
            return false;
        }
    }
}

/*
 * Computes Easter Sunday arithmetically and uses it to decide whether a date is a working day.
 * Weekends and a fixed set of holidays, some fixed-date and some relative to Easter, count as days
 * off.
 */
using System;
using System.Collections.Generic;

namespace PrilaDex.Handel.Interfaces.Metadata.Helpers
{
    public class WorkAndHolidayDaysHelper
    {
        /// <summary>
        /// Uses the standard Gregorian computus, with the letters in the comments naming its terms.
        /// For 2024: h=4, l=5 and m=0, so (4+5+114)=123, giving month 123/31=3 and day 123%31+1=31,
        /// which is March 31.
        /// </summary>
        static public DateTime GetEasterDate(int year)
        {
            int[] wyniki = new int[12];

            wyniki[0] = year % 19;              //a
            wyniki[1] = year / 100;             //b
            wyniki[2] = year % 100;             //c
            wyniki[3] = wyniki[1] / 4;          //d
            wyniki[4] = wyniki[1] % 4;          //e
            wyniki[5] = (wyniki[1] + 8) / 25;   //f
            wyniki[6] = (wyniki[1] - wyniki[5] + 1) / 3;    //g
            wyniki[7] = (19 * wyniki[0] + wyniki[1] - wyniki[3] - wyniki[6] + 15) % 30;     //h
            wyniki[8] = wyniki[2] / 4;          //i
            wyniki[9] = wyniki[2] % 4;          //k
            wyniki[10] = (32 + 2 * wyniki[4] + 2 * wyniki[8] - wyniki[7] - wyniki[9]) % 7;  //l
            wyniki[11] = (wyniki[0] + 11 * wyniki[7] + 22 * wyniki[10]) / 451;  //m

            int month = (wyniki[7] + wyniki[10] - 7 * wyniki[11] + 114) / 31;
            int day = ((wyniki[7] + wyniki[10] - 7 * wyniki[11] + 114) % 31) + 1;

            return new DateTime(year, month, day);
        }

        static public Boolean IsWorkingDay(DateTime date, Boolean bSatIsWorkingDay = false)
        {
            // Saturday counts as a working day only when the caller passes true.
            if ((date.DayOfWeek == DayOfWeek.Sunday) || (!bSatIsWorkingDay && (date.DayOfWeek == DayOfWeek.Saturday)))
                return false;

            DateTime EasterDate = GetEasterDate(date.Year);

            List<DateTime> holidays = new List<DateTime>();
            holidays.Add(new DateTime(date.Year, 1, 1));
            // January 6 is a holiday only for years after 2010.
            if (date.Year > 2010)
                holidays.Add(new DateTime(date.Year, 1, 6));
            // The +1 and +60 offsets give the Monday after Easter and the Thursday 60 days after
            // it. Easter Sunday itself is already excluded as a Sunday.
            holidays.Add(EasterDate.AddDays(1));
            holidays.Add(new DateTime(date.Year, 5, 1));
            holidays.Add(new DateTime(date.Year, 5, 3));
            holidays.Add(EasterDate.AddDays(60));
            holidays.Add(new DateTime(date.Year, 8, 15));
            holidays.Add(new DateTime(date.Year, 11, 1));
            holidays.Add(new DateTime(date.Year, 11, 11));
            holidays.Add(new DateTime(date.Year, 12, 25));
            holidays.Add(new DateTime(date.Year, 12, 26));

            foreach (DateTime h in holidays)
            {
                // The time of day is dropped before comparing, so any time on a holiday matches.
                if (h == date.Date)
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Always steps back at least one day, so a working-day input still yields an earlier day.
        /// Saturdays are skipped, and the time of day is kept.
        /// </summary>
        static public DateTime GetLastWorkingDay(DateTime date)
        {
            do {
                date = date.AddDays(-1);
            } while (!IsWorkingDay(date, false));

            return date;
        }

        /// <summary>
        /// Mirrors GetLastWorkingDay, stepping forward and returning a date strictly after the
        /// input.
        /// </summary>
        static public DateTime GetFirstWorkingDay(DateTime date)
        {
            do {
                date = date.AddDays(1);
            } while (!IsWorkingDay(date, false));

            return date;
        }
    }
}

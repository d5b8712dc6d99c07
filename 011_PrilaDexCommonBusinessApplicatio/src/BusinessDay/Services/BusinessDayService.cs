/*
 * Returns the Polish working day before a given date, never the same day, using one
 * PolandPublicHoliday calendar that each service instance creates once and reuses for every call.
 */
using PublicHoliday;
using PrilaDex.Common.Business.Interfaces.BusinessDay.Services;
using System;

namespace PrilaDex.Common.Business.ApplicationLayer.Server.BusinessDay.Services
{
    public class BusinessDayService : IBusinessDaysService
    {
        private readonly PolandPublicHoliday _polandPublicHoliday;
        public BusinessDayService() { 
            _polandPublicHoliday = new PolandPublicHoliday();
        }

        public DateTime GetPrecedingBusinessDay(DateTime date)
        {
           return _polandPublicHoliday.PreviousWorkingDayNotSameDay(date);
        }
    }
}

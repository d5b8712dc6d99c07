using System;

namespace PrilaDex.Common.Business.Interfaces.BusinessDay.Services
{
    /// <summary>
    /// Business-day calendar lookups.
    /// </summary>
    public interface IBusinessDaysService
    {
        /// <summary>
        /// Zwraca poprzedni dzień roboczy dla określonej daty.
        /// </summary>
        DateTime GetPrecedingBusinessDay(DateTime date);
    }
}

/*
 * Returns a currency's rates over a date range as a SortedList keyed by DateTime, so entries come
 * ordered by date with at most one per date.
 */
using System;
using System.Collections.Generic;
using PrilaDex.Common.Business.Interfaces.CurrencyRate.Enums;
using PrilaDex.Common.Business.Interfaces.CurrencyRate.DTO;

namespace PrilaDex.Common.Business.Interfaces.CurrencyRate.Services
{
    public interface ICurrencyRateService
    {
        SortedList<DateTime, CurrencyRateDTO> GetPreviousWorkingDayCurrencyRates(string currencyCode, DateTime beginDate, DateTime endDate, ECurrencyTable table);
    }
}

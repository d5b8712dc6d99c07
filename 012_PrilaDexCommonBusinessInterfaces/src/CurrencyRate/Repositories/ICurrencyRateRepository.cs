/*
 * Reads the rates of one currency from a chosen table between a begin date and an end date,
 * returned as an indexable list.
 */
using System.Collections.Generic;
using System;
using PrilaDex.Common.Business.Interfaces.CurrencyRate.Enums;
using PrilaDex.Common.Business.Interfaces.CurrencyRate.DTO;

namespace PrilaDex.Common.Business.Interfaces.CurrencyRate.Repositories
{
    public interface ICurrencyRateRepository
    {
        IList<CurrencyRateDTO> ReadCurrencyRates(string currencyCode, DateTime beginDate, DateTime endDate, ECurrencyTable table);
    }
}

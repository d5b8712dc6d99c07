/*
 * Builds a table with one currency rate per calendar day, using for each day the rate dated on the
 * day that GetPrecedingBusinessDay returns for it. Both ends of the range are first mapped through
 * that service, and every rate between them is read from the repository in one call. The range is
 * then walked a day at a time, and each day's rate is picked from that list in memory.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using PrilaDex.Common.Business.Interfaces.CurrencyRate.Enums;
using PrilaDex.Common.Business.Interfaces.CurrencyRate.DTO;
using PrilaDex.Common.Business.Interfaces.CurrencyRate.Repositories;
using PrilaDex.Common.Business.Interfaces.CurrencyRate.Services;
using PrilaDex.Common.Business.Interfaces.BusinessDay.Services;
using PrilaDex.Common.Business.ApplicationLayer.Server.BusinessDay.Exceptions;

namespace PrilaDex.Common.Business.ApplicationLayer.Server.BusinessDay.Services
{
    public class CurrencyRateService : ICurrencyRateService
    {
        private readonly ICurrencyRateRepository _currencyRateRepository;
        private readonly IBusinessDaysService _businessDaysService;

        public CurrencyRateService(
            ICurrencyRateRepository currencyRateRepository,
            IBusinessDaysService businessDaysService)
        {
            _currencyRateRepository = currencyRateRepository ?? throw new ArgumentNullException("currencyRateRepository");
            _businessDaysService = businessDaysService ?? throw new ArgumentNullException("businessDaysService"); 
        }

        /// <summary>
        /// Pobiera z bazy kursy walut dla podanego zakresu dni.
        /// Jeżeli w danym dniu nie został znaleziony kurs, wtedy zwrócony zostanie
        /// kurs obowiązujący w dniu poprzedzającym
        /// <param name="currencyCode">Kod waluty</param>
        /// <param name="beginDate">Data od</param>
        /// <param name="endDate">Data do</param>
        /// <param name="table">Tabela kursów</param>
        /// <returns>Posortowana lista kursów walut (bez duplikatów)</returns>
        /// </summary>
        /// <exception cref="System.ArgumentException">Jeżeli nie przekazano kodu waluty</exception>
        /// <exception cref="MultipleCurrencyRatesException">Jeżeli dla jednej z dat znajdzie się więcej niż jeden kurs</exception>
        public SortedList<DateTime, CurrencyRateDTO> GetPreviousWorkingDayCurrencyRates(
            string currencyCode,
            DateTime beginDate,
            DateTime endDate,
            ECurrencyTable table)
        {
            if (string.IsNullOrWhiteSpace(currencyCode))
            {
                throw new ArgumentException(nameof(currencyCode));
            }

            var retVal = new SortedList<DateTime, CurrencyRateDTO>();

            var lastBusinessDay = _businessDaysService.GetPrecedingBusinessDay(beginDate);
            var lastRequestedDay = _businessDaysService.GetPrecedingBusinessDay(endDate);

            // This single read covers the mapped window, so lookups in the loop do not go back to
            // the repository.
            var rates = _currencyRateRepository.ReadCurrencyRates(currencyCode, lastBusinessDay, lastRequestedDay, table);

            // Both bounds are cut to midnight, so times of day are ignored. For example, Jan 1
            // 10:00 to Jan 3 08:00 yields keys Jan 1, Jan 2 and Jan 3. If beginDate is later than
            // endDate, the loop never runs and the result is empty.
            for (var date = beginDate.Date; date <= endDate.Date; date = date.Date.AddDays(1))
            {
                var businessDay = _businessDaysService.GetPrecedingBusinessDay(date);
                var rate = GetSingleCurrencyRateOrThrow(rates, businessDay, currencyCode);
                // Each pass adds a different calendar day, so Add never meets a duplicate key. The
                // value is null when no rate was stored for the mapped day.
                retVal.Add(date.Date, rate);
            }
            return retVal;
        }

        /// <summary>
        /// Matches on the date part only. No match returns null, one match returns that rate, and
        /// two or more throw with the count in the message.
        /// </summary>
        CurrencyRateDTO GetSingleCurrencyRateOrThrow(IList<CurrencyRateDTO> currencyRatesDTOs, DateTime dateTime, string currencyCode)
        {
            var ratesArray = currencyRatesDTOs.Where(q => q.Date.Date == dateTime.Date);
            int ratesLength = ratesArray.Count();
            if (ratesLength == 0) return null;
            if (ratesLength == 1) return ratesArray.FirstOrDefault();
            throw new MultipleCurrencyRatesException($"Dla zadanej daty {dateTime.Date} znaleziono więcej niż jeden ({ratesLength}) kurs waluty {currencyCode}");
        }
    }
}

/*
 * Declares access to currency rates. Every lookup comes in two forms, one keyed by currency id and
 * one by currency shortcut.
 */
using PrilaDex.Handel.BusinessLayer.Entities;
using System;
using System.Collections.Generic;

namespace PrilaDex.Handel.Core.Interfaces.Repositories.Products
{
    public interface ICurrencyRateRepository
    {
        CurrencyRate GetActiveCurrencyRate(int CurrencyId);
        CurrencyRate GetActiveCurrencyRate(string CurrencyShortcut);
        CurrencyRate GetById(int Id);
        /// <summary>
        /// Takes an explicit date, whereas GetTodayCurrencyRate and GetActiveCurrencyRate take
        /// none.
        /// </summary>
        CurrencyRate GetCurrencyRate(int CurrencyId, DateTime date);
        CurrencyRate GetCurrencyRate(string CurrencyShortcut, DateTime date);
        List<CurrencyRate> GetList(int CurrencyId);
        List<CurrencyRate> GetList(string CurrencyShortcut);
        CurrencyRate GetTodayCurrencyRate(int CurrencyId);
        CurrencyRate GetTodayCurrencyRate(string CurrencyShortcut);
        void Save(CurrencyRate currencyRate);
        void Delete(int id);
    }
}

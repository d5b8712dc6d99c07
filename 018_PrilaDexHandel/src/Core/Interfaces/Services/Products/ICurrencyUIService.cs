/*
 * Declares user interface helpers for choosing a currency rate and for adding a currency by
 * shortcut. A rate is chosen either through a callback that receives it or as a return value.
 */
using PrilaDex.Handel.BusinessLayer.Entities;
using System;

namespace PrilaDex.Handel.Core.Interfaces.Services.Products
{
    public interface ICurrencyUIService
    {
        void ChooseCurrencyRate(string currencyShortcut, Action<CurrencyRate> choosedAction);
        CurrencyRate ChooseCurrencyRate(string currencyShortcut);
        Currency AddCurrencyIfNotExist(string currencyShortcut);
    }
}

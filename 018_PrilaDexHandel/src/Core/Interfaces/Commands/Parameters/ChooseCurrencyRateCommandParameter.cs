/*
 * Pairs a currency shortcut with a callback, so that one command parameter can carry both. The
 * handler reads CurrencyShortcut and later calls ChoosedAction with the CurrencyRate it picked.
 */
using System;

namespace PrilaDex.Handel.Core.Interfaces.Commands.Parameters
{
    public class ChooseCurrencyRateCommandParameter
    {
        private string currencyRateShortcut;
        private Action<Handel.BusinessLayer.Entities.CurrencyRate> choosedAction;

        /// <summary>
        /// Both values are stored as given, and neither is checked for null.
        /// </summary>
        public ChooseCurrencyRateCommandParameter(string currencyRateShortcut, Action<Handel.BusinessLayer.Entities.CurrencyRate> choosedAction)
        {
            this.currencyRateShortcut = currencyRateShortcut;
            this.choosedAction = choosedAction;
        }

        public string CurrencyShortcut
        {
            get { return currencyRateShortcut; }
        }

        public Action<Handel.BusinessLayer.Entities.CurrencyRate> ChoosedAction
        {
            get { return choosedAction; }
        }
    }
}

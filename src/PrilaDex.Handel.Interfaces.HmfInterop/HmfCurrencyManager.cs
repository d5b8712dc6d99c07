using System;

namespace PrilaDex.Handel.Interfaces.HmfInterop
{
    /// <summary>
    /// Stand-in for the trade program's currency rates (its rate table, the rules by document type and
    /// its rate dialogs, in the host program that runs these parts inside it, which is not here): each
    /// request says so.
    /// </summary>
    public class HmfCurrencyManager : IHmfCurrencyManager
    {
        public double GetCurrencyRate(string pstrKod, bool bSave) => throw NotHere();
        public double GetCurrencyRateForDate(string pstrKod, bool bNowy = true, DateTime? dtDate = null, bool bSave = true) => throw NotHere();
        public double GetCurrencyRateWithoutFactorForDate(string pstrKod, bool bNowy = true, DateTime? dtDate = null, bool bSave = true, bool bShowMsg = true) => throw NotHere();
        public double GetCurrencyRateWithoutFactorForDateForceDialog(string pstrKod, bool bNowy = true, DateTime? dtDate = null, bool bSave = true, bool bShowMsg = true) => throw NotHere();
        public double GetCurrencyRateWithoutFactor(string pstrKod, bool bSave = true) => throw NotHere();
        public double GetExchangeRateWithoutFactor(string pstrKod, DateTime? dtDate = null) => throw NotHere();
        public double GetExchangeRate(string pstrKod, DateTime? dtDate = null) => throw NotHere();
        public bool GetRateHistory(string lpcszWaluta) => throw NotHere();
        public int SetCurrencyRate(long dwTyp, string lpcszWaluta, DateTime dtDate, double dKurs) => throw NotHere();
        public double GetExchangeRate(string currency, DateTime? operationDate, DateTime? issueDate, string documentType, short baseType) => throw NotHere();
        public double ChooseCurrencyRate(string currency) => throw NotHere();

        private static NotSupportedException NotHere() =>
            new NotSupportedException("Kursy walut ustala program handlowy, którego tu nie ma.");
    }
}

// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers and from the Handel DAL mappings.
namespace PrilaDex.Handel.BusinessLayer.Enums
{
    /// <summary>
    /// Values of work parameter 1240 (suggesting the foreign currency rate). With
    /// FixedCurrencyReceiving the rate is always taken from the last working day
    /// (IWorkParametersRepository.SuggestingForeignCurrencyRate reads it as value 2).
    /// </summary>
    public enum FixedCurrencyRateDateSuggestions
    {
        FixedCurrencyReceiving = 2
    }
}

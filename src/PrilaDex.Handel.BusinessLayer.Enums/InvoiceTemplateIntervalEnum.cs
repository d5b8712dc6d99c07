// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers and from the Handel DAL mappings.
namespace PrilaDex.Handel.BusinessLayer.Enums
{
    /// <summary>
    /// How often a recurring invoice is issued (HM.InvoiceTemplate.Interval), with the ids of the 017
    /// dictionary "InvoiceTemplateInterval".
    /// </summary>
    public enum InvoiceTemplateIntervalEnum
    {
        EveryMonth = 1,
        FirstDayOfEveryMonth = 2,
        LastDayOfEveryMonth = 3,
        EveryWeek = 4,
        EveryYear = 5
    }
}

// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers and from the Handel DAL mappings.
namespace PrilaDex.Handel.BusinessLayer.Enums
{
    /// <summary>
    /// The sale date a recurring invoice gets (HM.InvoiceTemplate.SaleDateType): the day it is
    /// created, the last day of the month before, or the date given (3, the one that needs
    /// OtherSaleDate, as 001 CreateInvoiceTemplateDataOperationsService checks).
    /// </summary>
    public enum InvoiceTemplateSaleDateTypeEnum
    {
        OnCreateDay = 1,
        OnLastDayOfCreateDayMonth = 2,
        InSpecifiedDate = 3,
        Other = InSpecifiedDate
    }
}

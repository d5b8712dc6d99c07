/*
 * Declares a window for choosing a corrected document from seller, totals, currency and purchase
 * data. The window returns an integer.
 */
namespace PrilaDex.Handel.Interfaces.Services.Documents
{
    using System;

    public interface IChooseCorrectedDocumentService
    {
        int ShowChooseCorrectedDocumentWindow(string sellerName, string sellerNIP, decimal totalGross, decimal totalNet, decimal totalVat, string currency, string foreignDocumentNumber, DateTime purchaseDate, string description);
    }
}

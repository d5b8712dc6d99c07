/*
 * Declares reading a trade document's register method as a short, and computing a nullable
 * in-register date for sale documents.
 */
using System;
using PrilaDex.Handel.Interfaces.Metadata.DTO;

namespace PrilaDex.Handel.Interfaces.Services.Documents
{
    public interface IRegisterMethodService
    {
        short GetRegisterMethod(TradeBaseDocument document);

        DateTime? CalculateInRegisterDate(SaleDocument document, DateTime? issueDate, DateTime? operationDate, int saleRegister);
    }
}

// Part of the data change notifications (PrilaDex.App.Interfaces.BasUpdate) that no part of the first
// commit holds; written from its caller (001 AdvanceInvoiceService): the operation named by a string.
using System;

namespace PrilaDex.App.Interfaces.BasUpdate
{
    public static class BasUpdateConverter
    {
        /// <summary>The operation of that name (any case: "Update", "DELETE" ...); Unknown for any other text.</summary>
        public static OperationType Convert(string operationName)
        {
            return Enum.TryParse(operationName, true, out OperationType operation) ? operation : OperationType.Unknown;
        }
    }
}

/*
 * Describes one income stock document line: the document number and ids, quantity, deliveries,
 * ordinal and bar code, plus a date stamped at construction.
 */
using System;
using System.Collections.Generic;

namespace PrilaDex.Manufacturing.Integration.Utils.Result.DocumentsResultsInfo
{
    public class IncomeDocumentInfo
    {
        public int DocumentLp { get; }
        public string BarCode { get; }
        public string DocumentNumber { get; }
        public decimal Quantity { get; }
        public int StockDocLineId { get; }
        public int StockDocumentId { get; }
        public List<DeliveryInfo> DeliveriesInfo { get; }

        /// <summary>
        /// documentLp defaults to 1 and barCode to empty when the caller omits them; deliveriesInfo
        /// is kept by reference.
        /// </summary>
        public IncomeDocumentInfo(string documentNumber, int stockDocLineId, int stockDocumentId, List<DeliveryInfo> deliveriesInfo, decimal quantity, int documentLp = 1, string barCode = "")
        {
            DocumentLp = documentLp;
            BarCode = barCode;
            Quantity = quantity;
            DocumentNumber = documentNumber;
            StockDocLineId = stockDocLineId;
            StockDocumentId = stockDocumentId;
            DeliveriesInfo = deliveriesInfo;
            // Takes the local clock at construction; this is the only settable property, so
            // callers can overwrite the date afterwards.
            DocumentDate = DateTime.Now;
        }

        public DateTime DocumentDate { get; set; }
    }
}

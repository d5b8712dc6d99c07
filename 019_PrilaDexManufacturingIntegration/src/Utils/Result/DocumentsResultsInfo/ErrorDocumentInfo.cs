/*
 * Immutable result record for a stock document reported with errors: its number, its id and a list
 * pairing an int with an ErrorPositionInfo.
 */
using System;
using System.Collections.Generic;

namespace PrilaDex.Manufacturing.Integration.Utils.Result.DocumentsResultsInfo
{
    public class ErrorDocumentInfo
    {
        public string DocumentNumber { get; }
        /// <summary>
        /// The list is kept by reference, so later changes by the caller show through this
        /// property.
        /// </summary>
        public List<Tuple<int, ErrorPositionInfo>> LpToPositionInfoList { get; }
        public int StockDocumentId { get; }


        public ErrorDocumentInfo(string documentNumber, int stockDocumentId, List<Tuple<int, ErrorPositionInfo>> lpToPositionInfoList)
        {
            DocumentNumber = documentNumber;
            StockDocumentId = stockDocumentId;
            LpToPositionInfoList = lpToPositionInfoList;
        }
    }
}

/*
 * Immutable result record for an issue stock document: its number, its id and a list pairing an
 * int with an IssuePositionInfo.
 */
using System;
using System.Collections.Generic;

namespace PrilaDex.Manufacturing.Integration.Utils.Result.DocumentsResultsInfo
{
    public class IssueDocumentInfo
    {
        public string DocumentNumber { get; }
        /// <summary>
        /// Item1 of each tuple is the int key and Item2 the position details; the list is kept by
        /// reference, not copied.
        /// </summary>
        public List<Tuple<int, IssuePositionInfo>> LpToPositionInfoList { get; }
        public int StockDocumentId { get; }

        public IssueDocumentInfo(string documentNumber, int stockDocumentId, List<Tuple<int, IssuePositionInfo>> lpToPositionInfoList)
        {
            DocumentNumber = documentNumber;
            StockDocumentId = stockDocumentId;
            LpToPositionInfoList = lpToPositionInfoList;
        }
    }
}

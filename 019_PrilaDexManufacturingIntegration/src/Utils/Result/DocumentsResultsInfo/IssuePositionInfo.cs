/*
 * Immutable issue position figures: position id, item price, line value and the DeliveryInfo
 * entries tied to that position.
 */
using System.Collections.Generic;

namespace PrilaDex.Manufacturing.Integration.Utils.Result.DocumentsResultsInfo
{
    public class IssuePositionInfo
    {
        public IssuePositionInfo(int documentPositionId, decimal itemPrice, decimal docLineValue, List<DeliveryInfo> deliveriesInfo)
        {
            DocumentPositionId = documentPositionId;
            ItemPrice = itemPrice;
            DocLineValue = docLineValue;
            DeliveriesInfo = deliveriesInfo;
        }

        public decimal DocLineValue { get; }
        public int DocumentPositionId { get; }
        public decimal ItemPrice { get; }
        /// <summary>
        /// Stored by reference as passed; the constructor does no null check, so this can be null.
        /// </summary>
        public List<DeliveryInfo> DeliveriesInfo { get; }
    }
}

/*
 * Immutable per-position figures: position id, item price and line value, stored as given to the
 * constructor.
 */
namespace PrilaDex.Manufacturing.Integration.Utils.Result.DocumentsResultsInfo
{
    public class ErrorPositionInfo
    {
        public ErrorPositionInfo(int documentPositionId, decimal itemPrice, decimal docLineValue)
        {
            DocumentPositionId = documentPositionId;
            ItemPrice = itemPrice;
            DocLineValue = docLineValue;
        }

        /// <summary>
        /// Nothing ties this value to ItemPrice; both are stored as passed.
        /// </summary>
        public decimal DocLineValue { get; }
        public int DocumentPositionId { get; }
        public decimal ItemPrice { get; }
    }
}

/*
 * Reports product amounts for order positions, one at a time or in batches, with or without a unit
 * of measure. The batch overloads accept a unit for each position, one unit for all of them, or
 * none.
 */
using System.Collections.Generic;

namespace PrilaDex.Handel.Interfaces.HmfInterop
{
    public interface IProductAmountProvider
    {
        ProductAmount GetAmountOfProductInOrderPosition(int orderPositionId);
        ProductAmount GetAmountOfProductInOrderPosition(int orderPositionId, string unitOfMeasure);
        IEnumerable<ProductAmount> GetAmountOfProductInOrderPositions(IEnumerable<OrderPositionWithUnitOfMeasure> orderPositionIds);
        /// <summary>
        /// Here ids and units arrive as two separate sequences, while the
        /// OrderPositionWithUnitOfMeasure overload keeps each id and unit together in one element.
        /// </summary>
        IEnumerable<ProductAmount> GetAmountOfProductInOrderPositions(IEnumerable<int> orderPositionIds, IEnumerable<string> unitsOfMeasure);
        IEnumerable<ProductAmount> GetAmountOfProductInOrderPositions(IEnumerable<int> orderPositionIds, string unitOfMeasure);
        IEnumerable<ProductAmount> GetAmountOfProductInOrderPositions(IEnumerable<int> orderPositionIds);
    }
}

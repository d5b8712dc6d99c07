/*
 * Reads the sale and purchase positions that still have quantity left for an inventory document,
 * and lists the position ids of a document.
 */
using System.Collections.Generic;
using PrilaDex.Handel.Interfaces.DTO.Positions;
using PrilaDex.Handel.BusinessLayer.Enums;

namespace PrilaDex.Handel.Interfaces.Repositories
{
  public interface ITradePositionsRepository
  {
    /// <summary>
    /// inventoryDocumentId is nullable, so a caller can ask without giving an inventory document.
    /// </summary>
    IList<TradePositionRemainingQuantityDTO> GetSalePositionsRemainingQuantityForInventoryDocument(int saleDocumentId, int? inventoryDocumentId);

    IList<TradePositionRemainingQuantityDTO> GetPurchasePositionsRemainingQuantityForInventoryDocument(int purchaseDocumentId, int? inventoryDocumentId);

    /// <summary>
    /// Ids given in excludedIds are left out of the result.
    /// </summary>
    IEnumerable<int> GetPositionsIdsForDocumentExcluding(
      int documentId,
      DocumentBaseTypeEnum baseTypeEnum,
      IEnumerable<int> excludedIds);
  }
}

/*
 * Renumbers a document's positions: node ids, parent links, internal ordinal numbers and the
 * user-visible ordinal text. Inventory documents follow their own numbering rules, and every other
 * document uses the trade rules. Both paths read the positions with the ReindexProperties list,
 * number them in list order, mark each one modified, and write them back with that same list.
 */
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Metadata.Helpers;
using PrilaDex.Handel.Interfaces.Services.Documents;
using System.Collections.Generic;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services.Commons
{
  public class DocumentPositionsIndexer : IDocumentPositionsIndexer
  {
    public void ReindexPositions(BaseDocument doc)
    {
      if (doc is InventoryDocument inventoryDoc)
      {
        ReindexInventoryPositions(inventoryDoc);
      }
      else
      {
        ReindexTradePositions(doc);
      }
    }

    /// <summary>
    /// Node ids run 1..n across the whole list, but ordinal counters are kept separately for each
    /// OriginalDocumentId. In a correction document, only new correction positions, positions with
    /// nonzero compensation, or non-document positions advance the counters; the rest repeat the
    /// current number. Set elements advance only the internal ordinal and get an empty user number.
    /// Example, not a correction: plain P, set S, element E gives P node 1, ordinal 1, user "1",
    /// parent 0; S node 2, ordinal 2, user "2", parent 0; E node 3, ordinal 3, user "", parent 2.
    /// </summary>
    private void ReindexTradePositions(BaseDocument doc)
    {
      IList<BasePositionLight> items = doc.DocumentPositions.GetItems<BasePositionLight>(BasePositionLightPropertyHelper.ReindexProperties);
      int nodeId = 0;
      int lastParentNodeId = 0;
      int parentId = 0;
      string userOrdinalNumber;
      bool isCorrection = doc.IsCorrection.Value;
      Dictionary<int, int> userOrdinalNumbers = new Dictionary<int, int>();
      Dictionary<int, int> ordinalNumbers = new Dictionary<int, int>();
      foreach (BasePositionLight item in items)
      {
        nodeId++;
        if (!userOrdinalNumbers.ContainsKey(item.OriginalDocumentId))
        {
          userOrdinalNumbers.Add(item.OriginalDocumentId, 0);
        }
        if (!ordinalNumbers.ContainsKey(item.OriginalDocumentId))
        {
          ordinalNumbers.Add(item.OriginalDocumentId, 0);
        }
        if (!isCorrection || item.IsNewCorrectPosition || item.Compensation != 0 || !item.IsDocumentPosition)
        {
          ordinalNumbers[item.OriginalDocumentId]++;
          if (!item.IsElementOfSet)
          {
            userOrdinalNumbers[item.OriginalDocumentId]++;
          }
        }
        if (item.IsElementOfSet)
        {
          userOrdinalNumber = string.Empty;
        }
        else
        {
          lastParentNodeId = nodeId;
          userOrdinalNumber = userOrdinalNumbers[item.OriginalDocumentId].ToString();
        }
        // An element with nonzero compensation is attached to the last set that had nonzero
        // compensation (parentId), instead of the last non-element node.
        if (item.IsElementOfSet && item.Compensation != 0)
        {
          item.ParentId = parentId;
        }
        else
        {
          item.ParentId = ((lastParentNodeId == nodeId) ? 0 : lastParentNodeId);
        }
        item.NodeId = nodeId;
        item.OrdinalNumber = ordinalNumbers[item.OriginalDocumentId];
        item.UserOrdinalNumber = userOrdinalNumber;
        item._Modified = true;
        if (item.IsSet && item.Compensation != 0)
        {
          parentId = item.NodeId;
        }
      }
      doc.DocumentPositions.SetItems(items, BasePositionLightPropertyHelper.ReindexProperties);
    }

    /// <summary>
    /// Here sets get an empty user number and do not advance the user counter, while their elements
    /// and plain positions are numbered. Example: set S, element E, plain P gives S node 1, ordinal
    /// 1, user "", parent 0; E node 2, ordinal 2, user "1", parent 1; P node 3, ordinal 3, user
    /// "2", parent 0.
    /// </summary>
    private void ReindexInventoryPositions(InventoryDocument doc)
    {
      IList<BasePositionLight> items = doc.DocumentPositions.GetItems<BasePositionLight>(BasePositionLightPropertyHelper.ReindexProperties);
      int nodeId = 0;
      int lastParentNodeId = 0;
      string userOrdinalNumber;
      bool isCorrection = doc.IsCorrection.Value;
      Dictionary<int, int> userOrdinalNumbers = new Dictionary<int, int>();
      Dictionary<int, int> ordinalNumbers = new Dictionary<int, int>();
      foreach (BasePositionLight item in items)
      {
        nodeId++;
        if (!userOrdinalNumbers.ContainsKey(item.OriginalDocumentId))
        {
          userOrdinalNumbers.Add(item.OriginalDocumentId, 0);
        }
        if (!ordinalNumbers.ContainsKey(item.OriginalDocumentId))
        {
          ordinalNumbers.Add(item.OriginalDocumentId, 0);
        }
        if (!isCorrection || item.IsNewCorrectPosition || item.Compensation != 0 || !item.IsDocumentPosition)
        {
          ordinalNumbers[item.OriginalDocumentId]++;
          if (item.IsElementOfSet || (!item.IsSet && !item.IsElementOfSet))
          {
            userOrdinalNumbers[item.OriginalDocumentId]++;
          }
        }
        if (item.IsSet)
        {
          userOrdinalNumber = string.Empty;
          lastParentNodeId = nodeId;
        }
        else if (item.IsElementOfSet)
        {
          userOrdinalNumber = userOrdinalNumbers[item.OriginalDocumentId].ToString();
        }
        else
        {
          lastParentNodeId = nodeId;
          userOrdinalNumber = userOrdinalNumbers[item.OriginalDocumentId].ToString();
        }
        item.ParentId = ((lastParentNodeId == nodeId) ? 0 : lastParentNodeId);
        item.NodeId = nodeId;
        item.OrdinalNumber = ordinalNumbers[item.OriginalDocumentId];
        item.UserOrdinalNumber = userOrdinalNumber;
        item._Modified = true;
      }
      doc.DocumentPositions.SetItems(items, BasePositionLightPropertyHelper.ReindexProperties);
    }
  }
}

/*
 * Resolves the ordinal numbers shown for document positions and reorders positions. Moves treat
 * sets as blocks: a set position followed by the positions whose ParentId equals its NodeId.
 * Callers pass the current position as a list index and the destination as a user ordinal number.
 * The destination number is mapped to an index through each position's _Index, and every
 * successful move ends with a reindex.
 */
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Metadata.Helpers;
using PrilaDex.Handel.Interfaces.Services.Documents;
using System.Collections.Generic;
using System.Linq;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services.Commons;

public class LpService : ILpService
{

    private readonly IDocumentPositionsIndexer documentPositionsIndexer;

    public LpService(IDocumentPositionsIndexer documentPositionsIndexer)
    {
        this.documentPositionsIndexer = documentPositionsIndexer;
    }

    /// <summary>
    /// A position without its own number shows its parent's number. When no parent is found, its
    /// own null or empty value is returned.
    /// </summary>
    public string GetLp(BasePositionLight position, IEnumerable<BasePositionLight> positions)
    {
        if (string.IsNullOrEmpty(position.UserOrdinalNumber))
        {
            foreach (BasePositionLight p in positions)
            {
                if (p.NodeId == position.ParentId)
                {
                    return p.UserOrdinalNumber;
                }
            }
        }
        return position.UserOrdinalNumber;
    }

    /// <summary>
    /// Returns false when the destination number is unknown, equals the current position, or lies
    /// beyond the list. Otherwise it marks the position collection modified and returns true.
    /// </summary>
    public bool MoveDocumentPosition(BaseDocument doc, int currentIndex, int destinationNumber)
    {
        IList<BasePositionLight> positions = doc.DocumentPositions.GetItems<BasePositionLight>(BasePositionLightPropertyHelper.MovePositionProperties);
        var destinationIndex = GetPositionIndex(positions, destinationNumber);
        if (destinationIndex == -1) 
            return false;
           
        if (currentIndex == destinationIndex || destinationIndex > positions.Count)
            return false;

        BasePositionLight currentPos = positions.ElementAt(currentIndex);
        BasePositionLight destPos = positions.ElementAt(destinationIndex);

        if(currentPos == null || destPos == null)
            return false;

        // For inventory documents, dropping onto a set element makes the moved position a set
        // element. Dropping a set element onto a plain position turns it back into a plain
        // position. The position is then moved on its own.
        if (doc is InventoryDocument)
        {
            if (destPos.IsElementOfSet)
            {
                currentPos.IsElementOfSet = true;
                currentPos.IsSet = false;
                currentPos._Modified = true;
                doc.DocumentPositions.SetItem<BasePositionLight>(currentPos, BasePositionLightPropertyHelper.MovePositionProperties);
            }
            if (!destPos.IsSet && !destPos.IsElementOfSet && currentPos.IsElementOfSet)
            {
                currentPos.IsElementOfSet = false;
                currentPos.IsSet = false;
                currentPos._Modified = true;
                doc.DocumentPositions.SetItem<BasePositionLight>(currentPos, BasePositionLightPropertyHelper.MovePositionProperties);
            }

            MovePosition(doc, currentIndex, destinationIndex);
        }
        else
        {
            // Moving a set moves its header and all its elements one at a time, so those elements
            // must directly follow the header in the list.
            if (currentPos.IsSet)
            {
                int currentSetElementsCount = positions.Count(p => p.ParentId == currentPos.NodeId);

                if (currentIndex < destinationIndex)
                {
                    int elementsCount = destPos.IsSet ? positions.Count(p => p.ParentId == destPos.NodeId) : 0;

                    int i = 0;
                    // The loop runs elements+1 times; for example, a set with 2 elements takes 3
                    // moves. Each move takes whatever now sits at currentIndex and places it after
                    // the destination set's elements.
                    while (i++ <= currentSetElementsCount)
                    {
                        if (!doc.DocumentPositions.Move(currentIndex, destinationIndex + elementsCount))
                            return false;
                    }
                }
                else
                {
                    int i = currentSetElementsCount + 1;
                    while (i-- > 0)
                    {
                        // Moving up repeatedly takes the block's last item and puts it at the
                        // destination, which keeps the block in its original order.
                        if (!doc.DocumentPositions.Move((currentIndex + currentSetElementsCount), destinationIndex))
                            return false;
                    }
                }

                documentPositionsIndexer.ReindexPositions(doc);
            }
            //Komplet
            else if (destPos.IsSet)
            {
                // A plain position moved down onto a set lands after that set's elements, if that
                // index is still inside the list. Moved up, it lands before the set header.
                int elementsCount = positions.Count(p => p.ParentId == destPos.NodeId);
                if (currentIndex < destinationIndex)
                {
                    if (destinationIndex + elementsCount < positions.Count)
                    {
                        if (doc.DocumentPositions.Move(currentIndex, destinationIndex + elementsCount))
                            documentPositionsIndexer.ReindexPositions(doc);
                    }
                    else
                    {
                        MovePosition(doc, currentIndex, destinationIndex);
                    }
                }
                else
                {
                    MovePosition(doc, currentIndex, destinationIndex);
                }
                
            }
            //Element obcy
            else
            {
                MovePosition(doc, currentIndex, destinationIndex);
            }
        }
        doc.DocumentPositions.SetModified();
        return true;
    }

    public BasePositionLight GetPositionByUserOrdinalNumber(BaseDocument doc, int userOrdinalNumber)
    {
        // Relies on _Index matching the position's place in the list returned by GetItems.
        IList<BasePositionLight> positions = doc.DocumentPositions.GetItems<BasePositionLight>(BasePositionLightPropertyHelper.MovePositionProperties);
        var destinationIndex = GetPositionIndex(positions, userOrdinalNumber);
        if (destinationIndex == -1)
            return null;
        return positions.ElementAt(destinationIndex);
    }

    private int GetPositionIndex(IList<BasePositionLight> positions, int userOrdinalNumber)
    {
        // The number is compared as text with UserOrdinalNumber; -1 means no position has that
        // number.
        return positions.FirstOrDefault(p => p.UserOrdinalNumber == userOrdinalNumber.ToString())?._Index ?? -1;
    }

    private void MovePosition(BaseDocument doc, int currentIndex, int destinationIndex)
    {
        // Positions are reindexed only when the move succeeded.
        if (doc.DocumentPositions.Move(currentIndex, destinationIndex))
            documentPositionsIndexer.ReindexPositions(doc);
    }
}

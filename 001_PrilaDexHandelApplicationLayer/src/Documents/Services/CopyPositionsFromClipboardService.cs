/*
 * Holds the position rows most recently copied to the clipboard and answers queries over them.
 * AddAndReplace swaps in a copy of the given list, and GetAll and CanPaste read the stored rows.
 * Clear empties them. The two lookup methods return set elements by matching each ElementOfSet row
 * to a Set row in the same store.
 */
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Handel.Interfaces.DTO.Positions;
using PrilaDex.Handel.Interfaces.Services.Documents;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services
{
    public class CopyPositionsFromClipboardService : ICopyPositionsFromClipboardService
    {
        /// <summary>
        /// Starts as an empty list, so every query and Clear work before the first AddAndReplace.
        /// </summary>
        protected IList<IClipboardPositionDTO> Rows { get; set; }
        public CopyPositionsFromClipboardService()
        {
            Rows = new List<IClipboardPositionDTO>();
        }
        public void AddAndReplace(IList<IClipboardPositionDTO> list)
        {
            // Copies the rows into a new list, so later changes to the caller's list do not reach
            // the stored rows.
            Rows = new List<IClipboardPositionDTO>(list);
        }
        public IEnumerable<IClipboardPositionDTO> GetAll()
        {
            return Rows;
        }

        public IEnumerable<IClipboardPositionDTO> GetElementsOfSetsWithQuantityAndProductId(int productId, int nodeId)
        {
            // Returns elements whose non-zero ParentId equals nodeId, but only if a Set row with
            // that NodeId and productId exists. Example: a Set row with NodeId 5 and ProductId 12,
            // queried with (12, 5), returns every element with ParentId 5.
            return Rows.Where(x => x.PositionType == PositionType.ElementOfSet && Rows.Any(z => z.PositionType == PositionType.Set && z.ProductId == productId && x.ParentId != 0 && z.NodeId == nodeId && z.NodeId == x.ParentId));
        }

        public IEnumerable<IClipboardPositionDTO> GetElementsOfSetsWithQuantityAndWitoutProductId(string description, int nodeId)
        {
            // Matches an element to a Set row by two keys: the element's ParentDescription must
            // equal the set's Description, and its ParentId must equal the set's NodeId.
            return Rows.Where(x => x.PositionType == PositionType.ElementOfSet && Rows.Any(z => z.PositionType == PositionType.Set && z.Description == description && z.Description == x.ParentDescription && z.NodeId == x.ParentId));
        }

        public bool CanPaste() => Rows.Count > 0;

        public void Clear() =>  Rows.Clear();
    }
}

/*
 * Declares a clipboard of positions. Entries are read in full, or as set elements for a node
 * matched by set product id or by description. The clipboard can also be replaced, cleared and
 * asked whether pasting is possible.
 */
namespace PrilaDex.Handel.Interfaces.Services.Documents
{
    using System.Collections.Generic;
    using PrilaDex.Handel.Interfaces.DTO.Positions;

    public interface ICopyPositionsFromClipboardService
    {
        IEnumerable<IClipboardPositionDTO> GetAll();

        IEnumerable<IClipboardPositionDTO> GetElementsOfSetsWithQuantityAndProductId(int setProductId, int nodeId);

        IEnumerable<IClipboardPositionDTO> GetElementsOfSetsWithQuantityAndWitoutProductId(string description, int nodeId);

        void AddAndReplace(IList<IClipboardPositionDTO> list);

        void Clear();

        bool CanPaste();
    }
}

/*
 * Exposes a sale document's list of positions; ISaleDocumentDTO inherits it.
 */
using System.Collections.Generic;

namespace PrilaDex.Handel.Interfaces.DTO.Positions
{
    public interface ISalePositionsDTO
    {
        IList<ISalePositionDTO> Positions { get; set; }
    }
}

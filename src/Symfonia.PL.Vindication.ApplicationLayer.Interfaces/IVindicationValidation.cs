using System.Collections.Generic;
using PrilaDex.Handel.Interfaces.Metadata.DTO;

namespace Symfonia.PL.Vindication.ApplicationLayer.Interfaces
{
    /// <summary>Checks whether a sale document can be handed over to debt collection.</summary>
    public interface IVindicationValidation
    {
        /// <summary>The reasons the document cannot be handed over; none when it can.</summary>
        IEnumerable<string> ValidateDocument(SaleDocument document, bool isEdited);
    }
}

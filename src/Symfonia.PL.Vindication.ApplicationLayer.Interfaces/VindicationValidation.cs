using System.Collections.Generic;
using PrilaDex.Handel.Interfaces.Metadata.DTO;

namespace Symfonia.PL.Vindication.ApplicationLayer.Interfaces
{
    /// <summary>
    /// Stand-in for the debt collection service's check of a sale document (the vendor's outside service,
    /// which is not here): no document can be handed over, for that reason.
    /// </summary>
    public class VindicationValidation : IVindicationValidation
    {
        public IEnumerable<string> ValidateDocument(SaleDocument document, bool isEdited) => new[] { VindicationService.NotHere };
    }
}

using System;
using System.Collections.Generic;
using PrilaDex.Handel.Interfaces.Metadata.DTO;

namespace Symfonia.PL.Vindication.ApplicationLayer.Interfaces
{
    /// <summary>
    /// Stand-in for the vendor's debt collection service, to which sale documents are handed over (an
    /// outside service, which is not here): each request says so.
    /// </summary>
    public class VindicationService : IVindicationService
    {
        internal const string NotHere = "Usługa windykacji nie jest tu dostępna: dokumentów nie przekazano do windykacji.";

        public void VindicationSend(IEnumerable<int> documentIds) => throw new NotSupportedException(NotHere);

        public void VindicationSend(List<SaleDocument> documents) => throw new NotSupportedException(NotHere);
    }
}

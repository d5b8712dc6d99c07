using System.Collections.Generic;
using PrilaDex.Handel.Interfaces.Metadata.DTO;

namespace Symfonia.PL.Vindication.ApplicationLayer.Interfaces
{
    /// <summary>Hands sale documents over to debt collection.</summary>
    public interface IVindicationService
    {
        /// <summary>Starts debt collection for the documents with these ids.</summary>
        void VindicationSend(IEnumerable<int> documentIds);

        /// <summary>Starts debt collection for these sale documents.</summary>
        void VindicationSend(List<SaleDocument> documents);
    }
}

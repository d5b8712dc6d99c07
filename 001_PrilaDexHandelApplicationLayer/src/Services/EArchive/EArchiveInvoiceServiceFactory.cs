/*
 * Picks an e-archive invoice service from a supplied collection by mapping the requested version
 * to a concrete service class, returning null for unknown versions or when no instance of that
 * class was supplied.
 */
using PrilaDex.Handel.ApplicationLayer.Interfaces.EArchive;
using System.Collections.Generic;
using System.Linq;

namespace PrilaDex.Handel.ApplicationLayer.Services.EArchive
{
    public class EArchiveInvoiceServiceFactory : IEArchiveInvoiceServiceFactory
    {

        /// <summary>
        /// Scanned anew on each lookup.
        /// </summary>
        private readonly IEnumerable<IEArchiveInvoiceService> invoiceServices;

        public EArchiveInvoiceServiceFactory(IEnumerable<IEArchiveInvoiceService> invoiceServices)
        {
            this.invoiceServices = invoiceServices;
        }
        public IEArchiveInvoiceService GetInvoiceService(EArchiveInvoiceVersions invoiceVersion)
        {
            switch (invoiceVersion)
            {
                case EArchiveInvoiceVersions.V1:
                    // Exact runtime type comparison: a subclass of the service class does not
                    // match, and if several instances match, the first one wins.
                    return invoiceServices.FirstOrDefault(x => x.GetType() == typeof(EArchiveInvoiceV1Service));
                case EArchiveInvoiceVersions.V2:
                    return invoiceServices.FirstOrDefault(x => x.GetType() == typeof(EArchiveInvoiceV2Service));
                case EArchiveInvoiceVersions.V3:
                    return invoiceServices.FirstOrDefault(x => x.GetType() == typeof(EArchiveInvoiceV3Service));
                default:
                    return null;
            }
        }
    }
}

/*
 * Declares a private value type inside the e-archive invoice service that pairs a payment form
 * with a name.
 */
using PrilaDex.Handel.ApplicationLayer.Interfaces.EArchive;
using Symfonia.PL.Common.eArchive.DTO;

namespace PrilaDex.Handel.ApplicationLayer.Services.EArchive
{
    public partial class EArchiveInvoiceV3Service : IEArchiveInvoiceService
    {
        #region KsefPaymentForm

        private struct KsefPaymentForm
        {
            /// <summary>
            /// Nullable, so an instance can hold a name with no payment form set.
            /// </summary>
            public FormaPlatnosci? Type;
            public string Name;
        }

        #endregion
    }
}

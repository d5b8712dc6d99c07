/*
 * Sends to KSeF; the overloads take either KsefInvoiceSendOperationArgs or
 * KsefInvoicesSendOperationArgs.
 */
using Symfonia.PL.Common.eArchive.API.DTO;

namespace PrilaDex.Handel.Interfaces.EArchive
{
    public interface IKsefSendOperationService
    {
        void SendToKsef(KsefInvoiceSendOperationArgs args);

        void SendToKsef(KsefInvoicesSendOperationArgs args);
    }
}

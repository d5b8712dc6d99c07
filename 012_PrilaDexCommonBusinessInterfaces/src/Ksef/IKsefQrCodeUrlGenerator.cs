/*
 * Builds verification URLs for QR codes, one from a NIP, an issue date and an invoice hash, the
 * other from a seller NIP, a context identifier and a hash.
 */
using System;

namespace PrilaDex.Common.Business.Interfaces.Ksef
{
    public interface IKsefQrCodeUrlGenerator
    {
        string BuildInvoiceVerificationUrl(string nip, DateTime issueDate, string invoiceHash);
        string BuildCertificateVerificationUrl(string sellerNip, KsefTaxPayerIdentifierType contextIdentifierType,
                                               string contextIdentifierValue, string invoiceHash);
    }
}

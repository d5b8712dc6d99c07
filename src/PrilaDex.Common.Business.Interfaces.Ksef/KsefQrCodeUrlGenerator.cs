using System;
using System.Globalization;

namespace PrilaDex.Common.Business.Interfaces.Ksef
{
    /// <summary>
    /// The links of a KSeF invoice's QR codes, as the Ministry of Finance's KSeF specification gives them, on the
    /// production address: an invoice's link is /invoice/{seller NIP}/{issue date DD-MM-YYYY}/{the invoice's
    /// SHA-256 hash in Base64URL}. A certificate's link (offline invoices) also holds the serial number of the
    /// issuer's KSeF offline certificate and the link's signature with its private key: that certificate is not
    /// here, so asking for it says so.
    /// </summary>
    public class KsefQrCodeUrlGenerator : IKsefQrCodeUrlGenerator
    {
        public string BuildInvoiceVerificationUrl(string nip, DateTime issueDate, string invoiceHash)
        {
            return $"{KSeFEnvironmentUris.PRODUCTION}/invoice/{nip}/{issueDate.ToString("dd-MM-yyyy", CultureInfo.InvariantCulture)}/{ToBase64Url(invoiceHash)}";
        }

        public string BuildCertificateVerificationUrl(string sellerNip, KsefTaxPayerIdentifierType contextIdentifierType,
                                                      string contextIdentifierValue, string invoiceHash)
        {
            throw new NotSupportedException("Kod QR certyfikatu wymaga certyfikatu KSeF typu Offline wystawcy (jego numeru seryjnego i klucza prywatnego do podpisu linku), którego tu nie ma.");
        }

        /// <summary>The hash is kept in Base64 (as KSeF gives it); the link takes it in Base64URL, without padding.</summary>
        private static string ToBase64Url(string base64)
        {
            return base64.TrimEnd('=').Replace('+', '-').Replace('/', '_');
        }
    }
}

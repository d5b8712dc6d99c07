/*
 * Yields document and certificate QR links by document id and draws QR codes into a bitmap saved
 * under a file name.
 */
namespace PrilaDex.Handel.Interfaces.Services.KSeF
{
    public interface IKsefPrintService
    {
        string GetDocumentQRLink(int documentId);
        string GetCertificateQRLink(int documentId);
        string CreateQrCodesBitmap(int documentId, string fileName, int width, int height, int qrSize = 0, bool labels = true, string fontName = null, int fontSize = 0);
        /// <summary>
        /// Builds the bitmap from explicit URLs and labels instead of a document id; qrSize,
        /// fontName and fontSize default to 0 or null.
        /// </summary>
        string CreateQrCodesBitmap(string qrDocumentUrl, string qrDocumentLabel, string qrCeryficateUrl, string qrCeryficateLabel, string fileName, int width, int height, int qrSize = 0, string fontName = null, int fontSize = 0);
    }
}

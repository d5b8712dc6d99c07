/*
 * Builds the two KSeF verification QR codes for an invoice, draws them side by side on a white
 * bitmap saved in the temp folder, and returns the file path. GetKsefDocument supplies the
 * document data, and may first have the print XML generated. The two link getters turn that data
 * into URLs, and the bitmap overload lays out the codes and labels. The document, each link and
 * each link failure are kept in MemoryCache.Default for a few seconds with sliding expiry.
 * Repeated calls during one print reuse them, and a cached failure is rethrown instead of retried.
 * A bitmap saved without a file name goes to one temp file per instance, which is deleted when the
 * user logs off.
 */
namespace PrilaDex.Handel.ApplicationLayer.Services
{
    using System;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.IO;
    using System.Runtime.Caching;
    using Microsoft.Extensions.Logging;
    using PrilaDex.Common.Business.Interfaces.Ksef;
    using PrilaDex.Common.Tools;
    using PrilaDex.Handel.Interfaces.DTO.Ksef;
    using PrilaDex.Handel.Interfaces.Repositories;
    using PrilaDex.Handel.Interfaces.Services;
    using PrilaDex.Handel.Interfaces.Services.KSeF;
    using PrilaDex.Handel.BusinessLayer.Enums;
    using PrilaDex.Users.Interfaces.Services;

    public class KsefPrintService : IKsefPrintService
    {
        private readonly Lazy<IKsefDocumentXmlRepository> _ksefDocumentXmlRepository;
        private readonly Lazy<IKsefInvoiceImportEksportService> _ksefInvoiceImportEksportService;
        private readonly Lazy<IKsefQrCodeUrlGenerator> _ksefQrCodeUrlGenerator;
        private readonly Lazy<ILogger<KsefPrintService>> _loggerFacade;
        /// <summary>
        /// Holds MemoryCache.Default, which every instance and any other user of the default cache
        /// share. Entries from this class are told apart only by their prefixed keys.
        /// </summary>
        private readonly MemoryCache _cache;

        /// <summary>
        /// Temp bitmap path reused by every call that passes no file name. It is set on first use
        /// and cleared on logoff.
        /// </summary>
        private string _ksefQRPrintFilePath;

        private const string CacheKsefDocumentKey = "KsefDocument";
        private const string CacheDocumentQRLinkKey = "DocumentQRLink";
        private const string CacheCertificateQRLinkKey = "CertificateQRLink";

        /// <summary>
        /// Horizontal padding on each side of a caption, and the vertical gap between a code and
        /// its caption.
        /// </summary>
        private const int LabelXMargin = 4;
        private const int LabelYMargin = 4;

        private const int LabelFontSize = 14;
        private const string LabelFontName = "Arial";

        /// <summary>
        /// Default QR edge length, used when the caller passes a qrSize of zero or less.
        /// </summary>
        private const int QRCodeResolutionInPx = 300;

        public KsefPrintService(
            Lazy<IKsefDocumentXmlRepository> ksefDocumentXmlRepository,
            Lazy<IKsefInvoiceImportEksportService> ksefInvoiceImportEksportService,
            Lazy<IKsefQrCodeUrlGenerator> ksefQrCodeUrlGenerator,
            Lazy<ILogger<KsefPrintService>> loggerFacade,
            ILoginService loginService)
        {
            _ksefDocumentXmlRepository = ksefDocumentXmlRepository;
            _ksefInvoiceImportEksportService = ksefInvoiceImportEksportService;
            _ksefQrCodeUrlGenerator = ksefQrCodeUrlGenerator;
            _loggerFacade = loggerFacade;

            _cache = MemoryCache.Default;
            _ksefQRPrintFilePath = null;

            // On logoff the instance's temp bitmap is removed and a failed delete is ignored. The
            // path is cleared either way, so the next print creates a new GUID-named file.
            loginService.UserLoggingOff += (s, e) =>
            {
                if (!string.IsNullOrEmpty(_ksefQRPrintFilePath))
                {
                    try
                    {
                        if (File.Exists(_ksefQRPrintFilePath))
                        {
                            File.Delete(_ksefQRPrintFilePath);
                        }
                    }
                    catch
                    {
                    }

                    _ksefQRPrintFilePath = null;
                }
            };
        }

        public string GetDocumentQRLink(int documentId)
        {
            // Within the sliding window, CacheGetLink rethrows an exception cached by an earlier
            // failure. It returns null when nothing is cached.
            var link = CacheGetLink(documentId, CacheDocumentQRLinkKey);

            if (!string.IsNullOrEmpty(link))
                return link;

            try
            {
                var document = GetKsefDocument(documentId);

                // A missing document, or one without KSeF data, yields an empty string. That
                // result is not cached, so the next call looks again.
                if (document?.HasKsefData != true)
                    return string.Empty;

                var evidenceNumber = document.SellerNip;
                // A null IssueDate throws here, and the catch below caches that failure like any
                // other.
                var issueDate = document.IssueDate.Value;
                var invoiceHash = document.Hash;

                link = _ksefQrCodeUrlGenerator.Value.BuildInvoiceVerificationUrl(evidenceNumber, issueDate, invoiceHash);

                CacheSetLink(documentId, link, CacheDocumentQRLinkKey);

                return link;
            }
            catch (Exception e)
            {
                // The exception itself is cached, so calls in the next few seconds fail at once
                // with the same error instead of reloading the document.
                CacheSetLink(documentId, e, CacheDocumentQRLinkKey);
                throw;
            }
        }

        public string GetCertificateQRLink(int documentId)
        {
            var link = CacheGetLink(documentId, CacheCertificateQRLinkKey);

            if (!string.IsNullOrEmpty(link))
                return link;

            try
            {
                var document = GetKsefDocument(documentId);

                if (document?.HasKsefData != true)
                    return string.Empty;

                // The context is always identified by NIP, taken from ContextNip.
                var contextIdentifierType = KsefTaxPayerIdentifierType.Nip;
                var contextIdentifier = document.ContextNip;
                var sellerNip = document.SellerNip;
                var invoiceHash = document.Hash;

                link = _ksefQrCodeUrlGenerator.Value.BuildCertificateVerificationUrl(sellerNip, contextIdentifierType, contextIdentifier, invoiceHash);

                CacheSetLink(documentId, link, CacheCertificateQRLinkKey);

                return link;
            }
            catch (Exception e)
            {
                CacheSetLink(documentId, e, CacheCertificateQRLinkKey);
                throw;
            }
        }

        public string CreateQrCodesBitmap(int documentId, string fileName, int width, int height,
            int qrSize = 0, bool labels = true, string fontName = null, int fontSize = 0)
        {
            // Failures while loading the document are not caught here and reach the caller.
            var document = GetKsefDocument(documentId);

            if (document?.HasKsefData != true)
                return string.Empty;

            // Online means the KSeF issue date falls on the same day as the invoice issue date.
            // Comparing long date strings drops the time, so two times on the same day match. A
            // missing KSeF date, or a different day, counts as offline.
            bool online = document.KsefIssueDate.HasValue && document.KsefIssueDate.Value.ToLongDateString() == document.IssueDate.Value.ToLongDateString();

            string docUrl = null;
            string docError = null;

            string cryUrl = null;
            string cryError = null;

            try
            {
                // Link failures are kept as messages, so the other code can still be drawn. The
                // message is then drawn in place of the failed code.
                docUrl = GetDocumentQRLink(documentId);
            }
            catch (Exception E)
            {
                docError = E.Message;
            }

            try { 
                // The certificate code is only produced for offline documents, so online ones get
                // a single code.
                if(!online)
                    cryUrl = GetCertificateQRLink(documentId);
            }
            catch (Exception E)
            {
                cryError = E.Message;
            }

            if (labels)
            {
                // With labels on, a working document code gets the KSeF number as its caption when
                // online and OFFLINE otherwise. An error message stays as it is. With labels off,
                // only error messages reach the drawing.
                if (string.IsNullOrEmpty(docError))
                    docError = online ? document.KsefNumber : "OFFLINE";

                if (!online && string.IsNullOrEmpty(cryError))
                    cryError = "CERTYFIKAT";
            }

            return CreateQrCodesBitmap(docUrl, docError, cryUrl, cryError, fileName, width, height, qrSize, fontName, fontSize);
        }

        public string CreateQrCodesBitmap(string qrDocumentUrl, string qrDocumentLabel, string qrCeryficateUrl, string qrCeryficateLabel, string fileName, int width, int height,
            int qrSize = 0, string fontName = null, int fontSize = 0)
        {
            try
            {
                string filePath;

                if (string.IsNullOrEmpty(fileName))
                {
                    if (string.IsNullOrEmpty(_ksefQRPrintFilePath))
                    {
                        // One GUID-named file per instance, which later calls without a name
                        // overwrite.
                        _ksefQRPrintFilePath = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString() + ".bmp");
                    }

                    filePath = _ksefQRPrintFilePath;
                }
                else
                {
                    // Named files always go to the temp folder and are not removed on logoff.
                    filePath = Path.Combine(Path.GetTempPath(), fileName);
                }

                if (qrSize <= 0)
                {
                    qrSize = QRCodeResolutionInPx;
                }

                if (string.IsNullOrEmpty(fontName))
                {
                    fontName = LabelFontName;
                }

                // Only zero selects the default, and any other value goes to Font unchanged.
                if (fontSize == 0)
                {
                    fontSize = LabelFontSize;
                }

                using (var bitmap = new Bitmap(width, height))
                {
                    using (Graphics g = Graphics.FromImage(bitmap))
                    {
                        using (Font font = new Font(fontName, fontSize))
                        {
                            using (var bckBrush = new SolidBrush(Color.White))
                            {
                                // Both labels are measured as one string, so both columns share
                                // one label height.
                                int labelHeight = (int)g.MeasureString(qrDocumentLabel + qrCeryficateLabel, font).Height;

                                // The width is split into thirds, and each code is centred in the
                                // first or third. Example: width 1200 and qrSize 300 give offsetX
                                // 400 and marginX 50, so the codes start at x 50 and x 850. A code
                                // wider than a third makes marginX negative.
                                int offsetX = width / 3; // środek 1 i 3 tercji
                                int marginX = (offsetX - qrSize) / 2;
                                // Centres the code, the gap and the label vertically. Example:
                                // height 400, qrSize 300 and labelHeight 22 give (400-300-22-4)/2
                                // = 37.
                                int marginY = (height - qrSize - labelHeight - (labelHeight > 0 ? LabelYMargin : 0)) / 2;

                                g.FillRectangle(bckBrush, new Rectangle(0, 0, width, height));

                                DrawQRWithLabel(g, qrDocumentUrl, qrDocumentLabel, new Point(marginX, marginY), qrSize, labelHeight, font);
                                DrawQRWithLabel(g, qrCeryficateUrl, qrCeryficateLabel, new Point(offsetX *2 + marginX, marginY), qrSize, labelHeight, font);

                                bitmap.Save(filePath, ImageFormat.Bmp);
                            }
                        }
                    }
                }

                return filePath;
            }
            catch (Exception e)
            {
                // Any failure in drawing or saving is logged in full, then rethrown to the caller.
                _loggerFacade.Value.LogError(e.ToString());
                throw;
            }
        }

        private KsefDocumentDTO GetKsefDocument(int documentId)
        {
            var key = $"{CacheKsefDocumentKey}_{documentId}";

            // The cached value is read before the Contains check. This class only stores non-null
            // documents, so a hit returns one of them.
            KsefDocumentDTO ksefDocument = _cache[key] as PrilaDex.Handel.Interfaces.DTO.Ksef.KsefDocumentDTO;

            if (_cache.Contains(key))
                return ksefDocument;

            try
            {
                ksefDocument = _ksefDocumentXmlRepository.Value.GetDocument(documentId);

                // A KSeF document not yet sent first has its printing XML generated. It is then
                // read again, so the returned copy includes what that step stored.
                if (ksefDocument is object
                    && ksefDocument.IsKsefDocument
                    && ksefDocument.IsKsefDocumentSent == false)
                {
                    var documentType = ksefDocument.IsSaleDocument ? DocumentBaseTypeEnum.Sales : DocumentBaseTypeEnum.Purchase;
                    _ksefInvoiceImportEksportService.Value.CreateInvoiceXmlForPrinting(documentId, documentType);
                    ksefDocument = _ksefDocumentXmlRepository.Value.GetDocument(documentId);
                }

                return ksefDocument;
            }
            catch (Exception e)
            {
                _loggerFacade.Value.LogError(e.ToString());
                throw;
            }
            finally
            {
                // Runs on success and failure alike, so a failed load caches whatever ksefDocument
                // held at that point (the first fetch) for 3 seconds instead of retrying at once. The
                // cache takes no null: a document not found or not read is not cached.
                var policy = new CacheItemPolicy()
                {
                    SlidingExpiration = TimeSpan.FromSeconds(3)
                };

                if (ksefDocument != null)
                    _cache.Set(key, ksefDocument, policy);
            }
        }

        /// <summary>
        /// Returns the cached link and rethrows a cached exception. Gives null when the key is
        /// absent or holds anything else.
        /// </summary>
        private string CacheGetLink(int documentId, string typeName)
        {
            var key = $"{typeName}_{documentId}";
            var data = _cache[key];

            if (data is Exception e)
            {
                throw e;
            }

            return data as string;
        }

        private void CacheSetLink(int documentId, object data, string typeName)
        {
            var key = $"{typeName}_{documentId}";

            // With sliding expiry, each read within 3 seconds keeps the entry alive. A link or
            // failure lasts as long as calls arrive less than 3 seconds apart.
            var policy = new CacheItemPolicy()
            {
                SlidingExpiration = TimeSpan.FromSeconds(3)
            };

            _cache.Set(key, data, policy);
        }

        #region Drawing

        /// <summary>
        /// With a URL, the code is drawn with its caption below it. Without one, the label is drawn
        /// inside the square the code would fill, which is how error messages appear. An empty URL
        /// and an empty label leave the square blank.
        /// </summary>
        private void DrawQRWithLabel(Graphics g, string url, string label, Point offset, int qrSize, int labelHeight, Font font)
        {
            bool drawQR = !string.IsNullOrEmpty(url);

            if (!string.IsNullOrEmpty(label))
            {
                if (drawQR)
                {
                    DrawLabel(g, label, new Rectangle(offset.X, offset.Y + qrSize + LabelYMargin, qrSize, labelHeight), font);
                }
                else
                {
                    DrawError(g, label, new Rectangle(offset.X, offset.Y, qrSize, qrSize), font);
                }
            }

            // The code is drawn after the caption, at the top-left of its column.
            if (drawQR)
            {
                var qrBitmap = QrCodeTool.CreateQrCodeBitmap(url, qrSize);
                g.DrawImage(qrBitmap, offset.X, offset.Y);
            }

        }

        private void DrawLabel(Graphics g, string label, Rectangle rect, Font font)
        {
            using (var drawFormat = new StringFormat())
            {
                drawFormat.Alignment = StringAlignment.Center;
                drawFormat.LineAlignment = StringAlignment.Center;

                var textSize = g.MeasureString(label, font);

                // Shrinks the rectangle to the text width plus padding, centred on the original
                // rectangle. Example: left 0, width 300 and text width 100 give left 96 and width
                // 108. Wider text extends past the code's edges.
                rect = new Rectangle(rect.Left + rect.Width / 2 - (int)textSize.Width / 2 - LabelXMargin, rect.Top, (int)textSize.Width + LabelXMargin * 2, rect.Height);

                using (var brush = new SolidBrush(Color.Black))
                {
                    g.DrawString(label, font, brush, rect, drawFormat);
                }
            }
        }

        private void DrawError(Graphics g, string label, Rectangle rect, Font font)
        {
            using (var drawFormat = new StringFormat())
            {
                drawFormat.Alignment = StringAlignment.Near;
                drawFormat.LineAlignment = StringAlignment.Center;
                // Text is left-aligned, centred vertically and wrapped inside the square.
                // LineLimit drops any line that would be cut off, and trimming happens at word
                // boundaries.
                drawFormat.Trimming = StringTrimming.Word;
                drawFormat.FormatFlags = StringFormatFlags.LineLimit;

                using (var brush = new SolidBrush(Color.Black))
                {
                    g.DrawString(label, font, brush, rect, drawFormat);
                }
            }
        }
        #endregion
    }

}

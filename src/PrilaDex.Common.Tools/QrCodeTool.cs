/*
 * Renders text as a QR code with QRCoder at medium error correction, scaled to a square of the
 * requested size.
 */
using System;
using System.Drawing;
using QRCoder;

namespace PrilaDex.Common.Tools
{
    public static class QrCodeTool
    {
        /// <summary>A square black-on-white QR code of the text, size by size pixels.</summary>
        public static Bitmap CreateQrCodeBitmap(string text, int size)
        {
            using (var generator = new QRCodeGenerator())
            using (var data = generator.CreateQrCode(text, QRCodeGenerator.ECCLevel.M))
            using (var code = new QRCode(data))
            {
                // This is the number of whole pixels per module: size 200 over a 25-module matrix
                // gives 8, and it is never below 1.
                int pixelsPerModule = Math.Max(1, size / data.ModuleMatrix.Count);
                // The graphic is then stretched to exactly size by size, which absorbs the
                // division's remainder.
                using (var image = code.GetGraphic(pixelsPerModule, Color.Black, Color.White, true))
                    return new Bitmap(image, size, size);
            }
        }
    }
}

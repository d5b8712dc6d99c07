using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.Pkcs;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Xml;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;
using PdfSharp.Pdf.Signatures;
using Symfonia.Common.Defs;

namespace PrilaDex.PdfSigningDllTools
{
    /// <summary>
    /// The PDF tool of the documents system: puts XML data sections into PDF files as embedded files
    /// (a section of the same name is replaced), reads them back, signs a PDF file with a certificate
    /// and checks the signatures of a PDF file. The PDF work is done by PDFsharp, the CMS signatures by
    /// System.Security.
    /// </summary>
    public class PdfToolSigningDll
    {
        public IResult EmbedXmlInPdfFile(XmlDocument documentToEmbed, string fileName, string dataSectionName)
        {
            CResult result = new CResult("PdfToolSigningDll.EmbedXmlInPdfFile");
            try
            {
                // Saved as it stands, not indented: the section is read back with its whitespace, so
                // whitespace added here would break the signature of a signed XML.
                MemoryStream xml = new MemoryStream();
                using (XmlWriter writer = XmlWriter.Create(xml))
                    documentToEmbed.Save(writer);
                Stream pdfWithXml;
                using (MemoryStream pdf = new MemoryStream(File.ReadAllBytes(fileName)))
                    if (result.Check(EmbedXmlInPdfFile(xml, pdf, dataSectionName, out pdfWithXml)).Error)
                        return result;
                using (pdfWithXml)
                    File.WriteAllBytes(fileName, ((MemoryStream)pdfWithXml).ToArray());
            }
            catch (Exception exc)
            {
                result.Add(exc);
            }
            return result;
        }

        public IResult EmbedXmlInPdfFile(Stream xmlToEmbed, Stream pdfStream, string dataSectionName, out Stream pdfWithXml)
        {
            CResult result = new CResult("PdfToolSigningDll.EmbedXmlInPdfFile");
            pdfWithXml = null;
            try
            {
                using (PdfDocument document = PdfReader.Open(_Seekable(pdfStream), PdfDocumentOpenMode.Modify))
                {
                    PdfArray names = _EmbeddedFileNames(document);
                    if (names != null)
                        for (int i = names.Elements.Count - 2; i >= 0; i -= 2)
                            if (names.Elements.GetString(i) == dataSectionName)
                            {
                                names.Elements.RemoveAt(i + 1);
                                names.Elements.RemoveAt(i);
                            }
                    document.AddEmbeddedFile(dataSectionName, _Seekable(xmlToEmbed));
                    MemoryStream output = new MemoryStream();
                    document.Save(output, false);
                    output.Seek(0, SeekOrigin.Begin);
                    pdfWithXml = output;
                }
            }
            catch (Exception exc)
            {
                result.Add(exc);
            }
            return result;
        }

        /// <summary>Signs the PDF file in place with the certificate's private key (SHA-256, PKCS#7 detached).</summary>
        public IResult SignPdfFile(X509Certificate2 certificate, string fileName, string reason, string location, string contactInfo, string appName)
        {
            CResult result = new CResult("PdfToolSigningDll.SignPdfFile");
            try
            {
                if (certificate == null || !certificate.HasPrivateKey)
                    throw new CryptographicException("Certyfikat nie zawiera klucza prywatnego.");
                MemoryStream output = new MemoryStream();
                using (PdfDocument document = PdfReader.Open(new MemoryStream(File.ReadAllBytes(fileName)), PdfDocumentOpenMode.Modify))
                {
                    DigitalSignatureOptions options = new DigitalSignatureOptions
                    {
                        Reason = reason, Location = location, ContactInfo = contactInfo, AppName = appName
                    };
                    DigitalSignatureHandler.ForDocument(document, new PdfSharpDefaultSigner(certificate, PdfMessageDigestType.SHA256, null), options);
                    document.Save(output, false);
                }
                File.WriteAllBytes(fileName, output.ToArray());
            }
            catch (Exception exc)
            {
                result.Add(exc);
            }
            return result;
        }

        /// <summary>Reads the first of the named XML sections embedded in the PDF file; null when there is none.</summary>
        public IResult GetXmlDocumentFromPdf(string fileName, IList<string> dataSectionNames, out XmlDocument documentFromPdf)
        {
            CResult result = new CResult("PdfToolSigningDll.GetXmlDocumentFromPdf");
            documentFromPdf = null;
            try
            {
                using (PdfDocument document = PdfReader.Open(new MemoryStream(File.ReadAllBytes(fileName)), PdfDocumentOpenMode.Import))
                {
                    PdfArray names = _EmbeddedFileNames(document);
                    for (int i = 0; names != null && i + 1 < names.Elements.Count && documentFromPdf == null; i += 2)
                    {
                        if (!dataSectionNames.Contains(names.Elements.GetString(i)))
                            continue;
                        PdfDictionary files = names.Elements.GetDictionary(i + 1)?.Elements.GetDictionary("/EF");
                        PdfDictionary file = files?.Elements.GetDictionary("/F") ?? files?.Elements.GetDictionary("/UF");
                        if (file?.Stream == null)
                            continue;
                        XmlDocument xml = new XmlDocument { XmlResolver = null, PreserveWhitespace = true };
                        using (MemoryStream data = new MemoryStream(file.Stream.UnfilteredValue))
                            xml.Load(data);
                        documentFromPdf = xml;
                    }
                }
            }
            catch (Exception exc)
            {
                result.Add(exc);
            }
            return result;
        }

        /// <summary>
        /// Checks every signature of the PDF file against the bytes it covers. Gives the certificate of the
        /// signature that covers the whole file; null when the file is not signed. An invalid signature, or
        /// changes after the last signature, are errors.
        /// </summary>
        public IResult VerifyPdfFileSignatures(string fileName, out X509Certificate2 certificate)
        {
            CResult result = new CResult("PdfToolSigningDll.VerifyPdfFileSignatures");
            certificate = null;
            try
            {
                byte[] file = File.ReadAllBytes(fileName);
                List<long[]> ranges = new List<long[]>();
                using (PdfDocument document = PdfReader.Open(new MemoryStream(file), PdfDocumentOpenMode.Import))
                    _SignatureRanges(document.Internals.Catalog.Elements.GetDictionary("/AcroForm")?.Elements.GetArray("/Fields"), ranges);
                long[] last = null;
                foreach (long[] range in ranges)
                {
                    byte[] signed = new byte[range[1] + range[3]];
                    Array.Copy(file, range[0], signed, 0, range[1]);
                    Array.Copy(file, range[2], signed, range[1], range[3]);
                    string hex = Encoding.ASCII.GetString(file, (int)(range[0] + range[1]), (int)(range[2] - range[0] - range[1])).Trim('<', '>', ' ', '\r', '\n');
                    SignedCms cms = new SignedCms(new ContentInfo(signed), true);
                    cms.Decode(_Der(hex));
                    try
                    {
                        cms.CheckSignature(true);
                    }
                    catch (CryptographicException exc)
                    {
                        throw new CryptographicException("Podpis pliku PDF jest nieprawidłowy.", exc);
                    }
                    if (last == null || range[2] + range[3] > last[2] + last[3])
                    {
                        last = range;
                        certificate = cms.SignerInfos.Count > 0 ? cms.SignerInfos[0].Certificate : null;
                    }
                }
                if (last != null && last[2] + last[3] != file.Length)
                {
                    certificate = null;
                    throw new CryptographicException("Plik PDF został zmieniony po podpisaniu.");
                }
            }
            catch (Exception exc)
            {
                result.Add(exc);
            }
            return result;
        }

        private static Stream _Seekable(Stream stream)
        {
            MemoryStream copy = new MemoryStream();
            if (stream.CanSeek)
                stream.Seek(0, SeekOrigin.Begin);
            stream.CopyTo(copy);
            copy.Seek(0, SeekOrigin.Begin);
            return copy;
        }

        private static PdfArray _EmbeddedFileNames(PdfDocument document)
            => document.Internals.Catalog.Elements.GetDictionary("/Names")?.Elements.GetDictionary("/EmbeddedFiles")?.Elements.GetArray("/Names");

        private static void _SignatureRanges(PdfArray fields, List<long[]> ranges)
        {
            for (int i = 0; fields != null && i < fields.Elements.Count; i++)
            {
                PdfDictionary field = fields.Elements.GetDictionary(i);
                if (field == null)
                    continue;
                PdfArray byteRange = field.Elements.GetDictionary("/V")?.Elements.GetArray("/ByteRange");
                if (field.Elements.GetName("/FT") == "/Sig" && byteRange != null && byteRange.Elements.Count == 4)
                    ranges.Add(Enumerable.Range(0, 4).Select(n => (long)byteRange.Elements.GetInteger(n)).ToArray());
                _SignatureRanges(field.Elements.GetArray("/Kids"), ranges);
            }
        }

        // The /Contents placeholder is padded with zeros after the DER signature: cut it to the DER length.
        private static byte[] _Der(string hex)
        {
            byte[] data = new byte[hex.Length / 2];
            for (int i = 0; i < data.Length; i++)
                data[i] = Convert.ToByte(hex.Substring(2 * i, 2), 16);
            if (data.Length < 2 || data[1] == 0x80)
                return data;
            int header = 2, length = data[1];
            if ((length & 0x80) != 0)
            {
                int count = length & 0x7F;
                length = 0;
                for (int i = 0; i < count; i++)
                    length = (length << 8) | data[2 + i];
                header += count;
            }
            return data.Take(Math.Min(data.Length, header + length)).ToArray();
        }
    }
}

using System;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Text;
using System.Xml;
using Symfonia.Common.Defs;

namespace PrilaDex.Security.Signatures
{
    /// <summary>Asks whoever shows documents to show the XML about to be signed; the signing goes on only once it was seen.</summary>
    public delegate void ShowSigningDocument(object sender, XmlDocument document, out bool iHaveSeen);

    /// <summary>The electronic signature's notices to the user interface.</summary>
    public static class ElectronicSignature
    {
        /// <summary>Raised before an XML document is signed, with the document.</summary>
        public static event ShowSigningDocument DocumentToShow;

        /// <summary>Whether the document was shown to the signer (false when nobody shows documents).</summary>
        internal static bool Show(XmlDocument document)
        {
            ShowSigningDocument handler = DocumentToShow;
            if (handler == null)
                return false;
            foreach (ShowSigningDocument show in handler.GetInvocationList())
            {
                bool seen;
                show(null, document, out seen);
                if (!seen)
                    return false;
            }
            return true;
        }
    }

    /// <summary>A signing certificate (with its private key) as the signer takes it.</summary>
    public class SCertiticate
    {
        public SCertiticate(X509Certificate2 certificate)
        {
            Certificate = certificate ?? throw new ArgumentNullException(nameof(certificate));
        }

        public X509Certificate2 Certificate { get; }
    }

    /// <summary>Signs XML documents with a certificate (XML-DSig, enveloped, with the certificate in KeyInfo).</summary>
    public static class DocumentCertificateSigner
    {
        /// <summary>
        /// The document with its signature, as UTF-8 bytes. The document is first shown to the signer; one that was
        /// not seen is not signed.
        /// </summary>
        public static IResult SignDocument(XmlDocument document, SCertiticate certificate, out byte[] signedData)
        {
            CResult result = new CResult("DocumentCertificateSigner.SignDocument");
            signedData = null;
            try
            {
                if (document?.DocumentElement == null)
                    throw new ArgumentNullException(nameof(document));
                if (!certificate.Certificate.HasPrivateKey)
                    throw new InvalidOperationException("Certyfikat nie ma klucza prywatnego.");
                if (!ElectronicSignature.Show(document))
                    throw new InvalidOperationException("Dokument nie został pokazany podpisującemu; podpis przerwano.");

                var signed = (XmlDocument)document.Clone();
                signed.PreserveWhitespace = true;
                var signedXml = new SignedXml(signed) { SigningKey = certificate.Certificate.PrivateKey };
                var reference = new Reference(string.Empty);
                reference.AddTransform(new XmlDsigEnvelopedSignatureTransform());
                reference.AddTransform(new XmlDsigC14NTransform());
                signedXml.AddReference(reference);
                var keyInfo = new KeyInfo();
                keyInfo.AddClause(new KeyInfoX509Data(certificate.Certificate));
                signedXml.KeyInfo = keyInfo;
                signedXml.ComputeSignature();
                signed.DocumentElement.AppendChild(signed.ImportNode(signedXml.GetXml(), true));

                using (var memory = new MemoryStream())
                {
                    using (var writer = XmlWriter.Create(memory, new XmlWriterSettings { Encoding = new UTF8Encoding(false) }))
                        signed.Save(writer);
                    signedData = memory.ToArray();
                }
            }
            catch (Exception ex)
            {
                result.Add(ex);
            }
            return result;
        }
    }
}

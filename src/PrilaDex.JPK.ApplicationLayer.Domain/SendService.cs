/*
 * Turns a JPK report file on disk into the encrypted multi-part upload the tax gateway expects and
 * records the gateway's answer on the report record. Prepare is the shared core: it reads the
 * report, zips it, splits and encrypts it under a fresh AES key and builds the InitUpload
 * metadata. The metadata is then written to disk for outside signing (CreateMetadata, whose output
 * SendWithEpuap later picks up), signed here with a certificate (Send), or left unsigned with
 * encrypted authorisation data (SendWithAuthorizationData). Upload then drives the HTTP session
 * through Call: InitUploadSigned, one request per part, FinishUpload, Status. The record passed in
 * is changed along the way, including on gateway refusals, and the single shared instance keeps
 * proxy credentials across all sends.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Numerics;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Text;
using System.Threading;
using System.Xml;
using Newtonsoft.Json.Linq;
using PrilaDex.ElectronicTaxDeclarations;
using PrilaDex.JPK.ApplicationLayer.Upload;

namespace PrilaDex.JPK.ApplicationLayer.Domain
{
    /// <summary>
    /// Client of the Ministry of Finance JPK gateway. A report is zipped, cut into parts of at most 60 MB and
    /// each part encrypted with AES-256 (CBC, PKCS#7) under a new key, which goes into the InitUpload
    /// metadata wrapped with the gateway's RSA public key. The metadata is signed (a qualified certificate or
    /// ePUAP) or carries the encrypted authorisation data; it is posted to InitUploadSigned, the parts are put
    /// where the gateway answers, FinishUpload closes the session and Status gives the first state.
    /// The gateway address and its public-key certificate are not shipped: they are read from the application
    /// settings JPK:GatewayUrl:Test / JPK:GatewayUrl:MF and JPK:PublicKeyCertificate:Test /
    /// JPK:PublicKeyCertificate:MF (a path to the certificate file).
    /// </summary>
    public class SendService
    {
        private const string InitUploadNamespace = "http://e-dokumenty.mf.gov.pl";
        private const string AuthDataNamespace = "http://e-deklaracje.mf.gov.pl/Repozytorium/Definicje/Podpis/";
        private const string DsNamespace = "http://www.w3.org/2000/09/xmldsig#";
        private const string XadesNamespace = "http://uri.etsi.org/01903/v1.3.2#";
        /// <summary>
        /// 60 MiB, that is 62,914,560 bytes; a zip of 130,000,000 bytes is cut into 62,914,560 +
        /// 62,914,560 + 4,170,880 bytes, named FileName.zip.001.aes to FileName.zip.003.aes.
        /// </summary>
        private const int PartSize = 60 * 1024 * 1024;
        /// <summary>
        /// Appended to record.FileName to name the unsigned metadata file, e.g. "raport" gives
        /// "raport.InitUpload.xml".
        /// </summary>
        private const string MetadataSuffix = ".InitUpload.xml";

        /// <summary>
        /// Guards only the creation of the shared instance in GetInstance; nothing else takes this
        /// lock.
        /// </summary>
        private static readonly object _sync = new object();
        private static SendService _instance;
        /// <summary>
        /// Set after a proxy asked for credentials and then reused on every later request of this
        /// instance, whatever report it sends.
        /// </summary>
        private NetworkCredential _proxyCredentials;

        /// <summary>Asked for credentials when the proxy on the way to the gateway (the given address) wants them; null cancels.</summary>
        public static event Func<Uri, NetworkCredential> ShowNetAuthenticate;

        public static SendService GetInstance()
        {
            // Under the lock, concurrent first callers all get the same instance.
            lock (_sync)
                return _instance ?? (_instance = new SendService());
        }

        /// <summary>
        /// Writes the unsigned InitUpload metadata of the report (to be signed through ePUAP) and its encrypted
        /// parts into the metadata folder; the record comes back with the metadata file's path.
        /// </summary>
        public JpkReportRecord CreateMetadata(JpkReportRecord record, ControlType control, GateType gateType, string metadataPath)
        {
            // Checked first, so an empty folder fails before the report is read or any file is
            // written.
            if (string.IsNullOrEmpty(metadataPath))
                throw new Exception("Nie wskazano katalogu plików metadanych raportów JPK.");
            record.Control = control;
            Directory.CreateDirectory(metadataPath);
            List<Part> parts;
            // No authorisation data here: the metadata gets no AuthData element because it is
            // signed elsewhere.
            XmlDocument initUpload = Prepare(record, gateType, null, out parts);
            // The parts go beside the metadata under the names its FileSignature elements carry;
            // SendWithEpuap reads them back from this folder and JpkReportRecord.Clean deletes
            // them by the FileName.zip.*.aes pattern.
            foreach (Part part in parts)
                File.WriteAllBytes(Path.Combine(metadataPath, part.FileName), part.Content);
            string file = Path.Combine(metadataPath, record.FileName + MetadataSuffix);
            File.WriteAllBytes(file, Serialize(initUpload));
            record.MetadataFilename = file;
            // Cleared so that a signed file from an earlier round is not taken for the signature
            // of this new metadata.
            record.SignedMetadataFilename = string.Empty;
            record.Code = 0;
            record.Description = "Wygenerowano plik metadanych do podpisania";
            record.Details = file;
            return record;
        }

        /// <summary>Sends a report whose metadata (made by <see cref="CreateMetadata"/>) was signed through ePUAP.</summary>
        public JpkReportState SendWithEpuap(JpkReportRecord record, ControlType control, GateType gateType, string signedMetadataPath, CancellationToken cancellationToken)
        {
            record.Control = control;
            // A bare or relative name is looked up by its file name alone in signedMetadataPath;
            // e.g. "r.InitUpload.xml" with folder "C:\Signed" gives "C:\Signed\r.InitUpload.xml",
            // while a rooted name is used as it is.
            string signedFile = InFolder(record.SignedMetadataFilename, signedMetadataPath);
            if (string.IsNullOrEmpty(signedFile) || !File.Exists(signedFile))
                throw new Exception("Nie znaleziono podpisanego pliku metadanych raportu JPK.");
            // Parts are sought where the unsigned metadata was written, or in the signed file's
            // folder when no unsigned metadata is recorded.
            string partsFolder = Path.GetDirectoryName(string.IsNullOrEmpty(record.MetadataFilename) ? signedFile : record.MetadataFilename);
            byte[] signed = File.ReadAllBytes(signedFile);
            var document = new XmlDocument { XmlResolver = null };
            using (var stream = new MemoryStream(signed))
                document.Load(stream);
            var parts = new List<Part>();
            // Only FileName elements under FileSignature name parts; the Document element's own
            // FileName, in the same namespace, names the report and is skipped.
            foreach (XmlElement name in document.GetElementsByTagName("FileName", InitUploadNamespace).OfType<XmlElement>()
                         .Where(e => e.ParentNode != null && e.ParentNode.LocalName == "FileSignature"))
            {
                // The names come from the signed metadata because the AES key of these parts
                // exists only wrapped inside it; parts from another Prepare run would have a
                // different key.
                string file = Path.Combine(partsFolder, name.InnerText.Trim());
                if (!File.Exists(file))
                    throw new Exception("Nie znaleziono zaszyfrowanej części raportu JPK: " + file);
                parts.Add(new Part(name.InnerText.Trim(), File.ReadAllBytes(file)));
            }
            // signed is true, so the gateway keeps checking the signature of the metadata.
            return Upload(record, gateType, signed, parts, true, cancellationToken);
        }

        /// <summary>Sends a report with metadata signed (XAdES-BES) by the given qualified certificate.</summary>
        public JpkReportState Send(JpkReportRecord record, ControlType control, GateType gateType, CancellationToken cancellationToken, X509Certificate2 certificate, ref string signingErrorMessage)
        {
            record.Control = control;
            List<Part> parts;
            // Metadata is built before signing because the signature must cover the wrapped key,
            // the IV and every part's hash.
            XmlDocument initUpload = Prepare(record, gateType, null, out parts);
            byte[] signed;
            try
            {
                signed = SignXades(initUpload, certificate);
            }
            catch (Exception ex)
            {
                // The caller gets the bare signing error through the ref parameter as well as in
                // the thrown exception.
                signingErrorMessage = ex.Message;
                throw new Exception("Nie udało się podpisać metadanych raportu JPK. " + ex.Message, ex);
            }
            return Upload(record, gateType, signed, parts, true, cancellationToken);
        }

        /// <summary>Sends a report with unsigned metadata that carry the taxpayer's authorisation data.</summary>
        public JpkReportState SendWithAuthorizationData(JpkReportRecord record, ControlType control, GateType gateType, CancellationToken cancellationToken, DaneAutoryzujace daneAutoryzujace)
        {
            if (daneAutoryzujace == null)
                throw new ArgumentNullException("daneAutoryzujace", "Brak danych autoryzujących.");
            record.Control = control;
            List<Part> parts;
            XmlDocument initUpload = Prepare(record, gateType, daneAutoryzujace, out parts);
            // Sent unsigned; Upload then adds the query switch that turns off the gateway's
            // qualified-signature check.
            return Upload(record, gateType, Serialize(initUpload), parts, false, cancellationToken);
        }

        /// <summary>
        /// An upload file: its name as the metadata lists it and its encrypted bytes.
        /// </summary>
        private sealed class Part
        {
            public Part(string fileName, byte[] content)
            {
                FileName = fileName;
                Content = content;
            }

            public string FileName { get; }
            public byte[] Content { get; }
        }

        /// <summary>The InitUpload metadata of the report and its encrypted parts.</summary>
        private static XmlDocument Prepare(JpkReportRecord record, GateType gateType, DaneAutoryzujace authorization, out List<Part> parts)
        {
            string jpkFile = JpkFile(record);
            byte[] content = File.ReadAllBytes(jpkFile);
            string formCode, systemCode, schemaVersion;
            // Throws before any encryption or upload when the file has no KodFormularza.
            ReadFormCode(content, out formCode, out systemCode, out schemaVersion);

            byte[] zip;
            using (var memory = new MemoryStream())
            {
                // leaveOpen keeps the memory stream usable after the archive is disposed; the
                // archive must be disposed first, since that writes the zip's closing records
                // before ToArray reads them.
                using (var archive = new ZipArchive(memory, ZipArchiveMode.Create, true))
                using (var entry = archive.CreateEntry(Path.GetFileName(jpkFile)).Open())
                    entry.Write(content, 0, content.Length);
                zip = memory.ToArray();
            }

            byte[] wrappedKey, iv;
            string authData = null;
            parts = new List<Part>();
            // A new key and IV on each call; all parts and the authorisation data share them.
            using (var aes = Aes.Create())
            {
                aes.KeySize = 256;
                aes.Mode = CipherMode.CBC;
                aes.Padding = PaddingMode.PKCS7;
                aes.GenerateKey();
                aes.GenerateIV();
                iv = aes.IV;
                // Each part gets its own encryptor and its own PKCS#7 padding, so each starts
                // again from the same IV and grows to the next multiple of 16 with at least one
                // pad byte: 62,914,560 bytes become 62,914,576.
                for (int offset = 0, number = 1; offset < zip.Length; offset += PartSize, number++)
                {
                    int length = Math.Min(PartSize, zip.Length - offset);
                    using (ICryptoTransform encryptor = aes.CreateEncryptor())
                        parts.Add(new Part(string.Format(CultureInfo.InvariantCulture, "{0}.zip.{1:000}.aes", record.FileName, number),
                                           encryptor.TransformFinalBlock(zip, offset, length)));
                }
                // The authorisation XML is encrypted with the same key and IV as the parts and
                // carried in Base64.
                if (authorization != null)
                {
                    byte[] plain = Serialize(AuthorizationXml(authorization));
                    using (ICryptoTransform encryptor = aes.CreateEncryptor())
                        authData = Convert.ToBase64String(encryptor.TransformFinalBlock(plain, 0, plain.Length));
                }
                // The certificate path comes from the setting of the chosen gateway; the AES key
                // leaves this block only wrapped with its RSA key under PKCS#1 v1.5 padding.
                using (var certificate = new X509Certificate2(Setting("JPK:PublicKeyCertificate:" + GateName(gateType))))
                using (RSA rsa = certificate.GetRSAPublicKey())
                    wrappedKey = rsa.Encrypt(aes.Key, RSAEncryptionPadding.Pkcs1);
            }

            // Every element below is created by Add in the InitUpload namespace.
            var document = new XmlDocument();
            document.AppendChild(document.CreateXmlDeclaration("1.0", "UTF-8", null));
            XmlElement root = Add(document, document, "InitUpload", null);
            Add(document, root, "DocumentType", "JPK");
            Add(document, root, "Version", "01.02.01.20160617");
            Add(document, root, "EncryptionKey", Convert.ToBase64String(wrappedKey),
                "algorithm", "RSA", "mode", "ECB", "padding", "PKCS#1", "encoding", "Base64");
            XmlElement item = Add(document, Add(document, root, "DocumentList", null), "Document", null);
            // Add skips null attribute values, so a report without kodSystemowy or wersjaSchemy
            // gets no such attribute.
            Add(document, item, "FormCode", formCode, "systemCode", systemCode, "schemaVersion", schemaVersion);
            Add(document, item, "FileName", Path.GetFileName(jpkFile));
            // Length and SHA-256 here describe the plain report before zipping; each FileSignature
            // below describes an encrypted part with an MD5 hash.
            Add(document, item, "ContentLength", content.Length.ToString(CultureInfo.InvariantCulture));
            using (var sha = SHA256.Create())
                Add(document, item, "HashValue", Convert.ToBase64String(sha.ComputeHash(content)), "algorithm", "SHA-256", "encoding", "Base64");
            // filesNumber equals the number of FileSignature elements written below.
            XmlElement list = Add(document, item, "FileSignatureList", null, "filesNumber", parts.Count.ToString(CultureInfo.InvariantCulture));
            Add(document, Add(document, list, "Packaging", null), "SplitZip", null, "type", "split", "mode", "zip");
            XmlElement aesElement = Add(document, Add(document, list, "Encryption", null), "AES", null,
                                        "size", "256", "block", "16", "mode", "CBC", "padding", "PKCS#7");
            Add(document, aesElement, "IV", Convert.ToBase64String(iv), "bytes", "16", "encoding", "Base64");
            using (var md5 = MD5.Create())
                for (int i = 0; i < parts.Count; i++)
                {
                    XmlElement signature = Add(document, list, "FileSignature", null);
                    // Ordinal numbers start at 1, matching the number in each part's file name.
                    Add(document, signature, "OrdinalNumber", (i + 1).ToString(CultureInfo.InvariantCulture));
                    Add(document, signature, "FileName", parts[i].FileName);
                    Add(document, signature, "ContentLength", parts[i].Content.Length.ToString(CultureInfo.InvariantCulture));
                    Add(document, signature, "HashValue", Convert.ToBase64String(md5.ComputeHash(parts[i].Content)), "algorithm", "MD5", "encoding", "Base64");
                }
            // AuthData goes last under the root, after DocumentList.
            if (authData != null)
                Add(document, root, "AuthData", authData);
            return document;
        }

        /// <summary>
        /// Attributes come as name/value pairs; a pair with a null value is skipped and an unpaired
        /// trailing name is ignored.
        /// </summary>
        private static XmlElement Add(XmlDocument document, XmlNode parent, string name, string text, params string[] attributes)
        {
            XmlElement element = document.CreateElement(name, InitUploadNamespace);
            for (int i = 0; i + 1 < attributes.Length; i += 2)
                if (attributes[i + 1] != null)
                    element.SetAttribute(attributes[i], attributes[i + 1]);
            if (text != null)
                element.InnerText = text;
            parent.AppendChild(element);
            return element;
        }

        /// <summary>
        /// Builds the authorisation XML: all five fields are always written, a null text as empty,
        /// the birth date as yyyy-MM-dd and the amount with two decimals in invariant form, e.g.
        /// 1234.5 becomes 1234.50.
        /// </summary>
        private static XmlDocument AuthorizationXml(DaneAutoryzujace data)
        {
            var document = new XmlDocument();
            document.AppendChild(document.CreateXmlDeclaration("1.0", "UTF-8", null));
            XmlElement root = document.CreateElement("podp", "DaneAutoryzujace", AuthDataNamespace);
            document.AppendChild(root);
            foreach (var field in new[]
                     {
                         new KeyValuePair<string, string>("NIP", data.NIP),
                         new KeyValuePair<string, string>("ImiePierwsze", data.ImiePierwsze),
                         new KeyValuePair<string, string>("Nazwisko", data.Nazwisko),
                         new KeyValuePair<string, string>("DataUrodzenia", data.DataUrodzenia.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)),
                         new KeyValuePair<string, string>("Kwota", data.Kwota.ToString("0.00", CultureInfo.InvariantCulture))
                     })
                root.AppendChild(document.CreateElement("podp", field.Key, AuthDataNamespace)).InnerText = field.Value ?? string.Empty;
            return document;
        }

        /// <summary>The form code, its system code and schema version from the report's KodFormularza.</summary>
        private static void ReadFormCode(byte[] content, out string formCode, out string systemCode, out string schemaVersion)
        {
            // Stops at the first element whose local name is KodFormularza, whatever its
            // namespace; the attributes are read first because reading the content moves the
            // reader past the element, and a missing attribute yields null.
            using (var reader = XmlReader.Create(new MemoryStream(content), new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null }))
                while (reader.Read())
                    if (reader.NodeType == XmlNodeType.Element && reader.LocalName == "KodFormularza")
                    {
                        systemCode = reader.GetAttribute("kodSystemowy");
                        schemaVersion = reader.GetAttribute("wersjaSchemy");
                        formCode = reader.ReadElementContentAsString().Trim();
                        return;
                    }
            throw new Exception("Plik nie jest raportem JPK (brak elementu KodFormularza).");
        }

        /// <summary>
        /// Prefers FilePath\FileName.xml; otherwise the first FileName.* file in FilePath that is
        /// not an .aes part, in the order Directory.GetFiles returns.
        /// </summary>
        private static string JpkFile(JpkReportRecord record)
        {
            string file = Path.Combine(record.FilePath ?? string.Empty, record.FileName + ".xml");
            if (File.Exists(file))
                return file;
            string other = Directory.Exists(record.FilePath)
                ? Directory.GetFiles(record.FilePath, record.FileName + ".*").FirstOrDefault(f => !f.EndsWith(".aes", StringComparison.OrdinalIgnoreCase))
                : null;
            if (other == null)
                throw new FileNotFoundException("Nie znaleziono pliku raportu JPK.", file);
            return other;
        }

        /// <summary>
        /// Same rule as the record's own DeleteFile: rooted, empty or folderless names pass through
        /// unchanged.
        /// </summary>
        private static string InFolder(string name, string folder)
        {
            if (string.IsNullOrEmpty(name) || Path.IsPathRooted(name) || string.IsNullOrEmpty(folder))
                return name;
            return Path.Combine(folder, Path.GetFileName(name));
        }

        /// <summary>
        /// Only MF selects the production settings; Test, Empty and Unknown all use the test
        /// settings, so an unset gate sends to the test gateway, and any other value throws.
        /// </summary>
        private static string GateName(GateType gateType)
        {
            switch (gateType)
            {
                case GateType.MF:
                    return "MF";
                case GateType.Test:
                case GateType.Empty:
                case GateType.Unknown:
                    return "Test";
                default:
                    throw new NotSupportedException(string.Format("Bramka {0} nie przyjmuje raportów JPK.", gateType));
            }
        }

        /// <summary>
        /// A missing or blank setting throws with its key named; the value comes back trimmed.
        /// </summary>
        private static string Setting(string key)
        {
            string value = ConfigurationManager.AppSettings.Get(key);
            if (string.IsNullOrWhiteSpace(value))
                throw new ConfigurationErrorsException("Brak ustawienia " + key + " bramki JPK w konfiguracji programu.");
            return value.Trim();
        }

        /// <summary>
        /// UTF-8 without a byte order mark, matching the encoding the documents declare.
        /// </summary>
        private static byte[] Serialize(XmlDocument document)
        {
            using (var memory = new MemoryStream())
            {
                using (XmlWriter writer = XmlWriter.Create(memory, new XmlWriterSettings { Encoding = new UTF8Encoding(false) }))
                    document.Save(writer);
                return memory.ToArray();
            }
        }

        /// <summary>Enveloped XAdES-BES signature (RSA-SHA256) of the metadata, with the signing certificate.</summary>
        private static byte[] SignXades(XmlDocument initUpload, X509Certificate2 certificate)
        {
            // Both checks run before the metadata is cloned, so a bad certificate leaves nothing
            // half built.
            if (certificate == null)
                throw new ArgumentNullException("certificate", "Nie wskazano certyfikatu.");
            if (!certificate.HasPrivateKey)
                throw new InvalidOperationException("Certyfikat nie ma klucza prywatnego.");
            // The clone keeps the caller's metadata unsigned.
            var document = (XmlDocument)initUpload.Clone();
            document.PreserveWhitespace = true;
            // A new id per signature; the SignedProperties id is derived from it, e.g.
            // Signature-abc gives Signature-abc-SignedProperties.
            string id = "Signature-" + Guid.NewGuid().ToString("N");
            var signedXml = new XadesSignedXml(document) { SigningKey = certificate.GetRSAPrivateKey() };
            signedXml.Signature.Id = id;
            signedXml.SignedInfo.SignatureMethod = SignedXml.XmlDsigRSASHA256Url;

            // The empty URI digests the whole document; the enveloped transform leaves the
            // Signature element out of that digest, which is what lets it be appended to the root
            // afterwards.
            var reference = new Reference(string.Empty) { DigestMethod = SignedXml.XmlDsigSHA256Url };
            reference.AddTransform(new XmlDsigEnvelopedSignatureTransform());
            signedXml.AddReference(reference);

            // Target links the qualifying properties back to the Signature id set above.
            XmlElement qualifying = document.CreateElement("xades", "QualifyingProperties", XadesNamespace);
            qualifying.SetAttribute("Target", "#" + id);
            XmlElement properties = Child(qualifying, "xades", "SignedProperties", XadesNamespace, null);
            properties.SetAttribute("Id", id + "-SignedProperties");
            // The subtree declares both prefixes itself, because its reference digests it apart
            // from the rest of the signature.
            properties.SetAttribute("xmlns:xades", XadesNamespace);
            properties.SetAttribute("xmlns:ds", DsNamespace);
            XmlElement signatureProperties = Child(properties, "xades", "SignedSignatureProperties", XadesNamespace, null);
            // UTC in xsd:dateTime form ending in Z.
            Child(signatureProperties, "xades", "SigningTime", XadesNamespace, XmlConvert.ToString(DateTime.UtcNow, XmlDateTimeSerializationMode.Utc));
            XmlElement cert = Child(Child(signatureProperties, "xades", "SigningCertificate", XadesNamespace, null), "xades", "Cert", XadesNamespace, null);
            XmlElement digest = Child(cert, "xades", "CertDigest", XadesNamespace, null);
            Child(digest, "ds", "DigestMethod", DsNamespace, null).SetAttribute("Algorithm", SignedXml.XmlDsigSHA256Url);
            using (var sha = SHA256.Create())
                Child(digest, "ds", "DigestValue", DsNamespace, Convert.ToBase64String(sha.ComputeHash(certificate.RawData)));
            XmlElement issuerSerial = Child(cert, "xades", "IssuerSerial", XadesNamespace, null);
            Child(issuerSerial, "ds", "X509IssuerName", DsNamespace, certificate.Issuer);
            // SerialNumber is hex; the leading 0 keeps BigInteger from reading a high first digit
            // as a sign, so "80" gives 128 rather than -128, written in decimal.
            Child(issuerSerial, "ds", "X509SerialNumber", DsNamespace,
                  BigInteger.Parse("0" + certificate.SerialNumber, NumberStyles.HexNumber).ToString(CultureInfo.InvariantCulture));
            // SelectNodes(".") wraps just the QualifyingProperties element as the object's node
            // list.
            signedXml.AddObject(new DataObject { Data = qualifying.SelectNodes(".") });

            // The SignedProperties are found by id through XadesSignedXml.GetIdElement, since they
            // sit inside the signature's object and not yet in the document.
            var propertiesReference = new Reference("#" + id + "-SignedProperties")
            {
                Type = "http://uri.etsi.org/01903#SignedProperties",
                DigestMethod = SignedXml.XmlDsigSHA256Url
            };
            propertiesReference.AddTransform(new XmlDsigExcC14NTransform());
            signedXml.AddReference(propertiesReference);

            var keyInfo = new KeyInfo();
            keyInfo.AddClause(new KeyInfoX509Data(certificate));
            signedXml.KeyInfo = keyInfo;
            // Digests both references, then signs SignedInfo with the certificate's private key.
            signedXml.ComputeSignature();
            // The Signature becomes the last child of InitUpload; the enveloped transform above
            // keeps this from changing the document digest.
            document.DocumentElement.AppendChild(document.ImportNode(signedXml.GetXml(), true));
            return Serialize(document);
        }

        private static XmlElement Child(XmlElement parent, string prefix, string name, string ns, string text)
        {
            XmlElement element = parent.OwnerDocument.CreateElement(prefix, name, ns);
            if (text != null)
                element.InnerText = text;
            parent.AppendChild(element);
            return element;
        }

        /// <summary>Finds the signed properties inside the signature's own objects, where the base class does not look.</summary>
        private sealed class XadesSignedXml : SignedXml
        {
            public XadesSignedXml(XmlDocument document) : base(document)
            {
            }

            /// <summary>
            /// The base lookup runs first; otherwise each object's nodes are searched for an
            /// element whose Id matches, with single quotes dropped from the value before it goes
            /// into the quoted XPath literal.
            /// </summary>
            public override XmlElement GetIdElement(XmlDocument document, string idValue)
            {
                XmlElement element = base.GetIdElement(document, idValue);
                if (element != null)
                    return element;
                foreach (DataObject dataObject in Signature.ObjectList)
                    foreach (XmlNode node in dataObject.Data)
                    {
                        var found = node.SelectSingleNode("descendant-or-self::*[@Id='" + idValue.Replace("'", string.Empty) + "']") as XmlElement;
                        if (found != null)
                            return found;
                    }
                return null;
            }
        }

        private JpkReportState Upload(JpkReportRecord record, GateType gateType, byte[] initUpload, List<Part> parts, bool signed, CancellationToken cancellationToken)
        {
            // A trailing slash is trimmed so the /api paths below join with exactly one slash.
            string gateway = Setting("JPK:GatewayUrl:" + GateName(gateType)).TrimEnd('/');
            // Set before the first request, so it stays on the record even when the send fails.
            record.StartSendingDate = DateTime.Now;
            JObject session = Call(record, "POST", gateway + "/api/Storage/InitUploadSigned" + (signed ? string.Empty : "?enableValidateQualifiedSignature=false"),
                                   "application/xml", initUpload, null, cancellationToken);
            // Without a reference number nothing else can be finished or queried, so the send
            // stops here.
            string reference = (string)session?["ReferenceNumber"];
            if (string.IsNullOrEmpty(reference))
                throw new Exception("Bramka JPK nie nadała numeru referencyjnego.");
            record.ReferenceNumber = reference;

            var blobs = new JArray();
            // Parts are sent only as the gateway lists them, each matched by name ignoring case; a
            // part it never asks for is not sent, and a missing list sends none.
            foreach (JToken request in (JArray)session["RequestToUploadFileList"] ?? new JArray())
            {
                string name = (string)request["FileName"];
                Part part = parts.FirstOrDefault(p => string.Equals(p.FileName, name, StringComparison.OrdinalIgnoreCase));
                if (part == null)
                    throw new Exception("Bramka JPK zażądała nieznanego pliku: " + name);
                // The gateway's headers are passed on as given; Call turns Content-Type into the
                // request's content type and drops Content-Length.
                var headers = (request["HeaderList"] ?? new JArray())
                    .Select(h => new KeyValuePair<string, string>((string)h["Key"], (string)h["Value"])).ToList();
                // PUT is used when the gateway names no method.
                Call(record, (string)request["Method"] ?? "PUT", (string)request["Url"], null, part.Content, headers, cancellationToken);
                // Blob names are collected in the gateway's order for FinishUpload.
                blobs.Add((string)request["BlobName"]);
            }

            var finish = new JObject { ["ReferenceNumber"] = reference, ["AzureBlobNameList"] = blobs };
            Call(record, "POST", gateway + "/api/Storage/FinishUpload", "application/json", Encoding.UTF8.GetBytes(finish.ToString()), null, cancellationToken);

            // SentDate is taken after FinishUpload succeeded.
            var state = new JpkReportState { ReferenceNumber = reference, SentDate = DateTime.Now };
            try
            {
                JObject status = Call(record, "GET", gateway + "/api/Storage/Status/" + Uri.EscapeDataString(reference), null, null, null, cancellationToken);
                // A Status answer without Code leaves 0.
                state.Code = (int?)status?["Code"] ?? 0;
                state.Description = (string)status?["Description"];
                state.Details = (string)status?["Details"];
            }
            catch (Exception ex)
            {
                // The report was taken; only its first state could not be read.
                state.Description = "Wysłano raport JPK, nie pobrano jego statusu.";
                state.Details = ex.Message;
            }
            // The record takes whatever Status said, or the fallback text, and becomes Sent in
            // either case.
            record.Code = (short)state.Code;
            record.Description = state.Description;
            record.Details = state.Details;
            record.SentDate = state.SentDate;
            record.InternalState = JpkStatus.Sent;
            return state;
        }

        /// <summary>
        /// One request to the gateway (or the storage it names); the JSON answer, or null when there is none.
        /// A proxy that asks for credentials gets those that <see cref="ShowNetAuthenticate"/> gives.
        /// </summary>
        private JObject Call(JpkReportRecord record, string method, string url, string contentType, byte[] body,
                             List<KeyValuePair<string, string>> headers, CancellationToken cancellationToken)
        {
            // The loop repeats only after a proxy asked for credentials: attempts 0 to 2 may
            // prompt, and a fourth 407 falls through to the gateway-error handler, so at most four
            // requests are made.
            for (int attempt = 0; ; attempt++)
            {
                // Cancellation is checked before each request; the registration below aborts one
                // already under way, which ends the pending call with an exception.
                cancellationToken.ThrowIfCancellationRequested();
                var request = (HttpWebRequest)WebRequest.Create(url);
                request.Method = method;
                if (_proxyCredentials != null && request.Proxy != null)
                    request.Proxy.Credentials = _proxyCredentials;
                if (contentType != null)
                    request.ContentType = contentType;
                if (headers != null)
                    foreach (KeyValuePair<string, string> header in headers)
                    {
                        // Content-Type must go through the property, since the headers collection
                        // refuses it; Content-Length is set from the body below.
                        if (string.Equals(header.Key, "Content-Type", StringComparison.OrdinalIgnoreCase))
                            request.ContentType = header.Value;
                        else if (!string.Equals(header.Key, "Content-Length", StringComparison.OrdinalIgnoreCase))
                            request.Headers[header.Key] = header.Value;
                    }
                using (cancellationToken.Register(request.Abort))
                {
                    try
                    {
                        if (body != null)
                        {
                            // The length is set before the body stream is opened.
                            request.ContentLength = body.Length;
                            using (Stream stream = request.GetRequestStream())
                                stream.Write(body, 0, body.Length);
                        }
                        // The JSON answer, or null for an empty or non-JSON body.
                        using (var response = (HttpWebResponse)request.GetResponse())
                            return ReadJson(response);
                    }
                    catch (WebException ex) when (attempt < 3 && (ex.Response as HttpWebResponse)?.StatusCode == HttpStatusCode.ProxyAuthenticationRequired)
                    {
                        // The 407 response is released before the user is prompted, then the loop
                        // builds a fresh request with the new credentials.
                        ex.Response.Dispose();
                        Uri proxy = request.Proxy != null ? request.Proxy.GetProxy(request.RequestUri) : request.RequestUri;
                        NetworkCredential credentials = ShowNetAuthenticate?.Invoke(proxy);
                        if (credentials == null)
                            throw new Exception("Przerwano uwierzytelnianie na serwerze pośredniczącym " + proxy + ".");
                        _proxyCredentials = credentials;
                    }
                    catch (WebException ex) when (ex.Response is HttpWebResponse)
                    {
                        using (var response = (HttpWebResponse)ex.Response)
                            throw GatewayError(record, response, ex);
                    }
                }
            }
        }

        private static JObject ReadJson(HttpWebResponse response)
        {
            using (var reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
            {
                string text = reader.ReadToEnd();
                // An empty body, such as a storage PUT may return, or one not starting with {
                // gives null rather than a parse error.
                return string.IsNullOrWhiteSpace(text) || !text.TrimStart().StartsWith("{") ? null : JObject.Parse(text);
            }
        }

        /// <summary>The gateway's refusal ({Code, Message, Errors}) kept on the record and turned into an exception.</summary>
        private static Exception GatewayError(JpkReportRecord record, HttpWebResponse response, WebException ex)
        {
            JObject error = null;
            try
            {
                error = ReadJson(response);
            }
            catch (Exception)
            {
                // not JSON: the HTTP status stands for the answer
            }
            // Without a JSON body the HTTP status stands in: a plain 500 response gives code 500,
            // the WebException's message and empty details.
            int code = (int?)error?["Code"] ?? (int)response.StatusCode;
            string message = (string)error?["Message"] ?? ex.Message;
            string details = string.Join(Environment.NewLine, ((error?["Errors"] as JArray) ?? new JArray()).Select(e => (string)e));
            record.Code = (short)code;
            record.Description = message;
            record.Details = details;
            // A message mentioning "duplikat" marks the report as sent before; any other refusal
            // leaves it unsent.
            record.InternalState = message.IndexOf("duplikat", StringComparison.OrdinalIgnoreCase) >= 0 ? JpkStatus.SentPreviously : JpkStatus.Unsended;
            // Trim removes the trailing space left when there are no details.
            return new Exception(string.Format("Bramka JPK odrzuciła żądanie ({0}): {1} {2}", code, message, details).Trim(), ex);
        }
    }
}

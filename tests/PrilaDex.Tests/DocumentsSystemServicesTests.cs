/*
 * Exercises services that the documents start joins: the automation task types and a send task,
 * the XML data parsers, the licence checks, plug-in loading, document type authorization, PDF
 * signing and verification, and mail sent through an OAuth client. The test class's constructor
 * forces DocumentsStartedOnce, which runs DocumentsStart.SetUp once per test run under a messenger
 * that answers No and then clears the service locator. RecordingMessenger keeps the messages it is
 * shown so tests can assert on them. TestCertificates builds self-signed certificates with
 * BouncyCastle for the signing test. Tests that write into the temp folder or the base directory
 * remove those files in finally blocks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Mail;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Xml;
using Google.Apis.Auth.OAuth2.Responses;
using PrilaDex.Automation;
using PrilaDex.Automation.Service;
using PrilaDex.DocumentsSystem;
using PrilaDex.DocumentsSystem.BO.Feature;
using PrilaDex.DocumentsSystem.Services;
using PrilaDex.DocumentsSystem.Services.Automation;
using PrilaDex.DocumentsSystem.Services.OAuth.Facade;
using PrilaDex.DocumentsSystem.Services.OAuth.Persistence;
using PrilaDex.Start.Documents;
using PrilaDex.UI;
using Symfonia.Common.Defs;
using Xunit;

namespace PrilaDex.Tests
{
    /// <summary>Answers No and keeps the messages it was shown.</summary>
    internal class RecordingMessenger : IMessengerPlugin
    {
        /// <summary>
        /// Holds every ShowMessage text in the order it arrived and is never cleared, so each test
        /// creates its own instance to start with an empty list.
        /// </summary>
        public readonly List<string> Told = new List<string>();

        /// <summary>
        /// Answers No to every question, so any confirmation that the code under test asks for is
        /// declined.
        /// </summary>
        public MessengerResult ShowMessage(MessengerButtons buttons, MessengerIcon icon, string message, bool showAnswerMemory, string personalizedAnswerMessage, out bool rememberAnswer)
        {
            Told.Add(message);
            rememberAnswer = false;
            return MessengerResult.No;
        }

        /// <summary>
        /// Passes the given result back unchanged and reports OK, so no result dialog blocks a
        /// test.
        /// </summary>
        public MessengerResult ShowResult(MessengerButtons? buttons, MessengerIcon? icon, IResult data, string success, string failure, bool alwaysShowAsError, bool showSuccessWarnings, bool skipResultMessage, out IResult result)
        {
            result = data;
            return MessengerResult.OK;
        }

        /// <summary>
        /// Cancels with a null credential, so any request for a log-on gets no credentials.
        /// </summary>
        public MessengerResult GetCredentials(Uri uri, out NetworkCredential credential)
        {
            credential = null;
            return MessengerResult.Cancel;
        }

        /// <summary>
        /// Cancels with no values, so any form that asks for input gets nothing back.
        /// </summary>
        public MessengerResult GetFormValues(string label, string helpKeyWord, List<IInteligentTextValue> values, out Dictionary<string, string> returnDatas)
        {
            returnDatas = null;
            return MessengerResult.Cancel;
        }

        /// <summary>
        /// Returns a new identifier and shows nothing; HideWaiterForm accepts any identifier and
        /// does nothing.
        /// </summary>
        public Guid StartWaiterForm(string message, int latencyMiliseconds) => Guid.NewGuid();
        public void HideWaiterForm(Guid identifier) { }
    }

    /// <summary>
    /// The documents start's set-up, run once in the test run (the program runs it once: its line plugin cannot be
    /// registered twice), with a messenger that answers No; the service locator is cleared after it.
    /// </summary>
    internal static class DocumentsStartedOnce
    {
        /// <summary>
        /// Lazy in its default thread-safe mode runs the factory at most once, even when tests on
        /// several threads read Window or Result first. If the factory throws, that exception is
        /// cached and rethrown on every later read.
        /// </summary>
        private static readonly Lazy<Tuple<DocumentsMainWindow, IResult>> started = new Lazy<Tuple<DocumentsMainWindow, IResult>>(() =>
        {
            var window = new DocumentsMainWindow();
            try
            {
                // The scope covers only SetUp; the messages shown there go to an instance that no
                // test keeps.
                using (new TemporaryMessengerPluginScope(new RecordingMessenger()))
                    return Tuple.Create(window, DocumentsStart.SetUp(window));
            }
            finally
            {
                // The finally block clears the service locator whether or not SetUp throws, so
                // later tests start without it; the window and the result stay held in the Lazy.
                FServiceLocator.Current = null;
            }
        });

        /// <summary>
        /// Reading either property runs the set-up on first use.
        /// </summary>
        public static DocumentsMainWindow Window => started.Value.Item1;
        public static IResult Result => started.Value.Item2;
    }

    /// <summary>Certificates the tests make: self-signed RSA, with the private key, valid from yesterday for a year.</summary>
    internal static class TestCertificates
    {
        /// <summary>
        /// Generates a 2048-bit RSA key pair and self-signs a certificate in which the issuer
        /// equals the subject. It signs with SHA-256 with RSA, packs key and certificate into
        /// PKCS#12 under a fixed password, and loads the result as an X509Certificate2 that carries
        /// the private key.
        /// </summary>
        public static X509Certificate2 Make(string subject)
        {
            var random = new Org.BouncyCastle.Security.SecureRandom();
            var keys = new Org.BouncyCastle.Crypto.Generators.RsaKeyPairGenerator();
            keys.Init(new Org.BouncyCastle.Crypto.KeyGenerationParameters(random, 2048));
            var pair = keys.GenerateKeyPair();
            var name = new Org.BouncyCastle.Asn1.X509.X509Name("CN=" + subject);
            var generator = new Org.BouncyCastle.X509.X509V3CertificateGenerator();
            // The serial number is the current UTC tick count, so certificates made at different
            // moments get different serials.
            generator.SetSerialNumber(Org.BouncyCastle.Math.BigInteger.ValueOf(DateTime.UtcNow.Ticks));
            generator.SetIssuerDN(name);
            generator.SetSubjectDN(name);
            // The validity starts a day back, so a check made right after creation falls inside
            // the window.
            generator.SetNotBefore(DateTime.UtcNow.AddDays(-1));
            generator.SetNotAfter(DateTime.UtcNow.AddYears(1));
            generator.SetPublicKey(pair.Public);
            var certificate = generator.Generate(new Org.BouncyCastle.Crypto.Operators.Asn1SignatureFactory("SHA256WITHRSA", pair.Private, random));
            var store = new Org.BouncyCastle.Pkcs.Pkcs12StoreBuilder().Build();
            // The private key is stored under the subject as its alias, with a chain made of this
            // one certificate.
            store.SetKeyEntry(subject, new Org.BouncyCastle.Pkcs.AsymmetricKeyEntry(pair.Private), new[] { new Org.BouncyCastle.Pkcs.X509CertificateEntry(certificate) });
            using (var pfx = new MemoryStream())
            {
                store.Save(pfx, "test".ToCharArray(), random);
                // Loading the PFX with Exportable gives a certificate whose private key can be
                // used and exported, which the signing calls and the .cer export elsewhere rely
                // on.
                return new X509Certificate2(pfx.ToArray(), "test", X509KeyStorageFlags.Exportable);
            }
        }
    }

    /// <summary>Part 004's jobs as the documents start joins them, and the rules they rest on.</summary>
    public class DocumentsSystemServicesTests
    {
        /// <summary>
        /// xUnit creates a new instance for every test, so each test first forces the one-time
        /// start and checks that it produced a result.
        /// </summary>
        public DocumentsSystemServicesTests()
        {
            Assert.NotNull(DocumentsStartedOnce.Result);
        }

        /// <summary>
        /// Wraps the given body in a FormatXML root with a UTF-8 declaration; LoadXml throws if the
        /// body is not well-formed.
        /// </summary>
        private static XmlDocument Xml(string body)
        {
            var xml = new XmlDocument();
            xml.LoadXml("<?xml version=\"1.0\" encoding=\"utf-8\"?><FormatXML>" + body + "</FormatXML>");
            return xml;
        }

        [Fact]
        public void TheStartRegistersTheDocumentJobsAndASendTaskWithoutASendingWayFails()
        {
            var types = new List<IType>();
            // GetTaskTypes fills the list passed by ref, and its result must succeed before the
            // list is read.
            Assert.True(AutomationService.GetTaskTypes(ref types).Success);
            Assert.Contains(types, t => t.ID == SendDocumentType.globalID);
            Assert.Contains(types, t => t.ID == SignDocumentType.globalID);
            Assert.Contains(types, t => t.ID == SignAndSendDocumentType.globalID);
            Assert.Contains(types, t => t.ID == UpdateContractorPoohAgreementInfoType.globalID);
            // The JPK and e-declaration jobs belong to the finance line only; the start's line is DocumentsPro.
            Assert.DoesNotContain(types, t => t.ID == SendWithEpuapJpkReportType.globalID);

            // The task is registered with null arguments after the identifier; the last task of
            // the send type is taken to be the one just registered.
            Assert.True(SendDocumentExecutor.RegisterTask(new CIdentifier(Guid.NewGuid()), null, null).Success);
            ITask task = AutomationService.GetTasks(SendDocumentType.globalID).Last();
            // Polls every 50 ms, at most 100 times (about 5 seconds), while the task is waiting or
            // running. A task still running after that fails the Error assertion.
            for (int i = 0; i < 100 && (task.State == TaskState.Waiting || task.State == TaskState.Running); i++)
                Thread.Sleep(50);
            Assert.Equal(TaskState.Error, task.State);
            Assert.Contains("Nie wybrano sposobu wysyłki", task.Log);
        }

        [Fact]
        public void TheStartJoinsTheXmlParserThatReadsTheContractorsOfADocument()
        {
            // The recipient's id is read from its GUID element. The issuer's GUID element is left
            // empty and its id is placed in GUIDEDS, which the parser is expected to read instead.
            Guid recipient = Guid.NewGuid(), issuer = Guid.NewGuid();
            XmlDocument xml = Xml("<DokumentHandlowy><Odbiorca><GUID>" + recipient + "</GUID></Odbiorca>"
                + "<Wystawca><GUID></GUID><GUIDEDS>" + issuer + "</GUIDEDS></Wystawca></DokumentHandlowy>");

            Assert.True(DocumentsXmlDataParser.GetContractorRecipientId(xml, out IIdentifier id).Success);
            Assert.Equal(recipient, id.GuidId);
            Assert.True(DocumentsXmlDataParser.GetContractorIssuerId(xml, out id).Success);
            Assert.Equal(issuer, id.GuidId);

            // A document with no recipient element gives an Error and sets the out id to null.
            Assert.True(DocumentsXmlDataParser.GetContractorRecipientId(Xml("<DokumentHandlowy><Wystawca/></DokumentHandlowy>"), out id).Error);
            Assert.Null(id);
        }

        [Fact]
        public void TheParserReadsAnInvoicesPrimaryDataAndKsefAttributesAndRefusesAMalformedGuid()
        {
            var parser = new XmlDocumentDataParser();
            Guid guid = Guid.NewGuid();
            XmlDocument xml = Xml("<DokumentHandlowy><NumerDokumentu>FV 1/2026</NumerDokumentu><DataWystawienia>2026-03-05</DataWystawienia>"
                + "<GUID>" + guid + "</GUID><KsefStatus>Przyjęty</KsefStatus><KsefIssueDate>2026-03-06T10:00</KsefIssueDate>"
                + "<KsefNumber>123-20260306-ABC</KsefNumber><WlasnyNumerDokumentu>Z/7</WlasnyNumerDokumentu></DokumentHandlowy>");

            // The issue date is read as a date only; 2026-03-05 becomes midnight of 5 March 2026.
            Assert.True(parser.GetPrimaryDataForCommercialDocument(xml, out Guid read, out string number, out DateTime? issued).Success);
            Assert.Equal(guid, read);
            Assert.Equal("FV 1/2026", number);
            Assert.Equal(new DateTime(2026, 3, 5), issued);

            Assert.True(parser.GetKsefAttributes(xml, out KsefFeatures ksef).Success);
            Assert.Equal("123-20260306-ABC", ksef.KsefNumber);
            Assert.Null(ksef.KsefIssueDate); // only yyyy-MM-dd is a date
            Assert.Null(ksef.EArchiveGuid);
            Assert.True(parser.GetOwnDocumentNumber(xml, out string own).Success);
            Assert.Equal("Z/7", own);

            // An order holds no commercial document: no KSeF attributes and no error.
            Assert.True(parser.GetKsefAttributes(Xml("<DokumentZamowienia/>"), out ksef).Success);
            Assert.Null(ksef);

            // A GUID that does not parse gives an Error, and the out value stays Guid.Empty.
            Assert.True(parser.GetPrimaryDataForCommercialDocument(Xml("<DokumentHandlowy><GUID>not-a-guid</GUID></DokumentHandlowy>"),
                out read, out number, out issued).Error);
            Assert.Equal(Guid.Empty, read);
        }

        [Fact]
        public void TheElectronicInvoicesAndDeclarationsStayClosedWithoutALicence()
        {
            // The test environment has no licence, so both checks report an Error.
            Assert.True(DocumentsSystemParametersService.CheckElectronicInvoicesLicenceExisting().Error);
            Assert.True(DocumentsSystemParametersService.CheckElectronicTaxDeclarationsExisting().Error);
        }

        [Fact]
        public void ALibraryThatIsNoAssemblyInThePluginsFolderIsReportedAndTheStartGoesOn()
        {
            // Puts a text file with a .dll name into the folder from which documents-system
            // plug-ins are loaded, under the base directory.
            string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Plugins", "DocPlugins");
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "Broken.dll"), "not an assembly");
            try
            {
                var messenger = new RecordingMessenger();
                IResult result;
                using (new TemporaryMessengerPluginScope(messenger))
                    result = DocumentsSystemManager.PerformInitialization(null);
                Assert.True(result.Success, result.ToString());
                Assert.Contains(messenger.Told, m => m.StartsWith("Nie można załadować biblioteki") && m.Contains("Broken.dll"));
            }
            finally
            {
                // Deletes the whole Plugins tree that the test created, recursively.
                Directory.Delete(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Plugins"), true);
            }
        }

        [Fact]
        public void ADocumentTypeThatNoPluginAuthorizedIsRefused()
        {
            Guid type = Guid.NewGuid();
            // A freshly made identifier was never authorized by any plugin, so the refusal names
            // the identifier.
            Assert.False(DocumentsSystemManager.CheckDocumentTypeAuthorization(type));
            IResult refused = DocumentsSystemManager.TestDocumentTypeAuthorization(type);
            Assert.True(refused.Error);
            Assert.Contains("Typ dokumentu o identyfikatorze " + type + " nie został autoryzowany do użycia", refused.ToStringShort());

            // A type the repository holds is named in the refusal.
            var held = new PrilaDex.Documents.DBDocumentsType(Guid.NewGuid(), Guid.NewGuid(), "FZ", "Faktury zakupu", null, null, true);
            // The type is saved so that the refusal can name it by its stored name instead of its
            // identifier.
            Assert.True(PrilaDex.Documents.Services.FDocumentsTypes.SaveDocumentsType(held).Success);
            refused = DocumentsSystemManager.TestDocumentTypeAuthorization(held.Id.GuidId);
            Assert.Contains("Typ dokumentu Faktury zakupu nie został autoryzowany do użycia", refused.ToStringShort());
        }

        [Fact]
        public void APdfThatTheProgramSignedPassesItsOwnCheckUntilItIsChanged()
        {
            X509Certificate2 certificate = TestCertificates.Make("Jan Podpisujący");
            // A unique file name in the temp folder keeps parallel runs apart; the file is deleted
            // in finally.
            string pdf = Path.Combine(Path.GetTempPath(), "h56-" + Guid.NewGuid().ToString("N") + ".pdf");
            try
            {
                using (var document = new PdfSharp.Pdf.PdfDocument())
                {
                    // A single empty page is enough to give the later steps a valid PDF file.
                    document.AddPage();
                    document.Save(pdf);
                }
                // As FDocumentsSymfonia.SignDocument signs a document kept as PDF: its XML signed and embedded, then the PDF signed.
                Assert.True(SageElectronicDocumentInterchange.CreateXmlSignature(certificate, Xml("<Faktura><Numer>FV 1/2026</Numer></Faktura>"), out XmlDocument signedXml).Success);
                Assert.True(SageElectronicDocumentInterchange.EmbedXmlInPdfFile(signedXml, pdf, Consts.PdfXmlSectionName_eFaktura).Success);
                Assert.True(SageElectronicDocumentInterchange.SignPdfFile(certificate, pdf).Success);

                // As the documents wizard verifies a signed PDF.
                var sections = new List<string> { Consts.PdfXmlSectionName_eFaktura, Consts.PdfXmlSectionName_eZgoda };
                IResult verified = SageElectronicDocumentInterchange.VerifyPdfFile(pdf, certificate, sections, out X509Certificate signer);
                Assert.True(verified.Success, verified.ToString());
                // The signer comes back as X509Certificate, so it is wrapped to read its
                // thumbprint and compare it with the signing certificate.
                Assert.Equal(certificate.Thumbprint, new X509Certificate2(signer).Thumbprint);

                // Appending bytes after signing must make verification report that the file was
                // changed after signing.
                File.AppendAllText(pdf, "% dopisane po podpisaniu\n");
                Assert.Contains("Plik PDF został zmieniony po podpisaniu.", SageElectronicDocumentInterchange.VerifyPdfFile(pdf, certificate, sections, out signer).ToStringShort());
            }
            finally
            {
                File.Delete(pdf);
            }
        }

        [Fact]
        public void MailForAHostWithAnOAuthClientGoesToTheGmailApi()
        {
            // The program's settings (here the tests' App.config) give Gmail's OAuth client; other hosts go by SMTP.
            Assert.True(MailOAuthHelper.Providers.ContainsKey("SMTP.gmail.com"));
            // The lookups use two casings of the same host, so the test relies on the host key
            // matching without regard to case.
            Assert.False(MailOAuthHelper.Providers.ContainsKey("mail.example.test"));

            // A token the user gave before, in the provider's token store: no browser sign-in is asked for.
            var tokens = new GoogleOAuthPersistentDataStore("googleoauth:" + MailOAuthHelper.Providers["smtp.gmail.com"].ClientId);
            // The token is issued now and lasts an hour, so it is not expired while the test runs.
            tokens.StoreAsync("jan@example.test", new TokenResponse { AccessToken = "test", ExpiresInSeconds = 3600, IssuedUtc = DateTime.UtcNow }).Wait();
            try
            {
                // GetAwaiter().GetResult() rethrows the task's own exception rather than an
                // AggregateException, so its type can be checked directly.
                Exception sent = Record.Exception(() => MailOAuthHelper.SendMailWithOAuthAsync("smtp.gmail.com", ConfigEntryScope.Company, "u1", "Jan@example.test", "Jan",
                    "anna@example.test", new List<Attachment>(), "Faktura", "Treść").GetAwaiter().GetResult());
                // The Gmail API is an outside host: not reached from here, or it refuses the test's token.
                Assert.True(sent is HttpRequestException || sent?.Message.StartsWith("Błąd wysyłki Gmail") == true, sent?.ToString());
            }
            finally
            {
                // Removes the stored token even if the send assertion fails, so later runs start
                // without it.
                tokens.ClearAsync().Wait();
            }
        }
    }
}

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Xml;
using PrilaDex.Automation;
using PrilaDex.Automation.Service;
using PrilaDex.DocumentsSystem;
using PrilaDex.DocumentsSystem.BO.Feature;
using PrilaDex.DocumentsSystem.Services;
using PrilaDex.DocumentsSystem.Services.Automation;
using PrilaDex.Start.Documents;
using PrilaDex.UI;
using Symfonia.Common.Defs;
using Xunit;

namespace PrilaDex.Tests
{
    /// <summary>Answers No and keeps the messages it was shown.</summary>
    internal class RecordingMessenger : IMessengerPlugin
    {
        public readonly List<string> Told = new List<string>();

        public MessengerResult ShowMessage(MessengerButtons buttons, MessengerIcon icon, string message, bool showAnswerMemory, string personalizedAnswerMessage, out bool rememberAnswer)
        {
            Told.Add(message);
            rememberAnswer = false;
            return MessengerResult.No;
        }

        public MessengerResult ShowResult(MessengerButtons? buttons, MessengerIcon? icon, IResult data, string success, string failure, bool alwaysShowAsError, bool showSuccessWarnings, bool skipResultMessage, out IResult result)
        {
            result = data;
            return MessengerResult.OK;
        }

        public MessengerResult GetCredentials(Uri uri, out NetworkCredential credential)
        {
            credential = null;
            return MessengerResult.Cancel;
        }

        public MessengerResult GetFormValues(string label, string helpKeyWord, List<IInteligentTextValue> values, out Dictionary<string, string> returnDatas)
        {
            returnDatas = null;
            return MessengerResult.Cancel;
        }

        public Guid StartWaiterForm(string message, int latencyMiliseconds) => Guid.NewGuid();
        public void HideWaiterForm(Guid identifier) { }
    }

    /// <summary>
    /// The documents start's set-up, run once in the test run (the program runs it once: its line plugin cannot be
    /// registered twice), with a messenger that answers No; the service locator is cleared after it.
    /// </summary>
    internal static class DocumentsStartedOnce
    {
        private static readonly Lazy<Tuple<DocumentsMainWindow, IResult>> started = new Lazy<Tuple<DocumentsMainWindow, IResult>>(() =>
        {
            var window = new DocumentsMainWindow();
            try
            {
                using (new TemporaryMessengerPluginScope(new RecordingMessenger()))
                    return Tuple.Create(window, DocumentsStart.SetUp(window));
            }
            finally
            {
                FServiceLocator.Current = null;
            }
        });

        public static DocumentsMainWindow Window => started.Value.Item1;
        public static IResult Result => started.Value.Item2;
    }

    /// <summary>Part 004's jobs as the documents start joins them, and the rules they rest on.</summary>
    public class DocumentsSystemServicesTests
    {
        public DocumentsSystemServicesTests()
        {
            Assert.NotNull(DocumentsStartedOnce.Result);
        }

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
            Assert.True(AutomationService.GetTaskTypes(ref types).Success);
            Assert.Contains(types, t => t.ID == SendDocumentType.globalID);
            Assert.Contains(types, t => t.ID == SignDocumentType.globalID);
            Assert.Contains(types, t => t.ID == SignAndSendDocumentType.globalID);
            Assert.Contains(types, t => t.ID == UpdateContractorPoohAgreementInfoType.globalID);
            // The JPK and e-declaration jobs belong to the finance line only; the start's line is DocumentsPro.
            Assert.DoesNotContain(types, t => t.ID == SendWithEpuapJpkReportType.globalID);

            Assert.True(SendDocumentExecutor.RegisterTask(new CIdentifier(Guid.NewGuid()), null, null).Success);
            ITask task = AutomationService.GetTasks(SendDocumentType.globalID).Last();
            for (int i = 0; i < 100 && (task.State == TaskState.Waiting || task.State == TaskState.Running); i++)
                Thread.Sleep(50);
            Assert.Equal(TaskState.Error, task.State);
            Assert.Contains("Nie wybrano sposobu wysyłki", task.Log);
        }

        [Fact]
        public void TheStartJoinsTheXmlParserThatReadsTheContractorsOfADocument()
        {
            Guid recipient = Guid.NewGuid(), issuer = Guid.NewGuid();
            XmlDocument xml = Xml("<DokumentHandlowy><Odbiorca><GUID>" + recipient + "</GUID></Odbiorca>"
                + "<Wystawca><GUID></GUID><GUIDEDS>" + issuer + "</GUIDEDS></Wystawca></DokumentHandlowy>");

            Assert.True(DocumentsXmlDataParser.GetContractorRecipientId(xml, out IIdentifier id).Success);
            Assert.Equal(recipient, id.GuidId);
            Assert.True(DocumentsXmlDataParser.GetContractorIssuerId(xml, out id).Success);
            Assert.Equal(issuer, id.GuidId);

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

            Assert.True(parser.GetPrimaryDataForCommercialDocument(Xml("<DokumentHandlowy><GUID>not-a-guid</GUID></DokumentHandlowy>"),
                out read, out number, out issued).Error);
            Assert.Equal(Guid.Empty, read);
        }

        [Fact]
        public void TheElectronicInvoicesAndDeclarationsStayClosedWithoutALicence()
        {
            Assert.True(DocumentsSystemParametersService.CheckElectronicInvoicesLicenceExisting().Error);
            Assert.True(DocumentsSystemParametersService.CheckElectronicTaxDeclarationsExisting().Error);
        }

        [Fact]
        public void ALibraryThatIsNoAssemblyInThePluginsFolderIsReportedAndTheStartGoesOn()
        {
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
                Directory.Delete(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Plugins"), true);
            }
        }

        [Fact]
        public void ADocumentTypeThatNoPluginAuthorizedIsRefused()
        {
            Guid type = Guid.NewGuid();
            Assert.False(DocumentsSystemManager.CheckDocumentTypeAuthorization(type));
            Assert.True(DocumentsSystemManager.TestDocumentTypeAuthorization(type).Error);
        }
    }
}

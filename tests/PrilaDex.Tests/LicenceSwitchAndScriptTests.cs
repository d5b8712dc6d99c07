using System.Collections.Generic;
using System.Xml.Linq;
using PrilaDex.Administration.ApplicationLayer;
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Interfaces.Validation;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.XmlTools;
using PrilaDex.Handel.ApplicationLayer.Documents.Services;
using PrilaDex.OnlineLicencing.ApplicationLayer.Interfaces;
using Xunit;

namespace PrilaDex.Tests
{
    /// <summary>009's licence-source switch and 001's sale-invoice script translation, as their first-commit callers run them.</summary>
    public class LicenceSwitchAndScriptTests
    {
        /// <summary>The user's message boxes, an outside host: keeps the errors shown.</summary>
        private class Messages : IShowMessage
        {
            /// <summary>
            /// Collects every text passed to ShowError, in call order, so a test can compare the
            /// whole list. All other boxes answer OK and record nothing.
            /// </summary>
            public readonly List<string> Errors = new List<string>();
            public MessageResult ShowMessage(string message, object owner = null) => MessageResult.OK;
            public MessageResult ShowError(string message, object owner = null) { Errors.Add(message); return MessageResult.OK; }
            public MessageResult ShowWarning(string message, object owner = null) => MessageResult.OK;
            public MessageResult ShowQuestion(string message, object owner = null) => MessageResult.OK;
            public MessageResult ShowMessage(string message, string title, object owner = null) => MessageResult.OK;
            /// <summary>
            /// The titled overload forwards to the untitled one, so errors shown with a title are
            /// recorded too.
            /// </summary>
            public MessageResult ShowError(string message, string title, object owner = null) => ShowError(message, owner);
            public MessageResult ShowWarning(string message, string title, object owner = null) => MessageResult.OK;
            public MessageResult ShowQuestion(string message, string title, object owner = null) => MessageResult.OK;
            public MessageResult ShowMessage(string message, string title, PossibleResults possibleResults,
                MessageType messageType = MessageType.Information, MessageResult defaultResult = MessageResult.OK, object owner = null) => MessageResult.OK;
            public void AddMessage(string message, MessageType messageType) { }
            public void ClearMessage() { }
            public MessageResult ShowValidationResultInfo(string generalMessage, ValidationResult validationResult, string title = null,
                string actionOK = "", string actionCancel = "", MessageType messageType = MessageType.Information,
                MessageResult defaultResult = MessageResult.OK) => MessageResult.OK;
        }

        [Fact]
        public void ExternalLicenceWithoutDatabaseIsNotSaved()
        {
            var messages = new Messages();
            // Only the database list and the message host are given. The list holds one record,
            // but the test never picks it in the view model.
            var viewModel = SwitchLicenceManager.SwitchLicenceSourceViewModel(null,
                new List<MultiCompanyDatabaseRecord> { new MultiCompanyDatabaseRecord { UniqueName = "firma2" } },
                messages, null, null, null, null);

            viewModel.UseExternalLicence = true;
            // With the external licence on and no database chosen, Save shows exactly one error.
            viewModel.Save();

            // NotEqual(true) accepts both null and false, so the test only requires that the
            // dialog was not accepted.
            Assert.NotEqual(true, viewModel.DialogResult);
            Assert.Equal(new[] { "Wybierz bazę danych, z której licencji firma ma korzystać." }, messages.Errors);
        }

        [Fact]
        public void SaleInvoiceXmlBecomesFillIORecScript()
        {
            // The invoice mixes the cases the translation handles differently: a zero Id, a date
            // with a time part, a boolean as text, a decimal quantity and a description holding
            // double quotes.
            var invoice = new XElement("SaleDocument", new XElement("Id", 0), new XElement("DocumentNumber", "FV 1/2026"),
                new XElement("IssueDate", "2026-12-14T00:00:00"), new XElement("SplitPayment", "true"),
                new XElement("DocumentPositions", new XElement("Position", new XElement("Id", 7),
                    new XElement("Quantity", "2.5"), new XElement("Description", "Śruba \"M8\""))));
            // XMLDataMetadata carries the invoice as serialized text, and the empty AmBasic
            // element is where the service writes the script back.
            var data = new XDocument(new XElement("TranslationXMLDataMetadataToBIORec",
                new XElement("XMLDataMetadata", invoice.ToString()), new XElement("AmBasic", "")));
            // Only the value converter DataToValuesService is supplied. The test shows the
            // translation completes with every other argument null.
            var service = new BaseDocumentDataOperationsServiceWithGUI(null, null, null, null, null, null, null, null, null, null,
                null, null, null, null, null, new DataToValuesService(), null, null, null, null, null, null, null, null, null,
                null, null, null, null, null, null, null, null, null, null, null, null);

            service.TranslationXMLDataMetadataToBIORec(new ExecuteOperationArgs("/TranslationXMLDataMetadataToBIORec", "Translate", data));

            // Line ends are normalized to \n so the multi-line assertion holds whatever newline
            // the script uses.
            var script = data.Root.Element("AmBasic").Value.Replace("\r\n", "\n");
            Assert.StartsWith("Dispatch Sub FillIORec()", script);
            // A zero Id on the document is left out of the script, while the position's Id 7 below
            // is written.
            Assert.DoesNotContain("rec.SetField(\"id\", 0)", script);
            Assert.Contains("rec.SetField(\"kod\", \"FV 1/2026\")", script);
            // The date-time text keeps only its date part.
            Assert.Contains("rec.SetField(\"dataWystawienia\", \"2026-12-14\")", script);
            // The text true becomes the string "1".
            Assert.Contains("rec.SetField(\"splitPayment\", \"1\")", script);
            // Positions nest as sections indented four spaces, and the description sits in its own
            // inner section. Embedded quotes are doubled, and the script ends by assigning rec to
            // FillIORec.
            Assert.Contains("rec.BeginSection(\"Pozycja dokumentu\")\n    rec.SetField(\"id\", 7)\n    rec.SetField(\"ilosc\", 2.5)\n"
                + "    rec.BeginSection(\"Nazwa_Dl\")\n    rec.SetField(\"opis\", \"Śruba \"\"M8\"\"\")\n    rec.EndSection()\n    rec.EndSection()\n"
                + "    FillIORec = rec\nEndSub", script);
        }
    }
}

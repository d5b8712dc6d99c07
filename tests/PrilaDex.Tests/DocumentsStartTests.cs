using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using PrilaDex.DocumentsSystem.UI.Plugins;
using PrilaDex.Start.Documents;
using PrilaDex.Tools;
using PrilaDex.UI;
using Symfonia.Common.Defs;
using Xunit;

namespace PrilaDex.Tests
{
    /// <summary>The documents start's set-up: the navigation groups and home page elements it registers, shown by the window.</summary>
    public class DocumentsStartTests
    {
        /// <summary>Answers every question with No and keeps what it was told.</summary>
        private class Declining : IMessengerPlugin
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

        /// <summary>The start set up once for the test run: its registrations are the process's, so other tests resolve from them.</summary>
        internal static readonly Lazy<Tuple<DocumentsMainWindow, IResult>> Started = new Lazy<Tuple<DocumentsMainWindow, IResult>>(() =>
        {
            var window = new DocumentsMainWindow();
            try
            {
                using (new TemporaryMessengerPluginScope(new Declining()))
                    return Tuple.Create(window, DocumentsStart.SetUp(window));
            }
            finally
            {
                FServiceLocator.Current = null;
            }
        });

        [Fact]
        public void SetUpRegistersTheNavigationGroupsAndHomePageElementsThatTheWindowShows()
        {
            {
                DocumentsMainWindow window = Started.Value.Item1;
                IResult result = Started.Value.Item2;

                // No SQL Server here: the company log-on fails, and the navigation stops at the contractors' group,
                // whose predefined filters need the database; the home page and documents groups stand before it.
                Assert.Contains(result.Subresults, r => r.Name == "FCompany.JoinCompany" && r.Error);
                Assert.Contains(result.Subresults, r => r.Name == "ApplicationUIManager.InitializeNavigation" && r.Error);
                Assert.Equal(new[]
                {
                    new Guid("e83157fe-e6d4-4a6e-ac8d-fa2d133803d2"), // home page
                    new Guid("264ac84a-2a09-4454-9862-133fd4699390"), // documents
                }, UIManager.NavigationGroups.Select(g => g.Identifier));
                Assert.Equal(UIManager.NavigationGroups.Select(g => g.Name ?? string.Empty), window.GroupNames);
                Assert.Same(UIManager.NavigationGroups.First(), window.ShownGroup);

                Assert.Equal(new[] { "SalesDocHomePageElement", "PurchaseDocHomePageElement", "UnknownDocHomePageElement",
                    "SignHomePageElement", "StampHomePageElement", "AgreementHomePageElement" }, HomePageService.Elements.Select(e => e.GetType().Name));
                Assert.IsType<DocumentsProApplicationLinePlugin>(ApplicationLineResourcesManager.GetPlugin(ApplicationFuncionality.Undefined));
            }
        }
    }
}

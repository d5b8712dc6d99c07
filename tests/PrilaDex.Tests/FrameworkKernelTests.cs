/*
 * Tests the framework kernel as the documents start sets it up. Each kernel test first fetches the
 * window that DocumentsStartedOnce starts a single time, so the static managers are initialised
 * before they are queried. Recording stands in for the messenger plugin inside
 * TemporaryMessengerPluginScope and logs what it was shown, so a test can tell which questions
 * reached the user. Tests that touch shared static state either restore it in a finally block or
 * clear it before use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using PrilaDex.DocumentsSystem.Services;
using PrilaDex.DocumentsSystem.UI.Plugins;
using PrilaDex.OnDemand;
using PrilaDex.Start.Documents;
using PrilaDex.Tools;
using Symfonia.Common.Defs;
using Xunit;

namespace PrilaDex.Tests
{
    /// <summary>
    /// 016's kernel as the documents start joins it: the product line's plugin and its licence, the
    /// permission and licence checks, the messenger and status bar on the start's window, the read cache
    /// and the file tools. The start's set-up is the one DocumentsStartTests runs once for the test run.
    /// </summary>
    public class FrameworkKernelTests
    {
        /// <summary>Answers with the given answer (remembering it when asked to) and keeps what it was told.</summary>
        private class Recording : IMessengerPlugin
        {
            /// <summary>
            /// Holds one entry per message. ShowMessage joins buttons, icon and text with spaces,
            /// while ShowResult adds only the failure text, so the final assertion can compare
            /// exact strings.
            /// </summary>
            public readonly List<string> Told = new List<string>();
            public MessengerResult Answer = MessengerResult.Yes;
            /// <summary>
            /// Handed back as rememberAnswer on every ShowMessage call. With true, a question asked
            /// inside a repeat-ask scope is answered from memory the next time.
            /// </summary>
            public bool Remember;

            public MessengerResult ShowMessage(MessengerButtons buttons, MessengerIcon icon, string message, bool showAnswerMemory, string personalizedAnswerMessage, out bool rememberAnswer)
            {
                Told.Add(buttons + " " + icon + " " + message);
                rememberAnswer = Remember;
                return Answer;
            }

            public MessengerResult ShowResult(MessengerButtons? buttons, MessengerIcon? icon, IResult data, string success, string failure, bool alwaysShowAsError, bool showSuccessWarnings, bool skipResultMessage, out IResult result)
            {
                Told.Add(failure);
                result = data;
                return MessengerResult.OK;
            }

            /// <summary>
            /// Credentials and form values are always cancelled, so any path reaching them sees a
            /// refusal.
            /// </summary>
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

            /// <summary>
            /// No waiter form is shown: each start returns a fresh Guid, and hiding one does
            /// nothing.
            /// </summary>
            public Guid StartWaiterForm(string message, int latencyMiliseconds) => Guid.NewGuid();
            public void HideWaiterForm(Guid identifier) { }
        }

        /// <summary>
        /// Tests call this even when they ignore the window, so that the one-time start-up has run
        /// first.
        /// </summary>
        private static DocumentsMainWindow Started()
        {
            return DocumentsStartedOnce.Window;
        }

        [Fact]
        public void TheProductLinesModuleIsRegisteredAndItsMissingLicenceRefusesIt()
        {
            Started();
            ILicenceableModule module = ApplicationLineResourcesManager.GetLicenceableModuleByFunctionality(ApplicationFuncionality.None);

            Assert.Equal("DOCPRO", module.LicensingInfo.ID);
            Assert.Equal("DocumentsPro", ApplicationLineResourcesManager.GetTextResource(ApplicationFuncionality.Undefined, ApplicationLineResourcesManager.APP_LicencingScopeId));
            // The documents system's initialization registered the line's licences under its scope.
            Assert.True(LicencingManager.GetLicencableModulesByScope("DocumentsPro", out IEnumerable<ILicenceableModule> modules).Success);
            Assert.Same(module, modules.Single());
            // An unknown scope reports an error rather than an empty module list.
            Assert.True(LicencingManager.GetLicencableModulesByScope("Nieznany", out modules).Error);
            // No key exists: the module is not licensed, and it is neither a demo nor an education licence.
            Assert.True(LicencingManager.IsLicenced(out bool licenced, module).Success);
            Assert.False(licenced);
            Assert.Contains("Brak licencji", LicencingManager.IsDemo(out bool demo, module).ToStringShort());
            Assert.False(demo);
        }

        [Fact]
        public void ASecondPluginOrAnUnregisteredResourceIsRefused()
        {
            Started();
            // The plugin for Undefined is already registered by the start, so registering a second
            // one throws. The next assertion shows that the first plugin stays in place.
            var error = Assert.ThrowsAny<Exception>(() => ApplicationLineResourcesManager.RegisterApplicationPlugin(ApplicationFuncionality.Undefined, new DocumentsProApplicationLinePlugin()));
            Assert.Contains("Brak możliwości rejestracji plugina", error.Message);
            Assert.IsType<DocumentsProApplicationLinePlugin>(ApplicationLineResourcesManager.GetPlugin(ApplicationFuncionality.Undefined));

            // An unknown resource key throws, and the message names the key.
            error = Assert.ThrowsAny<Exception>(() => ApplicationLineResourcesManager.GetTextResource(ApplicationFuncionality.Undefined, "APP_Missing"));
            Assert.Contains("APP_Missing", error.Message);
        }

        [Fact]
        public void TheUnlicensedFunctionalityHasNoPermissionAndAUsersRightNeedsTheDatabase()
        {
            Started();
            // None maps to the unlicensed module from the first test, so the permission check
            // fails.
            Assert.False(SecurityManager.HasFunctionalityPermission(ApplicationFuncionality.None));
            Assert.Contains("Funkcjonalność nie jest dostępna", SecurityManager.CheckFunctionalityPermission(ApplicationFuncionality.None).ToStringShort());
            // No SQL Server here: the user's rights are read from the company database, which fails with its own error.
            Assert.True(SecurityManager.CheckCurrentUserOperationRight("ADM").Error);
        }

        /// <summary>
        /// Each row pairs a functionality with the text its failed licence check must contain. The
        /// texts are kept exactly as the product produces them.
        /// </summary>
        [Theory]
        [InlineData(ApplicationFuncionality.None, "Brak zarejestrowanej licencji 'Dokumenty'")]
        [InlineData(ApplicationFuncionality.ElectronicDocuments, "Moduł wymagany dla funkcjonalności 'e-faktury' nie został zarejestroany.")]
        public void AFunctionalitysLicenceCheckNamesWhatIsMissing(ApplicationFuncionality functionality, string message)
        {
            Started();
            IResult result = ParametersService.CheckFuncionalityLicencing(functionality, true, false);

            Assert.True(result.Error);
            Assert.Contains(message, result.ToStringShort());
        }

        [Fact]
        public void TheCoresQuestionsReachTheMessengerAndARememberedAnswerIsNotAskedAgain()
        {
            Started();
            // The plugin answers No and asks for the answer to be remembered.
            var plugin = new Recording { Answer = MessengerResult.No, Remember = true };
            var question = Guid.NewGuid();
            using (new TemporaryMessengerPluginScope(plugin))
            {
                // The start hands the core's user interaction to the messenger.
                Assert.Equal(InteractionResult.No, UserInteraction.ShowMessage(null, "Zapisać?", null, PossibleInteractions.YesNo, InteractionType.Question, DefaultInteraction.First));
                // The plugin's No answer comes back from the Result variant as an error result,
                // and the question is still logged.
                Assert.True(Messenger.AskYesNoResult("Usunąć?").Error);

                using (new MessengerRepeatAskScope(question))
                {
                    Assert.Equal(MessengerResult.No, Messenger.AskYesNo(question, "Nadpisać?"));
                    plugin.Answer = MessengerResult.Yes;
                    // The plugin now answers Yes, but the scope remembered No, so No comes back
                    // and nothing is logged.
                    Assert.Equal(MessengerResult.No, Messenger.AskYesNo(question, "Nadpisać?"));
                }
                // The do-not-ask scope answers Cancel itself, without reaching the plugin.
                using (new MessengerDoNotAskScope(question, MessengerResult.Cancel))
                    Assert.Equal(MessengerResult.Cancel, Messenger.AskYesNoCancel(question, "Nadpisać?"));
                // Outside both scopes the plugin is asked again and its current Yes comes back.
                Assert.Equal(MessengerResult.Yes, Messenger.AskYesNo(question, "Nadpisać?"));
            }
            // Four entries are expected: the save question, the delete question, the first
            // overwrite question, and the final one after the scopes. The remembered and
            // do-not-ask answers add nothing.
            Assert.Equal(new[] { "YesNo Question Zapisać?", "YesNo Question Usunąć?", "YesNo Question Nadpisać?", "YesNo Question Nadpisać?" }, plugin.Told);
        }

        [Fact]
        public void FindUserMessageGathersEachMessageOnce()
        {
            var result = new CResult("outer");
            result.Add(new Exception("Brak firmy"));
            var inner = new CResult("inner");
            inner.Add(new Exception("Brak firmy"));
            inner.Add(new Exception("Brak bazy"));
            result.Add(inner);

            // "Brak firmy" appears in both the outer and the inner result but is reported once, in
            // first-seen order. The lines are joined with CRLF.
            Assert.Equal(new[] { "Brak firmy", "Brak bazy" }, Messenger.FindUserMessage(result, false).Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries));
            // A result with no errors yields an empty string.
            Assert.Equal(string.Empty, Messenger.FindUserMessage(new CResult("ok"), false));
        }

        [Fact]
        public void TheDocumentsStatusGoesIntoTheSpaceKeptForIt()
        {
            // The shared window's strip is cleared first, so the count below reflects only the
            // registered spaces.
            StatusStrip strip = Started().Controls.OfType<StatusStrip>().Single();
            strip.Items.Clear();
            const string company = "4b1f4262-407d-499f-80ed-b1bbbe82da5a"; // 004's company panel

            // 005's UI keeps the documents system's four places on the start's status bar, then 004 fills them.
            Assert.True(StatusBarChangeManager.RegisterStatusBarSpace().Success);
            int clicks = 0;
            var item = new StatusItem("Firma: Alfa", null, string.Empty, company) { CallBack = (s, e) => clicks++ };
            Assert.True(ApplicationStarter.SetStatus(new List<StatusItem> { item }, false).Success);

            // The item fills one of the four spaces rather than adding a fifth.
            Assert.Equal(4, strip.Items.Count);
            Assert.Equal("Firma: Alfa", strip.Items[company].Text);
            // PerformClick runs the item's CallBack, so one click counts once.
            strip.Items[company].PerformClick();
            Assert.Equal(1, clicks);
        }

        [Theory]
        [InlineData(true, 1)]
        [InlineData(false, 2)]
        public void WithinACacheScopeAnObjectIsReadOnce(bool cached, int reads)
        {
            // With a cache in scope, the second wrapper for the same Guid is served from the
            // cache, giving 1 read. Without a cache, each wrapper reads, giving 2.
            int read = 0;
            GetObjectData<string> reader = (IIdentifier id, out string data) =>
            {
                read++;
                data = "dokument " + id.GuidId;
                return new CResult("read");
            };
            var guid = Guid.NewGuid();
            var cache = cached ? new ReadOnDemandCache() : null;
            try
            {
                foreach (int i in new[] { 1, 2 })
                {
                    var data = new ObjectDataOnDemand<string>(new CIdentifier(guid), true) { GetObjectData = reader };
                    Assert.Equal("dokument " + guid, data.ObjectData);
                }
            }
            finally
            {
                cache?.Dispose();
            }
            Assert.Equal(reads, read);
            // Disposing the scope leaves the static cache null, and without a scope it is never
            // set, so both rows check the same end state.
            Assert.Null(ReadOnDemandCache.Cache);
        }

        [Fact]
        public void TheDocumentFolderIsKeptAndFileNamesAreMadeValid()
        {
            // DefaultDocumentPath is static, so the old value is put back in finally for the other
            // tests.
            string before = FileTools.DefaultDocumentPath;
            try
            {
                FileTools.DefaultDocumentPath = "/tmp/dokumenty";
                Assert.Equal("/tmp/dokumenty", FileTools.DefaultDocumentPath);
            }
            finally
            {
                FileTools.DefaultDocumentPath = before;
            }
            // A '/' becomes '_' by default, or the character passed in, as in "FV 1-2024.pdf".
            Assert.Equal("FV 1_2024_podpisany.pdf", FileTools.GetValidFileName("FV 1/2024_podpisany.pdf"));
            Assert.Equal("FV 1-2024.pdf", FileTools.GetValidFileName("FV 1/2024.pdf", '-'));
        }
    }
}

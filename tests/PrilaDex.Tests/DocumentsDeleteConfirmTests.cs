/*
 * Checks that the documents management plugin's delete confirmation asks the user first, using a
 * messenger that returns a preset answer. The same messenger answers No and then Yes, and the test
 * reads back the question the plugin asked, the delete flag and the result state.
 */
using System;
using System.Collections.Generic;
using System.Net;
using PrilaDex.DocumentsSystem.UI.Plugins;
using Symfonia.Common.Defs;
using Xunit;

namespace PrilaDex.Tests
{
    /// <summary>005's delete of documents asks first: only Yes lets the documents go; No leaves them with a warning.</summary>
    public class DocumentsDeleteConfirmTests
    {
        /// <summary>
        /// Only ShowMessage is expected to be called; every other member throws
        /// InvalidOperationException, so the test fails at once if ConfirmDelete opens any other
        /// kind of dialog.
        /// </summary>
        private class Answering : IMessengerPlugin
        {
            /// <summary>
            /// The reply that the next ShowMessage gives; the test changes it between the two calls
            /// on the same instance.
            /// </summary>
            public MessengerResult Answer;
            /// <summary>
            /// Each call overwrites it, so the assertions see only the latest question.
            /// </summary>
            public string Asked;

            public MessengerResult ShowMessage(MessengerButtons buttons, MessengerIcon icon, string message, bool showAnswerMemory, string personalizedAnswerMessage, out bool rememberAnswer)
            {
                Asked = message;
                rememberAnswer = false;
                return Answer;
            }

            public MessengerResult ShowResult(MessengerButtons? buttons, MessengerIcon? icon, IResult data, string success, string failure, bool alwaysShowAsError, bool showSuccessWarnings, bool skipResultMessage, out IResult result)
                => throw new InvalidOperationException();
            public MessengerResult GetCredentials(Uri uri, out NetworkCredential credential) => throw new InvalidOperationException();
            public MessengerResult GetFormValues(string label, string helpKeyWord, List<IInteligentTextValue> values, out Dictionary<string, string> returnDatas) => throw new InvalidOperationException();
            public Guid StartWaiterForm(string message, int latencyMiliseconds) => throw new InvalidOperationException();
            public void HideWaiterForm(Guid identifier) => throw new InvalidOperationException();
        }

        [Fact]
        public void OnlyYesConfirmsTheDelete()
        {
            var user = new Answering { Answer = MessengerResult.No };
            // The scope installs the messenger for the block and removes it when disposed, so both
            // ConfirmDelete calls must stay inside the block.
            using (new TemporaryMessengerPluginScope(user))
            {
                // The wording depends on the flag: true asks about the marked documents and false
                // asks about the single selected one.
                IResult refused = new DocumentsManagementPlugin().ConfirmDelete(true, out bool delete);
                Assert.False(delete);
                Assert.Contains("zaznaczone dokumenty", user.Asked);
                Assert.Equal(EResultStatus.Warning, refused.State);

                user.Answer = MessengerResult.Yes;
                IResult confirmed = new DocumentsManagementPlugin().ConfirmDelete(false, out delete);
                Assert.True(delete);
                Assert.Contains("wybrany dokument", user.Asked);
                Assert.Equal(EResultStatus.Success, confirmed.State);
            }
        }
    }
}

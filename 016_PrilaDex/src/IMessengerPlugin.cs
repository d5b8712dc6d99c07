/*
 * User-facing messaging. It shows an operation result or a message box, asks for network
 * credentials for a URI, and collects a form of values into a dictionary. It also shows a waiting
 * window and hides it again by the Guid that StartWaiterForm returns.
 */
using System;
using System.Collections.Generic;
using Symfonia.Common.Defs;
using System.Net;

namespace PrilaDex
{
	public interface IMessengerPlugin
	{
		MessengerResult ShowResult(MessengerButtons? buttons, MessengerIcon? icon, IResult data, string success,
			string failure, bool alwaysShowAsError, bool showSuccessWarnings, bool skipResultMessage, out IResult result);

		MessengerResult ShowMessage(MessengerButtons buttons, MessengerIcon icon, string message,
			bool showAnswerMemory, string personalizedAnswerMessage, out bool rememberAnswer);

		MessengerResult GetCredentials(Uri uri, out NetworkCredential credential);

		MessengerResult GetFormValues(string label, string helpKeyWord, List<IInteligentTextValue> values, out Dictionary<string, string> returnDatas);

        Guid StartWaiterForm(string message, int latencyMiliseconds);

        void HideWaiterForm(Guid identifier);
	}
}

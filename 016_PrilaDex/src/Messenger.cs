using System;
using System.Collections.Generic;
using System.Drawing;
using System.Resources;
using Symfonia.Common.Defs;
using UserInteraction = Symfonia.Common.Defs.UserInteraction;

namespace PrilaDex
{
    /// <summary>
    /// Static entry point for all user messages; every display call goes through the Plugin
    /// property, which prefers a temporary scope plugin over the initialized one.
    /// </summary>
    public static class Messenger
    {
        /// <summary>
        /// Doubles as the lock object and the initialized flag.
        /// </summary>
        private static BoolLock _initialized = new BoolLock(false);

        private static bool _initializing = false;

        private static IMessengerPlugin _activePlugin;

        private static System.Drawing.Icon _windowIcon;
        /// <summary>
        /// Inicjalizuje messengera na podanym pluginie.
        /// </summary>
        /// <param name="plugin">Klasa obsługująca funkcje związane z wyświetlaniem informacji w rozwiązaniach graficznych.</param>
        /// <param name="replaceCommonUserInteraction">Umożliwia podzielenie <see cref="Symfonia.Common.Defs.UserInteraction.ShowResultHandler"/> i <see cref="Symfonia.Common.Defs.UserInteraction.ShowMessage"/> na dwa sposoby wyświetlania komunikatów: Messengera i <see cref="Symfonia.Common.Defs.UserInteraction"/> (prostszą wersję).</param>
        /// <returns>Obiekt zawierający informacje o powodzeniu używania metody.</returns>
        public static IResult Initialize(IMessengerPlugin plugin,bool replaceCommonUserInteraction)
        {
            CResult result = new CResult("Messenger.Initialize");
            try
            {
                // The lock together with the _initializing flag means only the first call takes
                // effect; later calls return an empty success result and keep the first plugin and
                // handlers.
                lock (_initialized)
                {
                    if (_initializing || _initialized) return result;
                    try
                    {
                        _initializing = true;
                        _activePlugin = plugin;
                        if (replaceCommonUserInteraction)
                        {
                            // Handlers are attached only once because the early return blocks
                            // repeated initialization, so messages are never shown twice.
                            UserInteraction.ShowResultHandler += new UserInteractionResultHandler(UserInteraction_ShowResultHandler);
                            UserInteraction.ShowMessageHandler += new UserInteractionMessageHandler(UserInteraction_ShowMessageHandler);
                        }
                        _initialized.State = true;
                    }
                    finally
                    {
                        // Reset in finally so that an exception thrown while attaching handlers
                        // does not leave the messenger stuck in the initializing state.
                        _initializing = false;
                    }
                }
            }
            catch (Exception e)
            {
                // Failures are returned inside the result rather than rethrown.
                result.Add(e);
            }
            return result;
        }

        public static bool IsInitialized()
        {
            return _initialized;
        }

        /// <summary>
        /// Wykorzystanie głównego i jedynego sposobu wyświetlania komunikatów za pomocą pluginu.
        /// </summary>
        private static MessengerResult _ShowMessage(Guid messageIdentifier, MessengerButtons buttons, MessengerIcon icon, string message)
        {
            // A stored answer is reused only for a non-empty id; Guid.Empty always shows the
            // dialog.
            var answared = MessengerRepeatAskScope.GetAnswer(messageIdentifier);
            if(answared.HasValue&&messageIdentifier!=Guid.Empty)
            {
                return answared.Value;
            }
            // Checked after the stored-answer lookup, so a remembered answer is returned even
            // before initialization.
            if (Plugin == null) throw new Exception("Messenger nie został zainicjalizowany");
            bool doNotAskMoreChanged;
            // The plugin is told whether a remember scope is active for this id, so it can offer
            // the "do not ask again" option with that scope's text.
            MessengerResult result = Plugin.ShowMessage(buttons, icon, message, MessengerRepeatAskScope.IsRemeberActive(messageIdentifier), MessengerRepeatAskScope.GetMessage(messageIdentifier),out doNotAskMoreChanged);
            // The answer is stored only when the user changed the option and a repeat-ask scope is
            // still open for this id.
            if(doNotAskMoreChanged&&MessengerRepeatAskScope.IsRemeberActive(messageIdentifier))
            {
                MessengerRepeatAskScope.SetAnswer(messageIdentifier, result);
            }
            return result;
        }

        /// <summary>
        /// Wykorzystywanie głównego i jedynego sposobu wyświetlania komunikatów wynikających z <see cref="IResult"/>za pomocą pluginu.
        /// </summary>
        private static MessengerResult _ShowResult(MessengerButtons? buttons, MessengerIcon? icon, IResult data, string success, string failure, bool alwaysShowAsError, bool showSuccessWarnings, bool skipResultMessage, out IResult result)
        {
            // The throw happens before anything is shown, so callers get an exception rather than
            // a silent result.
            if (Plugin == null) throw new Exception("Messenger nie został zainicjalizowany");
            return Plugin.ShowResult(buttons, icon, data, success, failure, alwaysShowAsError, showSuccessWarnings, skipResultMessage, out result);
        }

        /// <summary>
        /// Obsługuje przechwycone wyjątki, jeżeli wyjątek jest <see cref="BadResultException"/>, to generowany komunikat jest w kontekspie jego <see cref="Symfonia.Common.Defs.BadResultException.Result"/>.
        /// </summary>
        /// <param name="exception">Wyjątek do przetworzenia.</param>
        public static void ShowException(Exception exception)
        {
            // A BadResultException is shown through its carried result so the user sees the result
            // messages instead of the exception text.
            if (exception is BadResultException)
            {
                ShowResult((exception as BadResultException).Result);
            }
            else
            {
                ShowError(exception);
            }
        }
        /// <summary>
        /// Wyświetla komunikat o braku implementacji metody.
        /// </summary>
        public static MessengerResult ShowMessageNotImplemented()
        {
            return _ShowMessage(Guid.Empty, MessengerButtons.OK, MessengerIcon.Info, "NOT implemented - to be done");
        }

        /// <summary>
        /// Wyświetla komunikat tekstowy o zdefiniowanych ikonie i przyciskach.
        /// </summary>
        /// <param name="buttons">Zestaw przycisków.</param>
        /// <param name="icon">Ikona komunikatu.</param>
        /// <param name="message">Komunikat.</param>
        /// <returns></returns>
        public static MessengerResult ShowMessage(MessengerButtons buttons, MessengerIcon icon, string message)
        {
            return _ShowMessage(Guid.Empty, buttons, icon, message);
        }
        /// <summary>
        /// Wyświetla komunikat tekstowy z ikoną informacji i przyciskiem "OK".
        /// </summary>
        /// <param name="message">Komunikat.</param>
        public static MessengerResult ShowMessage(string message)
        {
            return _ShowMessage(Guid.Empty, MessengerButtons.OK, MessengerIcon.Info, message);
        }
        /// <summary>
        /// Wyświetla komunikat z informacjami na temat wyjątku z za pomocą ikony "Error" i przyciskiem "OK".
        /// </summary>
        /// <param name="exception">Wyjątek.</param>
        /// <returns></returns>
        public static MessengerResult ShowError(Exception exception)
        {
            // Only Message is shown; the stack trace and inner exceptions are not.
            return ShowError(exception.Message);
        }
        /// <summary>
        /// Wyświetla komunikat tekstowy z ikoną informacji "Error" i przyciskiem "OK".
        /// </summary>
        /// <param name="message">Komunikat.</param>
        public static MessengerResult ShowError(string message)
        {
            return _ShowMessage(Guid.Empty, MessengerButtons.OK, MessengerIcon.Error, message);
        }
        /// <summary>
        /// Wyświetla komunikat tekstowy z ikoną informacji "Warning" i przyciskiem "OK".
        /// </summary>
        /// <param name="message">Komunikat.</param>
        public static MessengerResult ShowWarning(string message)
        {
            return ShowWarning(Guid.Empty, message);
        }

        public static MessengerResult ShowWarning(Guid messageIdentifier, string message)
        {
            return _ShowMessage(messageIdentifier, MessengerButtons.OK, MessengerIcon.Warning, message);
        }

        /// <summary>
        /// Wyświetla komunikat tekstowy z ikoną informacji "Question" i przyciskami "Tak" oraz "Nie".
        /// </summary>
        /// <param name="question">Komunikat.</param>
        /// <returns></returns>
        public static MessengerResult AskYesNo(string question)
        {
            return AskYesNo(Guid.Empty, question);
        }

        /// <summary>
        /// Wyświetla komunikat tekstowy z ikoną informacji "Question" i przyciskami "Tak", "Nie" oraz "Anuluj".
        /// </summary>
        /// <param name="question">Komunikat.</param>
        /// <returns></returns>
        public static MessengerResult AskYesNoCancel(string question)
        {
            return AskYesNoCancel(Guid.Empty, question);
        }
        /// <summary>
        /// Wyświetla komunikat tekstowy z ikoną informacji "Warning" i przyciskami "Tak", "Nie" oraz "Anuluj".
        /// </summary>
        /// <param name="question">Komunikat.</param>
        /// <returns></returns>
        public static MessengerResult AskYesNoCancelWarning(string question)
        {
            return AskYesNoCancelWarning(Guid.Empty, question);
        }
        /// <summary>
        /// Wyświetla komunikat tekstowy z ikoną informacji "Warning" i przyciskami "Tak" oraz "Nie" .
        /// </summary>
        /// <param name="question">Komunikat.</param>
        /// <returns></returns>
        public static MessengerResult AskYesNoWarning(string question)
        {
            return AskYesNoWarning(Guid.Empty, question);
        }

        public static MessengerResult AskYesNo(Guid messageIdentifier, string question)
        {
            return _ShowMessage(messageIdentifier, MessengerButtons.YesNo, MessengerIcon.Question, question);
        }

        public static MessengerResult AskYesNoCancel(Guid messageIdentifier, string question)
        {
            return _ShowMessage(messageIdentifier, MessengerButtons.YesNoCancel, MessengerIcon.Question, question);
        }

        public static MessengerResult AskYesNoCancelWarning(Guid messageIdentifier, string question)
        {
            return _ShowMessage(messageIdentifier, MessengerButtons.YesNoCancel, MessengerIcon.Warning, question);
        }

        public static MessengerResult AskYesNoWarning(Guid messageIdentifier, string question)
        {
            return _ShowMessage(messageIdentifier, MessengerButtons.YesNo, MessengerIcon.Warning, question);
        }

        /// <summary>
        /// Wyświetla komunikat tekstowy z podstawowymi informacjami na temat przekazanego wyniku (<see cref="IResult"/>) z ikoną "Error".
        /// </summary>
        /// <param name="source">Wynik do wyświetlenia.</param>
        /// <returns></returns>
        public static IResult ShowError(IResult source)
        {
            IResult result;
            // alwaysShowAsError = true forces the error presentation even when the result
            // succeeded.
            _ShowResult(null, null, source, null, null, true, false,false, out result);
            return result;
        }
        /// <summary>
        /// Wyświetla komunikat z przekazanych informacji z ikoną "Error", sprawdza czy jest w przekazanym wyniku podany komunikat.
        /// Jeżeli tak, to zostaje wyświetlony przekazany komunikat.
        /// </summary>
        /// <param name="source">Wynik do wyświetlenia.</param>
        /// <param name="errorMessage">Komunikat do wyświetlenia w przypadku wystąpienia określonego komunikatu.</param>
        /// <returns></returns>
        public static IResult ShowOwnMessageError(IResult source, string errorMessage)
        {
            IResult result;
            // skipResultMessage = true together with the failure text shows errorMessage in place
            // of the result's own text.
            _ShowResult(null, null, source, null, errorMessage, true, false, true, out result);
            return result;
        }

        public static IResult ShowResult(IResult result, string success, string failure)
        {
            return ShowResult(null, null, result, success, failure);
        }
        public static IResult ShowResult(MessengerButtons? buttons,  MessengerIcon? icon,IResult result, string success, string failure)
        {
            IResult warRes;
            _ShowResult(buttons, icon, result, success, failure, false, false,false, out warRes);
            return warRes;
        }
        /// <summary>
        /// Wyświetla komunikat z informacjami przekazanymi przez wynik <see cref="IResult"/>.
        /// </summary>
        /// <param name="result">Wynik.</param>
        /// <returns></returns>
        public static IResult ShowResult(IResult result)
        {
            return ShowResult(null, null, result, null, null);
        }
        /// <summary>
        /// Wyświetla komunikat z informacjami przekazanymi przez wynik <see cref="IResult"/> z ikoną "Warning".
        /// </summary>
        /// <param name="result">Wynik.</param>
        /// <returns></returns>
        public static IResult ShowWarning(IResult result)
        {
            IResult warRes;
            // showSuccessWarnings = true so the messages of a successful result are shown too.
            _ShowResult(null,null,result, null, null, false, true,false,out warRes);
            return warRes;
        }
        /// <summary>
        /// Wyświetla komunikat tekstowy z ikoną informacji "Question" i przyciskami "Tak" oraz "Nie".
        /// W przypadku udzielenia odpowiedzi wynik <see cref="IResult"/> jest udany, w przeciwnym wypadku zawiera
        /// informacje na temat odmowy udzielenia tej odpowiedzi.
        /// </summary>
        /// <param name="question">Żądanie udzielenia odpowiedz w postaci krótkiego pytania.</param>
        /// <returns></returns>
        public static IResult AskYesNoResult(string question)
        {
            CResult result = new CResult(question);
            // Only an explicit No adds an error, so any other answer, including a stored one,
            // counts as success.
            if (AskYesNo(question) == MessengerResult.No)
                result.Add(new Exception(question + ": NOT"));
            return result;
        }
        /// <summary>
        /// Pobiera używane komunikaty przekazywane przez podany wynik <see cref="IResult"/> (i jego subwyniki).
        /// </summary>
        /// <param name="result">Wynik - możliwe informacje tekstowe z subwynikami.</param>
        /// <param name="showWarnings">Flaga pokazująca czy komunikaty z rodzaju "nie błędy" mają być wyświetlane.</param>
        /// <returns></returns>
        public static string FindUserMessage(IResult result, bool showWarnings)
        {
            return _FindUserMessage(result, showWarnings, new List<string>());
        }
        /// <summary>
        /// Private definition for public method.
        /// </summary>
        private static string _FindUserMessage(IResult result, bool showWarnings, List<string> messages)
        {
            // Messages are collected only when the result has an error or warnings were requested;
            // the shared list removes duplicates across the whole subresult tree.
            string mess = "";
            if (result.Error || showWarnings)
            {
                foreach (string m in result.UsersInfos)
                {
                    if (!messages.Contains(m))
                    {
                        if (mess != "") mess += "\r\n";
                        mess += m;
                        messages.Add(m);
                    }
                }
                // Subresults are visited only under a parent that passed the check, and a
                // subresult that adds nothing can still leave a trailing "\r\n". For example,
                // infos A and A in the parent plus B in a child give "A\r\nB".
                foreach (IResult res in result.Subresults)
                {
                    if (mess != "") mess += "\r\n";
                    mess += _FindUserMessage(res, showWarnings, messages);
                }
            }
            return mess;
        }

        public static MessengerResult AskForCredentials(Uri uri, out System.Net.NetworkCredential credential)
        {
            if (Plugin == null) throw new Exception("Messenger nie został zainicjalizowany");
            return Plugin.GetCredentials(uri, out credential);
        }

        public static MessengerResult GetFormValues(string label, string helpKeyWord, List<IInteligentTextValue> values, out Dictionary<string, string> returnDatas)
        {
            if (Plugin == null) throw new Exception("Messenger nie został zainicjalizowany");
            return Plugin.GetFormValues(label, helpKeyWord, values, out returnDatas);
        }

        public static System.Drawing.Icon OpeningWindowIcon { get { return _windowIcon; } set { _windowIcon = value; } }


        internal static Guid StartWaiterForm(string message,int milisecondsLatency)
        {
            if (Plugin == null) throw new Exception("Messenger nie został zainicjalizowany");
            return Plugin.StartWaiterForm(message,milisecondsLatency);
        }
        internal static void HideWaiterForm(Guid identifier)
        {
            if (Plugin == null) throw new Exception("Messenger nie został zainicjalizowany");
            Plugin.HideWaiterForm(identifier);
        }
        /// <summary>
        /// <see cref="Symfonia.Common.Defs.UserInteraction.ShowMessageHandler"/> - przekierowanie na nowy system, jeżeli Messenger został zainicjalizowany do obsługi.
        /// </summary>
        private static InteractionResult UserInteraction_ShowMessageHandler(object owner, string message, string title, PossibleInteractions possibleInteractions, InteractionType interactionType, DefaultInteraction defaultInteraction)
        {
            // Any value not listed falls back to OK.
            MessengerButtons but = MessengerButtons.OK;
            switch (possibleInteractions)
            {
                case PossibleInteractions.OK: but = MessengerButtons.OK; break;
                case PossibleInteractions.OKCancel: but = MessengerButtons.OKCancel; break;
                case PossibleInteractions.YesNo: but = MessengerButtons.YesNo; break;
                case PossibleInteractions.YesNoCancel: but = MessengerButtons.YesNoCancel; break;
            }
            MessengerIcon ic = MessengerIcon.Info;
            switch (interactionType)
            {
                case InteractionType.Error: ic = MessengerIcon.Error; break;
                case InteractionType.Question: ic = MessengerIcon.Question; break;
                case InteractionType.Warning: ic = MessengerIcon.Warning; break;
                case InteractionType.Splash:
                case InteractionType.Info:
                default: ic = MessengerIcon.Info; break;
            }
            // Every answer that is not listed is reported as None.
            switch (ShowMessage(but, ic, message))
            {
                case MessengerResult.OK: return InteractionResult.OK;
                case MessengerResult.Yes: return InteractionResult.Yes;
                case MessengerResult.No: return InteractionResult.No;
                case MessengerResult.Cancel: return InteractionResult.Cancel;
                default: return InteractionResult.None;
            }

        }


        /// <summary>
        /// <see cref="Symfonia.Common.Defs.UserInteraction.ShowResultHandler"/> - przekierowanie na nowy system, jeżeli Messenger został zainicjalizowany do obsługi.
        /// </summary>
        private static InteractionResult UserInteraction_ShowResultHandler(object owner, string message, string title, PossibleInteractions possibleInteractions, InteractionType interactionType, DefaultInteraction defaultInteraction, IResult result, bool showSubIResults, int numberOfSubResultsToShow, bool showInnerExceptions, int numberOfInnerExceptionsToShow)
        {
            IResult resValue;
            MessengerButtons but = MessengerButtons.OK;
            switch (possibleInteractions)
            {
                case PossibleInteractions.OK: but = MessengerButtons.OK; break;
                case PossibleInteractions.OKCancel: but = MessengerButtons.OKCancel; break;
                case PossibleInteractions.YesNo: but = MessengerButtons.YesNo; break;
                case PossibleInteractions.YesNoCancel: but = MessengerButtons.YesNoCancel; break;
            }
            MessengerIcon ic = MessengerIcon.Info;
            switch (interactionType)
            {
                case InteractionType.Error: ic = MessengerIcon.Error; break;
                case InteractionType.Question: ic = MessengerIcon.Question; break;
                case InteractionType.Warning: ic = MessengerIcon.Warning; break;
                case InteractionType.Splash:
                case InteractionType.Info:
                default: ic = MessengerIcon.Info; break;
            }
            // The same message is passed as both the success and failure text, and showSubIResults
            // is mapped onto showSuccessWarnings.
            MessengerResult meRes = _ShowResult(but, ic, result, message, message, false, showSubIResults,false, out resValue);
            switch (meRes)
            {
                case MessengerResult.OK: return InteractionResult.OK;
                case MessengerResult.Yes: return InteractionResult.Yes;
                case MessengerResult.No: return InteractionResult.No;
                case MessengerResult.Cancel: return InteractionResult.Cancel;
                default: return InteractionResult.None;
            }

        }

        /// <summary>
        /// An open TemporaryMessengerPluginScope overrides the plugin given at initialization.
        /// </summary>
        private static IMessengerPlugin Plugin {
            get
            {
                if (TemporaryMessengerPluginScope.Plugin == null)
                    return _activePlugin;
                return TemporaryMessengerPluginScope.Plugin;
            }
        }
    }
    /// <summary>
    /// Klasa dla sczegółowej obsługi otrzymanego <see cref="IResult"/>.
    /// </summary>
    public class MessengerResultTheftScope : IDisposable
    {
        /// <summary>
        /// Replaces the static check handler and keeps the previous one, so nested scopes must be
        /// disposed in reverse order to restore correctly.
        /// </summary>
        public MessengerResultTheftScope(ReturnEventHandler<bool, IResult> checkHandler)
        {
            _temp = _handler;
            _handler = checkHandler;
        }

        internal static bool Check(IResult data)
        {
            // When no scope is open, no result is claimed.
            if (_handler != null)
                return _handler(data);
            return false;
        }
        private static ReturnEventHandler<bool, IResult> _handler;
        private ReturnEventHandler<bool, IResult> _temp;
        public void Dispose()
        {
            _handler = _temp;
        }
    }

    /// <summary>
    /// Only the first scope that is opened sets the plugin; nested scopes do nothing and their
    /// Dispose leaves the outer plugin in place.
    /// </summary>
    public class TemporaryMessengerPluginScope : IDisposable
    {
        private static IMessengerPlugin _plugin;
        public static IMessengerPlugin Plugin { get { return _plugin; } }
        public TemporaryMessengerPluginScope(IMessengerPlugin plugin)
        {
            if (_plugin == null)
            {
                _plugin = plugin;
                _mySet = true;
            }
            else
                _mySet = false;
        }

        private bool _mySet;

        public void Dispose()
        {
            if (_mySet)
            {
                _plugin = null;
            }
        }
    }

    /// <summary>
    /// Lets a question marked with this id remember the user's "do not ask again" answer while the
    /// scope is open.
    /// </summary>
    public class MessengerRepeatAskScope : IDisposable
    {
        public MessengerRepeatAskScope(Guid messageIdentifier):this(messageIdentifier,null)
        {
        }

        public MessengerRepeatAskScope(Guid messageIdentifier,string messageForSkipRepeat)
        {
            _id = messageIdentifier;
            lock (_answer)
            {
                // A duplicate id keeps the existing entry and its message, but disposing either
                // scope removes the shared entry for both.
                if (!_answer.ContainsKey(_id))
                {
                    _answer.Add(_id, new _RepeatContainer(messageForSkipRepeat));
                }
            }
        }

        private class _RepeatContainer :TwoElementContainer<MessengerResult?,string>
        {
            public _RepeatContainer(string message)
                : base(null, message)
            {
            }
            public string Message { get {
                return Param2;
            } }
            public MessengerResult? Result { get
            {
                return Param1;
            }set
            {
                Param1 = value;
            } }
        }

        private Guid _id;

        public void Dispose()
        {
            lock(_answer)
            {
                if(_answer.ContainsKey(_id))
                {
                    _answer.Remove(_id);
                }
                
            }
        }
        private static Dictionary<Guid,_RepeatContainer> _answer = new Dictionary<Guid,_RepeatContainer>();

        internal static bool IsRemeberActive(Guid messageId)
        {
           lock(_answer)
           {
               return _answer.ContainsKey(messageId);
           }
        }

        internal static void SetAnswer(Guid messageId, MessengerResult result)
        {
            lock (_answer)
            {
                if(_answer.ContainsKey(messageId))
                {
                    _answer[messageId].Result = result;
                }
            }
        }

        internal static MessengerResult? GetAnswer(Guid messageId)
        {
            // A do-not-ask scope takes priority over a remembered answer.
            if(MessengerDoNotAskScope.IsRemeberActive(messageId))
            {
                return MessengerDoNotAskScope.GetAnswer(messageId);
            }
            lock (_answer)
            {
                if (_answer.ContainsKey(messageId))
                {
                    // Null until the user has chosen to remember an answer.
                    return _answer[messageId].Result;
                }
                return null;
            }
        }

        internal static string GetMessage(Guid messageId)
        {
            lock (_answer)
            {
                if (_answer.ContainsKey(messageId))
                {
                    return _answer[messageId].Message;
                }
                return null;
            }
        }
    }

    /// <summary>
    /// Answers every question with this id automatically with the given result while the scope is
    /// open, without showing a dialog.
    /// </summary>
    public class MessengerDoNotAskScope : IDisposable
    {
        private Guid _id;
        public MessengerDoNotAskScope(Guid messageIdentifier, MessengerResult messageResultForSkipedAnsware)
        {
            _id = messageIdentifier;
            lock (_answer)
            {
                // When the id is already present, the first result wins; the inner scope's result
                // is ignored, but its Dispose still removes the entry.
                if (!_answer.ContainsKey(_id))
                {
                    _answer.Add(_id, messageResultForSkipedAnsware);
                }
            }
        }

        public void Dispose()
        {
            lock (_answer)
            {
                if (_answer.ContainsKey(_id))
                {
                    _answer.Remove(_id);
                }

            }
        }
        private static Dictionary<Guid, MessengerResult> _answer = new Dictionary<Guid, MessengerResult>();

        internal static bool IsRemeberActive(Guid messageId)
        {
            lock (_answer)
            {
                return _answer.ContainsKey(messageId);
            }
        }

        internal static MessengerResult? GetAnswer(Guid messageId)
        {
            lock (_answer)
            {
                if (_answer.ContainsKey(messageId))
                {
                    return _answer[messageId];
                }
                return null;
            }
        }
    }

    /// <summary>
    /// Kept as a no-op: the title is never shown and the scope does nothing on create or dispose.
    /// </summary>
    [Obsolete]
    public class MessengerAppTitleScope : IDisposable
    {
        /// <summary>
        /// Pokazuje tytuł aplikacji w nagłówku messengera.
        /// </summary>
        public static bool AppTitleShow { get
        {
                return false;
        } }

        public MessengerAppTitleScope()
        {
        }

        public void Dispose()
        {
        }
    }
}

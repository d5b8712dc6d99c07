/*
 * Wraps each portal endpoint in an HTTP request that _Request builds and _Call sends and decodes.
 * _Fill turns a failed request into an OperationResult instead of an exception, except where
 * _Value turns a failure back into an exception. Download, upload and contractor-check calls are
 * queued as actions to a single background thread. That thread runs them one at a time and raises
 * their events from that thread. When the thread gets no action for five minutes and credentials
 * are set, it looks for documents whose history changed. The key, credentials, proxy credentials
 * and Parameters are read by every request on caller threads and on the worker. Only uploads start
 * the worker themselves; other queued calls wait until StartBackgroundWorker runs.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using PrilaDex.Puchatek.AppClient.Archives;
using PrilaDex.Puchatek.AppClient.Groups;
using PrilaDex.Puchatek.Core;

namespace PrilaDex.Puchatek.AppClient
{
    /// <summary>
    /// The exchange portal client over the portal's JSON API at the given address: Basic authentication with the
    /// user's credentials, the program's key in the X-Api-Key header. Asynchronous calls are queued to a background
    /// worker, which also looks for documents whose history changed since its last look (kept through the callback
    /// handler's configuration).
    /// </summary>
    public class PuchatekService : IPuchatekService
    {
        /// <summary>
        /// Key in the callback handler's configuration under which the time of the last history
        /// check is stored, written in round-trip ("o") format.
        /// </summary>
        private const string LastHistoryCheckKey = "LastHistoryCheck";
        /// <summary>
        /// How long the worker waits for a queued action before it runs a history check instead.
        /// </summary>
        private static readonly TimeSpan HistoryCheckPeriod = TimeSpan.FromMinutes(5);

        /// <summary>
        /// Base address with trailing slashes removed; _Request appends "/" and the path to it.
        /// </summary>
        private readonly string _endpoint;
        /// <summary>
        /// May be null; the history check then starts from DateTime.MinValue each time and nothing
        /// is stored.
        /// </summary>
        private readonly ICallbackHandler _callbackHandler;
        /// <summary>
        /// Work for the background thread, taken in the order added; actions added while no worker
        /// runs stay here until one starts.
        /// </summary>
        private readonly BlockingCollection<Action> _queue = new BlockingCollection<Action>();
        private string _apiKey;
        private NetworkCredential _proxyCredential;
        private Thread _worker;
        /// <summary>
        /// Volatile because a caller thread sets it while the worker loop reads it.
        /// </summary>
        private volatile bool _stop;

        /// <summary>
        /// The constructor is private, so instances come only from this factory, typed as the
        /// interface.
        /// </summary>
        public static IPuchatekService Create(string endpoint, ICallbackHandler callbackHandler)
        {
            return new PuchatekService(endpoint, callbackHandler);
        }

        private PuchatekService(string endpoint, ICallbackHandler callbackHandler)
        {
            // A null endpoint becomes empty; trimming the slashes keeps the join with "/" + path
            // from producing a double slash.
            _endpoint = (endpoint ?? string.Empty).TrimEnd('/');
            _callbackHandler = callbackHandler;
        }

        public event EventHandler ProxyAuthenticationRequired;
        public event EventHandler<AsyncCompletedEventArgs<List<ContractorResponse>>> CheckContractorsAsyncCompleted;
        public event ProgressChangedEventHandler DownloadDocumentProgressChanged;
        public event EventHandler<AsyncCompletedEventArgs> DownloadDocumentAsyncCompleted;
        public event ProgressChangedEventHandler UploadDocumentProgressChanged;
        public event EventHandler<AsyncCompletedEventArgs<DocumentMetadata>> UploadDocumentAsyncCompleted;
        public event EventHandler<BackgroundErrorEventArgs> BackgroundError;
        public event EventHandler<DocumentHistoryChangedEventArgs> DocumentHistoryChanged;

        /// <summary>
        /// While null, requests go without an Authorization header and the worker skips history
        /// checks.
        /// </summary>
        public NetworkCredential Credentials { get; private set; }

        /// <summary>
        /// A concurrent dictionary, because the worker enumerates it in _Request while callers, for
        /// example through ParameterScope, add and remove entries.
        /// </summary>
        public IDictionary<string, object> Parameters { get; } = new ConcurrentDictionary<string, object>();

        /// <summary>
        /// Active only while the thread is alive; once the loop has ended, StartBackgroundWorker
        /// creates a new thread.
        /// </summary>
        public bool IsBackgroundWorkerActive => _worker != null && _worker.IsAlive;

        public void StartBackgroundWorker()
        {
            // Prevents a second thread from consuming the same queue.
            if (IsBackgroundWorkerActive)
                return;
            // Clears a stop request left by an earlier StopBackgroundWorker, or the new thread
            // would exit at once.
            _stop = false;
            _worker = new Thread(_Work) { IsBackground = true, Name = "PuchatekService" };
            _worker.Start();
        }

        public void StopBackgroundWorker()
        {
            // The loop checks this flag before each take, so an action that is already running is
            // finished.
            _stop = true;
            // Wakes a worker blocked in TryTake so it sees the flag now instead of after up to
            // five minutes; actions still queued, this one among them, are left for a later
            // worker.
            _queue.Add(() => { });
        }

        public void SetApiKey(string apiKey) => _apiKey = apiKey;

        public void SetAuthenticationCredentials(string userName, string password) => Credentials = new NetworkCredential(userName, password);

        public void SetProxyCredentials(NetworkCredential proxyCredential) => _proxyCredential = proxyCredential;

        /// <summary>
        /// With credentials the authenticated "account" path is checked, without them the anonymous
        /// "status" path.
        /// </summary>
        public IOperationResult CheckConnection(bool withCredentials) => _Call<object>("GET", withCredentials ? "account" : "status", null, withCredentials);

        public string GetRegistrationURL(IContractorData contractor)
        {
            // Sent without credentials; a failure becomes an InvalidOperationException carrying
            // the portal's message.
            var result = _Call<string>("POST", "registration/url", contractor, false);
            if (!result.Success)
                throw new InvalidOperationException(result.ErrorMessage);
            return result.Result;
        }

        public bool CanSendDocumentToExternalUser()
        {
            var result = _Call<bool>("GET", "account/external-sending", null, true);
            // A failed call, or an empty answer (which decodes to false), both give false.
            return result.Success && result.Result;
        }

        public IOperationResult<UserPrivilege> GetUserPrivilegesForForte() => _Call<UserPrivilege>("GET", "account/privileges", null, true);

        public IOperationResult<List<PaymentPackage>> GetPaymentPackages() => _Call<List<PaymentPackage>>("GET", "account/packages", null, true);

        public IOperationResult<ContractorResponse> CheckContractor(ContractorRequest request) => _Call<ContractorResponse>("POST", "contractors/check", request, true);

        /// <summary>
        /// A null NIP becomes empty, so the path is just "contractors/".
        /// </summary>
        public IOperationResult<ContractorResponse> CheckContractor(string nip) => _Call<ContractorResponse>("GET", "contractors/" + Uri.EscapeDataString(nip ?? string.Empty), null, true);

        public IOperationResult<ContractorResponse> CheckIndividualContractor(ContractorRequest request) => _Call<ContractorResponse>("POST", "contractors/check-individual", request, true);

        public void CheckContractorsAsync(List<ContractorRequest> requests)
        {
            // Runs only once a worker is running; this method does not start it.
            _queue.Add(() =>
            {
                var result = _Call<List<ContractorResponse>>("POST", "contractors/check-many", requests, true);
                // The outcome travels only in Result; Error is always null, Cancelled false and
                // UserState null, and the event is raised on the worker thread.
                CheckContractorsAsyncCompleted?.Invoke(this, new AsyncCompletedEventArgs<List<ContractorResponse>>(result, null, false, null));
            });
        }

        public IOperationResult SendInvitations(List<string> emails) => _Call<object>("POST", "invitations", emails, true);

        /// <summary>
        /// Sent without credentials; the body is the address serialized as a JSON string.
        /// </summary>
        public IOperationResult SendPasswordRecoveryLink(string email) => _Call<object>("POST", "account/password-recovery", email, false);

        public IOperationResult DeclineContract(DateTime date) => _Call<object>("POST", "account/contract/decline", date, true);

        public IOperationResult<List<DocumentMetadata>> GetAvailableDocuments(bool includeDownloaded)
            => _Call<List<DocumentMetadata>>("GET", "documents?includeDownloaded=" + (includeDownloaded ? "true" : "false"), null, true);

        public IOperationResult<List<DocumentMetadata>> GetArchivedDocuments(DateTime dateFrom, DateTime dateTo, Guid? senderUUID, Guid recipientUUID)
        {
            // The invariant culture and the yyyy-MM-dd format drop the time of day; the sender is
            // added to the query only when given.
            string query = string.Format(CultureInfo.InvariantCulture, "documents/archived?from={0:yyyy-MM-dd}&to={1:yyyy-MM-dd}&recipient={2}{3}",
                dateFrom, dateTo, recipientUUID, senderUUID.HasValue ? "&sender=" + senderUUID.Value : string.Empty);
            return _Call<List<DocumentMetadata>>("GET", query, null, true);
        }

        public IOperationResult<DocumentMetadata> GetDocument(Guid documentUUID) => _Call<DocumentMetadata>("GET", "documents/" + documentUUID, null, true);

        public void DownloadDocumentAsync(Guid documentUUID, Stream outputStream, object userState)
        {
            _queue.Add(() =>
            {
                // Success stays false unless the whole copy finishes.
                var result = new OperationResult<object>();
                Exception error = null;
                try
                {
                    // The response's ContentLength is -1 when the portal gives none, and _Copy
                    // then raises no progress events.
                    HttpWebRequest request = _Request("GET", "documents/" + documentUUID + "/content", true);
                    using (var response = (HttpWebResponse)request.GetResponse())
                    using (Stream input = response.GetResponseStream())
                        _Copy(input, outputStream, response.ContentLength, userState, DownloadDocumentProgressChanged);
                    result.Success = true;
                }
                catch (WebException ex)
                {
                    // HTTP and connection failures land in the result; anything else, such as a
                    // failing output stream, goes to the event's Error.
                    _Fill(result, ex);
                }
                catch (Exception ex)
                {
                    error = ex;
                }
                // Raised on the worker thread in every case; the output stream is not closed here
                // and stays the caller's.
                DownloadDocumentAsyncCompleted?.Invoke(this, new AsyncCompletedEventArgs(result, error, false, userState));
            });
        }

        /// <summary>
        /// The three overloads differ only in the recipient part, which becomes the start of the
        /// query string.
        /// </summary>
        public WaitHandle UploadDocumentAsync(Guid recipientUUID, string documentName, string note, Stream content, int size, object userState)
            => _Upload("recipient=" + recipientUUID, documentName, note, content, size, userState);

        public WaitHandle UploadDocumentAsync(string recipientEmail, string recipientName, string documentName, string note, Stream content, int size, object userState)
            => _Upload("email=" + Uri.EscapeDataString(recipientEmail ?? string.Empty) + "&recipientName=" + Uri.EscapeDataString(recipientName ?? string.Empty),
                documentName, note, content, size, userState);

        public WaitHandle UploadDocumentAsync(string recipientEmail, string recipientNIP, string recipientName, string documentName, string note, Stream content, int size, object userState)
            => _Upload("email=" + Uri.EscapeDataString(recipientEmail ?? string.Empty) + "&nip=" + Uri.EscapeDataString(recipientNIP ?? string.Empty)
                + "&recipientName=" + Uri.EscapeDataString(recipientName ?? string.Empty), documentName, note, content, size, userState);

        public IOperationResult AcceptDocument(Guid documentUUID) => _Call<object>("POST", "documents/" + documentUUID + "/accept", null, true);

        /// <summary>
        /// The reason is sent as a JSON string body.
        /// </summary>
        public IOperationResult RejectDocument(Guid documentUUID, string reason) => _Call<object>("POST", "documents/" + documentUUID + "/reject", reason, true);

        public IOperationResult CancelDocument(Guid documentUUID) => _Call<object>("POST", "documents/" + documentUUID + "/cancel", null, true);

        public IOperationResult ArchiveDocument(Guid documentUUID) => _Call<object>("POST", "documents/" + documentUUID + "/archive", null, true);

        public IOperationResult ConfirmSuccessfulDocumentDownload(Guid documentUUID) => _Call<object>("POST", "documents/" + documentUUID + "/downloaded", null, true);

        public IOperationResult<List<BlackListItem>> GetBlacklist() => _Call<List<BlackListItem>>("GET", "blacklist", null, true);

        public IOperationResult AddToBlacklist(Guid contractorUUID) => _Call<object>("POST", "blacklist/" + contractorUUID, null, true);

        public IOperationResult RemoveFromBlacklist(Guid contractorUUID) => _Call<object>("DELETE", "blacklist/" + contractorUUID, null, true);

        public ArchiveResponse GetArchiveItems(ArchiveRequest request)
            => _Value(_Call<ArchiveResponse>("GET", "archive?label=" + Uri.EscapeDataString(request?.LabelText ?? string.Empty), null, true)) ?? new ArchiveResponse();

        /// <summary>
        /// False on any failure, including a connection error.
        /// </summary>
        public bool DeleteFile(Guid archiveUUID) => _Call<object>("DELETE", "archive/" + archiveUUID, null, true).Success;

        public byte[] GetFileContent(Guid archiveUUID)
        {
            // Only WebException is caught here; any other exception reaches the caller directly.
            var result = new OperationResult<byte[]>();
            try
            {
                HttpWebRequest request = _Request("GET", "archive/" + archiveUUID + "/content", true);
                using (var response = (HttpWebResponse)request.GetResponse())
                using (Stream input = response.GetResponseStream())
                using (var content = new MemoryStream())
                {
                    // The whole file is buffered in memory before it is returned.
                    input.CopyTo(content);
                    result.Result = content.ToArray();
                }
                result.Success = true;
            }
            catch (WebException ex)
            {
                _Fill(result, ex);
            }
            // Throws InvalidOperationException when the request failed.
            return _Value(result);
        }

        /// <summary>
        /// Sends the local file as the request's content; its name, labels, groups and whether to keep it beside a
        /// file of the same name go in the address.
        /// </summary>
        public IOperationResult UploadFileToArchive(PutArchiveRequest request)
        {
            var result = new OperationResult<object>();
            try
            {
                // Labels and groups become repeated parameters; labels "a b" and "c" with group 3
                // add "&label=a%20b&label=c&group=3".
                var query = new StringBuilder("archive?name=").Append(Uri.EscapeDataString(request.Name ?? string.Empty))
                    .Append("&force=").Append(request.ForceArchive ? "true" : "false");
                foreach (string label in request.Labels ?? new List<string>())
                    query.Append("&label=").Append(Uri.EscapeDataString(label));
                foreach (int group in request.Groups ?? new List<int>())
                    query.Append("&group=").Append(group.ToString(CultureInfo.InvariantCulture));
                HttpWebRequest web = _Request("POST", query.ToString(), true);
                web.ContentType = "application/octet-stream";
                // Size must equal the file's length in bytes, since the content length is declared
                // before the stream is written.
                web.ContentLength = request.Size;
                // Streams the file without holding it in memory, which requires the length to be
                // known up front.
                web.AllowWriteStreamBuffering = false;
                using (var input = new FileStream(request.FilePath, FileMode.Open, FileAccess.Read))
                using (Stream output = web.GetRequestStream())
                    _Copy(input, output, request.Size, request, null);
                // Reading the response is what brings an HTTP error up as a WebException; the body
                // itself is discarded.
                _Read<object>(web);
                result.Success = true;
            }
            catch (WebException ex)
            {
                // Only WebException is caught; a missing or unreadable local file throws to the
                // caller.
                _Fill(result, ex);
            }
            return result;
        }

        public bool UpdateLabels(List<Guid> archiveUUIDs, List<string> labels)
            => _Call<object>("PUT", "archive/labels", new { ArchiveUUIDs = archiveUUIDs, Labels = labels }, true).Success;

        /// <summary>
        /// An empty answer becomes an empty list; a failure throws.
        /// </summary>
        public List<GroupResponse> GetAllGroupsForContractor() => _Value(_Call<List<GroupResponse>>("GET", "groups", null, true)) ?? new List<GroupResponse>();

        /// <summary>
        /// May return null when the portal answers with an empty body.
        /// </summary>
        public LoginInfo GetLoginInfo() => _Value(_Call<LoginInfo>("GET", "account/login", null, true));

        public bool CreateGroup(GroupRequest request) => _Call<object>("POST", "groups", request, true).Success;

        /// <summary>The value of a call that succeeded; else the portal's message as an exception.</summary>
        private static T _Value<T>(OperationResult<T> result)
        {
            // Falls back to the error code when the message is empty.
            if (!result.Success)
                throw new InvalidOperationException(string.IsNullOrEmpty(result.ErrorMessage) ? result.ErrorCode : result.ErrorMessage);
            return result.Result;
        }

        private WaitHandle _Upload(string recipientQuery, string documentName, string note, Stream content, int size, object userState)
        {
            // Signalled after the completion event, so a caller waiting on it sees the event's
            // handlers already run.
            var done = new ManualResetEvent(false);
            _queue.Add(() =>
            {
                var result = new OperationResult<DocumentMetadata>();
                Exception error = null;
                try
                {
                    HttpWebRequest request = _Request("POST", "documents?" + recipientQuery + "&name=" + Uri.EscapeDataString(documentName ?? string.Empty)
                        + "&note=" + Uri.EscapeDataString(note ?? string.Empty), true);
                    request.ContentType = "application/octet-stream";
                    request.ContentLength = size;
                    using (Stream output = request.GetRequestStream())
                        _Copy(content, output, size, userState, UploadDocumentProgressChanged);
                    result.Result = _Read<DocumentMetadata>(request);
                    result.Success = true;
                }
                catch (WebException ex)
                {
                    _Fill(result, ex);
                }
                catch (Exception ex)
                {
                    error = ex;
                }
                try
                {
                    UploadDocumentAsyncCompleted?.Invoke(this, new AsyncCompletedEventArgs<DocumentMetadata>(result, error, false, userState));
                }
                finally
                {
                    // In finally, so a throwing handler still releases waiters; the exception then
                    // goes on to _Work and is reported as BackgroundError.
                    done.Set();
                }
            });
            // Starts the worker when needed, so uploads proceed even if the caller never started
            // it.
            if (!IsBackgroundWorkerActive)
                StartBackgroundWorker();
            return done;
        }

        private void _Work()
        {
            while (!_stop)
            {
                Action action;
                // Waits up to HistoryCheckPeriod; false means the wait ran out with nothing
                // queued.
                if (_queue.TryTake(out action, HistoryCheckPeriod))
                {
                    try
                    {
                        action();
                    }
                    catch (Exception ex)
                    {
                        // Exceptions thrown by an action, including those from its event handlers,
                        // are reported here with the exception's type name as the code, and the
                        // loop continues.
                        BackgroundError?.Invoke(this, new BackgroundErrorEventArgs(new OperationResult<object> { ErrorCode = ex.GetType().Name, ErrorMessage = ex.Message }));
                    }
                }
                else if (!_stop && Credentials != null)
                    _CheckHistory();
            }
        }

        /// <summary>
        /// Tells about each document whose history has an entry newer than the previous look.
        /// </summary>
        private void _CheckHistory()
        {
            // Without a handler, an empty dictionary is used, so each check starts from MinValue.
            IDictionary<string, string> config = _callbackHandler?.LoadConfig() ?? new Dictionary<string, string>();
            // MinValue makes the first check, or one after an unparsable stored value, report
            // every document that has any history.
            DateTime last = DateTime.MinValue;
            string stored;
            if (config.TryGetValue(LastHistoryCheckKey, out stored))
                DateTime.TryParse(stored, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out last);
            // Taken before the fetch, so entries created while the request runs are reported on
            // the next look instead of being missed.
            DateTime now = DateTime.Now;
            var documents = GetAvailableDocuments(true);
            if (!documents.Success)
            {
                // The stored time is left unchanged, so the next look covers the same span again.
                BackgroundError?.Invoke(this, new BackgroundErrorEventArgs(documents));
                return;
            }
            foreach (DocumentMetadata document in documents.Result ?? new List<DocumentMetadata>())
                if (document.History != null && document.History.Any(h => h.CreatedOn > last))
                    DocumentHistoryChanged?.Invoke(this, new DocumentHistoryChangedEventArgs(document));
            // Saved only after all events have been raised.
            config[LastHistoryCheckKey] = now.ToString("o", CultureInfo.InvariantCulture);
            _callbackHandler?.SaveConfig(config);
        }

        private HttpWebRequest _Request(string method, string path, bool withCredentials)
        {
            // The path may include a query string; it is appended as given.
            var request = (HttpWebRequest)WebRequest.Create(_endpoint + "/" + path);
            request.Method = method;
            request.Accept = "application/json";
            if (!string.IsNullOrEmpty(_apiKey))
                request.Headers["X-Api-Key"] = _apiKey;
            // Each parameter becomes an X-Param-<name> header; a null value becomes an empty
            // string.
            foreach (var parameter in Parameters)
                request.Headers["X-Param-" + parameter.Key] = Convert.ToString(parameter.Value, CultureInfo.InvariantCulture);
            // Built by hand: the base64 of the UTF-8 bytes of "user:password"; for "a:b" the
            // header is "Basic YTpi".
            if (withCredentials && Credentials != null)
                request.Headers[HttpRequestHeader.Authorization] = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(Credentials.UserName + ":" + Credentials.Password));
            // Proxy is null when no proxy applies, and the credentials are then not used.
            if (_proxyCredential != null && request.Proxy != null)
                request.Proxy.Credentials = _proxyCredential;
            return request;
        }

        /// <summary>
        /// Only WebException is caught; a JSON decoding error is thrown to the caller.
        /// </summary>
        private OperationResult<T> _Call<T>(string method, string path, object body, bool withCredentials)
        {
            var result = new OperationResult<T>();
            try
            {
                HttpWebRequest request = _Request(method, path, withCredentials);
                if (body != null)
                {
                    // The body is serialized with Json.NET defaults and sent as UTF-8.
                    byte[] data = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(body));
                    request.ContentType = "application/json";
                    request.ContentLength = data.Length;
                    using (Stream output = request.GetRequestStream())
                        output.Write(data, 0, data.Length);
                }
                else if (method != "GET")
                    request.ContentLength = 0;
                result.Result = _Read<T>(request);
                result.Success = true;
            }
            catch (WebException ex)
            {
                _Fill(result, ex);
            }
            return result;
        }

        private static T _Read<T>(HttpWebRequest request)
        {
            using (var response = (HttpWebResponse)request.GetResponse())
            using (var reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
            {
                string text = reader.ReadToEnd();
                // An empty or whitespace body gives default(T): null for classes, false or 0 for
                // bool and enums.
                return string.IsNullOrWhiteSpace(text) ? default(T) : JsonConvert.DeserializeObject<T>(text);
            }
        }

        /// <summary>
        /// The error of a failed call: the portal's code and message from its JSON answer, else the code of the HTTP status;
        /// no answer at all is a connection error.
        /// A proxy asking for credentials is reported to whoever can supply them.
        /// </summary>
        private void _Fill<T>(OperationResult<T> result, WebException ex)
        {
            result.Success = false;
            // Remains the code when no response came back at all, for example after a timeout or a
            // failed name lookup.
            result.ErrorCode = "CONNECTION_ERROR";
            result.ErrorMessage = ex.Message;
            var response = ex.Response as HttpWebResponse;
            if (response == null)
                return;
            using (response)
            {
                if (response.StatusCode == HttpStatusCode.ProxyAuthenticationRequired)
                    ProxyAuthenticationRequired?.Invoke(this, EventArgs.Empty);
                result.ErrorCode = _StatusCode(response.StatusCode);
                // A 401 gets the fixed message "Unauthorized" unless the portal's JSON supplies a
                // message.
                result.ErrorMessage = response.StatusCode == HttpStatusCode.Unauthorized ? "Unauthorized" : response.StatusDescription;
                try
                {
                    using (var reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                    {
                        // Non-empty fields of the portal's JSON override the status-based code and
                        // message; empty ones leave them as they are.
                        var error = JsonConvert.DeserializeObject<OperationResult<object>>(reader.ReadToEnd());
                        if (!string.IsNullOrEmpty(error?.ErrorCode))
                            result.ErrorCode = error.ErrorCode;
                        if (!string.IsNullOrEmpty(error?.ErrorMessage))
                            result.ErrorMessage = error.ErrorMessage;
                    }
                }
                catch (Exception)
                {
                    // an answer that is not the portal's JSON leaves the HTTP status as the error
                }
            }
        }

        /// <summary>The portal's error code for an HTTP status its answer gives no code for (else the status number).</summary>
        private static string _StatusCode(HttpStatusCode status)
        {
            switch (status)
            {
                case HttpStatusCode.Unauthorized: return "AUTHENTICATION_ERROR";
                case HttpStatusCode.PaymentRequired: return "PAYMENT_REQUIRED";
                case HttpStatusCode.Forbidden: return "INSUFFICIENT_PRIVILEGES";
                case HttpStatusCode.NotFound: return "RESOURCE_NOT_FOUND";
                case HttpStatusCode.ProxyAuthenticationRequired: return "PROXY_AUTHENTICATION_REQUIRED";
                case HttpStatusCode.Conflict: return "DATA_CONFLICT";
                case HttpStatusCode.Gone: return "METHOD_DEPRECATED";
                // Any other status gives its number as text, for example "500" for an internal
                // server error.
                default: return ((int)status).ToString(CultureInfo.InvariantCulture);
            }
        }

        private void _Copy(Stream input, Stream output, long length, object userState, ProgressChangedEventHandler progress)
        {
            // The buffer is 81920 bytes.
            var buffer = new byte[81920];
            long done = 0;
            int read;
            while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
            {
                output.Write(buffer, 0, read);
                done += read;
                // Without a known length no percentage can be computed, so progress is reported
                // only when length is positive.
                if (length > 0)
                    progress?.Invoke(this, new ProgressChangedEventArgs((int)(done * 100 / length), userState));
            }
        }
    }
}

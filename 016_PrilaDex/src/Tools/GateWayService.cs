using Symfonia.Common.Defs;
using PrilaDex;
using System.Net;

namespace PrilaDex.Tools
{
    /// <summary>
    /// Класс услуги выхода в интернет через прокси-сервер
    /// </summary>
    public class GateWayService
    {
        /// <summary>
        /// The cache is static, so credentials entered once are reused by every instance and every
        /// later operation in the process.
        /// </summary>
        private static CredentialCache myCache = new CredentialCache();

        public GateWayService() { }

        /// <summary>
        /// Выполнение операции с повторением после запроса учётных данных прокси-сервера
        /// </summary>
        public IResult PerformOperation<TParameter>(ReturnEventHandler<bool, TParameter> performer, NotifyEventHandler<CredentialCache> prepareRequest, TParameter parameter)
        {
            var result = new CResult("GateWayService.PerformOperation");
            bool done = false;
            try
            {
                // The first attempt goes out with whatever the shared cache already holds, so a
                // user who has already logged in is not asked again.
                prepareRequest(myCache);
                // The loop runs until the performer returns true; each proxy login prompt that
                // ends in OK starts another attempt, and any other outcome throws out of the
                // loop.
                while (!done)
                {
                    try
                    {
                        done = performer(parameter);
                    }
                    catch (WebException exception)
                    {
                        // A WebException without a response (DNS failure, timeout) cannot be a
                        // proxy challenge, so it is rethrown and ends up in the result instead of
                        // looping.
                        if (exception.Response == null) throw exception;
                        prepareRequest(_UpdateCreditalsByException(exception));
                    }
                }
            }
            catch (System.Exception exception) { result.Add(exception); }
            return result;
        }

        /// <summary>
        /// Выполнение операции с повторением после запроса учётных данных прокси-сервера
        /// </summary>
        public IResult PerformOperation(ReturnEventHandler<bool> performer, NotifyEventHandler<CredentialCache> prepareRequest)
        {
            var result = new CResult("GateWayService.PerformOperation");
            bool done = false;
            try
            {
                prepareRequest(myCache);
                while (!done)
                {
                    try
                    {
                        done = performer();
                    }
                    catch (WebException exception)
                    {
                        if (exception.Response == null) throw exception;
                        prepareRequest(_UpdateCreditalsByException(exception));
                    }
                }
            }
            catch (System.Exception exception) { result.Add(exception); }
            return result;
        }

        /// <summary>
        /// The same credential is stored under every listed scheme for the proxy address, because
        /// the proxy may challenge with any of them; an existing entry is removed first since
        /// CredentialCache.Add throws on a duplicate.
        /// </summary>
        private CredentialCache _UpdateCredentials(System.Uri uri, NetworkCredential myCredential, ref CredentialCache cache)
        {
            if (cache == null) cache = new CredentialCache();
            IWebProxy proxy = System.Net.WebRequest.GetSystemWebProxy();
            System.Uri proxyuri = proxy.GetProxy(uri);
            foreach (string key in new string[] { "Basic", "NTLM", "Digest", "Kerberos", "Negotiate" })
            {
                if (cache.GetCredential(proxyuri, key) != null)
                {
                    cache.Remove(proxyuri, key);
                }
                cache.Add(proxyuri, key, myCredential);
            }
            return cache;
        }

        /// <summary>
        /// Only a 407 reply followed by OK with non-null credentials returns the cache; every
        /// other case rethrows the original exception.
        /// </summary>
        private CredentialCache _UpdateCreditalsByException(WebException exception)
        {
            if (exception.Response != null && ((HttpWebResponse)exception.Response).StatusCode == HttpStatusCode.ProxyAuthenticationRequired)
            {
                NetworkCredential credentials = null;
                if (Messenger.AskForCredentials(exception.Response.ResponseUri, out credentials) == MessengerResult.OK && credentials != null)
                    _UpdateCredentials(exception.Response.ResponseUri, credentials, ref myCache);
                else throw exception;
            }
            else throw exception;
            return myCache;
        }
    }
}

/*
 * Sends one HTTP request through a shared client and reads the answer as JSON. Query parameters
 * are escaped onto the URL. A bearer token and any extra headers go on the request, and the
 * content, when present, goes out as UTF-8 JSON. A failing status throws with the body included.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace PrilaDex.Common.Business.HttpClientFacade
{
    /// <summary>
    /// The facade over one shared HttpClient: JSON in, JSON out; an answer that is not a success
    /// throws.
    /// </summary>
    public class JsonHttpClientFacade : IHttpClientFacade
    {
        /// <summary>
        /// One static client serves every instance and request, so per-request settings go on the
        /// HttpRequestMessage and never on the client.
        /// </summary>
        private static readonly HttpClient client = new HttpClient();

        public async Task<TResponse> SendHttpMessage<TResponse, TContent>(string url, string accessToken, HttpMethod method,
            CancellationToken cancellationToken, TContent content, IDictionary<string, string> queryParams,
            IDictionary<string, string> headerParams)
        {
            if (queryParams != null && queryParams.Count > 0)
            {
                // Keys and values are escaped, and a null value becomes empty; for example
                // "/items?x=1" with {"q":"a b"} becomes "/items?x=1&q=a%20b".
                url += (url.Contains("?") ? "&" : "?") + string.Join("&",
                    queryParams.Select(p => Uri.EscapeDataString(p.Key) + "=" + Uri.EscapeDataString(p.Value ?? string.Empty)));
            }

            using (var request = new HttpRequestMessage(method, url))
            {
                if (!string.IsNullOrEmpty(accessToken))
                {
                    // The Authorization header is added only for a non-empty token.
                    request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", accessToken);
                }

                if (headerParams != null)
                {
                    foreach (var header in headerParams)
                    {
                        // A header that the request's header collection refuses is skipped without
                        // an error.
                        request.Headers.TryAddWithoutValidation(header.Key, header.Value);
                    }
                }

                if (content != null)
                {
                    request.Content = new StringContent(JsonConvert.SerializeObject(content), Encoding.UTF8, "application/json");
                }

                using (var response = await client.SendAsync(request, cancellationToken).ConfigureAwait(false))
                {
                    // The body is read before the status check, so a failure's message carries it,
                    // as in "404 Not Found: body".
                    string body = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                    if (!response.IsSuccessStatusCode)
                    {
                        throw new HttpRequestException($"{(int)response.StatusCode} {response.ReasonPhrase}: {body}");
                    }

                    // A successful body is deserialized straight into TResponse with default
                    // Newtonsoft settings.
                    return JsonConvert.DeserializeObject<TResponse>(body);
                }
            }
        }
    }
}

using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace PrilaDex.Common.Business.HttpClientFacade
{
    /// <summary>
    /// Sends a request to a web service with a bearer token and reads its JSON answer.
    /// </summary>
    public interface IHttpClientFacade
    {
        /// <summary>
        /// Sends the content (as JSON; none when null) with the query parameters and headers, and
        /// gives the answer read as TResponse.
        /// </summary>
        Task<TResponse> SendHttpMessage<TResponse, TContent>(string url, string accessToken, HttpMethod method,
            CancellationToken cancellationToken, TContent content, IDictionary<string, string> queryParams,
            IDictionary<string, string> headerParams);
    }
}

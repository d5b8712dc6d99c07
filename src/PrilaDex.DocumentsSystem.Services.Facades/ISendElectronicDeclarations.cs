/*
 * Declares four members: a settable token, a call that returns a token, sending one document's XML
 * content, and reading the info of many document ids within one tenant and company.
 */
using System.Collections.Generic;
using System.Threading;

using PrilaDex.DocumentsSystem.EDeclarations;

namespace PrilaDex.DocumentsSystem.Services.Facades
{
    /// <summary>
    /// The e-declarations web API as the automation executors use it (SendElectronicDeclarations).
    /// </summary>
    public interface ISendElectronicDeclarations
    {
        Symfonia.PL.Common.eArchive.Authorization.DTO.Token TokenDto { get; set; }

        System.Threading.Tasks.Task<Symfonia.PL.Common.eArchive.Authorization.DTO.Token> SetTokenIfNotSetAlreadyAsync();

        /// <summary>
        /// Each call takes its access token as an argument rather than reading TokenDto, and the
        /// caller picks the reply type TResponse.
        /// </summary>
        System.Threading.Tasks.Task<TResponse> SendDocumentAsync<TResponse>(string documentId, string xmlContent, string accessToken, CancellationToken cancellationToken = default(CancellationToken));

        System.Threading.Tasks.Task<IEnumerable<DocumentInfoDto>> GetDocumentListInfoAsync(IList<string> documentIds, string tenantId, string companyId, string accessToken, CancellationToken cancellationToken = default(CancellationToken));
    }
}

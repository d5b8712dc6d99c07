// Stand-in for the sign-in to the cloud's identity service (Azure AD B2C): the sign-in service is not rebuilt here.
// It keeps what it is given and refuses to sign anyone in, so a caller that needs a token gets an error it reports.
using System;
using System.Threading.Tasks;
using Symfonia.PL.Common.eArchive.Authorization.DTO;

namespace Symfonia.PL.Common.eArchive.Authorization.DTO
{
    /// <summary>A token of the signed-in user, sent with each request to the cloud service.</summary>
    public class Token
    {
        public string AccessToken { get; set; }
    }
}

namespace Symfonia.PL.Common.eArchive.Authorization.Providers
{
    /// <summary>Signs the user in to the identity service and hands the token for the given scope.</summary>
    public class TokenProviderAdB2C
    {
        public TokenProviderAdB2C(string clientId, string authenticationDomain, string tenantName, string apiScope,
            string policySignUpSignIn, Func<IntPtr> parentWindow, string applicationName, string extraQueryParameters)
        {
            ClientId = clientId;
            Scope = apiScope;
        }

        public string ClientId { get; }

        public string Scope { get; private set; }

        public Task SetScope(string scope)
        {
            Scope = scope;
            return Task.CompletedTask;
        }

        /// <summary>Always refuses: no identity service can be reached from this build.</summary>
        public Task<Token> GetTokenAsync(bool interactive)
            => Task.FromException<Token>(new InvalidOperationException("Sign-in to the cloud identity service is not available."));
    }
}

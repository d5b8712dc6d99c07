using System.Threading.Tasks;

namespace Symfonia.Authorization.Application.Interfaces
{
    /// <summary>The session of the user signed in to the cloud account (the host's sign-in service hands it in).</summary>
    public interface IAuthSessionManager
    {
        /// <summary>The access token of the signed-in user; null when nobody is signed in.</summary>
        Task<string> GetTokenAsync(bool forceReloadFromStore);

        Task<string> GetCurrentUserNameAsync();

        Task<bool> IsLoggedAsync();

        Task LogoutAsync(bool clearStore);
    }
}

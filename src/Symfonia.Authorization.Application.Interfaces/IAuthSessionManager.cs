using System.Threading.Tasks;

namespace Symfonia.Authorization.Application.Interfaces
{
    /// <summary>The session of the user signed in to the cloud account: whether one is signed in, their name and token,
    /// and signing out. The sign-in service is an outside one, handed in by the host.</summary>
    public interface IAuthSessionManager
    {
        Task<bool> IsLoggedAsync();

        Task<string> GetTokenAsync(bool forceReloadFromStore);

        Task<string> GetCurrentUserNameAsync();

        Task LogoutAsync(bool clearStoredSession);
    }
}

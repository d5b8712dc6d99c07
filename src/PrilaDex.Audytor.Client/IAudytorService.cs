using System.Net;
using PrilaDex.Audytor.Client.Models;

namespace PrilaDex.Audytor.Client
{
    /// <summary>
    /// The e-Audytor web service: a session, the log-on of a user of the organisation in it, and
    /// the users it knows. The service itself is an outside one, handed in by the host.
    /// </summary>
    public interface IAudytorService
    {
        AudytorSession OpenSession(string sessionId);

        void CloseSession(string sessionId);

        void Login(NetworkCredential credential);

        void Logout();

        /// <summary>False when the service knows no user of that e-mail.</summary>
        bool TryGetUser(string email, out User user);
    }
}

// Stand-in for the e-Audytor web service (an outside sign-in service, not rebuilt here): a session
// opens, but no log-on is accepted and no user is known, so the program's connection test and the
// saving of the e-Audytor log-on stop at the service's refusal.
using System;
using System.Net;
using PrilaDex.Audytor.Client.Models;

namespace PrilaDex.Audytor.Client
{
    public class AudytorService : IAudytorService
    {
        public AudytorSession OpenSession(string sessionId) => new AudytorSession { SessionId = sessionId };

        public void CloseSession(string sessionId)
        {
        }

        public void Login(NetworkCredential credential) =>
            throw new InvalidOperationException("Usługa Symfonia e-Audytor nie jest dostępna z tej instalacji.");

        public void Logout()
        {
        }

        public bool TryGetUser(string email, out User user)
        {
            user = null;
            return false;
        }
    }
}

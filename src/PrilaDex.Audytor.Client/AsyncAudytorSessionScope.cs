using System;
using System.Net;
using System.Threading.Tasks;
using PrilaDex.Audytor.Client.Models;

namespace PrilaDex.Audytor.Client
{
    /// <summary>
    /// A session of the e-Audytor service opened for the scope: the user logs on with the given
    /// credential, and at the end the user is logged off and the session closed.
    /// </summary>
    public class AsyncAudytorSessionScope : IDisposable
    {
        private readonly IAudytorService service;
        private readonly NetworkCredential credential;
        private readonly AudytorSession session;

        public AsyncAudytorSessionScope(IAudytorService service, NetworkCredential credential)
        {
            this.service = service;
            this.credential = credential;
            session = service.OpenSession(Guid.NewGuid().ToString());
            AudytorClient = new AsyncAudytorClient(service);
        }

        public AsyncAudytorClient AudytorClient { get; }

        public Task LoginAsync() => Task.Run(() => service.Login(credential));

        public void Dispose()
        {
            if (session.UserLoggedId)
            {
                service.Logout();
            }

            service.CloseSession(session.SessionId);
        }
    }

    /// <summary>
    /// The e-Audytor service's questions asked off the calling thread.
    /// </summary>
    public class AsyncAudytorClient
    {
        private readonly IAudytorService service;

        public AsyncAudytorClient(IAudytorService service)
        {
            this.service = service;
        }

        public Task<ConditionalValue<User>> TryGetUserAsync(string email) =>
            Task.Run(() => service.TryGetUser(email, out var user) ? new ConditionalValue<User>(true, user) : new ConditionalValue<User>(false, null));
    }
}

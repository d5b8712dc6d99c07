/*
 * A plugin tied to a session: Init starts it with the session id, and Deinit ends it.
 */
namespace PrilaDex
{
    public interface ISessionAwarePlugin
    {
        void Init(string sessionId);

        void Deinit();
    }
}

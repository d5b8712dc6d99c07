using System;
using System.Collections.Generic;
using System.Linq;

namespace Symfonia.Common.Defs
{
    public class SessionArgs : EventArgs
    {
        public SessionArgs(CSession session) { Session = session; }
        public CSession Session { get; }
    }

    /// <summary>A working session as work started in it (a timer, a background thread) refers to it later.</summary>
    public abstract class SessionState
    {
        /// <summary>Identifies the session for a SessionScope.</summary>
        public Guid SessionId { get; } = Guid.NewGuid();
    }

    /// <summary>
    /// Makes the session with the given identifier the current one for the scope (work continued on another
    /// thread in the session it was started in); the previous current session comes back at the end.
    /// </summary>
    public sealed class SessionScope : IDisposable
    {
        private readonly bool _set;
        private readonly CSession _previous;

        public SessionScope(Guid sessionId)
        {
            _set = FCommonServer.Enter(sessionId, out _previous);
        }

        public void Dispose()
        {
            if (_set) FCommonServer.Leave(_previous);
        }
    }

    /// <summary>Data kept for the time of one working session (one company opened by one owner).</summary>
    public class CSession : SessionState
    {
        private readonly Dictionary<string, object> _data = new Dictionary<string, object>();

        public CSession(string tag, string ownerTag)
        {
            Tag = tag;
            OwnerTag = ownerTag;
        }

        public string Tag { get; }
        public string OwnerTag { get; }

        public object this[string key]
        {
            get { lock (_data) return _data.TryGetValue(key, out object v) ? v : null; }
            set { lock (_data) _data[key] = value; }
        }

        public T GetData<T>(string key) where T : class => this[key] as T;

        public bool Remove(string key) { lock (_data) return _data.Remove(key); }

        internal void Clear() { lock (_data) _data.Clear(); }
    }

    /// <summary>
    /// The sessions of the core. A session opened by an owner becomes the current one; until one is
    /// opened, a default session serves the process.
    /// </summary>
    public static class FCommonServer
    {
        private static readonly List<CSession> _sessions = new List<CSession>();
        private static readonly CSession _default = new CSession(string.Empty, string.Empty);
        private static CSession _current;

        public static event EventHandler<SessionArgs> SessionOpened;
        public static event EventHandler<SessionArgs> SessionClosed;

        public static CSession CurrentSession => _current ?? _default;

        public static bool CurrentSessionOpened => _current != null;

        internal static bool Enter(Guid sessionId, out CSession previous)
        {
            lock (_sessions)
            {
                previous = _current;
                CSession session = _sessions.FirstOrDefault(s => s.SessionId == sessionId);
                if (session == null) return false;
                _current = session;
                return true;
            }
        }

        internal static void Leave(CSession previous)
        {
            lock (_sessions)
                _current = previous == null || _sessions.Contains(previous) ? previous : _sessions.LastOrDefault();
        }

        public static IResult OpenSession(string sessionTag, string ownerTag)
        {
            var result = new CResult("FCommonServer.OpenSession");
            CSession session;
            lock (_sessions)
            {
                session = _sessions.FirstOrDefault(s => s.Tag == sessionTag && s.OwnerTag == ownerTag);
                if (session == null) _sessions.Add(session = new CSession(sessionTag, ownerTag));
                _current = session;
            }
            try { SessionOpened?.Invoke(null, new SessionArgs(session)); }
            catch (Exception e) { result.Add(e); }
            return result;
        }

        public static IResult CloseSession(string sessionTag, string ownerTag)
        {
            var result = new CResult("FCommonServer.CloseSession");
            CSession session;
            lock (_sessions)
            {
                session = _sessions.FirstOrDefault(s => s.Tag == sessionTag && s.OwnerTag == ownerTag);
                if (session == null) return result;
                _sessions.Remove(session);
                if (ReferenceEquals(_current, session)) _current = _sessions.LastOrDefault();
            }
            try { SessionClosed?.Invoke(null, new SessionArgs(session)); }
            catch (Exception e) { result.Add(e); }
            session.Clear();
            return result;
        }
    }
}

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

    /// <summary>Data kept for the time of one working session (one company opened by one owner).</summary>
    public class CSession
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

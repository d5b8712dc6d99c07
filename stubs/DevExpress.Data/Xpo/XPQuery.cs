// Stand-in for DevExpress.Xpo LINQ queries (XPQuery<T>, Session.Query<T>()): an IQueryable over the objects
// the session holds, run by LINQ to Objects each time it is enumerated.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace DevExpress.Xpo
{
    public class XPQuery<T> : IOrderedQueryable<T>
    {
        readonly IQueryable<T> inner;

        public XPQuery(Session session) : this(session, false) { }
        public XPQuery(Session session, bool inTransaction)
        {
            Session = session;
            inner = new Live(session).AsQueryable();
        }
        public Session Session { get; }
        public Type ElementType => typeof(T);
        public Expression Expression => inner.Expression;
        public IQueryProvider Provider => inner.Provider;
        public IEnumerator<T> GetEnumerator() => inner.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        /// <summary>Reads the session's objects of T anew on each enumeration.</summary>
        sealed class Live : IEnumerable<T>
        {
            readonly Session session;
            public Live(Session session) { this.session = session; }
            public IEnumerator<T> GetEnumerator() => session.Objects(session.GetClassInfo(typeof(T))).Cast<T>().GetEnumerator();
            IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        }
    }

    public static class XPQueryExtensions
    {
        public static XPQuery<T> Query<T>(this Session session) => new XPQuery<T>(session);
        public static XPQuery<T> QueryInTransaction<T>(this Session session) => new XPQuery<T>(session, true);
    }
}

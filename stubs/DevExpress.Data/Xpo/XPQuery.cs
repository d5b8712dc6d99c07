// Stand-in for DevExpress.Xpo LINQ queries (XPQuery<T>, Session.Query<T>()): an IQueryable over the objects
// the session holds, run by LINQ to Objects each time it is enumerated. As in a database query, a step
// through a null reference (x.Order.Code with no Order) gives a default value instead of an exception.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace DevExpress.Xpo
{
    public class XPQuery<T> : IOrderedQueryable<T>
    {
        readonly Live live;

        public XPQuery(Session session) : this(session, false) { }
        /// <summary>
        /// The stub ignores inTransaction and always reads the objects the session holds. In the
        /// library, true runs the query in transaction mode, so it also sees changes not yet
        /// committed, and otherwise the query is translated and sent to the database.
        /// </summary>
        public XPQuery(Session session, bool inTransaction)
        {
            Session = session;
            live = new Live(session);
            Expression = Expression.Constant(new EnumerableQuery<T>(live));
        }
        public Session Session { get; }
        public Type ElementType => typeof(T);
        public Expression Expression { get; }
        public IQueryProvider Provider => XPQueryProvider.Instance;
        public IEnumerator<T> GetEnumerator() => live.GetEnumerator();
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

    internal sealed class XPQueryProvider : IQueryProvider
    {
        public static readonly XPQueryProvider Instance = new XPQueryProvider();
        static readonly IQueryProvider inner = new EnumerableQuery<object>(new object[0]);

        public IQueryable<TElement> CreateQuery<TElement>(Expression expression) => new Part<TElement>(expression);
        public IQueryable CreateQuery(Expression expression)
        {
            var seq = expression.Type.GetInterfaces().Concat(new[] { expression.Type })
                .First(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IEnumerable<>));
            return (IQueryable)Activator.CreateInstance(typeof(Part<>).MakeGenericType(seq.GetGenericArguments()[0]), expression);
        }
        public TResult Execute<TResult>(Expression expression) => inner.Execute<TResult>(new NullSafe().Visit(expression));
        public object Execute(Expression expression) => inner.Execute(new NullSafe().Visit(expression));

        sealed class Part<TElement> : IOrderedQueryable<TElement>
        {
            public Part(Expression expression) { Expression = expression; }
            public Type ElementType => typeof(TElement);
            public Expression Expression { get; }
            public IQueryProvider Provider => Instance;
            public IEnumerator<TElement> GetEnumerator() => inner.CreateQuery<TElement>(new NullSafe().Visit(Expression)).GetEnumerator();
            IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        }

        /// <summary>Guards member reads and instance calls on references that may be null.</summary>
        sealed class NullSafe : ExpressionVisitor
        {
            static bool MayBeNull(Expression e) => e != null && !e.Type.IsValueType && !(e is ConstantExpression) && !(e is ParameterExpression);

            static Expression Guard(Expression target, Type resultType, Func<Expression, Expression> use)
            {
                var tmp = Expression.Variable(target.Type);
                return Expression.Block(resultType, new[] { tmp }, Expression.Assign(tmp, target),
                    Expression.Condition(Expression.ReferenceEqual(tmp, Expression.Constant(null, target.Type)), Expression.Default(resultType), use(tmp), resultType));
            }

            protected override Expression VisitMember(MemberExpression node)
            {
                var target = Visit(node.Expression);
                return MayBeNull(target) ? Guard(target, node.Type, t => node.Update(t)) : node.Update(target);
            }

            protected override Expression VisitMethodCall(MethodCallExpression node)
            {
                var target = Visit(node.Object);
                var args = Visit(node.Arguments);
                return MayBeNull(target) && node.Type != typeof(void) ? Guard(target, node.Type, t => node.Update(t, args)) : node.Update(target, args);
            }
        }
    }

    public static class XPQueryExtensions
    {
        public static XPQuery<T> Query<T>(this Session session) => new XPQuery<T>(session);
    }
}

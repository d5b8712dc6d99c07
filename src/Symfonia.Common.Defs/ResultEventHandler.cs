using System;

namespace Symfonia.Common.Defs
{
    /// <summary>An event handler that answers with a result, so that the raiser learns of failures.</summary>
    public delegate IResult ResultEventHandler<in T>(object sender, T args);

    /// <summary>Raises result events and gathers the handlers' results under one result.</summary>
    public static class ResultEvents
    {
        public static IResult Raise<T>(ResultEventHandler<T> handler, object sender, T args, string name)
        {
            var result = new CResult(name);
            if (handler == null) return result;
            foreach (ResultEventHandler<T> h in handler.GetInvocationList())
            {
                try { result.Add(h(sender, args)); }
                catch (Exception e) { result.Add(e); }
            }
            return result;
        }
    }

    public interface IIdentifiable
    {
        IIdentifier Id { get; }
    }

    /// <summary>An object that can take over the data of another of its kind.</summary>
    public interface ICopyFrom
    {
        void CopyFrom(object source);
    }

    /// <summary>A value guarded by a lock on the instance.</summary>
    public class ObjectLock<T>
    {
        private T _value;

        public ObjectLock() { }

        public ObjectLock(T value) { _value = value; }

        public T Value
        {
            get { lock (this) return _value; }
            set { lock (this) _value = value; }
        }

        public static implicit operator T(ObjectLock<T> value) => value.Value;
    }
}

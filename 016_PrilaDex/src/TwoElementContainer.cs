/*
 * Adds a second typed slot, T2, to OneElementContainer, exposed to subclasses as Param2.
 */
namespace PrilaDex
{
    public class TwoElementContainer<T1, T2> : OneElementContainer<T1>
    {
        private T2 _2;

        public TwoElementContainer(T1 parameter1, T2 parameter2)
            : base(parameter1)
        {
            _2 = parameter2;
        }

        protected T2 Param2
        {
            get { return _2; }
            set { _2 = value; }
        }
    }
}

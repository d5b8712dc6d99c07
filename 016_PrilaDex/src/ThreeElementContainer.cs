/*
 * Adds a third typed slot, T3, to TwoElementContainer, reached by subclasses through the protected
 * Param3 property.
 */
namespace PrilaDex
{
    public class ThreeElementContainer<T1, T2, T3> : TwoElementContainer<T1, T2>
    {
        private T3 _3;

        public ThreeElementContainer(T1 parameter1, T2 parameter2, T3 parameter3)
            : base(parameter1, parameter2)
        {
            _3 = parameter3;
        }

        protected T3 Param3
        {
            get { return _3; }
            set { _3 = value; }
        }
    }
}

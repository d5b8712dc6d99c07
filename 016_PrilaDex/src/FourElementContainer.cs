/*
 * Adds a fourth typed slot to ThreeElementContainer; many data classes here build on it and give
 * Param1 to Param4 meaningful public names.
 */
namespace PrilaDex
{
    public class FourElementContainer<T1, T2, T3, T4> : ThreeElementContainer<T1, T2, T3>
    {
        private T4 _4;

        public FourElementContainer(T1 parameter1, T2 parameter2, T3 parameter3, T4 parameter4)
            : base(parameter1, parameter2, parameter3)
        {
            _4 = parameter4;
        }

        protected T4 Param4
        {
            get { return _4; }
            set { _4 = value; }
        }
    }
}

/*
 * Public read-only view of a four-slot container: each ParameterN getter returns the protected
 * ParamN, so callers can read but not replace them.
 */
namespace PrilaDex
{
    public class SimpleFourElementContainer<T1, T2, T3, T4> : FourElementContainer<T1, T2, T3, T4>
    {
        public SimpleFourElementContainer(T1 parameter1, T2 parameter2, T3 parameter3, T4 parameter4)
            : base(parameter1, parameter2, parameter3, parameter4)
        { }

        public T1 Parameter1
        {
            get { return Param1; }
        }

        public T2 Parameter2
        {
            get { return Param2; }
        }

        public T3 Parameter3
        {
            get { return Param3; }
        }

        public T4 Parameter4
        {
            get { return Param4; }
        }
    }
}

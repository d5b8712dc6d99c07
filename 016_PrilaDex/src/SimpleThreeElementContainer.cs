/*
 * Public read-only view of a three-slot container, mapping each ParameterN getter to the protected
 * ParamN.
 */
namespace PrilaDex
{
    public class SimpleThreeElementContainer<T1, T2, T3> : ThreeElementContainer<T1, T2, T3>
    {
        public SimpleThreeElementContainer(T1 parameter1, T2 parameter2, T3 parameter3)
            : base(parameter1, parameter2, parameter3)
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
    }
}

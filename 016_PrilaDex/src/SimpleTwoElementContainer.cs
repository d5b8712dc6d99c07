/*
 * Public read-only view of a two-slot container, mapping Parameter1 and Parameter2 to the
 * protected slots.
 */
namespace PrilaDex
{
    public class SimpleTwoElementContainer<T1, T2> : TwoElementContainer<T1, T2>
    {
        public SimpleTwoElementContainer(T1 parameter1, T2 parameter2)
            : base(parameter1, parameter2)
        { }

        public T1 Parameter1
        {
            get { return Param1; }
        }

        public T2 Parameter2
        {
            get { return Param2; }
        }
    }
}

/*
 * Adds a sixth typed slot, T6, to FiveElementContainer; NavigationBarElement uses all six and
 * SimpleSixElementContainer exposes them publicly.
 */
namespace PrilaDex
{
    public class SixElementContainer<T1, T2, T3, T4, T5, T6> : FiveElementContainer<T1, T2, T3, T4, T5>
    {
        private T6 _6;

        public SixElementContainer(T1 parameter1, T2 parameter2, T3 parameter3, T4 parameter4, T5 parameter5, T6 parameter6)
            : base(parameter1, parameter2, parameter3, parameter4, parameter5)
        {
            _6 = parameter6;
        }

        protected T6 Param6
        {
            get { return _6; }
            set { _6 = value; }
        }
    }
}

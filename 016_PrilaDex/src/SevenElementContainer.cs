/*
 * Adds a seventh typed slot, T7, to SixElementContainer; EightElementContainer builds on it.
 */
namespace PrilaDex
{
    public class SevenElementContainer<T1, T2, T3, T4, T5, T6, T7> : SixElementContainer<T1, T2, T3, T4, T5, T6>
    {
        private T7 _7;

        public SevenElementContainer(T1 parameter1, T2 parameter2, T3 parameter3, T4 parameter4, T5 parameter5, T6 parameter6, T7 parameter7)
            : base(parameter1, parameter2, parameter3, parameter4, parameter5, parameter6)
        {
            _7 = parameter7;
        }

        /// <summary>
        /// NavigationBarGroup uses this slot for its child group list and SubMenuPosition for its
        /// click handler.
        /// </summary>
        protected T7 Param7
        {
            get { return _7; }
            set { _7 = value; }
        }
    }
}

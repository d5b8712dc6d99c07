/*
 * Adds a ninth typed slot, T9, on top of EightElementContainer, with the same
 * constructor-forwarding pattern as the rest of the chain.
 */
namespace PrilaDex
{
    public class NineElementContainer<T1, T2, T3, T4, T5, T6, T7, T8, T9> : EightElementContainer<T1, T2, T3, T4, T5, T6, T7, T8>
    {
        private T9 _9;

        public NineElementContainer(T1 parameter1, T2 parameter2, T3 parameter3, T4 parameter4, T5 parameter5, T6 parameter6, T7 parameter7, T8 parameter8, T9 parameter9)
            : base(parameter1, parameter2, parameter3, parameter4, parameter5, parameter6, parameter7, parameter8)
        {
            _9 = parameter9;
        }

        /// <summary>
        /// Protected get and set, like the other slots.
        /// </summary>
        protected T9 Param9
        {
            get { return _9; }
            set { _9 = value; }
        }
    }
}

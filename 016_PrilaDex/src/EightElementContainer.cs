/*
 * Adds an eighth typed slot, T8, to SevenElementContainer, extending the chain of generic
 * containers that starts at OneElementContainer.
 */
namespace PrilaDex
{
    public class EightElementContainer<T1, T2, T3, T4, T5, T6, T7, T8> : SevenElementContainer<T1, T2, T3, T4, T5, T6, T7>
    {
        private T8 _8;

        public EightElementContainer(T1 parameter1, T2 parameter2, T3 parameter3, T4 parameter4, T5 parameter5, T6 parameter6, T7 parameter7, T8 parameter8)
            : base(parameter1, parameter2, parameter3, parameter4, parameter5, parameter6, parameter7)
        {
            _8 = parameter8;
        }

        /// <summary>
        /// Protected, so only subclasses see the slot; the setter lets them replace the stored
        /// value after construction.
        /// </summary>
        protected T8 Param8
        {
            get { return _8; }
            set { _8 = value; }
        }
    }
}

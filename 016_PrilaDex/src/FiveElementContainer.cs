/*
 * Adds a fifth typed slot, T5, to FourElementContainer, stored privately and reached by subclasses
 * through the protected Param5 property.
 */
namespace PrilaDex
{
    public class FiveElementContainer<T1, T2, T3, T4, T5> : FourElementContainer<T1, T2, T3, T4>
    {
        private T5 _5;

        public FiveElementContainer(T1 parameter1, T2 parameter2, T3 parameter3, T4 parameter4, T5 parameter5)
            : base(parameter1, parameter2, parameter3, parameter4)
        {
            _5 = parameter5;
        }

        protected T5 Param5
        {
            get { return _5; }
            set { _5 = value; }
        }
    }
}

/*
 * Root of the generic container chain; holds the first value, exposed to subclasses as Param1.
 */
namespace PrilaDex
{
    public class OneElementContainer<T>
    {
        private T _param;

        public OneElementContainer(T parameter)
        {
            _param = parameter;
        }

        protected T Param1
        {
            get { return _param; }
            set { _param = value; }
        }
    }
}

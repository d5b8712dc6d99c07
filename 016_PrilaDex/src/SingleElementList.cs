/*
 * A CountList holding the given element, or empty when it is null.
 */
namespace PrilaDex {
    public class SingleElementList<T> : CountList<T> {
        public SingleElementList(T onlyElement) {
            if (onlyElement != null) Add(onlyElement);
        }
    }
}

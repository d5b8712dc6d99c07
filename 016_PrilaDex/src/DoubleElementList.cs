/*
 * A CountList filled with the two given elements in order, leaving out any that is null.
 */
namespace PrilaDex {
    public class DoubleElementList<T> : CountList<T> {
        public DoubleElementList(T firstElement,T secondElement) {
            if (firstElement != null) Add(firstElement);
            if (secondElement!=null) Add(secondElement);
        }
    }
}

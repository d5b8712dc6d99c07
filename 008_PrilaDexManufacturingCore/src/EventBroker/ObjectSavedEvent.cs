/*
 * Mutable payload that carries the saved object through SavedObject.
 */
namespace PrilaDex.Manufacturing.Core.EventBroker
{
    public class ObjectSavedEvent<T>
    {
        private T savedObject;
        public T SavedObject
        {
			get { return savedObject; }
			set { savedObject = value; }
		}
    }
}

/*
 * Mutable payload that carries the object being deleted through DeletedObject.
 */
using PrilaDex.Manufacturing.Core.ManagementObjects;


namespace PrilaDex.Manufacturing.Core.EventBroker
{
	public class ObjectDeletingEvent<T>
	{
		private T deletedObject;
        public T DeletedObject
        {
			get { return deletedObject; }
			set { deletedObject = value; }
		}
	}
}

/*
 * Mutable payload that carries a loaded object of type T. Callers set and read it through
 * LoadedObject.
 */
using System.Data.SqlClient;
using PrilaDex.Manufacturing.Core.ManagementObjects;
using PrilaDex.Manufacturing.Common;
using DevExpress.Data.Filtering;

namespace PrilaDex.Manufacturing.Core.EventBroker
{
    public class ObjectLoadedEvent<T>
    {
        private T _loadedObject;
        public T LoadedObject
        {
            get { return _loadedObject; }
            set { _loadedObject = value; }
        }
    }
}

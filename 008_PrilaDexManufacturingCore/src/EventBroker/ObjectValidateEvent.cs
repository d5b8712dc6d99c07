/*
 * Mutable payload that carries the object to be validated, exposed through the ObjectToValidate
 * property.
 */
using System;
using PrilaDex.Manufacturing.Core.ManagementObjects;
using DevExpress.Xpo;


namespace PrilaDex.Manufacturing.Core.EventBroker
{
    public class ObjectValidateEvent<T>
    {
        private T objectToValidate;
        private Object  eData;

        public  T  ObjectToValidate
        {
            get { return objectToValidate; }
            set { objectToValidate = value; }
        }

        
    
    }
}

/*
 * Validation exception that records which property failed, readable through PropertyName. The name
 * is written to SerializationInfo under the key "PropertyName" and read back in the serialization
 * constructor, so it survives serialization. Both sides must use the same key.
 */
using System;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace PrilaDex.Manufacturing.Core.Exceptions
{
    [Serializable]
    public class ObjectValidationException : Exception
    {
        string _propertyName = string.Empty;

        #region Constructors
        /// <summary>
        /// Leaves PropertyName as an empty string.
        /// </summary>
        protected ObjectValidationException()
        { }

        public ObjectValidationException(string message, string propertyName)
            : base(message)
        {
            _propertyName = propertyName;
        }

        protected ObjectValidationException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // Convert.ToString turns a stored null into an empty string, so PropertyName is never
            // null after deserialization.
            _propertyName = Convert.ToString(info.GetValue("PropertyName", typeof(String)));
        }
        #endregion

        #region GetObjectData
        public override void GetObjectData(SerializationInfo info, StreamingContext ctxt)
        {
            base.GetObjectData(info, ctxt);
            info.AddValue("PropertyName", PropertyName);
        }

        #endregion

        #region Propeties
        public string PropertyName
        {
            get { return _propertyName; }
        }
        #endregion

    }
}

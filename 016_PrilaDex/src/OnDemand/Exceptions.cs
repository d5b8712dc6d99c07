namespace PrilaDex.OnDemand {
    using System;
    using System.Runtime.Serialization;
    using Symfonia.Common.Defs;
    
    
    /// <summary>
    /// Wyjątek dla nieodnalezienia danych w aplikacji rozpoznającej
    /// </summary>
    [Serializable()]
    public class ReadOnDemandException : SCTException {
        
        /// <summary>
        /// Konstruktor wyjątku
        /// </summary>
        /// <param name="message">Treść komunikatu</param>
        /// <param name="ex">Źródłowy wyjątek</param>
        public ReadOnDemandException(string message, Exception ex) : 
                base(ex, message) {
        }
        
        /// <summary>
        /// Konstruktor wyjątku
        /// </summary>
        /// <param name="info">Informacja o wyjątku przekazywana na przyszłość</param>
        /// <param name="context">Kontekst wyjątku przekazywany na przyszłość</param>
        protected ReadOnDemandException(SerializationInfo info, StreamingContext context) : 
                base(info, context) {
        }
    }
    
    /// <summary>
    /// Wyjątek dla nieodnalezienia danych w aplikacji rozpoznającej
    /// </summary>
    [Serializable()]
    public class ReadOnDemandWarning : SCTWarning {
        
        /// <summary>
        /// Konstruktor wyjątku
        /// </summary>
        /// <param name="message">Treść komunikatu</param>
        /// <param name="parameters">Parametry komunikatu</param>
        protected ReadOnDemandWarning(string message, params object[] parameters) : 
                base(message, parameters) {
        }
        
        /// <summary>
        /// Konstruktor wyjątku
        /// </summary>
        /// <param name="info">Informacja o wyjątku przekazywana na przyszłość</param>
        /// <param name="context">Kontekst wyjątku przekazywany na przyszłość</param>
        protected ReadOnDemandWarning(SerializationInfo info, StreamingContext context) : 
                base(info, context) {
        }
    }
    
    /// <summary>
    /// Exception for lack of provided basic delegate for reading object data
    /// </summary>
    [Serializable()]
    public class NoReadObjectDataDelegateWarning : ReadOnDemandWarning {
        
        /// <summary>
        /// The exception constructor
        /// </summary>
        internal NoReadObjectDataDelegateWarning() : 
                base(ExceptionsRes.NoReadObjectDataDelegate) {
        }
        
        /// <summary>
        /// The exception constructor
        /// </summary>
        /// <param name="objectType">The type of object whose data is to be fetched</param>
        internal NoReadObjectDataDelegateWarning(Type objectType) : 
                base(ExceptionsRes.NoReadObjectDataDelegateWithType, (objectType == null 
                            ? string.Empty 
                            : objectType.Name)) {
        }
    }
    
    /// <summary>
    /// Exception for lack of provided basic delegate for reading a collection of objects
    /// </summary>
    [Serializable()]
    public class NoReadObjectDataCollectionDelegateWarning : ReadOnDemandWarning {
        
        /// <summary>
        /// The exception constructor
        /// </summary>
        internal NoReadObjectDataCollectionDelegateWarning() : 
                base(ExceptionsRes.NoReadObjectDataCollectionDelegate) {
        }
        
        /// <summary>
        /// The exception constructor
        /// </summary>
        /// <param name="objectType">The type of object whose data is to be fetched</param>
        internal NoReadObjectDataCollectionDelegateWarning(Type objectType) : 
                base(ExceptionsRes.NoReadObjectDataCollectionDelegateWithType, (objectType == null 
                            ? string.Empty 
                            : objectType.Name)) {
        }
    }
    
    /// <summary>
    /// Exception indicating that an object type was not registered in cache
    /// </summary>
    [Serializable()]
    public class TypeNotRegisteredInCacheWarning : ReadOnDemandWarning {
        
        /// <summary>
        /// The exception constructor
        /// </summary>
        /// <param name="type">The type of object</param>
        internal TypeNotRegisteredInCacheWarning(Type type) : 
                base(ExceptionsRes.TypeNotRegisteredInCache, (type != null ? type.Name : string.Empty)) {
        }
    }
    
    /// <summary>
    /// Exception for lack of a valid delegate for reading object data
    /// </summary>
    [Serializable()]
    public class InvalidReadObjectDataDelegateWarning : ReadOnDemandWarning {
        
        /// <summary>
        /// The exception constructor
        /// </summary>
        /// <param name="type">The type of object</param>
        internal InvalidReadObjectDataDelegateWarning(Type type) : 
                base(ExceptionsRes.InvalidReadObjectDataDelegate, 
                    (type != null ? type.Name : string.Empty)) {
        }
    }
    
    /// <summary>
    /// Exception for empty object after reading
    /// </summary>
    [Serializable()]
    public class NullObjectDataWarning : ReadOnDemandWarning {
        
        /// <summary>
        /// The exception constructor
        /// </summary>
        /// <param name="id">Object identifier</param>
        /// <param name="type">The type of object</param>
        internal NullObjectDataWarning(IIdentifier id, Type type) : 
                base(ExceptionsRes.NullObjectData, 
                    (CIdentifier.IsNullOrEmpty(id) ? CIdentifier.Empty : id.ToString()), 
                    (type != null ? type.Name : string.Empty)) {
        }
    }
}

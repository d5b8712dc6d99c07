/*
 * Shares loaded objects across on-demand holders, keyed first by type and then by identifier. The
 * first instance constructed becomes the static Cache; a static counter tracks instances
 * constructed and not yet disposed, and Cache is cleared only when disposal brings that count back
 * to zero, so nested instances reuse the outermost one. An ObjectDataOnDemand hands its reader to
 * GetObjectDataFromCacheDelegate, which registers it for the type and returns a delegate bound to
 * GetObjectFromCache. That delegate returns a stored object or reads through the registered reader
 * and stores what it gets. All access to the type dictionary happens while holding a lock on it.
 */
using System;
using System.Reflection;
using System.Collections.Generic;

using Symfonia.Common.Defs;
using Symfonia.Common.Defs.Tracing;

namespace PrilaDex.OnDemand
{
	/// <summary>
	/// Read on demand cache.
	/// </summary>
    public class ReadOnDemandCache : IReadOnDemandCache, IDisposable
    {
		#region Properties

        /// <summary>
        /// Counts instances constructed and not yet disposed; it is changed only while locked on
        /// itself.
        /// </summary>
        private static IntLock level = 0;
        /// <summary>
        /// The first instance constructed while the count is zero; exposed through the static Cache
        /// property.
        /// </summary>
        private static ReadOnDemandCache cache = null;

        /// <summary>
        /// One CacheData per type, holding that type's objects and its two delegates.
        /// </summary>
        private Dictionary<Type, CacheData> cacheData;

		#endregion Properties

		#region Construction and Destruction

        static ReadOnDemandCache()
        {
            // Trace registration failures are swallowed so that initializing the type cannot fail
            // because of tracing.
            try
            {
                // -- Register DOCS trace source.
                FTrace.RegisterTraceSourceForCaller("DOCS");
            }
            catch
            { }
        }

        /// <summary>
        /// Constructs ReadOnDemandCache.
        /// </summary>
        public ReadOnDemandCache()
        {
            cacheData = new Dictionary<Type, CacheData>();

            lock (level)
            {
                // For example, the first construction sees 0, becomes Cache and raises the count
                // to 1; a second sees 1, leaves Cache alone and raises it to 2.
                if (level == 0)
                {
                    cache = this;
                }
                level = level + 1;
                FTrace.TraceInfo("level: {0}", "ReadOnDemandCache.ReadOnDemandCache", level);
            }
        }

		#endregion Construction and Destruction
		
		#region Methods

        public static IReadOnDemandCache Cache
        {
            get { return cache; }
        }

        /// <summary>
        /// Gets object data from cache.
        /// </summary>
        /// <typeparam name="T">Data type.</typeparam>
        /// <param name="id">Object data id.</param>
        /// <param name="objectData">Object data.</param>
        /// <param name="tryToRead">Try to read object data from cache.</param>
        /// <returns>Result.</returns>
        public IResult GetObjectDataFromCache<T>(IIdentifier id, out T objectData, bool tryToRead)
        {
            // Set first so every early return leaves the out value at its default.
            objectData = default(T);
            CResult result = SCTParamsValidator.Validate(SCTUtility.FormatString(
                CacheRes.GetObjectFromCache, new object[] { typeof(T).Name }),
                new CParamValidator("id", id, null, CIdentifier.Empty));

            try
            {
                lock (cacheData)
                {
                    // A type is known only after GetObjectDataFromCacheDelegate registered it;
                    // otherwise a warning is returned and nothing is read.
                    if (!cacheData.ContainsKey(typeof(T)))
                    {
                        result.Add(new TypeNotRegisteredInCacheWarning(typeof(T)));
                        return result;
                    }

                    // Uses the CacheData lookups, which compare keys with Equals instead of
                    // hashing.
                    if (cacheData[typeof(T)].ContainsKey(id))
                    {
                        objectData = (T)cacheData[typeof(T)][id];
                    }
                    else
                    {
                        // With tryToRead false a miss is only reported; GetObjectFromCache always
                        // passes true.
                        if (!tryToRead)
                        {
                            result.Add(new ObjectDataNotFoundInCacheWarning(typeof(T), id));
                            return result;
                        }

                        // The reader is stored untyped, so it is checked for presence and for the
                        // exact GetObjectData<T> type before being called.
                        if (cacheData[typeof(T)].ReadObjectData == null)
                        {
                            result.Add(new NoReadObjectDataDelegateWarning(typeof(T)));
                            return result;
                        }
                        else if (!(cacheData[typeof(T)].ReadObjectData is GetObjectData<T>))
                        {
                            result.Add(new InvalidReadObjectDataDelegateWarning(typeof(T)));
                            return result;
                        }

                        FTrace.TraceInfo(CacheRes.ReadDataByCacheInfo,
                            "ReadOnDemandCache.GetObjectDataFromCache<T>", new object[] { id, typeof(T).Name });

                        T objdata;
                        // Calls the registered source reader, not the cache delegate, so a miss
                        // reads from the source.
                        result.CheckAndVerify(((GetObjectData<T>)cacheData[typeof(T)].ReadObjectData)(id,
                            out objdata));
                        if (objdata != null)
                        {
                            IIdentifier objectId = id;
                            bool objectIdFound = false;
                            // When the loaded object is IIdentifiable and its Equals accepts id,
                            // its own Id becomes the key instead of the requested one.
                            if (objdata is IIdentifiable)
                            {
                                if ((((IIdentifiable)objdata).Equals(id)))
                                {
                                    objectId = ((IIdentifiable)objdata).Id;
                                    objectIdFound = true;
                                }
                            }

                            bool objDataExists = false;
                            if (objectIdFound)
                            {
                                if (cacheData[typeof(T)].ContainsKey(objectId))
                                {
                                    objDataExists = true;
                                }
                            }

                            // The object is added unless its own id is already stored.
                            if (!objDataExists)
                            {
                                cacheData[typeof(T)].Add(objectId, objdata);
                            }
                        }
                        else
                        {
                            // A null object is not stored and the caller gets only a warning with
                            // a default out value.
                            result.Add(new NullObjectDataWarning(id, typeof(T)));
                            return result;
                        }

                        objectData = objdata;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception, including one from the reader, is recorded in the result rather
                // than thrown.
                result.Add(ex);
            }

            return result;
        }

        /// <summary>
        /// Gets object data from cache.
        /// </summary>
        /// <typeparam name="T">Data type.</typeparam>
        /// <param name="id">Object data id.</param>
        /// <param name="objectData">Object data.</param>
        /// <returns>Result.</returns>
        public IResult GetObjectFromCache<T>(IIdentifier id, out T objectData)
        {
            // Has the same shape as GetObjectData<T>, which lets GetObjectDataFromCacheDelegate
            // bind a delegate to it.
            return GetObjectDataFromCache(id, out objectData, true);
        }

        /// <summary>
        /// Gets get object data delegate from cache.
        /// </summary>
        /// <typeparam name="T">Data type.</typeparam>
        /// <param name="getObjectDataDelegate">Read object from database delegate.</param>
        /// <returns>OK: Get object data delegate from cache. Error: null.</returns>
        /// <exception cref="ArgumentNullException"/>
        public GetObjectData<T> GetObjectDataFromCacheDelegate<T>(GetObjectData<T> getObjectDataDelegate)
        {
            GetObjectData<T> cacheGetObjectDataDelegate = null;

            // This is the exception ObjectDataOnDemand.GetObjectData traces and rethrows.
            if (getObjectDataDelegate == null)
            {
                throw new ArgumentNullException("getObjectDataDelegate",
                    SCTUtility.FormatString(ExceptionsRes.NullReferenceGetObjectDataDelegate, new object[] { typeof(T).Name }));
            }

            lock (cacheData)
            {
                CacheData objectData;
                if (!cacheData.TryGetValue(typeof(T), out objectData))
                {
                    // The first call for a type creates its entry with the given reader.
                    objectData = new CacheData(getObjectDataDelegate);
                    cacheData.Add(typeof(T), objectData);
                }
                else
                {
                    // A delegate whose target is this cache is its own GetObjectFromCache
                    // delegate; storing that as the reader would make a miss call back into the
                    // cache, so only outside readers replace it.
                    if (getObjectDataDelegate.Target != this)
                    {
                        // -- Register new read object data delegate.
                        objectData.ReadObjectData = getObjectDataDelegate;
                    }
                }
                // The bound delegate is built once per type and reused on every later call.
                cacheGetObjectDataDelegate = (GetObjectData<T>)objectData.ReadObjectDataFromCache;
                if (cacheGetObjectDataDelegate == null)
                {
                    // -- Create get object data from cache delegate.
                    MethodInfo getObjectFromCacheMethod = this.GetType().GetMethod("GetObjectFromCache").
                        MakeGenericMethod(typeof(T));
                    if (getObjectFromCacheMethod != null)
                    {
                        cacheGetObjectDataDelegate = (GetObjectData<T>)Delegate.CreateDelegate(typeof(GetObjectData<T>),
                            this, getObjectFromCacheMethod);
                        objectData.ReadObjectDataFromCache = cacheGetObjectDataDelegate;
                    }
                }
            }

            return cacheGetObjectDataDelegate;
        }

        /// <summary>
        /// Clears cache.
        /// </summary>
        public void Clear()
        {
            // Removes objects and delegates for every type, so each type must register again
            // through GetObjectDataFromCacheDelegate before reads work.
            lock (cacheData)
            {
                cacheData.Clear();
            }
        }

        #region IDisposable Members

        /// <summary>
        /// Disposes this object.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        #region Implementation details

        /// <summary>
        /// Guards against decrementing the instance count twice for one instance.
        /// </summary>
        private bool disposed = false;
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    lock (level)
                    {
                        // The count never goes below zero.
                        if (level > 0)
                        {
                            level = level - 1;
                        }
                        FTrace.TraceInfo("level: {0}", "ReadOnDemandCache.Dispose", level);
                        // For example, with two instances, disposing one gives 1 and Cache stays;
                        // disposing the other gives 0 and Cache becomes null.
                        if (level == 0)
                        {
                            cache = null;
                        }
                    }
                }
                disposed = true;
            }
        }

        /// <summary>
        /// A type's objects keyed by identifier, plus the source reader and the cache delegate
        /// built for that type.
        /// </summary>
        private class CacheData : Dictionary<IIdentifier, object>
        {
            /// <summary>
            /// The source reader for the type; replaced when a new outside reader is registered.
            /// </summary>
            private Delegate readObjectDataDelegate;
            private Delegate readObjectDataFromCacheDelegate = null;

            /// <summary>
            /// Constructs read object data.
            /// </summary>
            /// <param name="readObjectDataDelegate">Read object data.</param>
            public CacheData(Delegate readObjectDataDelegate)
            {
                this.readObjectDataDelegate = readObjectDataDelegate;
            }

            /// <summary>
            /// Gets or sets read object data delegate.
            /// </summary>
            public Delegate ReadObjectData
            {
                get
                {
                    return readObjectDataDelegate;
                }
                set
                {
                    readObjectDataDelegate = value;
                }
            }

            /// <summary>
            /// Gets or sets read object data from cache delegate.
            /// </summary>
            public Delegate ReadObjectDataFromCache
            {
                get
                {
                    return readObjectDataFromCacheDelegate;
                }
                set
                {
                    readObjectDataFromCacheDelegate = value;
                }
            }

            /// <summary>
            /// Gets item with key.
            /// </summary>
            /// <param name="key">Key.</param>
            /// <returns>OK: Item with key. Error: null.</returns>
            public new object this[IIdentifier key]
            {
                get
                {
                    // Scans with Equals so identifiers that are equal but hash differently still
                    // match.
                    foreach (KeyValuePair<IIdentifier, object> pair in this)
                    {
                        if (pair.Key.Equals(key))
                        {
                            return pair.Value;
                        }
                    }

                    // Reached only when no key matches; the base Dictionary indexer then throws
                    // KeyNotFoundException.
                    return base[key];
                }
            }

            /// <summary>
            /// Determines whether cache data contains key.
            /// </summary>
            /// <param name="key">Key.</param>
            /// <returns>True or false.</returns>
            public bool ContainsKey(IIdentifier key)
            {
                // Hides the base hashing lookup with a linear scan by Equals, so cost grows with
                // the number of stored objects.
                foreach (IIdentifier id in this.Keys)
                {
                    if (id.Equals(key))
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        #endregion
		#endregion Methods
    }
}

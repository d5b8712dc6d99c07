/*
 * Holds one object of type T that is loaded lazily by its identifier. Reading ObjectData on an
 * on-demand, not yet completed instance calls Complete, which runs the GetObjectData delegate and
 * stores the result through _SetObjectData. That step applies the optional CopyObjectData
 * delegate, may adopt the loaded object's identifier, and sets IsCompleted. When a static
 * ReadOnDemandCache is live and the instance is cacheable, the GetObjectData getter swaps the raw
 * reader for the cache's delegate, so loads are shared through the cache. Changing Id to a
 * different value drops the stored object.
 */
using System;

using Symfonia.Common.Defs;
using Symfonia.Common.Defs.Tracing;

namespace PrilaDex.OnDemand
{
    /// <summary>
    /// Object data on demand.
    /// </summary>
    public class ObjectDataOnDemand<T> : DataOnDemand, IObjectDataOnDemand<T>, IReadOnDemandCacheable
    {
        private T objectData = default(T);
        private GetObjectData<T> getObjectData = null;
        private CopyObjectData<T> copyObjectData = null;
        /// <summary>
        /// Read only through IsCacheable; it decides whether the GetObjectData getter routes reads
        /// through the shared cache.
        /// </summary>
        private bool isCacheable = true;

        public ObjectDataOnDemand(IIdentifier id, bool isOnDemand, bool isCacheable)
            :base(id, isOnDemand)
        {
            this.isCacheable = isCacheable;
        }

        public ObjectDataOnDemand(IIdentifier id, bool isOnDemand)
            : this(id, isOnDemand, true)
        {
        }

        public ObjectDataOnDemand(bool isOnDemand, bool isCacheable)
            : this(CIdentifier.Empty, isOnDemand, isCacheable)
        {
        }

        public ObjectDataOnDemand(IIdentifier id)
            : this(id, false)
        {
        }

        public ObjectDataOnDemand()
            : this(CIdentifier.Empty)
        {
        }

        /// <summary>
        /// The wrapped object gets an empty id, so _SetObjectData adopts the object's own Id if it
        /// is IIdentifiable, and marks the instance completed when the object is non-null.
        /// </summary>
        public ObjectDataOnDemand(T objectData) : this()
        {
            _SetObjectData(objectData);
        }

        public ObjectDataOnDemand(IObjectDataOnDemand<T> source)
            : base(source)
        {
            // The base constructor copies the DataOnDemand state first; this then takes the
            // delegates and data.
            _CopyFrom(source);
        }

        /// <summary>
        /// Gets or sets id.
        /// </summary>
        public override IIdentifier Id
        {
            get
            {
                return base.Id;
            }
            set
            {
                // A different identifier means the stored object belongs to another record, so it
                // is dropped before the new id is set.
                if (!base.Id.Equals(value))
                {
                    objectData = default(T);
                }
                base.Id = value;
            }
        }

        /// <summary>
        /// Gets or sets is on demand.
        /// </summary>
        public override bool IsOnDemand
        {
            get
            {
                return base.IsOnDemand;
            }
            set
            {
                base.IsOnDemand = value;
                // Keeps a nested on-demand object in the same mode as its holder.
                if (objectData != null)
                {
                    IReadableOnDemand readableOnDemand = objectData as IReadableOnDemand;
                    if (readableOnDemand != null)
                    {
                        readableOnDemand.IsOnDemand = value;
                    }
                }
            }
        }

        /// <summary>
        /// Copies from other object.
        /// </summary>
        /// <param name="source">Data object to copy.</param>
        public override void CopyFrom(object source)
        {
            base.CopyFrom(source);

            // The base copy runs first; _CopyFrom then takes the delegates and the object, and
            // ignores sources that do not implement IObjectDataOnDemand<T>.
            _CopyFrom(source);
        }

        /// <summary>
        /// Completes on demand data.
        /// </summary>
        /// <returns>Result.</returns>
        public IResult Complete()
        {
            return Complete(false);
        }

        /// <summary>
        /// Completes on demand data recursively or not.
        /// </summary>
        /// <param name="recursive">Flag for recursive on demand completion.</param>
        /// <returns>Result.</returns>
        public override IResult Complete(bool recursive)
        {
            CResult result = new CResult(SCTUtility.FormatString(DataOnDemandRes.ReadData,
                new object[] { typeof(T).Name }));

            try
            {
                // Once loaded, no further read is made; callers must reset completion to force a
                // reload.
                if (IsCompleted)
                {
                    // -- Is completed so return success.
                    return result;
                }

                // With an empty id nothing is read, and the default result is returned while
                // IsCompleted stays false.
                if (!CIdentifier.IsNullOrEmpty(Id))
                {
                    if (getObjectData != null)
                    {
                        // A read through the cache's own delegate is traced by the cache itself,
                        // so this trace runs only for a direct read from the source.
                        if (Cache == null ||
                            (Cache != null && GetObjectData.Target != Cache))
                        {
                            FTrace.TraceInfo(DataOnDemandRes.ReadDataInfo,
                                "ObjectDataOnDemand<T>.Complete",
                                new object[] { Id, typeof(T).Name });
                        }
                        // -- Read object data.
                        T objectData;
                        // GetObjectData is read again here, so with a live cache the read goes
                        // through GetObjectFromCache; anything thrown during the read is caught
                        // below and added to result.
                        result.CheckAndVerify(GetObjectData(Id, out objectData));
                        // With recursive set, the loaded object finishes its own on-demand data
                        // before it is stored.
                        if (recursive)
                        {
                            IReadableOnDemand readableOnDemand = objectData as IReadableOnDemand;
                            if (readableOnDemand != null)
                            {
                                // -- Recursive update on demand data.
                                readableOnDemand.Complete(true);
                            }
                        }

                        // _SetObjectData leaves IsCompleted false for a null object; the next step
                        // still marks completion, so a null read is not repeated on every access.
                        _SetObjectData(objectData);
                        if (!IsCompleted)
                        {
                            IsCompleted = true;
                        }
                    }
                    else
                    {
                        // Without a reader only a warning is returned and IsCompleted stays false,
                        // so each later ObjectData access tries again.
                        result.Add(new NoReadObjectDataDelegateWarning(typeof(T)));
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures end up in the result instead of propagating out of Complete.
                result.Add(ex);
            }

            return result;
        }

        /// <summary>
        /// Sets new object data.
        /// </summary>
        /// <param name="newObjectData">New object data to set.</param>
        private void _SetObjectData(T newObjectData)
        {
            if (copyObjectData != null)
            {
                // The copy is what gets stored, so later changes to the caller's instance do not
                // reach it.
                objectData = copyObjectData(newObjectData);
            }
            else
            {
                objectData = newObjectData;
            }

            // -- Try to change id.
            IIdentifiable objectIdentity = newObjectData as IIdentifiable;
            if (objectIdentity != null)
            {
                // The object's id is adopted only when it equals the current one or the current
                // one is empty; for example an empty Id and an object with Id 5 give Id 5, while
                // Id 3 and an object with Id 5 keep 3.
                if (Id.Equals(objectIdentity.Id) ||
                     CIdentifier.IsNullOrEmpty(Id))
                {
                    // base.Id is set directly so the overridden setter does not clear the object
                    // just stored.
                    base.Id = objectIdentity.Id;
                }
            }

            // Storing null marks the data incomplete, so an on-demand instance reloads on next
            // access.
            IsCompleted = (objectData != null);
        }

        /// <summary>
        /// Copies from other object.
        /// </summary>
        /// <param name="source">Data object to copy.</param>
        private void _CopyFrom(object source)
        {
            IObjectDataOnDemand<T> iObject = source as IObjectDataOnDemand<T>;
            if (iObject != null)
            {
                // -- Copy get object data delegate.
                getObjectData = iObject.GetObjectData;

                // -- Copy copy object data delegate.
                copyObjectData = iObject.CopyObjectData;

                ObjectDataOnDemand<T> objectDataDemand =
                    source as ObjectDataOnDemand<T>;
                if (objectDataDemand != null)
                {
                    // -- Copy object data.
                    objectData = objectDataDemand.objectData;
                }
                else
                {
                    // Reading iObject.ObjectData can make the source load its data first.
                    _SetObjectData(iObject.ObjectData);
                }
            }
        }

        /// <summary>
        /// Gets or sets object data.
        /// </summary>
        public virtual T ObjectData
        {
            get
            {
                // Lazy load point; the result of Complete is passed to CResult.Verify.
                if (!IsCompleted && IsOnDemand)
                {
                    CResult.Verify(Complete());
                }

                return objectData;
            }
            set
            {
                _SetObjectData(value);
            }
        }

        /// <summary>
        /// Gets or sets get object data delegate.
        /// </summary>
        public GetObjectData<T> GetObjectData
        {
            get
            {
                // With a live cache and a cacheable instance, the raw reader is registered with
                // the cache for type T and the cache's delegate is returned in its place.
                if (Cache != null && IsCacheable)
                {
                    GetObjectData<T> cacheReadObjectData = null;

                    try
                    {
                        cacheReadObjectData = Cache.GetObjectDataFromCacheDelegate(getObjectData);
                    }
                    catch (ArgumentNullException ex)
                    {
                        // A null raw reader makes the cache throw; it is traced and rethrown,
                        // while Complete avoids this by checking getObjectData first.
                        FTrace.TraceError(ex.Message, "ObjectDataOnDemand<T>.GetObjectData");
                        throw;
                    }

                    // If the cache gives no delegate, reads fall back to the raw reader.
                    if (cacheReadObjectData != null)
                    {
                        return cacheReadObjectData;
                    }
                }

                return getObjectData;
            }
            set
            {
                getObjectData = value;
            }
        }

        /// <summary>
        /// Gets or sets copy object data delegate.
        /// </summary>
        public CopyObjectData<T> CopyObjectData
        {
            get
            {
                return copyObjectData;
            }
            set
            {
                copyObjectData = value;
            }
        }

        /// <summary>
        /// Gets cache.
        /// </summary>
        public IReadOnDemandCache Cache
        {
            get
            {
                // This is the static instance shared by the whole process and is null while no
                // ReadOnDemandCache is live.
                return ReadOnDemandCache.Cache;
            }
        }

        /// <summary>
        /// Gets cacheable flag.
        /// </summary>
        public virtual bool IsCacheable
        {
            get
            {
                return isCacheable;
            }
        }
    }
}

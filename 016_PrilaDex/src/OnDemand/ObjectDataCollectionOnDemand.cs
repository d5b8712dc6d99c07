using System;
using System.Globalization;
using System.Collections.Generic;

using Symfonia.Common.Defs;
using Symfonia.Common.Defs.Tracing;

namespace PrilaDex.OnDemand
{
    /// <summary>
    /// Object data collection on demand.
    /// </summary>
    public class ObjectDataCollectionOnDemand<T> : DataOnDemand, IObjectDataCollectionOnDemand<T>
    {
        private List<T> objectDataCollection = new List<T>();
        private GetCollectionOfObjectData<T> getObjectDataCollection = null;
        private CopyObjectData<T> copyObjectData = null;

        /// <summary>
        /// Ids are compared by value, so two wrappers with equal ids read the same collection.
        /// </summary>
        public ObjectDataCollectionOnDemand(IIdentifier id, bool isOnDemand)
            : base(id, isOnDemand)
        {
        }

        public ObjectDataCollectionOnDemand(bool isOnDemand)
            : this(CIdentifier.Empty, isOnDemand)
        {
        }

        public ObjectDataCollectionOnDemand(IIdentifier id)
            : this(id, false)
        {
        }

        public ObjectDataCollectionOnDemand()
            : this(CIdentifier.Empty)
        {
        }

        /// <summary>
        /// Copies the reader delegates and the current items; the data is completed again only if
        /// the base copy marks it so.
        /// </summary>
        public ObjectDataCollectionOnDemand(ObjectDataCollectionOnDemand<T> source)
            : base(source)
        {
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
            // Propagates the flag to every item already loaded so nested items read on demand
            // consistently.
            set
            {
                base.IsOnDemand = value;
                if (objectDataCollection.Count > 0)
                {
                    foreach (T objectData in objectDataCollection)
                    {
                        IReadableOnDemand readableOnDemand = objectData as IReadableOnDemand;
                        if (readableOnDemand != null)
                        {
                            readableOnDemand.IsOnDemand = value;
                        }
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
            // A completed call returns this result without errors, and so does a call with an
            // empty id, which only does nothing.
            CResult result = new CResult(SCTUtility.FormatString(DataOnDemandRes.ReadDataCollection,
                new object[] { typeof(T).Name }));

            try
            {
                if (IsCompleted)
                {
                    // -- Is completed so return success.
                    return result;
                }

                if (!CIdentifier.IsNullOrEmpty(Id))
                {
                    if (GetCollectionOfObjectData != null)
                    {
                        FTrace.TraceDebug(DataOnDemandRes.ReadDataCollectionInfo,
                            "ObjectDataCollectionOnDemand<T>.Complete",
                            new object[] { Id, typeof(T).Name });
                        // -- Read object data collection.
                        IEnumerable<T> objectDataCollection;
                        // CheckAndVerify may throw on a failed read; the catch below turns that
                        // into an error entry in the result.
                        result.CheckAndVerify(GetCollectionOfObjectData(Id, out objectDataCollection));
                        if (objectDataCollection != null)
                        {
                            // When the list was empty, the fetched items are added without
                            // duplicate checks; otherwise items already present are skipped.
                            bool isEmpty = (this.objectDataCollection.Count == 0);
                            foreach (T objectData in objectDataCollection)
                            {
                                if ((isEmpty) || (!this.objectDataCollection.Contains(objectData)))
                                {
                                    // Nested items are completed before being added, so a copy
                                    // made by CopyObjectData sees the loaded data.
                                    if (recursive)
                                    {
                                        IReadableOnDemand readableOnDemand = objectData as IReadableOnDemand;
                                        if (readableOnDemand != null)
                                        {
                                            // -- Recursive update on demand data.
                                            readableOnDemand.Complete(true);
                                        }
                                    }

                                    _AddRange(new T[] { objectData }, !isEmpty);
                                }
                            }
                        }
                        // Set even if the reader returned null, so an empty result is not fetched
                        // again.
                        IsCompleted = true;
                    }
                    else
                    {
                        // Without a reader the collection stays incomplete and every access
                        // retries Complete.
                        result.Add(new NoReadObjectDataCollectionDelegateWarning(typeof(T)));
                    }
                }
            }
            catch (Exception ex)
            {
                result.Add(ex);
            }

            return result;
        }

        /// <summary>
        /// Sets data completed.
        /// </summary>
        public void SetCompleted()
        {
            if (!IsCompleted)
            {
                IsCompleted = true;
            }
        }

        /// <summary>
        /// Adds array of data objects to collection.
        /// </summary>
        /// <param name="dataCollection">Data objects collection to add to collection.</param>
        public void AddRange(IEnumerable<T> dataCollection)
        {
            // Loads the stored items first, so the added items are checked against them and not
            // overwritten by a later load.
            if ((!IsCompleted) && (IsOnDemand))
            {
                CResult.Verify(Complete());
            }

            _AddRange(dataCollection);
        }

        /// <summary>
        /// Removes array of data objects from collection.
        /// </summary>
        /// <param name="dataCollection">Data objects collection to remove from collection.</param>
        public void RemoveRange(IEnumerable<T> dataCollection)
        {
            // Loads first so removal applies to the full collection and a later load does not
            // bring the removed items back.
            if ((!IsCompleted) && (IsOnDemand))
            {
                CResult.Verify(Complete());
            }

            _RemoveRange(dataCollection);
        }

        /// <summary>
        /// Adds array of data objects to collection.
        /// </summary>
        /// <param name="dataCollection">Data objects collection to add to collection.</param>
        private void _AddRange(IEnumerable<T> dataCollection, bool throwOnDuplicates = true)
        {
            if (dataCollection != null)
            {
                foreach (T objectData in dataCollection)
                {
                    if (objectData != null)
                    {
                        // Contains compares the item passed in, not its copy, so duplicate
                        // detection depends on T's Equals.
                        if (throwOnDuplicates && objectDataCollection.Contains(objectData))
                        {
                            throw new ArgumentException(string.Format(CultureInfo.InvariantCulture,
                                ExceptionsRes.CollectionAlreadyContainsElement, objectData.ToString()));
                        }

                        T newObjectData = objectData;
                        // When set, the list holds copies, not the caller's objects.
                        if (CopyObjectData != null)
                        {
                            newObjectData = CopyObjectData(objectData);
                        }

                        IReadableOnDemand readableOnDemand = newObjectData as IReadableOnDemand;
                        if (readableOnDemand != null)
                        {
                            readableOnDemand.IsOnDemand = IsOnDemand;
                        }

                        objectDataCollection.Add(newObjectData);
                    }
                }
            }
        }

        /// <summary>
        /// Removes array of data objects from collection.
        /// </summary>
        /// <param name="dataCollection">Data objects collection to remove from collection.</param>
        private void _RemoveRange(IEnumerable<T> dataCollection)
        {
            if (dataCollection != null)
            {
                foreach (T objectData in dataCollection)
                {
                    if (objectDataCollection.Contains(objectData))
                    {
                        objectDataCollection.Remove(objectData);
                    }
                }
            }
        }

        /// <summary>
        /// Copies from other object.
        /// </summary>
        /// <param name="source">Data object to copy.</param>
        private void _CopyFrom(object source)
        {
            IObjectDataCollectionOnDemand<T> iObject = source as IObjectDataCollectionOnDemand<T>;
            if (iObject != null)
            {
                // -- Copy get object data delegate.
                getObjectDataCollection = iObject.GetCollectionOfObjectData;

                // -- Copy copy object data delegate.
                copyObjectData = iObject.CopyObjectData;

                // -- Clear data.
                objectDataCollection.Clear();

                ObjectDataCollectionOnDemand<T> objectDataDemand =
                    source as ObjectDataCollectionOnDemand<T>;
                if (objectDataDemand != null)
                {
                    _AddRange(objectDataDemand.objectDataCollection);
                }
                else
                {
                    // Reading ObjectDataCollection from another implementation may make that
                    // source complete itself first.
                    _AddRange(iObject.ObjectDataCollection);
                }
            }
        }

        /// <summary>
        /// Gets collection.
        /// </summary>
        public IList<T> ObjectDataCollection
        {
            // Completing here can throw through Verify when the read fails.
            get
            {
                if ((!IsCompleted) && (IsOnDemand))
                {
                    CResult.Verify(Complete());
                }

                // Callers get a read-only view; changes go through Add and Remove.
                return objectDataCollection.AsReadOnly();
            }
        }

        /// <summary>
        /// Gets or sets get object data collection delegate.
        /// </summary>
        public GetCollectionOfObjectData<T> GetCollectionOfObjectData
        {
            get
            {
                return getObjectDataCollection;
            }
            set
            {
                getObjectDataCollection = value;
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
        /// Adds data object to collection.
        /// </summary>
        /// <param name="objectData">Data object to add to collection.</param>
        public void Add(T objectData)
        {
            // Null items are ignored here and in _AddRange.
            if (objectData != null)
            {
                AddRange(new T[] { objectData });
            }
        }

        /// <summary>
        /// Removes data object from collection.
        /// </summary>
        /// <param name="objectData">Data object to remove from collection.</param>
        public void Remove(T objectData)
        {
            if (objectData != null)
            {
                RemoveRange(new T[] { objectData });
            }
        }
    }
}

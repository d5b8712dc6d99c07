namespace PrilaDex.OnDemand {
    using System;
    using Symfonia.Common.Defs;
    
    
    /// <summary>
    /// Base class for simple classes, used in demand system
    /// </summary>
    public abstract class DataOnDemand : IReadableOnDemand, IIdentifiable, ICopyFrom {
        
        /// <summary>
        /// Flag of an on-demand object
        /// </summary>
        private bool isOnDemand;
        
        /// <summary>
        /// Flag of the object has been marked as complete, i.e. all of its attributes are set
        /// </summary>
        private bool isCompleted;
        
        /// <summary>
        /// Object's primary key
        /// </summary>
        private CIdentifier id = CIdentifier.Empty;
        
        /// <summary>
        /// The constructor of the object
        /// </summary>
        /// <param name="id">The identifier of the object</param>
        /// <param name="isOnDemand">The value of the on-demand flag</param>
        protected DataOnDemand(IIdentifier id, bool isOnDemand) {
            // The flag is stored as given. Only the key below can change the completed state.
            this.isOnDemand = isOnDemand;
            this._SetId(id);
        }
        
        /// <summary>
        /// A constructor that uses a copy object
        /// </summary>
        /// <param name="source">The source object</param>
        protected DataOnDemand(IReadableOnDemand source) {
            // The private copy is used because the virtual CopyFrom would run a derived override
            // before the derived constructor has set up its fields.
            this._CopyFrom(source);
        }

        /// <summary>
        /// Sets the object id
        /// </summary>
        /// <param name="newId">New object id</param>
        private void _SetId(IIdentifier newId) {
            // A null or empty key resets to Empty and clears the completed flag, since no loaded
            // data can belong to a missing key.
            if (CIdentifier.IsNullOrEmpty(newId)) {
                this.id = CIdentifier.Empty;
                isCompleted = false;
            }
            else {
                // An equal key keeps the current identifier and its completed state. Only parts it
                // still lacks are filled in below.
                if (this.id.Equals((object)newId)) {
                    // Kind is a flag set. When the current key already carries both Int and Guid
                    // there is nothing to add.
                    if (this.id.Kind != (IdentifierKind.Int | IdentifierKind.Guid)) {
                        // Existing parts are never overwritten. Example: a key holding only a
                        // Guid, given an equal key carrying the same Guid and Int 5, gains IntId 5
                        // and keeps its Guid.
                        if (((this.id.Kind & IdentifierKind.Int) != IdentifierKind.Int) 
                                    && ((newId.Kind & IdentifierKind.Int) == IdentifierKind.Int)) {
                            this.id.IntId = newId.IntId;
                        }
                        if (((this.id.Kind & IdentifierKind.Guid) != IdentifierKind.Guid) 
                                    && ((newId.Kind & IdentifierKind.Guid) == IdentifierKind.Guid)) {
                            this.id.GuidId = newId.GuidId;
                        }
                    }
                }
                else {
                    // A different key is stored as a new CIdentifier, so the in-place updates
                    // above change this object's key and not the caller's instance. The completed
                    // flag is cleared because loaded data belonged to the old key.
                    this.id = new CIdentifier(newId);
                    isCompleted = false;
                }
            }
        }
        
        /// <summary>
        /// Copies the state of a given source object.
        /// Used by the constructor, where the virtual <see cref="CopyFrom"/> is not called
        /// </summary>
        /// <param name="source">The source object</param>
        private void _CopyFrom(object source) {
            // A null source, or one not implementing IReadableOnDemand, leaves this object
            // unchanged without an error.
            IReadableOnDemand sourceObject = source as IReadableOnDemand;
            if (null != sourceObject) {
                this._SetId(sourceObject.Id);
                this.isOnDemand = sourceObject.IsOnDemand;
                // Assigned after _SetId, so the source's completed flag wins even when _SetId has
                // just cleared it for a new key.
                this.isCompleted = sourceObject.IsCompleted;
            }
        }
        
        /// <summary>
        /// The on-demand flag of the object
        /// </summary>
        public virtual bool IsOnDemand {
            get {
                return this.isOnDemand;
            }
            set {
                if ((this.isOnDemand != value)) {
                    this.isOnDemand = value;
                }
            }
        }
        
        /// <summary>
        /// The flag of the fully set object
        /// </summary>
        public virtual bool IsCompleted {
            get {
                return this.isCompleted;
            }
            // Only derived classes can set this directly. Outside code changes it only through Id
            // or CopyFrom.
            protected set {
                this.isCompleted = value;
            }
        }
        
        /// <summary>
        /// Object's primary key
        /// </summary>
        public virtual IIdentifier Id {
            get {
                return this.id;
            }
            set {
                // Assigning a different key clears IsCompleted. Assigning an equal key only fills
                // in missing parts.
                this._SetId(value);
            }
        }
        
        /// <summary>
        /// Creates a deep copy of a given source object.
        /// It is virtual because it may need to be overwritten in inheritors
        /// </summary>
        /// <param name="source">Source object</param>
        public virtual void CopyFrom(object source) {
            this._CopyFrom(source);
        }
        
        /// <summary>
        /// Completes the data of the object.
        /// </summary>
        /// <param name="recursive">If true objects in recursive links are completed</param>
        public abstract IResult Complete(bool recursive);
    }
}

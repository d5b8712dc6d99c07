// Stand-in for the persistent base classes of DevExpress.Xpo (XPBaseObject, XPCustomObject, XPLiteObject,
// XPObject): an object bound to a Session that records its changes through SetPropertyValue and is kept by
// the session's in-memory store. Its property descriptors name a reference as XPO's bindings do: "Name!" (the
// object) and "Name!Key" (its key).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DevExpress.Data.Filtering;
using DevExpress.Xpo.Metadata;

namespace DevExpress.Xpo
{
    /// <summary>
    /// Objects are tied to a session when constructed, and unless the session is materializing they
    /// are registered as new and AfterConstruction runs. Setters go through SetPropertyValue, which
    /// ignores an equal value; otherwise it updates associations through Session.LinkAssociation
    /// (skipped while loading), and OnChanged marks the object changed and raises PropertyChanged.
    /// Values without a backing field, and association collections, are kept in one dictionary that
    /// is created on first write. Collections are stored under the property name prefixed with a
    /// NUL character, which keeps them apart from a value of the same name. The type description
    /// provider adds "Name!" and "Name!Key" descriptors for each property whose type derives from
    /// XPBaseObject, and setting a key looks the object up in its session.
    /// </summary>
    public interface IXPObject { }

    [NonPersistent]
    /// <summary>The base of the persistent objects: what every persistent object can do.</summary>
    public abstract class PersistentBase
    {
        /// <summary>Reads the object's values again from the data store.</summary>
        public abstract void Reload();
    }

    [TypeDescriptionProvider(typeof(XPObjectDescriptionProvider))]
    public abstract class XPBaseObject : PersistentBase, IXPObject, INotifyPropertyChanged
    {
        Session session;
        internal bool loading, isNew, isDeleted;
        internal object storedKey;
        Dictionary<string, object> delayed;

        protected XPBaseObject() : this(XpoDefault.Session) { }

        protected XPBaseObject(Session session)
        {
            this.session = session ?? XpoDefault.Session;
            if (this.session.Materializing) return;
            isNew = true;
            this.session.RegisterNew(this);
            AfterConstruction();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        [NonPersistent, Browsable(false)] public Session Session => session;
        [NonPersistent, Browsable(false)] public virtual XPClassInfo ClassInfo => session.Dictionary.GetClassInfo(GetType());
        [NonPersistent, Browsable(false)] public bool IsLoading => loading || session.Materializing;
        [NonPersistent, Browsable(false)] public bool IsDeleted => isDeleted;
        [NonPersistent, Browsable(false)] public bool IsSaving => session.IsObjectsSaving;
        [NonPersistent, Browsable(false)] public object This => this;

        public virtual void AfterConstruction() { }
        protected virtual void OnLoaded() { }
        protected virtual void OnSaving() { }
        protected virtual void OnSaved() { }
        protected virtual void OnDeleting() { }
        protected virtual void OnDeleted() { }
        protected virtual void BeforeChangeByXPPropertyDescriptor() { }
        internal void FireLoaded() => OnLoaded();
        internal void FireSaving() => OnSaving();
        internal void FireSaved() => OnSaved();
        internal void FireDeleting() => OnDeleting();
        internal void FireDeleted() => OnDeleted();

        protected virtual void OnChanged(string propertyName, object oldValue, object newValue)
        {
            if (IsLoading) return;
            session.MarkChanged(this);
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        protected void OnChanged(string propertyName) => OnChanged(propertyName, null, null);
        protected void OnChanged() => OnChanged(string.Empty);

        protected bool SetPropertyValue<T>(string propertyName, ref T propertyValueHolder, T newValue)
        {
            if (EqualityComparer<T>.Default.Equals(propertyValueHolder, newValue)) return false;
            var old = propertyValueHolder;
            propertyValueHolder = newValue;
            if (!IsLoading) Session.LinkAssociation(this, propertyName, old, newValue);
            OnChanged(propertyName, old, newValue);
            return true;
        }
        protected bool SetPropertyValue(string propertyName, object newValue)
        {
            var old = GetDelayed(propertyName);
            if (Equals(old, newValue)) return false;
            SetDelayed(propertyName, newValue);
            if (!IsLoading) Session.LinkAssociation(this, propertyName, old, newValue);
            OnChanged(propertyName, old, newValue);
            return true;
        }
        internal void FieldChanged(string name, object oldValue, object newValue)
        {
            Session.LinkAssociation(this, name, oldValue, newValue);
            OnChanged(name, oldValue, newValue);
        }
        protected object GetPropertyValue(string propertyName) => GetDelayed(propertyName);
        protected T GetPropertyValue<T>(string propertyName) => GetDelayed(propertyName) is T t ? t : default(T);
        protected T GetDelayedPropertyValue<T>(string propertyName) => GetPropertyValue<T>(propertyName);
        protected object GetDelayedPropertyValue(string propertyName) => GetDelayed(propertyName);
        protected bool SetDelayedPropertyValue<T>(string propertyName, T newValue) => SetPropertyValue(propertyName, newValue);
        protected bool SetDelayedPropertyValue(string propertyName, object newValue) => SetPropertyValue(propertyName, newValue);

        internal object GetDelayed(string name) => delayed != null && delayed.TryGetValue(name, out var v) ? v : null;
        internal void SetDelayed(string name, object value) => (delayed ?? (delayed = new Dictionary<string, object>()))[name] = value;

        /// <summary>The association collection named by a property with an Association attribute.</summary>
        protected XPCollection<T> GetCollection<T>(string propertyName) where T : class
        {
            if (GetDelayed("\0" + propertyName) is XPCollection<T> c) return c;
            c = new XPCollection<T>(Session, this, ClassInfo.GetMember(propertyName));
            SetDelayed("\0" + propertyName, c);
            return c;
        }
        protected XPCollection GetCollection(string propertyName)
        {
            if (GetDelayed("\0" + propertyName) is XPCollection c) return c;
            var m = ClassInfo.GetMember(propertyName);
            c = new XPCollection(Session, this, m);
            SetDelayed("\0" + propertyName, c);
            return c;
        }
        protected IList<T> GetList<T>(string propertyName) where T : class => GetCollection<T>(propertyName);

        public virtual object GetMemberValue(string propertyName) => ClassInfo.GetMember(propertyName).GetValue(this);
        public virtual void SetMemberValue(string propertyName, object newValue) => ClassInfo.GetMember(propertyName).SetValue(this, newValue);

        /// <summary>Evaluates the PersistentAlias expression of the property, converted to the property's type.</summary>
        protected object EvaluateAlias(string memberName)
        {
            var m = ClassInfo.GetMember(memberName);
            var v = Evaluate(CriteriaOperator.Parse(m.AliasExpression));
            return Session.ConvertValue(v, m.MemberType);
        }
        public object Evaluate(CriteriaOperator expression) => CriteriaEvaluator.Evaluate(expression, this);
        public object Evaluate(string expression) => Evaluate(CriteriaOperator.Parse(expression));

        public virtual void Save() => Session.Save(this);
        public virtual void Delete() => Session.Delete(this);
        public override void Reload() => Session.Reload(this);
    }

    [NonPersistent, DeferredDeletion, OptimisticLocking]
    public abstract class XPCustomObject : XPBaseObject
    {
        protected XPCustomObject() { }
        protected XPCustomObject(Session session) : base(session) { }
    }

    [NonPersistent]
    public abstract class XPLiteObject : XPBaseObject
    {
        protected XPLiteObject() { }
        protected XPLiteObject(Session session) : base(session) { }
    }

    [NonPersistent]
    public abstract class XPObject : XPCustomObject
    {
        int oid = -1;
        protected XPObject() { }
        protected XPObject(Session session) : base(session) { }
        [Key(true), Persistent("OID")]
        public int Oid { get => oid; set => SetPropertyValue(nameof(Oid), ref oid, value); }
    }

    /// <summary>
    /// An object's properties, and for each reference "Name!" (the referenced object) and "Name!Key" (its
    /// key; a key set is looked up in the object's session).
    /// </summary>
    sealed class XPObjectDescriptionProvider : TypeDescriptionProvider
    {
        public XPObjectDescriptionProvider() : base(TypeDescriptor.GetProvider(typeof(object))) { }

        public override ICustomTypeDescriptor GetTypeDescriptor(Type objectType, object instance) =>
            instance is XPBaseObject ? new Descriptor(base.GetTypeDescriptor(objectType, instance)) : base.GetTypeDescriptor(objectType, instance);

        sealed class Descriptor : CustomTypeDescriptor
        {
            public Descriptor(ICustomTypeDescriptor parent) : base(parent) { }
            public override PropertyDescriptorCollection GetProperties() => WithReferences(base.GetProperties());
            public override PropertyDescriptorCollection GetProperties(Attribute[] attributes) => WithReferences(base.GetProperties(attributes));

            static PropertyDescriptorCollection WithReferences(PropertyDescriptorCollection properties)
            {
                var all = properties.Cast<PropertyDescriptor>().ToList();
                foreach (var p in all.Where(p => typeof(XPBaseObject).IsAssignableFrom(p.PropertyType)).ToList())
                    all.AddRange(new[] { new Reference(p, false), new Reference(p, true) });
                return new PropertyDescriptorCollection(all.ToArray(), true);
            }
        }

        sealed class Reference : PropertyDescriptor
        {
            readonly PropertyDescriptor property;
            readonly bool key;
            public Reference(PropertyDescriptor property, bool key) : base(property.Name + (key ? "!Key" : "!"), null) { this.property = property; this.key = key; }
            public override Type ComponentType => property.ComponentType;
            public override bool IsReadOnly => property.IsReadOnly;
            public override Type PropertyType => key ? typeof(object) : property.PropertyType;
            public override object GetValue(object component)
            {
                var value = (XPBaseObject)property.GetValue(component);
                return key ? value?.Session.GetKeyValue(value) : value;
            }
            public override void SetValue(object component, object value) =>
                property.SetValue(component, key ? ((XPBaseObject)component).Session.GetObjectByKey(property.PropertyType, value) : value);
            public override bool CanResetValue(object component) => false;
            public override void ResetValue(object component) { }
            public override bool ShouldSerializeValue(object component) => false;
        }
    }
}

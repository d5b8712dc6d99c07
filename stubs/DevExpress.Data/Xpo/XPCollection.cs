// Stand-in for DevExpress.Xpo collections (XPBaseCollection, XPCollection, XPCollection<T>) and sorting:
// a list of the session's objects that fit a criteria, or the "many" side of an association, which always
// shows the objects whose reference points at the owner (Add/Remove set or clear that reference).
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DevExpress.Data.Filtering;
using DevExpress.Xpo.DB;
using DevExpress.Xpo.Metadata;

namespace DevExpress.Xpo
{
    /// <summary>
    /// A SortingCollection evaluates each SortProperty's criteria on every object and chains
    /// OrderBy or ThenBy, comparing with CriteriaEvaluator.Compare. A plain collection loads once
    /// through Session.Select with its criteria and sorting. An association collection rebuilds its
    /// list, whenever Session.Version has moved, from the session's objects whose back reference is
    /// the owner. Each read of View then applies Filter and Sorting to a copy of the list. In an
    /// association, Add and Remove set or clear that reference on the object instead of editing the
    /// list. Each change raises CollectionChanged and ListChanged, and ListChanged always carries
    /// index -1. The constructors that copy objects turn loading off and fill the collection with
    /// the given objects.
    /// </summary>
    public class SortProperty
    {
        public SortProperty() { }
        public SortProperty(string propertyName, SortingDirection direction) : this(CriteriaOperator.Parse(propertyName), direction) { }
        public SortProperty(CriteriaOperator property, SortingDirection direction) { Property = property; Direction = direction; }
        public CriteriaOperator Property { get; set; }
        public string PropertyName { get => Property?.ToString(); set => Property = CriteriaOperator.Parse(value); }
        public SortingDirection Direction { get; set; }
    }

    public class SortingCollection : List<SortProperty>
    {
        public SortingCollection() { }
        public SortingCollection(params SortProperty[] sortProperties) : base(sortProperties ?? new SortProperty[0]) { }
        public SortingCollection(object owner, params SortProperty[] sortProperties) : this(sortProperties) { }

        internal IEnumerable<object> Apply(IEnumerable<object> items)
        {
            IOrderedEnumerable<object> q = null;
            foreach (var s in this)
            {
                var cmp = Comparer<object>.Create(CriteriaEvaluator.Compare);
                Func<object, object> key = o => CriteriaEvaluator.Evaluate(s.Property, o);
                q = q == null
                    ? (s.Direction == SortingDirection.Ascending ? items.OrderBy(key, cmp) : items.OrderByDescending(key, cmp))
                    : (s.Direction == SortingDirection.Ascending ? q.ThenBy(key, cmp) : q.ThenByDescending(key, cmp));
            }
            return q ?? items;
        }
    }

    public abstract class XPBaseCollection : IBindingList, ITypedList, IDisposable
    {
        readonly XPBaseObject owner;
        readonly XPMemberInfo back;
        XPClassInfo classInfo;
        List<object> items;
        int version = -1;
        CriteriaOperator criteria;
        SortingCollection sorting = new SortingCollection();

        protected XPBaseCollection(Session session, XPClassInfo classInfo, CriteriaOperator criteria, SortProperty[] sortProperties)
        {
            Session = session ?? XpoDefault.Session;
            this.classInfo = classInfo;
            this.criteria = criteria;
            if (sortProperties != null) sorting.AddRange(sortProperties);
        }

        internal XPBaseCollection(Session session, XPBaseObject owner, XPMemberInfo collectionMember)
            : this(session, session.Dictionary.GetClassInfo(collectionMember.CollectionElementType), null, null)
        {
            this.owner = owner;
            back = collectionMember.GetAssociatedMember() ?? throw new InvalidOperationException("No reference with the association '" + collectionMember.AssociationName + "' for " + collectionMember.Name);
        }

        public Session Session { get; }
        public XPClassInfo ObjectClassInfo => classInfo;
        public XPClassInfo GetObjectClassInfo() => classInfo;
        public Type ObjectType => classInfo?.ClassType;
        public PersistentCriteriaEvaluationBehavior CriteriaEvaluationBehavior { get; set; } = PersistentCriteriaEvaluationBehavior.InTransaction;
        public CriteriaOperator Criteria { get => criteria; set { criteria = value; Reload(); } }
        public CriteriaOperator Filter { get; set; }
        public SortingCollection Sorting { get => sorting; set => sorting = value ?? new SortingCollection(); }
        internal bool LoadingEnabled { get; set; } = true;
        public bool DeleteObjectOnRemove { get; set; }
        public bool IsLoaded => items != null;
        public string DisplayableProperties { get; set; }
        public event XPCollectionChangedEventHandler CollectionChanged;
        public event ListChangedEventHandler ListChanged;

        /// <summary>The objects shown: loaded once (or, for an association, again after each change), then Filter applied.</summary>
        internal List<object> View
        {
            get
            {
                if (owner != null)
                {
                    if (version != Session.Version || items == null)
                    {
                        items = Session.Objects(classInfo, PersistentCriteriaEvaluationBehavior.InTransaction, true).Where(o => ReferenceEquals(back.GetValue(o), owner) && CriteriaEvaluator.Fit(criteria, o)).ToList();
                        version = Session.Version;
                    }
                }
                else if (items == null)
                    items = LoadingEnabled && classInfo != null ? Session.Select(classInfo, criteria, sorting, 0, 0, CriteriaEvaluationBehavior).ToList() : new List<object>();
                if (ReferenceEquals(Filter, null) && sorting.Count == 0) return items;
                return sorting.Apply(items.Where(o => CriteriaEvaluator.Fit(Filter, o))).ToList();
            }
        }

        public void Load() { var _ = View; }
        public void Reload() { items = null; version = -1; Changed(XPCollectionChangedType.AfterAdd, null, ListChangedType.Reset); }
        public object BaseIndexer(int index) => View[index];
        public int Count => View.Count;
        public IEnumerator GetEnumerator() => View.ToList().GetEnumerator();

        public int BaseAdd(object newObject)
        {
            if (owner != null) back.SetValue(newObject, owner);
            else { var _ = View; if (!items.Contains(newObject)) items.Add(newObject); }
            Changed(XPCollectionChangedType.AfterAdd, newObject, ListChangedType.ItemAdded);
            return View.IndexOf(newObject);
        }
        public bool BaseRemove(object theObject)
        {
            bool had = View.Contains(theObject);
            if (owner != null) { if (had) back.SetValue(theObject, null); }
            else items.Remove(theObject);
            if (had && DeleteObjectOnRemove) Session.Delete(theObject);
            if (had) Changed(XPCollectionChangedType.AfterRemove, theObject, ListChangedType.ItemDeleted);
            return had;
        }
        public void BaseAddRange(ICollection objects) { foreach (var o in objects.Cast<object>().ToList()) BaseAdd(o); }

        void Changed(XPCollectionChangedType type, object obj, ListChangedType lt)
        {
            CollectionChanged?.Invoke(this, new XPCollectionChangedEventArgs(type, obj));
            ListChanged?.Invoke(this, new ListChangedEventArgs(lt, -1));
        }

        int IList.Add(object value) => BaseAdd(value);
        void IList.Clear() { foreach (var o in View.ToList()) BaseRemove(o); }
        bool IList.Contains(object value) => View.Contains(value);
        int IList.IndexOf(object value) => View.IndexOf(value);
        void IList.Insert(int index, object value) => BaseAdd(value);
        void IList.Remove(object value) => BaseRemove(value);
        void IList.RemoveAt(int index) => BaseRemove(View[index]);
        bool IList.IsFixedSize => false;
        bool IList.IsReadOnly => false;
        object IList.this[int index] { get => View[index]; set => throw new NotSupportedException(); }
        void ICollection.CopyTo(Array array, int index) => ((ICollection)View).CopyTo(array, index);
        object ICollection.SyncRoot => this;
        bool ICollection.IsSynchronized => false;

        /// <summary>A grid's new row: a new object of the collection's class in its session (linked to the owner of an association).</summary>
        public object AddNew()
        {
            var o = classInfo.CreateNewObject(Session);
            BaseAdd(o);
            return o;
        }
        public bool AllowNew => classInfo != null;
        bool IBindingList.AllowEdit => true;
        bool IBindingList.AllowRemove => true;
        bool IBindingList.SupportsChangeNotification => true;
        bool IBindingList.SupportsSearching => false;
        bool IBindingList.SupportsSorting => false;
        bool IBindingList.IsSorted => false;
        PropertyDescriptor IBindingList.SortProperty => null;
        ListSortDirection IBindingList.SortDirection => ListSortDirection.Ascending;
        void IBindingList.AddIndex(PropertyDescriptor property) { }
        void IBindingList.RemoveIndex(PropertyDescriptor property) { }
        void IBindingList.ApplySort(PropertyDescriptor property, ListSortDirection direction) => throw new NotSupportedException();
        void IBindingList.RemoveSort() => throw new NotSupportedException();
        int IBindingList.Find(PropertyDescriptor property, object key) => View.FindIndex(o => Equals(property.GetValue(o), key));

        /// <summary>The columns a grid shows: a class built at run time lists its members, a CLR class its properties.</summary>
        public PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors) =>
            classInfo == null ? new PropertyDescriptorCollection(null)
            : classInfo.IsDynamic ? new PropertyDescriptorCollection(classInfo.Members.Select(m => (PropertyDescriptor)new XPMemberDescriptor(m)).ToArray())
            : TypeDescriptor.GetProperties(classInfo.ClassType);
        public string GetListName(PropertyDescriptor[] listAccessors) => classInfo?.FullName ?? "";

        public virtual void Dispose() { items = null; }
    }

    public class XPCollection : XPBaseCollection
    {
        public XPCollection() : this(XpoDefault.Session, (XPClassInfo)null, (CriteriaOperator)null) { }
        public XPCollection(Session session, Type objType) : this(session, objType, (CriteriaOperator)null) { }
        public XPCollection(Session session, Type objType, CriteriaOperator theCriteria, params SortProperty[] sortProperties)
            : base(session, (session ?? XpoDefault.Session).GetClassInfo(objType), theCriteria, sortProperties) { }
        public XPCollection(Session session, XPClassInfo objectClassInfo) : this(session, objectClassInfo, (CriteriaOperator)null) { }
        public XPCollection(Session session, XPClassInfo objectClassInfo, CriteriaOperator theCriteria, params SortProperty[] sortProperties)
            : base(session, objectClassInfo, theCriteria, sortProperties) { }
        public XPCollection(Type objType) : this(XpoDefault.Session, objType) { }
        internal XPCollection(Session session, XPBaseObject owner, XPMemberInfo member) : base(session, owner, member) { }
        /// <summary>A collection holding the given objects (no loading of its own).</summary>
        public XPCollection(Session session, XPClassInfo objectClassInfo, IEnumerable originalCollection) : base(session, objectClassInfo, null, null)
        { LoadingEnabled = false; foreach (var o in originalCollection) BaseAdd(o); }
        /// <summary>A collection holding the objects of the original that fit the filter.</summary>
        public XPCollection(XPBaseCollection originalCollection, CriteriaOperator copyFilter)
            : this(originalCollection.Session, originalCollection.ObjectClassInfo, originalCollection.Cast<object>().Where(o => CriteriaEvaluator.Fit(copyFilter, o)).ToList()) { }

        public object this[int index] => BaseIndexer(index);
        public int Add(object newObject) => BaseAdd(newObject);
        public void AddRange(ICollection objects) => BaseAddRange(objects);
        public void Remove(object theObject) => BaseRemove(theObject);
        public int IndexOf(object theObject) => ((IList)this).IndexOf(theObject);
        public bool Contains(object theObject) => ((IList)this).Contains(theObject);
    }

    public class XPCollection<T> : XPBaseCollection, IList<T> where T : class
    {
        public XPCollection() : this(XpoDefault.Session) { }
        public XPCollection(Session session) : this(session, (CriteriaOperator)null) { }
        public XPCollection(Session session, CriteriaOperator theCriteria, params SortProperty[] sortProperties)
            : base(session, (session ?? XpoDefault.Session).GetClassInfo(typeof(T)), theCriteria, sortProperties) { }
        public XPCollection(PersistentCriteriaEvaluationBehavior criteriaEvaluationBehavior, Session session, CriteriaOperator condition)
            : this(session, condition) { CriteriaEvaluationBehavior = criteriaEvaluationBehavior; }
        public XPCollection(Session session, IEnumerable<T> originalCollection, CriteriaOperator copyFilter = null)
            : this(session) { LoadingEnabled = false; foreach (var o in originalCollection) if (CriteriaEvaluator.Fit(copyFilter, o)) BaseAdd(o); }
        internal XPCollection(Session session, XPBaseObject owner, XPMemberInfo member) : base(session, owner, member) { }
        public XPCollection(XPBaseCollection originalCollection, CriteriaOperator copyFilter)
            : this(originalCollection.Session, originalCollection.Cast<T>(), copyFilter) { }

        public T GetObject(int index) => this[index];
        public T this[int index] { get => (T)BaseIndexer(index); set => throw new NotSupportedException(); }
        public void Add(T newObject) => BaseAdd(newObject);
        public void AddRange(IEnumerable<T> objects) { foreach (var o in objects.ToList()) BaseAdd(o); }
        public bool Remove(T theObject) => BaseRemove(theObject);
        public int IndexOf(T theObject) => ((IList)this).IndexOf(theObject);
        public bool Contains(T theObject) => ((IList)this).Contains(theObject);
        public void Insert(int index, T item) => BaseAdd(item);
        public void RemoveAt(int index) => BaseRemove(BaseIndexer(index));
        public void Clear() => ((IList)this).Clear();
        public void CopyTo(T[] array, int arrayIndex) => ((ICollection)this).CopyTo(array, arrayIndex);
        bool ICollection<T>.IsReadOnly => false;
        public new IEnumerator<T> GetEnumerator() => View.Cast<T>().ToList().GetEnumerator();
        IEnumerator<T> IEnumerable<T>.GetEnumerator() => GetEnumerator();
        /// <summary>The collection's objects in their order.</summary>
        public IList<T> Objects => this.ToList();
        /// <summary>A collection of the given objects (another collection's), kept apart from the data store.</summary>
        public XPCollection(Session session, IEnumerable originalCollection) : this(session, originalCollection.Cast<T>()) { }
    }

    public enum XPCollectionChangedType { BeforeAdd, AfterAdd, BeforeRemove, AfterRemove }
    public delegate void XPCollectionChangedEventHandler(object sender, XPCollectionChangedEventArgs e);
    public class XPCollectionChangedEventArgs : EventArgs
    {
        public XPCollectionChangedEventArgs(XPCollectionChangedType type, object obj) { CollectionChangedType = type; ChangedObject = obj; }
        public XPCollectionChangedType CollectionChangedType { get; }
        public object ChangedObject { get; }
    }
}

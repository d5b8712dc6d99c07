// Stand-in for DevExpress.Xpo XPDataView and XPServerCollectionSource: a bindable list of rows from a raw
// SQL result (named columns declared with AddProperty, rows mapped by position), and a grid data source
// over a class's objects that fit a criteria.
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
    public class DataViewProperty
    {
        public DataViewProperty(string name, Type valueType) { Name = name; ValueType = valueType; }
        public string Name { get; }
        public Type ValueType { get; }
    }

    public class DataViewRecord
    {
        readonly XPDataView view;
        internal readonly object[] Values;
        internal DataViewRecord(XPDataView view, object[] values) { this.view = view; Values = values; }
        public object this[int index] => index < Values.Length ? Values[index] : null;
        public object this[string name] => this[view.Properties.FindIndex(p => p.Name == name)];
    }

    public class XPDataView : IList, ITypedList
    {
        readonly List<DataViewRecord> rows = new List<DataViewRecord>();
        public XPDataView() { }
        public List<DataViewProperty> Properties { get; } = new List<DataViewProperty>();

        public DataViewProperty AddProperty(string name, Type valueType)
        {
            var p = new DataViewProperty(name, valueType);
            Properties.Add(p);
            return p;
        }

        public void LoadData(SelectedData data)
        {
            rows.Clear();
            if (data?.ResultSet == null || data.ResultSet.Length == 0) return;
            foreach (var r in data.ResultSet[0].Rows)
                rows.Add(new DataViewRecord(this, r.Values));
        }

        public int Count => rows.Count;
        public object this[int index] { get => rows[index]; set => throw new NotSupportedException(); }
        public IEnumerator GetEnumerator() => rows.ToList().GetEnumerator();
        public bool Contains(object value) => rows.Contains(value as DataViewRecord);
        public int IndexOf(object value) => rows.IndexOf(value as DataViewRecord);
        int IList.Add(object value) => throw new NotSupportedException();
        void IList.Clear() => rows.Clear();
        void IList.Insert(int index, object value) => throw new NotSupportedException();
        void IList.Remove(object value) => rows.Remove(value as DataViewRecord);
        void IList.RemoveAt(int index) => rows.RemoveAt(index);
        bool IList.IsFixedSize => false;
        bool IList.IsReadOnly => true;
        void ICollection.CopyTo(Array array, int index) => ((ICollection)rows).CopyTo(array, index);
        object ICollection.SyncRoot => this;
        bool ICollection.IsSynchronized => false;

        public string GetListName(PropertyDescriptor[] listAccessors) => "";
        public PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors) =>
            new PropertyDescriptorCollection(Properties.Select((p, i) => (PropertyDescriptor)new Column(p, i)).ToArray());

        sealed class Column : PropertyDescriptor
        {
            readonly DataViewProperty p; readonly int index;
            public Column(DataViewProperty p, int index) : base(p.Name, null) { this.p = p; this.index = index; }
            public override Type ComponentType => typeof(DataViewRecord);
            public override bool IsReadOnly => true;
            public override Type PropertyType => p.ValueType;
            public override object GetValue(object component) => ((DataViewRecord)component)[index];
            public override void SetValue(object component, object value) => throw new NotSupportedException();
            public override bool CanResetValue(object component) => false;
            public override void ResetValue(object component) { }
            public override bool ShouldSerializeValue(object component) => false;
        }
    }

    public class XPServerCollectionSource : IListSource
    {
        public XPServerCollectionSource(Session session, XPClassInfo objectClassInfo, CriteriaOperator fixedFilterCriteria)
        { Session = session; ObjectClassInfo = objectClassInfo; FixedFilterCriteria = fixedFilterCriteria; }
        public XPServerCollectionSource(Session session, Type objectType, CriteriaOperator fixedFilterCriteria)
            : this(session, session.GetClassInfo(objectType), fixedFilterCriteria) { }
        public Session Session { get; }
        public XPClassInfo ObjectClassInfo { get; }
        public CriteriaOperator FixedFilterCriteria { get; set; }
        public bool ContainsListCollection => false;
        /// <summary>
        /// Each call builds a new XPCollection of the class's objects that fit the fixed criteria.
        /// The library's source works in server mode instead: there the database sorts, filters and
        /// pages the rows as the grid shows them.
        /// </summary>
        public IList GetList() => new XPCollection(Session, ObjectClassInfo, FixedFilterCriteria);
    }
}

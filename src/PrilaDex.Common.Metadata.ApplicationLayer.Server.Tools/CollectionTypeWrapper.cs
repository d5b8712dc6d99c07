using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using PrilaDex.Common.Metadata.API.Services;

namespace PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools
{
    /// <summary>A list field: each item is a DTO of ItemType written as an element named ItemName.</summary>
    public class CollectionTypeWrapper : TypeWrapper, ICollectionTypeWrapper
    {
        private readonly List<IComplexTypeWrapper> items = new List<IComplexTypeWrapper>();
        private bool hasElement;
        private bool listChanged;

        public string ItemName { get; set; }

        public Type ItemType { get; set; }

        public int Count
        {
            get { return items.Count; }
        }

        public override bool IsChanged
        {
            get { return listChanged || items.Any(i => i.IsChanged); }
        }

        public T Get<T>(int index) where T : class, IComplexTypeWrapper
        {
            return (T)items[index];
        }

        public IEnumerable<T> GetAll<T>() where T : class, IComplexTypeWrapper
        {
            return items.OfType<T>();
        }

        public void Add(IComplexTypeWrapper item)
        {
            Attach(item);
            items.Add(item);
            Renumber();
            listChanged = true;
        }

        public bool Remove(IComplexTypeWrapper item)
        {
            var removed = items.Remove(item);
            if (removed)
            {
                Renumber();
                listChanged = true;
            }
            return removed;
        }

        public void RemoveAt(int index)
        {
            items.RemoveAt(index);
            Renumber();
            listChanged = true;
        }

        public void Clear()
        {
            listChanged |= items.Count > 0;
            items.Clear();
        }

        public IList<T> GetItems<T>(params string[] props) where T : LightDataRow, new()
        {
            var rows = new List<T>();
            foreach (var item in items)
            {
                var row = new T();
                var names = props != null && props.Length > 0
                    ? props
                    : typeof(T).GetProperties().Where(p => p.CanWrite).Select(p => p.Name).ToArray();
                foreach (var name in names)
                {
                    var field = item.GetField(name);
                    var valueProperty = field?.GetType().GetProperty("ObjectValue");
                    if (valueProperty != null)
                        row.SetValue(name, valueProperty.GetValue(field, null));
                }
                rows.Add(row);
            }
            return rows;
        }

        public override void ReadXml(XElement element)
        {
            hasElement = element != null;
            listChanged = false;
            ReadUIFlags(element);
            items.Clear();
            if (element == null || ItemType == null)
                return;
            foreach (var child in element.Elements(ItemName ?? ItemType.Name))
            {
                var item = (IComplexTypeWrapper)Activator.CreateInstance(ItemType);
                Attach(item);
                item.ReadXml(child);
                items.Add(item);
            }
            Renumber();
        }

        public override XElement WriteXml(bool addNewProperties)
        {
            if (!hasElement && !addNewProperties && !IsChanged)
                return null;
            var element = new XElement(ElementName);
            foreach (var item in items)
            {
                var written = item.WriteXml(true);
                if (written != null)
                    element.Add(written);
            }
            WriteUIFlags(element);
            return element;
        }

        public override void AcceptChanges()
        {
            listChanged = false;
            foreach (var item in items)
                item.AcceptChanges();
        }

        public IEnumerator GetEnumerator()
        {
            return items.GetEnumerator();
        }

        private void Attach(IComplexTypeWrapper item)
        {
            item.ElementName = ItemName ?? item.ElementName;
            item.Parent = this;
            if (item is ComplexTypeWrapper complex && Parent is ComplexTypeWrapper owner)
                complex.MetadataDTOFactory = owner.MetadataDTOFactory;
        }

        private void Renumber()
        {
            for (int i = 0; i < items.Count; i++)
                if (items[i] is TypeWrapper wrapper)
                    wrapper.Index = i + 1;
        }
    }
}

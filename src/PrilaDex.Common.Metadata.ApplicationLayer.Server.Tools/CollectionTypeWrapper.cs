/*
 * Wraps a list element in the form data and offers two ways to work on its items. Bound DTOs (Get,
 * AddNew, Remove) are addressed by position. LightDataRow copies (GetItems, SetItem, AddItem) are
 * filled from, and written back to, the item's child elements by reflection over public
 * properties. Each read re-selects the child elements named ItemName, so positions follow the
 * current XML; writes edit the XML and then report through MetadataService.MarkChanged or
 * MarkModified. DTOs carry a 1-based Index, rows a 0-based _Index. AddItemToList and
 * RemoveItemsFromList also run the list's CRUD operation on the full form data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Enums;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.API.Tools;

namespace PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools
{
    /// <summary>
    /// A list field: its element holds one element named ItemName per item. Items are read as DTOs
    /// of ItemType (views on the item element) or as flat rows whose properties are the item's fields.
    /// </summary>
    public class CollectionTypeWrapper : TypeWrapper, ICollectionTypeWrapper
    {
        /// <summary>
        /// Local name of each item element; binding also copies it into a DTO's ElementName.
        /// </summary>
        public string ItemName { get; set; }

        public Type ItemType { get; set; }

        /// <summary>
        /// Same value as ItemName under a second name.
        /// </summary>
        public string collectionElementName
        {
            get { return ItemName; }
        }

        public bool AreEqual(ICollectionTypeWrapper other, params string[] props)
        {
            // Items are compared by position, so the same items in another order are unequal.
            var mine = ItemElements();
            var theirs = (other as CollectionTypeWrapper)?.ItemElements();
            // A null other, or one that is not a CollectionTypeWrapper, is unequal, as is any
            // difference in item count.
            if (theirs == null || mine.Count != theirs.Count)
                return false;
            for (int i = 0; i < mine.Count; i++)
            {
                // Without props, the compared names are the union of both items' child names, so a
                // field present on only one side is still checked.
                var names = props != null && props.Length > 0
                    ? props
                    : mine[i].Elements().Select(e => e.Name.LocalName).Union(theirs[i].Elements().Select(e => e.Name.LocalName)).ToArray();
                // A missing field and an empty one both read as an empty string and therefore
                // count as equal.
                if (names.Any(n => ((string)mine[i].Element(n) ?? string.Empty) != ((string)theirs[i].Element(n) ?? string.Empty)))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Recounted from the XML on each access.
        /// </summary>
        public int Count
        {
            get { return ItemElements().Count; }
        }

        public T Get<T>(int index) where T : class, IComplexTypeWrapper, new()
        {
            // The index is 0-based and checked against the current item count.
            if (index < 0 || index >= Count)
                throw new ArgumentOutOfRangeException(nameof(index));
            return Bind(new T(), index);
        }

        public T AddNew<T>(object initialData = null) where T : class, IComplexTypeWrapper, new()
        {
            var element = new XElement(ItemName);
            // initialData may be an XElement or anything GetXDocument can read. The children of
            // its root become the new item's fields.
            var initial = initialData.GetXDocumentRoot();
            if (initial != null)
                element.Add(initial.Nodes());
            GetElement(true).Add(element);
            MetadataService.MarkChanged();
            // Count - 1 is the 0-based position of the item just appended. For example, it is 3
            // after a fourth item is added.
            return Bind(new T(), Count - 1);
        }

        public void Add(IComplexTypeWrapper item)
        {
            // The list receives a copy of the item's fields; the passed item itself is not bound
            // to this list.
            GetElement(true).Add(ItemElementOf(item));
            MetadataService.MarkChanged();
        }

        public void Insert(int index, IComplexTypeWrapper item)
        {
            var items = ItemElements();
            // An index at or beyond the end appends. Otherwise the new item goes in front of the
            // one at that index and takes its position.
            if (index >= items.Count)
                GetElement(true).Add(ItemElementOf(item));
            else
                items[index].AddBeforeSelf(ItemElementOf(item));
            MetadataService.MarkChanged();
        }

        public bool Remove(IComplexTypeWrapper item)
        {
            // A DTO's Index is 1-based. An item that is not a TypeWrapper gets 0 and is rejected
            // below.
            var index = (item as TypeWrapper)?.Index ?? 0;
            // Only an item bound to this list with an Index inside the current count is removed;
            // the 1-based Index becomes the 0-based position.
            if (item == null || item.Parent != this || index < 1 || index > Count)
                return false;
            RemoveAt(index - 1);
            return true;
        }

        public void RemoveAt(int index)
        {
            // An index outside the list throws from the list indexer.
            ItemElements()[index].Remove();
            MetadataService.MarkChanged();
        }

        public void Delete(int index)
        {
            RemoveAt(index);
        }

        public void DeleteAll()
        {
            // ItemElements returns a separate list, so elements can be removed while iterating.
            // MarkChanged runs even when the list was already empty.
            foreach (var element in ItemElements())
                element.Remove();
            MetadataService.MarkChanged();
        }

        /// <summary>
        /// Appends an empty item and runs the AddItemToList operation of the list on the form data, as a grid
        /// does when the user adds a row; returns the result and the XPath of the new item.
        /// </summary>
        public (OperationResult result, string itemXPath) AddItemToList(ExecuteOperationArgs operationArgs)
        {
            // The empty item is added before the operation runs, so the operation sees it in the
            // form data.
            GetElement(true).Add(new XElement(ItemName));
            MetadataService.MarkChanged();
            // XPath positions are 1-based and Count already includes the new item. With two items
            // before the add, the path ends in [3].
            var itemXPath = XPath + "/" + ItemName + "[" + Count + "]";
            return (RunListOperation(CRUDOperations.AddItemToList, operationArgs), itemXPath);
        }

        /// <summary>Removes the item at the index and runs the RemoveItemsFromList operation of the list on the form data.</summary>
        public OperationResult RemoveItemsFromList(int index, ExecuteOperationArgs operationArgs)
        {
            // The item is gone before the operation runs, so the operation sees the list without
            // it.
            RemoveAt(index);
            return RunListOperation(CRUDOperations.RemoveItemsFromList, operationArgs);
        }

        private OperationResult RunListOperation(string operationName, ExecuteOperationArgs operationArgs)
        {
            var service = MetadataService;
            // Cloning keeps the caller's arguments unchanged; with none given, a fresh set is
            // used.
            var args = operationArgs?.Clone() ?? new ExecuteOperationArgs();
            args.DataXPath = XPath;
            args.OperationName = operationName;
            // The whole form data is sent, with DataXPath pointing at this list.
            args.Data = service.GetXmlData();
            // Without an operations service, the XML change made by the caller stays and a result
            // built from the arguments alone is returned.
            if (service.DataOperationsService == null)
                return new OperationResult(args);
            var result = service.DataOperationsService.ExecuteOperation(args);
            // Only a result without errors replaces the form data. Otherwise the local change made
            // before the call remains in place.
            if (result != null && !result.HasErrors)
                service.SetXmlData(result.ResultData);
            return result;
        }

        /// <summary>Moves the item so that it stands at toIndex; false (nothing moved) when either index is outside the list.</summary>
        public bool Move(int fromIndex, int toIndex)
        {
            var items = ItemElements();
            // Both indexes are 0-based and must name existing items; toIndex is the item's final
            // position.
            if (fromIndex < 0 || fromIndex >= items.Count || toIndex < 0 || toIndex >= items.Count)
                return false;
            var moved = items[fromIndex];
            moved.Remove();
            // The local list is kept in step with the XML, so toIndex is measured without the
            // moved item. For [A,B,C], Move(0,2) leaves [B,C]; toIndex 2 equals the count, so A is
            // appended to give [B,C,A]. Move(2,0) puts C before A, giving [C,A,B].
            items.RemoveAt(fromIndex);
            if (toIndex >= items.Count)
                GetElement(true).Add(moved);
            else
                items[toIndex].AddBeforeSelf(moved);
            MetadataService.MarkChanged();
            return true;
        }

        /// <summary>
        /// Each item becomes a T through ReadItem, with its 0-based position; props limit which
        /// fields are read.
        /// </summary>
        public IList<T> GetItems<T>(params string[] props)
        {
            var items = ItemElements();
            var rows = new List<T>(items.Count);
            for (int i = 0; i < items.Count; i++)
                rows.Add(ReadItem<T>(items[i], i, props));
            return rows;
        }

        public T GetItem<T>(int index, params string[] targetProps)
        {
            // There is no range check here; an index outside the list throws from the list
            // indexer.
            return ReadItem<T>(ItemElements()[index], index, targetProps);
        }

        /// <summary>Writes the row's values into the item at the row's _Index.</summary>
        public void SetItem(LightDataRow row, params string[] props)
        {
            // The row's 0-based _Index picks the item, while MarkModified gets the 1-based XPath:
            // _Index 0 gives [1].
            WriteRow(ItemElements()[row._Index], row, props);
            MetadataService.MarkModified(XPath + "/" + ItemName + "[" + (row._Index + 1) + "]");
        }

        /// <summary>Writes back the rows marked _Modified.</summary>
        public void SetItems(IEnumerable<LightDataRow> rows, params string[] props)
        {
            // Rows without _Modified are skipped, and the flag is left as it was.
            foreach (var row in rows.Where(r => r._Modified))
                SetItem(row, props);
        }

        /// <summary>
        /// Adds an item with the row's values at the row's _Index (the callers insert a row so), after the last
        /// item when that index is not in the list (a new row's -1); the row gets the item's index.
        /// </summary>
        public void AddItem(LightDataRow row, params string[] targetProps)
        {
            var element = new XElement(ItemName);
            var items = ItemElements();
            // An in-range _Index inserts before the item there, so the new item takes that index
            // and _Index stays correct.
            if (row._Index >= 0 && row._Index < items.Count)
                items[row._Index].AddBeforeSelf(element);
            else
            {
                GetElement(true).Add(element);
                // The count taken before the append equals the new item's 0-based index: with 4
                // items, _Index becomes 4.
                row._Index = items.Count;
            }
            // Links the row to this list. WriteRow then fills the fields and marks the data
            // changed.
            row.sourceList = this;
            WriteRow(element, row, targetProps);
        }

        public void AddItems(IEnumerable<LightDataRow> rows, params string[] props)
        {
            foreach (var row in rows)
                AddItem(row, props);
        }

        public void AddItem<TLight, TItem>(TLight row, params string[] targetProps) where TLight : LightDataRow where TItem : class, IComplexTypeWrapper, new()
        {
            // When no ItemName is set, a fresh TItem supplies its element name before the first
            // add.
            if (string.IsNullOrEmpty(ItemName))
                ItemName = new TItem().ElementName;
            AddItem(row, targetProps);
        }

        public void AddItems<TLight, TItem>(IEnumerable<TLight> rows, params string[] props) where TLight : LightDataRow where TItem : class, IComplexTypeWrapper, new()
        {
            foreach (var row in rows)
                AddItem<TLight, TItem>(row, props);
        }

        public void SetItem<T>(T row, params string[] props) where T : LightDataRow
        {
            SetItem((LightDataRow)row, props);
        }

        public void SetItems<T>(IEnumerable<T> rows, params string[] props) where T : LightDataRow
        {
            SetItems(rows.Cast<LightDataRow>(), props);
        }

        /// <summary>The item holding the field at fieldPath (e.g. ".../DocumentPositions/DocumentPosition[3]/Quantity").</summary>
        public T GetRowByPath<T>(string fieldPath) where T : class, IComplexTypeWrapper, new()
        {
            // GetRowIndexByPath gives -1 when nothing matches; a matched index goes to Get, which
            // checks the range again.
            var index = GetRowIndexByPath(fieldPath);
            return index < 0 ? null : Get<T>(index.Value);
        }

        /// <summary>The 0-based index of the item holding the field at fieldPath, or -1.</summary>
        public int? GetRowIndexByPath(string fieldPath)
        {
            // The list's normalized XPath followed by the item name is looked for anywhere in
            // fieldPath, using ordinal matching.
            var own = DataAndUIMetadataWrapper.Normalize(XPath) + "/" + ItemName;
            var path = fieldPath ?? string.Empty;
            var start = path.IndexOf(own, StringComparison.Ordinal);
            if (start < 0)
                return -1;
            var rest = path.Substring(start + own.Length);
            // A path with no position after the item name means the first item, or -1 when the
            // list is empty.
            if (!rest.StartsWith("["))
                return Count > 0 ? 0 : -1;
            var end = rest.IndexOf(']');
            // For '.../DocumentPosition[3]/Quantity', rest is '[3]/Quantity', the text between the
            // brackets is '3', and the result is 2 when the list has at least 3 items. A
            // non-number or a position past Count gives -1.
            return int.TryParse(rest.Substring(1, end - 1), out var position) && position <= Count ? position - 1 : -1;
        }

        public IList<int> GetIdentifiers()
        {
            // Gives one entry per item, in order: the Id child parsed as an int, or 0 when it is
            // missing or not a number.
            return ItemElements()
                .Select(item => int.TryParse((string)item.Element("Id"), out var id) ? id : 0)
                .ToList();
        }

        private List<XElement> ItemElements()
        {
            var element = GetElement(false);
            // Reading passes false, and a missing list element means no items.
            return element == null ? new List<XElement>() : element.Elements(ItemName).ToList();
        }

        private T Bind<T>(T item, int index) where T : class, IComplexTypeWrapper
        {
            item.ElementName = ItemName;
            item.Parent = this;
            if (item is TypeWrapper wrapper)
                wrapper.Index = index + 1;
            return item;
        }

        private XElement ItemElementOf(IComplexTypeWrapper item)
        {
            // An item that is not a TypeWrapper, or one with no element, adds an empty item.
            var source = (item as TypeWrapper)?.GetElement(false);
            var element = new XElement(ItemName);
            if (source != null)
                element.Add(source.Nodes());
            return element;
        }

        /// <summary>A DTO bound to the item, a row filled from the item's elements, or the value of the item's named field.</summary>
        private T ReadItem<T>(XElement item, int index, string[] props)
        {
            // Types that are neither DTOs nor rows are read as one value: the field named by
            // props[0], or the item's whole text when props is empty.
            if (!typeof(IComplexTypeWrapper).IsAssignableFrom(typeof(T)) && !typeof(LightDataRow).IsAssignableFrom(typeof(T)))
            {
                var field = props != null && props.Length > 0 ? item.Element(props[0]) : item;
                // A missing field gives default(T), such as 0 for int.
                return field == null ? default(T) : (T)XmlConverter.ToType(field.Value, typeof(T));
            }
            // T must have a public parameterless constructor here, or this call throws.
            var value = Activator.CreateInstance<T>();
            if (value is IComplexTypeWrapper dto)
            {
                Bind(dto, index);
                return value;
            }
            if (value is LightDataRow row)
            {
                // Rows get their fields filled and a link back to this list, which SetItem and
                // AddItem use later.
                FillRow(row, item, index, props);
                row.sourceList = this;
            }
            return value;
        }

        private static void FillRow(LightDataRow row, XElement item, int index, string[] props)
        {
            row._Index = index;
            foreach (var property in RowProperties(row.GetType(), props))
            {
                // Properties without a matching child element keep their default values.
                var element = item.Element(property.Name);
                if (element != null)
                    property.SetValue(row, XmlConverter.ToType(element.Value, property.PropertyType), null);
            }
        }

        private void WriteRow(XElement item, LightDataRow row, string[] props)
        {
            foreach (var property in RowProperties(row.GetType(), props))
            {
                // A null value is written as empty text, and a missing child element is created at
                // the end of the item.
                var text = XmlConverter.Format(property.GetValue(row, null)) ?? string.Empty;
                var element = item.Element(property.Name);
                if (element == null)
                    item.Add(new XElement(property.Name, text));
                else
                    element.Value = text;
            }
            // The data is marked changed once per row, even when props match no property.
            MetadataService.MarkChanged();
        }

        private static IEnumerable<PropertyInfo> RowProperties(Type rowType, string[] props)
        {
            // Only public instance properties that can be both read and written are mapped,
            // excluding indexers and names starting with an underscore.
            var all = rowType.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0 && !p.Name.StartsWith("_"));
            // props filter by exact property name; names that match no property are ignored.
            return props == null || props.Length == 0 ? all : all.Where(p => props.Contains(p.Name));
        }
    }

    internal static class InitialDataExtensions
    {
        public static XElement GetXDocumentRoot(this object data)
        {
            // An XElement is used as given. Any other value goes through GetXDocument, and when no
            // document results the root is null, so the new item stays empty.
            return data is XElement element ? element : API.Extensions.DataExtensions.GetXDocument(data)?.Root;
        }
    }
}

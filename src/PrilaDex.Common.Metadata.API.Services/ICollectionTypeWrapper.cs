using System;
using System.Collections.Generic;
using PrilaDex.Common.Metadata.API.DTO;

namespace PrilaDex.Common.Metadata.API.Services
{
    /// <summary>
    /// A list field: items are elements named ItemName, read either as DTOs of ItemType (Get, AddNew)
    /// or as flat rows (GetItems, SetItem, AddItem) whose _Index is their 0-based position (SetItems writes the rows marked _Modified).
    /// </summary>
    public interface ICollectionTypeWrapper : IMetadataDTOWrapper
    {
        string ItemName { get; set; }

        /// <summary>The element name of the items (ItemName).</summary>
        string collectionElementName { get; }

        Type ItemType { get; set; }

        int Count { get; }

        T Get<T>(int index) where T : class, IComplexTypeWrapper, new();

        T AddNew<T>(object initialData = null) where T : class, IComplexTypeWrapper, new();

        void Add(IComplexTypeWrapper item);

        void Insert(int index, IComplexTypeWrapper item);

        bool Remove(IComplexTypeWrapper item);

        void RemoveAt(int index);

        void Delete(int index);

        void DeleteAll();

        /// <summary>Moves the item so that it stands at toIndex; false when either index is outside the list.</summary>
        bool Move(int fromIndex, int toIndex);

        /// <summary>Appends an empty item and runs the list's AddItemToList operation; gives the result and the new item's XPath.</summary>
        (OperationResult result, string itemXPath) AddItemToList(ExecuteOperationArgs operationArgs);

        /// <summary>Removes the item at the index and runs the list's RemoveItemsFromList operation.</summary>
        OperationResult RemoveItemsFromList(int index, ExecuteOperationArgs operationArgs);

        /// <summary>
        /// The items as rows (a LightDataRow type, filling the named properties), as DTOs (an IComplexTypeWrapper type),
        /// or, for any other type, the value of the one named field of each item.
        /// </summary>
        IList<T> GetItems<T>(params string[] props);

        T GetItem<T>(int index, params string[] targetProps);

        void SetItem(LightDataRow row, params string[] props);

        void SetItems(IEnumerable<LightDataRow> rows, params string[] props);

        void AddItem(LightDataRow row, params string[] targetProps);

        void AddItems(IEnumerable<LightDataRow> rows, params string[] props);

        /// <summary>Appends an item of the DTO type with the row's values.</summary>
        void AddItem<TLight, TItem>(TLight row, params string[] targetProps) where TLight : LightDataRow where TItem : class, IComplexTypeWrapper, new();

        void AddItems<TLight, TItem>(IEnumerable<TLight> rows, params string[] props) where TLight : LightDataRow where TItem : class, IComplexTypeWrapper, new();

        void SetItem<T>(T row, params string[] props) where T : LightDataRow;

        void SetItems<T>(IEnumerable<T> rows, params string[] props) where T : LightDataRow;

        T GetRowByPath<T>(string fieldPath) where T : class, IComplexTypeWrapper, new();

        int? GetRowIndexByPath(string fieldPath);

        /// <summary>True when the other list has as many items and each item has the same values in the named fields (all fields when none are named).</summary>
        bool AreEqual(ICollectionTypeWrapper other, params string[] props);

        /// <summary>The Id fields of the items.</summary>
        IList<int> GetIdentifiers();
    }
}

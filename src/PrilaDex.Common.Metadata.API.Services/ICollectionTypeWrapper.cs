using System;
using System.Collections;
using System.Collections.Generic;

namespace PrilaDex.Common.Metadata.API.Services
{
    /// <summary>A field holding a list of complex items, each written as an element named ItemName.</summary>
    public interface ICollectionTypeWrapper : ITypeWrapper, IEnumerable
    {
        string ItemName { get; set; }

        Type ItemType { get; set; }

        int Count { get; }

        T Get<T>(int index) where T : class, IComplexTypeWrapper;

        IEnumerable<T> GetAll<T>() where T : class, IComplexTypeWrapper;

        void Add(IComplexTypeWrapper item);

        bool Remove(IComplexTypeWrapper item);

        void RemoveAt(int index);

        void Clear();

        /// <summary>Flat copies of the items, filling only the named properties (all when none are named).</summary>
        IList<T> GetItems<T>(params string[] props) where T : LightDataRow, new();
    }
}

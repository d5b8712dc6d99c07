/*
 * A named, identified filter set for one element type. It holds a list of filter groups plus flags
 * for tree display and default status. The parent type is given either as an object or only by its
 * Guid, and ParentTypeGuid reads the object's Identifier when one is held and the stored Guid
 * otherwise.
 */
using System;
using System.Collections.Generic;

namespace PrilaDex
{
    public class SimpleListedDetailedElementFeatureFilterSet: IListedDetailedElementFeatureFilterSet
    {
        private Guid _id;
        private Guid _typeGuid;
        private string _name;
        private List<IListedDetailedElementFeatureGroupValue> _list;
        private IListedDetailedElementType _type;
        private bool _ShowOnTree;

        /// <summary>
        /// Short form: the set is not shown on the tree and is not the default.
        /// </summary>
        public SimpleListedDetailedElementFeatureFilterSet(Guid id, string name, IListedDetailedElementType parentType) : this(id, name, false, parentType) { }
        public SimpleListedDetailedElementFeatureFilterSet(Guid id, string name, bool showOnTree, IListedDetailedElementType parentType, bool isDefault = false)
        {
            _id = id;
            _name = name;
            _type = parentType;
            _list = new List<IListedDetailedElementFeatureGroupValue>();
            _ShowOnTree = showOnTree;
            IsDefault = isDefault;
        }

        /// <summary>
        /// This constructor keeps only the Guid, so ParentType stays null for sets built this way.
        /// </summary>
        public SimpleListedDetailedElementFeatureFilterSet(Guid id, string name, bool showOnTree, Guid parentTypeId, bool isDefault = false)
        {
            _id = id;
            _typeGuid = parentTypeId;
            _name = name;
            _type = null;
            _list = new List<IListedDetailedElementFeatureGroupValue>();
            _ShowOnTree = showOnTree;
            IsDefault = isDefault;
        }

        public SimpleListedDetailedElementFeatureFilterSet(Guid id, string name, bool showOnTree, IListedDetailedElementType parentType) : this(id, name, showOnTree, parentType, false) { }
        public SimpleListedDetailedElementFeatureFilterSet(Guid id, string name, bool showOnTree, Guid parentTypeId) : this(id, name, showOnTree, parentTypeId, false) { }
        #region IListedDetailedElementFeatureFilterSet Members
            public Guid Identifier { get { return _id; } }
            public string Name { get { return _name; } }
            public List<IListedDetailedElementFeatureGroupValue> Filters { get { return _list;  } }
            public IListedDetailedElementType ParentType { get { return _type; } }
            public bool ShowOnTree { get { return _ShowOnTree; } }
            /// <summary>
            /// For example, a set built with a type object leaves _typeGuid as Guid.Empty, so if
            /// that object was null this returns Guid.Empty. A set built from a Guid returns that
            /// Guid.
            /// </summary>
            public Guid ParentTypeGuid { get { return _type != null ? _type.Identifier : _typeGuid; } }
            /// <summary>
            /// The property is get-only, so it can be set only in the constructors.
            /// </summary>
            public bool IsDefault { get; }
        #endregion

            /// <summary>
            /// Both add methods append in order and keep duplicates, in the same list that Filters
            /// returns.
            /// </summary>
            public void AddFilterValue(IListedDetailedElementFeatureGroupValue filterGroup) { _list.Add(filterGroup); }
            public void AddFilterValues(IEnumerable<IListedDetailedElementFeatureGroupValue> filterGroups) { _list.AddRange(filterGroups); }
    }
}

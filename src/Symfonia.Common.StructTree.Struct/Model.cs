using System;
using System.Collections.Generic;
using System.Linq;
using Symfonia.Common.Defs;

namespace Symfonia.Common.StructTree.Struct
{
    public enum ElementKindType
    {
        /// <summary>A kind of the core (no dictionary of its own).</summary>
        SYSTEM = 0,
        /// <summary>A dictionary the user keeps.</summary>
        DICTELEMENT = 1,
        /// <summary>A dictionary of the accounting module.</summary>
        PL_FK_DICTELEMENT = 2
    }

    /// <summary>An extended attribute: a named value of a dictionary or of an element.</summary>
    public interface IExAttribute
    {
        string Name { get; }
        string Title { get; }
        string Description { get; }
        object Value { get; set; }

        /// <summary>True when the user may change the value.</summary>
        bool AccessFlag { get; }
    }

    public class CExAttribute : IExAttribute
    {
        /// <summary>An attribute titled by its name, which the user may change.</summary>
        public CExAttribute(string name, object value) : this(name, name, value, true) { }

        public CExAttribute(string name, string title, object value, bool accessFlag)
        {
            Name = name;
            Title = title;
            Value = value;
            AccessFlag = accessFlag;
        }

        public string Name { get; }
        public string Title { get; }
        public string Description => Title;
        public object Value { get; set; }
        public bool AccessFlag { get; }
    }

    internal static class ExAttributes
    {
        /// <summary>Appends the attribute unless one of that name is there; false when it was.</summary>
        internal static bool Add(ref IExAttribute[] attributes, string name, string title, object value, bool accessFlag)
        {
            attributes = attributes ?? new IExAttribute[0];
            if (attributes.Any(a => a.Name == name)) return false;
            attributes = attributes.Concat(new[] { new CExAttribute(name, string.IsNullOrEmpty(title) ? name : title, value, accessFlag) }).ToArray();
            return true;
        }
    }

    /// <summary>A kind of elements (a row of SSCommon.STElementKinds): a dictionary or a kind of secured objects.</summary>
    public interface IElementKind : IIdentifiable
    {
        new IIdentifier Id { get; set; }
        string Shortcut { get; set; }
        string Name { get; set; }
        string Owner { get; set; }
        ElementKindType ElementType { get; set; }
        /// <summary>The set definition that secures the kind's elements.</summary>
        IIdentifier SetDefinitionId { get; set; }
    }

    public class CElementKind : IElementKind
    {
        public CElementKind() : this(CIdentifier.Empty) { }

        public CElementKind(IIdentifier id) { Id = id; }

        public IIdentifier Id { get; set; }
        public string Shortcut { get; set; }
        public string Name { get; set; }
        public string Owner { get; set; }
        public ElementKindType ElementType { get; set; }
        public IIdentifier SetDefinitionId { get; set; } = CIdentifier.Empty;
    }

    /// <summary>A dictionary: a kind of elements with attributes of its own and attributes its elements carry.</summary>
    public interface IDict : IElementKind
    {
        IExAttribute[] ExtendedAttributes { get; set; }

        /// <summary>Names and default values of the attributes every element of the dictionary carries.</summary>
        IExAttribute[] ElementAttributes { get; set; }

        /// <summary>Whether the user may edit the dictionary in the application.</summary>
        bool EditableInUI { get; set; }

        bool AddExtendedAttribute(string title, string name, object defaultValue, bool accessFlag, bool forElements);

        IResult Save();
    }

    public class CDict : CElementKind, IDict
    {
        private IExAttribute[] _attributes = new IExAttribute[0];
        private IExAttribute[] _elementAttributes = new IExAttribute[0];

        public CDict() { ElementType = ElementKindType.DICTELEMENT; }

        public CDict(string shortcut, string name, string owner) : this()
        {
            Shortcut = shortcut;
            Name = name;
            Owner = owner;
        }

        /// <summary>A new dictionary that will be stored under the given guid.</summary>
        public CDict(Guid guid, string shortcut, string name, string owner) : this(shortcut, name, owner)
        {
            Id = new CIdentifier(guid);
        }

        public IExAttribute[] ExtendedAttributes { get => _attributes; set => _attributes = value ?? new IExAttribute[0]; }
        public IExAttribute[] ElementAttributes { get => _elementAttributes; set => _elementAttributes = value ?? new IExAttribute[0]; }
        public bool EditableInUI { get; set; } = true;

        /// <summary>Adds the attribute (to the dictionary, or to those of its elements) unless one of that name exists.</summary>
        public bool AddExtendedAttribute(string title, string name, object defaultValue, bool accessFlag, bool forElements)
            => forElements ? ExAttributes.Add(ref _elementAttributes, name, title, defaultValue, accessFlag)
                           : ExAttributes.Add(ref _attributes, name, title, defaultValue, accessFlag);

        public IResult Save() => FDicts.SaveDict(this);
    }

    /// <summary>An element of a dictionary (a row of SSCommon.STElements).</summary>
    public interface IElement : IIdentifiable
    {
        new IIdentifier Id { get; set; }
        int ElementId { get; }
        Guid Guid { get; }
        string Shortcut { get; set; }
        string Title { get; set; }
        string Name { get; }
        string Description { get; set; }
        string AccountNo { get; set; }
        bool Active { get; set; }
        int Position { get; set; }
        /// <summary>The dictionary (element kind) of the element.</summary>
        IIdentifier ElementKind { get; set; }
        IIdentifier DictionaryId { get; set; }
        IElementKind ElementKindObj { get; set; }
        IExAttribute[] ExtendedAttributes { get; set; }
        bool AddExtendedAttribute(string name, string title, object value, bool accessFlag);
        IResult Save();
        IResult Remove();
    }

    public class CElement : IElement
    {
        public IIdentifier Id { get; set; } = CIdentifier.Empty;
        public int ElementId => Id?.IntId ?? 0;
        public Guid Guid => Id?.GuidId ?? Guid.Empty;
        public string Shortcut { get; set; }
        public string Title { get; set; }
        public string Name => Title;
        public string Description { get; set; }
        public string AccountNo { get; set; }
        public bool Active { get; set; } = true;
        public int Position { get; set; }
        public IIdentifier ElementKind { get; set; } = CIdentifier.Empty;
        public IIdentifier DictionaryId { get => ElementKind; set => ElementKind = value; }
        public IElementKind ElementKindObj { get; set; }

        private IExAttribute[] _attributes = new IExAttribute[0];
        public IExAttribute[] ExtendedAttributes { get => _attributes; set => _attributes = value ?? new IExAttribute[0]; }

        public bool AddExtendedAttribute(string name, string title, object value, bool accessFlag)
            => ExAttributes.Add(ref _attributes, name, title, value, accessFlag);

        public IResult Save() => FElements.SaveElement(this);

        public IResult Remove() => FElements.DeleteElement(this);

        public override string ToString() => Title ?? Shortcut ?? string.Empty;
    }

    public class CancelElementChangingEventArgs : SCTCancelDataChangingEventArgs
    {
        public CancelElementChangingEventArgs(IElement element, DataChangeType changeType, bool testOnly) : base(changeType, testOnly)
        {
            Element = element;
        }

        public IElement Element { get; }
    }

    public class CancelDictionaryChangingEventArgs : SCTCancelDataChangingEventArgs
    {
        public CancelDictionaryChangingEventArgs(IDict oldDict, IDict newDict, DataChangeType changeType) : base(changeType, false)
        {
            OldDict = oldDict;
            NewDict = newDict;
        }

        public IDict OldDict { get; }
        public IDict NewDict { get; }
    }

    public class ElementChangedEventArgs : EventArgs
    {
        public ElementChangedEventArgs(IElement element, DataChangeType changeType)
        {
            Element = element;
            ChangeType = changeType;
        }

        public IElement Element { get; }
        public DataChangeType ChangeType { get; }
        public IIdentifier ElementId => Element?.Id;
    }
}

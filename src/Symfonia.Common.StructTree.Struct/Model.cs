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
        string Description { get; }
        object Value { get; set; }
        bool Required { get; }
    }

    public class CExAttribute : IExAttribute
    {
        public CExAttribute(string name, string description, object value, bool required)
        {
            Name = name;
            Description = description;
            Value = value;
            Required = required;
        }

        public string Name { get; }
        public string Description { get; }
        public object Value { get; set; }
        public bool Required { get; }
    }

    /// <summary>A kind of elements (a row of SSCommon.STElementKinds): a dictionary or a kind of secured objects.</summary>
    public interface IElementKind : IIdentifiable
    {
        new IIdentifier Id { get; set; }
        string Shortcut { get; set; }
        string Name { get; set; }
        string Owner { get; set; }
        ElementKindType ElementType { get; set; }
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
    }

    /// <summary>A dictionary: a kind of elements with attributes of its own and attributes its elements carry.</summary>
    public interface IDict : IElementKind
    {
        List<IExAttribute> ExtendedAttributes { get; }

        /// <summary>Names and default values of the attributes every element of the dictionary carries.</summary>
        List<IExAttribute> ElementAttributes { get; }

        bool AddExtendedAttribute(string group, string name, object defaultValue, bool required, bool forElements);

        IResult Save();
    }

    public class CDict : CElementKind, IDict
    {
        public CDict() { ElementType = ElementKindType.DICTELEMENT; }

        public CDict(string shortcut, string name, string owner) : this()
        {
            Shortcut = shortcut;
            Name = name;
            Owner = owner;
        }

        public List<IExAttribute> ExtendedAttributes { get; } = new List<IExAttribute>();
        public List<IExAttribute> ElementAttributes { get; } = new List<IExAttribute>();

        /// <summary>Adds the attribute unless one of that name exists; false when it existed.</summary>
        public bool AddExtendedAttribute(string group, string name, object defaultValue, bool required, bool forElements)
        {
            var list = forElements ? ElementAttributes : ExtendedAttributes;
            if (list.Any(a => a.Name == name)) return false;
            list.Add(new CExAttribute(name, string.IsNullOrEmpty(group) ? name : group, defaultValue, required));
            return true;
        }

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
        IIdentifier DictionaryId { get; set; }
        IElementKind ElementKindObj { get; set; }
        List<IExAttribute> ExtendedAttributes { get; }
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
        public IIdentifier DictionaryId { get; set; } = CIdentifier.Empty;
        public IElementKind ElementKindObj { get; set; }
        public List<IExAttribute> ExtendedAttributes { get; } = new List<IExAttribute>();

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

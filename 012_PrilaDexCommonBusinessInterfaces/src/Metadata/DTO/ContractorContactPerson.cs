/*
 * Wraps a contact record of nine properties: an integer Id, five strings, two dictionary-backed
 * string values and a Boolean IsActive. Every getter calls GetProp with a key equal to its
 * XmlElement name and a lambda that would build an empty wrapper, and no wrapper is constructed
 * until that lambda runs. Plain values use SimpleTypeWrapper, while Tags and DocumentTypes use
 * DictionaryTypeWrapper built from a fixed string argument.
 */
#region Using Directives

using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using PrilaDex.Common.Metadata.API.Services;

#endregion

namespace PrilaDex.Common.Business.Interfaces.Metadata.DTO
{
public class ContractorContactPerson : ComplexTypeWrapper
{
/// <summary>
///  Id
/// </summary>
[System.Xml.Serialization.XmlElement("Id")]
public virtual ISimpleTypeWrapper<System.Int32> Id {
    get
    {            
        // Id is the only integer property, and every other simple value is a string except
        // IsActive.
        return base.GetProp("Id", () => new SimpleTypeWrapper<System.Int32>()); 
    }
}

/// <summary>
///  FirstName
/// </summary>
[System.Xml.Serialization.XmlElement("FirstName")]
public virtual ISimpleTypeWrapper<System.String> FirstName {
    get
    {            
        // FirstName, SurName, Role, Phone and Email follow the same pattern and differ only in
        // their key string.
        return base.GetProp("FirstName", () => new SimpleTypeWrapper<System.String>()); 
    }
}

/// <summary>
///  SurName
/// </summary>
[System.Xml.Serialization.XmlElement("SurName")]
public virtual ISimpleTypeWrapper<System.String> SurName {
    get
    {            
        return base.GetProp("SurName", () => new SimpleTypeWrapper<System.String>()); 
    }
}

/// <summary>
///  Role
/// </summary>
[System.Xml.Serialization.XmlElement("Role")]
public virtual ISimpleTypeWrapper<System.String> Role {
    get
    {            
        return base.GetProp("Role", () => new SimpleTypeWrapper<System.String>()); 
    }
}

/// <summary>
///  Phone
/// </summary>
[System.Xml.Serialization.XmlElement("Phone")]
public virtual ISimpleTypeWrapper<System.String> Phone {
    get
    {            
        return base.GetProp("Phone", () => new SimpleTypeWrapper<System.String>()); 
    }
}

/// <summary>
///  Email
/// </summary>
[System.Xml.Serialization.XmlElement("Email")]
public virtual ISimpleTypeWrapper<System.String> Email {
    get
    {            
        return base.GetProp("Email", () => new SimpleTypeWrapper<System.String>()); 
    }
}

/// <summary>
///  Tags
/// </summary>
[System.Xml.Serialization.XmlElement("Tags")]
public virtual IDictionaryTypeWrapper<System.String> Tags {
    get
    {            
        // Unlike the simple properties, Tags is backed by a DictionaryTypeWrapper whose
        // constructor receives a fixed string argument, passed exactly as written.
        return base.GetProp("Tags", () => new DictionaryTypeWrapper<System.String>(@"PERhdGFSZWxhdGlvbiBEYXRhVHlwZT0iVHJhZGVEaWN0aW9uYXJ5RWxlbWVudCIgRmllbGQ9IlNob3J0Y3V0Ij4NCiAgPEZpbHRlcnM+DQogICAgPFJlbGF0ZWREYXRhRmlsdGVyIERhdGFUeXBlPSJUcmFkZURpY3Rpb25hcnkiPlNob3J0Y3V0IGVxICdDb250YWN0VGFncyc8L1JlbGF0ZWREYXRhRmlsdGVyPg0KICA8L0ZpbHRlcnM+DQogIDxEaXNwbGF5TWVtYmVyPlNob3J0Y3V0PC9EaXNwbGF5TWVtYmVyPg0KPC9EYXRhUmVsYXRpb24+")); 
    }
}

/// <summary>
///  DocumentTypes
/// </summary>
[System.Xml.Serialization.XmlElement("DocumentTypes")]
public virtual IDictionaryTypeWrapper<System.String> DocumentTypes {
    get
    {            
        // DocumentTypes uses the same wrapper type as Tags but a different constructor string, so
        // the two wrappers are configured separately even though both hold String values.
        return base.GetProp("DocumentTypes", () => new DictionaryTypeWrapper<System.String>(@"PERhdGFSZWxhdGlvbiBEYXRhVHlwZT0iTWVtb3J5RGljdGlvbmFyeUVsZW1lbnQiIEZpZWxkPSJJZCI+DQogIDxGaWx0ZXJzPg0KICAgIDxSZWxhdGVkRGF0YUZpbHRlciBEYXRhVHlwZT0iTWVtb3J5RGljdGlvbmFyeSI+U2hvcnRjdXQgZXEgJ0NvbnRhY3RQZXJzb25Eb2N1bWVudFR5cGVzJzwvUmVsYXRlZERhdGFGaWx0ZXI+DQogIDwvRmlsdGVycz4NCiAgPERpc3BsYXlNZW1iZXI+VGl0bGU8L0Rpc3BsYXlNZW1iZXI+DQo8L0RhdGFSZWxhdGlvbj4=")); 
    }
}

/// <summary>
///  IsActive
/// </summary>
[System.Xml.Serialization.XmlElement("IsActive")]
public virtual ISimpleTypeWrapper<System.Boolean> IsActive {
    get
    {            
        // IsActive is the only Boolean property and, like the other simple values, is wrapped in
        // SimpleTypeWrapper.
        return base.GetProp("IsActive", () => new SimpleTypeWrapper<System.Boolean>()); 
    }
}
}
}

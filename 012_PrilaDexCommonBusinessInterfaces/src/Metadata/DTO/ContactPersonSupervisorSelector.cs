/*
 * Describes a record with two wrapped values: an integer SupervisorId held in a
 * DictionaryTypeWrapper built from a fixed string argument, and an integer SelectedRows held in a
 * SimpleTypeWrapper. Each getter passes GetProp a key and a lambda, and the lambda constructs a
 * wrapper only when it is invoked.
 */
#region Using Directives

using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using PrilaDex.Common.Metadata.API.Services;

#endregion

namespace PrilaDex.Common.Business.Interfaces.Metadata.DTO
{
public class ContactPersonSupervisorSelector : ComplexTypeWrapper
{
/// <summary>
///  SupervisorId
/// </summary>
[System.Xml.Serialization.XmlElement("SupervisorId")]
public virtual IDictionaryTypeWrapper<System.Int32> SupervisorId {
    get
    {            
        // The constructor string is passed exactly as written, and the key matches the XmlElement
        // name above.
        return base.GetProp("SupervisorId", () => new DictionaryTypeWrapper<System.Int32>(@"PERhdGFSZWxhdGlvbiBEYXRhVHlwZT0iVHJhZGVEaWN0aW9uYXJ5RWxlbWVudCIgRmllbGQ9IklkIj4NCiAgPEZpbHRlcnM+DQogICAgPFJlbGF0ZWREYXRhRmlsdGVyIERhdGFUeXBlPSJUcmFkZURpY3Rpb25hcnkiPlNob3J0Y3V0IGVxICdVc2Vycyc8L1JlbGF0ZWREYXRhRmlsdGVyPg0KICA8L0ZpbHRlcnM+DQogIDxEaXNwbGF5TWVtYmVyPlNob3J0Y3V0PC9EaXNwbGF5TWVtYmVyPg0KPC9EYXRhUmVsYXRpb24+")); 
    }
}

/// <summary>
///  SelectedRows
/// </summary>
[System.Xml.Serialization.XmlElement("SelectedRows")]
public virtual ISimpleTypeWrapper<System.Int32> SelectedRows {
    get
    {            
        return base.GetProp("SelectedRows", () => new SimpleTypeWrapper<System.Int32>()); 
    }
}
}
}

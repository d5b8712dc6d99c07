/*
 * Wraps two values, a string Status and an integer SelectedRows, each obtained through GetProp
 * with a key matching its XmlElement name and a lambda that builds an empty SimpleTypeWrapper only
 * when invoked.
 */
#region Using Directives

using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using PrilaDex.Common.Metadata.API.Services;

#endregion

namespace PrilaDex.Common.Business.Interfaces.Metadata.DTO
{
public class ElementActivityChanger : ComplexTypeWrapper
{
/// <summary>
///  Status
/// </summary>
[System.Xml.Serialization.XmlElement("Status")]
public virtual ISimpleTypeWrapper<System.String> Status {
    get
    {            
        return base.GetProp("Status", () => new SimpleTypeWrapper<System.String>()); 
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

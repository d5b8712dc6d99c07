/*
 * Structured, XML-serialisable description of how one advance invoice position is split when a
 * foreign order changes: old and new ordinal numbers and node ids, the old position id, document
 * and position ids, a new-position flag, and settled, old and new gross values. Every property is
 * a getter with no setter that asks the base class for a wrapper stored under the property's own
 * name. Each getter also supplies a factory that builds an empty wrapper of the matching simple
 * type.
 */
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using PrilaDex.Common.Metadata.API.Services;
using System.Xml.Serialization;

namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
  public class AdvanceInvoiceDivisionPosition : ComplexTypeWrapper
  {
    [XmlElement("OldForeignOrderOrdinalNumber")]
    public virtual ISimpleTypeWrapper<int> OldForeignOrderOrdinalNumber
    {
      // nameof ties the storage key to the property name, so renaming a property also changes the
      // key GetProp is asked for; the XmlElement name is a separate literal and does not follow a
      // rename.
      get { return GetProp(nameof(OldForeignOrderOrdinalNumber), () => new SimpleTypeWrapper<int>()); }
    }

    [XmlElement("NewForeignOrderOrdinalNumber")]
    public virtual ISimpleTypeWrapper<int> NewForeignOrderOrdinalNumber
    {
      get { return GetProp(nameof(NewForeignOrderOrdinalNumber), () => new SimpleTypeWrapper<int>()); }
    }

    [XmlElement("OldForeignOrderNodeId")]
    public virtual ISimpleTypeWrapper<int> OldForeignOrderNodeId
    {
      get { return GetProp(nameof(OldForeignOrderNodeId), () => new SimpleTypeWrapper<int>()); }
    }

    [XmlElement("NewForeignOrderNodeId")]
    public virtual ISimpleTypeWrapper<int> NewForeignOrderNodeId
    {
      get { return GetProp(nameof(NewForeignOrderNodeId), () => new SimpleTypeWrapper<int>()); }
    }

    [XmlElement("OldForeignOrderPositionId")]
    public virtual ISimpleTypeWrapper<int> OldForeignOrderPositionId
    {
      get { return GetProp(nameof(OldForeignOrderPositionId), () => new SimpleTypeWrapper<int>()); }
    }

    [XmlElement("DocumentId")]
    public virtual ISimpleTypeWrapper<int> DocumentId
    {
      get { return GetProp(nameof(DocumentId), () => new SimpleTypeWrapper<int>()); }
    }

    [XmlElement("PositionId")]
    public virtual ISimpleTypeWrapper<int> PositionId
    {
      get { return GetProp(nameof(PositionId), () => new SimpleTypeWrapper<int>()); }
    }

    [XmlElement("IsNewPosition")]
    public virtual ISimpleTypeWrapper<bool> IsNewPosition
    {
      get { return GetProp(nameof(IsNewPosition), () => new SimpleTypeWrapper<bool>()); }
    }

    [XmlElement("SettledValueGross")]
    public virtual ISimpleTypeWrapper<decimal> SettledValueGross
    {
      get { return GetProp(nameof(SettledValueGross), () => new SimpleTypeWrapper<decimal>()); }
    }

    [XmlElement("OldValueGross")]
    public virtual ISimpleTypeWrapper<decimal> OldValueGross
    {
      get { return GetProp(nameof(OldValueGross), () => new SimpleTypeWrapper<decimal>()); }
    }

    [XmlElement("NewValueGross")]
    public virtual ISimpleTypeWrapper<decimal> NewValueGross
    {
      get { return GetProp(nameof(NewValueGross), () => new SimpleTypeWrapper<decimal>()); }
    }
  }
}

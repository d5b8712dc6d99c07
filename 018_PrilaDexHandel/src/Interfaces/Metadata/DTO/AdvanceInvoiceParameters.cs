/*
 * Advance invoice parameters extended with the foreign order document they refer to, exposed as a
 * wrapped XML element.
 */
using System.Xml.Serialization;
using PrilaDex.Common.Metadata.API.Services;

namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
  public class AdvanceInvoiceParameters : AdvanceInvoiceParametersBase
  {
    [XmlElement("ForeignOrderDocument")]
    public virtual ForeignOrderDocument ForeignOrderDocument
    {
      get { return GetProp(nameof(ForeignOrderDocument), () => new ForeignOrderDocument()); }
    }
  }
}

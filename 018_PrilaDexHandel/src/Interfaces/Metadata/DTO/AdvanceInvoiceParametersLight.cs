/*
 * Flat advance invoice parameters with the foreign order document added as a nested light object.
 */
using System.Xml.Serialization;
using PrilaDex.Common.Metadata.API.Services;

namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
  public class AdvanceInvoiceParametersLight : AdvanceInvoiceParametersBaseLight
  {
    protected static readonly string[] LocalProps = new string[]
    {
    };

    public ForeignOrderDocumentLight ForeignOrderDocument { get; set; }

    public static string[] Props
    {
      // With an empty local list, only the base names can reach the merge.
      get { return MergeProps(LocalProps, AdvanceInvoiceParametersBaseLight.Props); }
    }
  }
}

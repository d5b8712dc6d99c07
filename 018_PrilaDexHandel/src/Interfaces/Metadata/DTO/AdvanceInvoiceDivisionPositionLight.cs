/*
 * Flat counterpart of the wrapped division position, holding the same eleven values as plain ints,
 * a bool and decimals, with a static list of its column names.
 */
using PrilaDex.Common.Metadata.API.Services;

namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
  public class AdvanceInvoiceDivisionPositionLight : LightDataRow
  {
    public int OldForeignOrderOrdinalNumber { get; set; }
    public int NewForeignOrderOrdinalNumber { get; set; }
    public int OldForeignOrderNodeId { get; set; }
    public int NewForeignOrderNodeId { get; set; }
    public int OldForeignOrderPositionId { get; set; }
    public int DocumentId { get; set; }
    public int PositionId { get; set; }
    public bool IsNewPosition { get; set; }
    public decimal SettledValueGross { get; set; }
    public decimal OldValueGross { get; set; }
    public decimal NewValueGross { get; set; }

    /// <summary>
    /// Lists all eleven properties in declaration order, matching the wrapped type's element names
    /// one for one.
    /// </summary>
    protected static readonly string[] LocalProps = new[]
    {
      "OldForeignOrderOrdinalNumber",
      "NewForeignOrderOrdinalNumber",
      "OldForeignOrderNodeId",
      "NewForeignOrderNodeId",
      "OldForeignOrderPositionId",
      "DocumentId",
      "PositionId",
      "IsNewPosition",
      "SettledValueGross",
      "OldValueGross",
      "NewValueGross"
    };

    public static string[] Props
    {
      // Returns the list itself without merging base names.
      get { return LocalProps; }
    }
  }
}

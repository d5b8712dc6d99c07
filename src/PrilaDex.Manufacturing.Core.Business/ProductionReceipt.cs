namespace PrilaDex.Manufacturing.Core.Business
{
  public partial class ProductionReceipt
  {
    /// <summary>
    /// The card's header checks (Validate), and with validatePositions also its BOM and operation
    /// lines (ValidatePositions); the first failure is left in ValidationMessage.
    /// </summary>
    public bool Validate( bool validatePositions )
    {
      return Validate() && ( !validatePositions || ValidatePositions() );
    }
  }
}

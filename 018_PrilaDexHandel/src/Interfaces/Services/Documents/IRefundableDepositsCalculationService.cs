using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Handel.Interfaces.Metadata.DTO;

namespace PrilaDex.Handel.Interfaces.Services.Documents
{
  public interface IRefundableDepositsCalculationService
  {
    /// <summary>
    /// Returned status tells the caller whether to update the document: only DoUpdate means update,
    /// while corrections and documents without product packages are left unchanged.
    /// </summary>
    RefundableDepositsDocumentCalculationStatus RecalculateDocumentRefundableDeposits(SaleDocument doc);

    /// <summary>
    /// Recalculate RefundableDepositValue, RefundableDepositCurrency and TotalRefundableDepositValue for new and unissued document
    /// </summary>
    /// <param name="updateDbDocumentAfterRecalculate">if true call in service the method to update document</param>
    void RecalculateNewDocumentRefundableDeposits(SaleDocument doc, bool updateDbDocumentAfterRecalculate);

    /// <summary>
    /// Recalculate RefundableDepositValue, RefundableDepositCurrency and TotalRefundableDepositValue for issued document that we want to recalculate.
    /// For recalculation till product must be with package and must be calculation correction for this position
    /// </summary>
    void RecalculateIssuedDocumentRefundableDeposits(SaleDocument doc);

    /// <summary>
    /// Uppdate document after quantity change
    /// </summary>
    void UpdateDocumentRefundableDepositAfterQuantityChange(SaleDocument saleDocument, SalePosition salePosition, decimal oldQuantity, decimal newQuantity,
      int? positionIndex = null);

    /// <summary>
    /// Uppdate document after product change
    /// </summary>
    void UpdateDocumentRefundableDepositAfterProductChange(SaleDocument saleDocument, SalePosition salePosition,
      ExecuteEventOperationParams eventParams);

    /// <summary>
    /// Uppdate document after podstawa change
    /// </summary>
    void UpdateDocumentRefundableDepositAfterUnitOfMeasurementChange(SaleDocument saleDocument, SalePosition salePosition,
      ExecuteEventOperationParams eventParams);
  }

  /// <summary>
  /// Values start at 1, so a default zero is not a valid status.
  /// </summary>
  public enum RefundableDepositsDocumentCalculationStatus
  {
    DoUpdate = 1,
    IsCorection_NoUpdate = 2,
    NoProductPackages_NoUppdate = 3
  }
}

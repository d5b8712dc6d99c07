/*
 * Flat, row-style record of the values used when correcting an advance invoice against a foreign
 * order: order identity and totals, the corrected sale document, correction bounds, and declared
 * and resulting amounts. A static name list exposes which of its properties count as row columns.
 */
using System;
using PrilaDex.Common.Metadata.API.Services;

namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
  public class AdvanceInvoiceCorrectionParametersLight : LightDataRow
  {
    public string ForeignOrderDocumentNumber { get; set; }
    public DateTime ForeignOrderOperationDate { get; set; }
    public string ContractorName { get; set; }
    public decimal ForeignOrderValueGross { get; set; }
    public decimal ForeignOrderAdvanceInvoicesTotal { get; set; }
    public string TotalAmountWithCurrency { get; set; }
    public string Currency { get; set; }
    public SaleDocumentLight CorrectedSaleDocument { get; set; }
    public decimal CorrectedAdvanceInvoiceAmount { get; set; }
    public decimal CorrectionMaximumAmount { get; set; }
    public decimal CorrectionMinimumAmount { get; set; }
    public decimal DeclaredAmount { get; set; }
    public decimal DeclaredPercent { get; set; }
    public int PaymentBreakdown { get; set; }
    public decimal CorrectionAmount { get; set; }
    public decimal RemainingAmount { get; set; }

    /// <summary>
    /// Names 15 of the 16 properties; CorrectedSaleDocument, a nested object, is not among them.
    /// </summary>
    protected static readonly string[] LocalProps = new[]
    {
      "ForeignOrderDocumentNumber",
      "ForeignOrderOperationDate",
      "ContractorName",
      "ForeignOrderValueGross",
      "ForeignOrderAdvanceInvoicesTotal",
      "TotalAmountWithCurrency",
      "Currency",
      "CorrectedAdvanceInvoiceAmount",
      "CorrectionMaximumAmount",
      "CorrectionMinimumAmount",
      "DeclaredAmount",
      "DeclaredPercent",
      "PaymentBreakdown",
      "CorrectionAmount",
      "RemainingAmount"
    };

    public static string[] Props
    {
      // Hands back the local list itself, with no merge of base names.
      get { return LocalProps; }
    }
  }
}

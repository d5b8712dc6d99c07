namespace Symfonia.MF.Reports.Models
{
    /// <summary>The kind of a stock document, as the ERP stores it (a letter).</summary>
    public enum StockDocKind
    {
        IssueDocument = 'L',
        IssueDocumentCorrection = 'M',
        IncomeDocument = 'J',
        IncomeDocumentCorrection = 'K',
        /// <summary>The common part of a production order issued as its product: counted with the receipts
        /// in the order's produced quantity.</summary>
        ProductionOrderIssueCommonPart = 'C',
        /// <summary>The receipt of the order's product (and of its scrap) is an income document.</summary>
        ProductionIncome = IncomeDocument,
        ProductReceipt = IncomeDocument,
        ProductionIncomeCorrection = IncomeDocumentCorrection
    }
}

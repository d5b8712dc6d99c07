namespace Symfonia.MF.Reports.Models
{
    /// <summary>The kind of a stock document, as the ERP stores it (a letter).</summary>
    public enum StockDocKind
    {
        IssueDocument = 'L',
        IssueDocumentCorrection = 'M',
        IncomeDocument = 'J',
        IncomeDocumentCorrection = 'K',
        /// <summary>The receipt of the order's product (and of its scrap) is an income document.</summary>
        ProductionIncome = IncomeDocument,
        ProductReceipt = IncomeDocument,
        ProductionIncomeCorrection = IncomeDocumentCorrection
    }
}

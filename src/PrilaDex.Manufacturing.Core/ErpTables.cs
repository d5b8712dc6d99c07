namespace PrilaDex.Manufacturing.Core
{
    /// <summary>Rows of the ERP's tables and views that the terminal reads, one nested class a table.</summary>
    public static class ErpTables
    {
        /// <summary>A row of [MF].[vExtStockDocTypes]: an ERP stock document type (issue, receipt, their corrections).</summary>
        public class VExtStockDocTypes
        {
            /// <summary>The ERP's code of the document type, kept on the document as its external type.</summary>
            public string Code { get; set; }
        }
    }
}

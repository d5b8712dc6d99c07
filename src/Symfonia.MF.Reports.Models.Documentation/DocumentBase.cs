namespace Symfonia.MF.Reports.Models.Documentation
{
    /// <summary>
    /// An attachment (drawing, instruction, file or link) kept for a receipt, an order, an operation
    /// or an order's operation; the Manufacturing program stores them in the Production*Attachments
    /// tables, the terminal shows them.
    /// </summary>
    public abstract class DocumentBase
    {
        public int ID { get; set; }

        public string Description { get; set; }

        public byte[] Picture { get; set; }

        public string Extension { get; set; }

        public string Link { get; set; }
    }
}

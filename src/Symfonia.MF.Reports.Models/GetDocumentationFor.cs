namespace Symfonia.MF.Reports.Models
{
    /// <summary>What the documentation screen shows the documents (attachments, label templates) of.</summary>
    public enum GetDocumentationFor
    {
        Order,
        Operation,
        Product,
        ProductionTechnology,
        Receipt,
        Inventory,
        Lot,
        Repx
    }
}

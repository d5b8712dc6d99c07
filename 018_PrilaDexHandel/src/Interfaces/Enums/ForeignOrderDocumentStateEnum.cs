using System.ComponentModel;

namespace PrilaDex.Handel.Interfaces.Enums
{
    /// <summary>
    /// Foreign order states. The values are powers of two that line up with the other document
    /// state enums, and Cancelled is always 128.
    /// </summary>
    public enum ForeignOrderDocumentStateEnum
    {
        [Description("Nieokreślony")]
        Unknown = 0,
        [Description("Do realizacji")]
        NotCompleted = 4,
        [Description("Realizacja częściowa")]
        PartiallyCompleted = 8,
        [Description("Realizacja przygotowana")]
        CompletionPrepared = 16,
        [Description("Zrealizowano")]
        Completed = 32,
        [Description("ANULOWANO")]
        Cancelled = 128,
        // The stock status of a set position (ForeignOrderPosition.StockStatus holds the description):
        // a set linked with the warehouse, and one that is not.
        [Description("Magazynowy")]
        Stock = 256,
        [Description("Normalny")]
        Normal = 512
    }
}

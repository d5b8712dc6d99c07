// Part of the trade application layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its caller (001 InventoryDocumentDataOperationsServiceWithGUI).
namespace PrilaDex.Handel.ApplicationLayer.Tools
{
    /// <summary>Names of the document data operations; each is the operation's own name.</summary>
    public static class OperationName
    {
        public const string Edit = nameof(Edit);
        public const string ValueChanged = nameof(ValueChanged);
        public const string DocCorrection = nameof(DocCorrection);
    }
}

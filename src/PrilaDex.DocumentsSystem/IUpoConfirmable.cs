using PrilaDex.Documents;

namespace PrilaDex.DocumentsSystem
{
    /// <summary>
    /// A document the tax gateway confirms with an UPO (official receipt of delivery), kept as one of its
    /// attachments.
    /// </summary>
    public interface IUpoConfirmable
    {
        IAttachment Upo { get; }
    }
}

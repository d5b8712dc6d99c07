using System;

namespace PrilaDex.Documents
{
    /// <summary>
    /// Dokument wysyłany, który pamięta czas ostatniej próby wysłania (także nieudanej).
    /// </summary>
    public interface ISendableDocumentWithEffort : ISendableDocument
    {
        DateTime? LastTrySentDate { get; set; }
    }
}

using System.Collections.Generic;
using System.Drawing;
using Symfonia.Common.Defs;

namespace PrilaDex.Documents
{
    /// <summary>
    /// Typ dokumentów w drzewie typów (identyfikator, rodzic, symbol, tekst i ikona).
    /// </summary>
    public interface ISimpleDocumentsType
    {
        IIdentifier Id { get; }
        IIdentifier ParentId { get; }
        string Symbol { get; }
        string Text { get; }
        Image Image { get; }
        bool IsActive { get; }
    }

    /// <summary>
    /// Pełny typ dokumentów: nazwa, opis, zasoby (załączniki) i dostawca dokumentów tego typu.
    /// </summary>
    public interface IDocumentsType : ISimpleDocumentsType
    {
        string Name { get; }
        string Description { get; }
        IDocumentProvider DocumentProvider { get; }
        List<IAttachment> Attachments { get; }
        void AddAttachment(IAttachment attachment);
    }
}

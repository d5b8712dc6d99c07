using System;
using System.Drawing;
using Symfonia.Common.Defs;

namespace PrilaDex.Documents
{
    /// <summary>
    /// Kontrolka szczegółów dokumentu: pokazywany dokument, zgłaszanie zmian, walidacja przed zapisem
    /// i minimalny rozmiar panelu.
    /// </summary>
    public interface IDocumentControl
    {
        IDocument Document { get; set; }
        event EventHandler<DocumentChangedEventArgs> DocumentChanged;
        void SetDocumentUnchanged();
        void ForceDocumentChanged();
        Size MinimalRequiredSize { get; }
        IResult SavingValidate();
    }
}

using PrilaDex.Common.Platform.Scripting.CodeEditor;

namespace PrilaDex.Common.Platform.Scripting.Base.Interfaces.Services
{
    /// <summary>A script view model that shows the whole generated code in a read-only editor the view hands it.</summary>
    public interface IDocumentViewService
    {
        TextEditor ReadonlyTextEditor { get; set; }

        /// <summary>Rebuilds the read-only code from the edited body and usings.</summary>
        void RefreshReadonlyDocument();
    }
}

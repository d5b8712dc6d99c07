using PrilaDex.Common.Platform.Scripting.CodeEditor;

namespace PrilaDex.Common.Platform.Scripting.CodeIntellisense
{
    /// <summary>
    /// The code editor of the scripting window that offers completion while the script is typed
    /// (the script body and its usings section are each one of these).
    /// </summary>
    public class CodeTextEditor : TextEditor
    {
        /// <summary>What completion in this editor works from.</summary>
        public CSharpCompletion Completion { get; set; }
    }
}

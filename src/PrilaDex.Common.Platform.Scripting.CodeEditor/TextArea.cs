using PrilaDex.Common.Platform.Scripting.CodeEditor.Rendering;

namespace PrilaDex.Common.Platform.Scripting.CodeEditor
{
    /// <summary>The editing area of a <see cref="TextEditor"/> with its drawing layer.</summary>
    public class TextArea
    {
        public TextArea(TextEditor editor)
        {
            TextView = new TextView(editor);
        }

        public TextView TextView { get; }
    }
}

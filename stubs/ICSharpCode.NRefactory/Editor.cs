// Stand-in for ICSharpCode.NRefactory.Editor: the text document that a code editor edits and the script
// compiler reads (only the members the program calls).
namespace ICSharpCode.NRefactory.Editor
{
    /// <summary>A text document of the code editor; Text is its whole content.</summary>
    public interface IDocument
    {
        string Text { get; set; }
    }
}

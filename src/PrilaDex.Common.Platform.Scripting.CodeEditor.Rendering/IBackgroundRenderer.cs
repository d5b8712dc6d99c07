using System.Windows.Media;

namespace PrilaDex.Common.Platform.Scripting.CodeEditor.Rendering
{
    /// <summary>Draws behind an editor's text (for example a marked line).</summary>
    public interface IBackgroundRenderer
    {
        void Draw(TextView textView, DrawingContext drawingContext);
    }
}

/*
 * Paints a translucent red band behind each editor line that has a compiler error, reading the
 * view model's Errors anew at every draw; nothing is painted while Errors is null.
 */
using System.Linq;
using System.Windows.Media;
using PrilaDex.Common.Platform.Scripting.Base.Interfaces.Services;

namespace PrilaDex.Common.Platform.Scripting.CodeEditor.Rendering
{
    /// <summary>Marks in red the lines of an editor on which the script's compiler reported errors.</summary>
    public class HighlightErrorLineBackgroundRenderer : IBackgroundRenderer
    {
        private static readonly Brush ErrorBrush = new SolidColorBrush(Color.FromArgb(0x40, 0xFF, 0x00, 0x00));

        private readonly TextEditor _editor;
        private readonly IViewModelErrorService _errorService;

        public HighlightErrorLineBackgroundRenderer(TextEditor editor, IViewModelErrorService errorService)
        {
            _editor = editor;
            _errorService = errorService;
        }

        public void Draw(TextView textView, DrawingContext drawingContext)
        {
            var errors = _errorService.Errors;
            if (errors == null) return;
            // Distinct paints a line with several errors once; a number outside the document is
            // clamped by GetLineByNumber to the first or last line.
            foreach (var lineNumber in errors.Select(c => c.Line).Distinct())
            {
                var rect = textView.GetLineRect(_editor.Document.GetLineByNumber(lineNumber));
                if (!rect.IsEmpty)
                    drawingContext.DrawRectangle(ErrorBrush, null, rect);
            }
        }
    }
}

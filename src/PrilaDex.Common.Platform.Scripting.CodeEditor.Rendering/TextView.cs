using System.Collections.Generic;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Threading;
using PrilaDex.Common.Platform.Scripting.CodeEditor.Document;

namespace PrilaDex.Common.Platform.Scripting.CodeEditor.Rendering
{
    /// <summary>
    /// The drawing layer of a <see cref="TextEditor"/>: an adorner over the editor on which the
    /// background renderers draw; redrawn on request.
    /// </summary>
    public class TextView : Adorner
    {
        public TextView(TextEditor editor) : base(editor)
        {
            Editor = editor;
            IsHitTestVisible = false;
            // Loaded comes again each time the editor is shown (a tab chosen again); the layer is
            // joined once.
            editor.Loaded += (s, e) => { if (VisualParent == null) AdornerLayer.GetAdornerLayer(editor)?.Add(this); };
        }

        public TextEditor Editor { get; }

        public IList<IBackgroundRenderer> BackgroundRenderers { get; } = new List<IBackgroundRenderer>();

        /// <summary>The area the given line takes in the editor (empty when the line is not laid out).</summary>
        public Rect GetLineRect(DocumentLine line)
        {
            if (line == null || line.Offset > Editor.Text.Length) return Rect.Empty;
            var start = Editor.GetRectFromCharacterIndex(line.Offset);
            if (start.IsEmpty) return Rect.Empty;
            return new Rect(0, start.Top, Editor.ActualWidth, start.Height);
        }

        /// <summary>Draws the layer again (the given line among the rest) at the given priority.</summary>
        public void Redraw(DocumentLine line, DispatcherPriority priority)
            => Dispatcher.BeginInvoke(priority, new System.Action(InvalidateVisual));

        protected override void OnRender(DrawingContext drawingContext)
        {
            foreach (var renderer in BackgroundRenderers)
                renderer.Draw(this, drawingContext);
        }
    }
}

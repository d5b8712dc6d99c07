using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using PrilaDex.Common.Platform.Scripting.CodeEditor.Highlighting;

namespace PrilaDex.Common.Platform.Scripting.CodeEditor
{
    /// <summary>
    /// The scripting window's code editor: a multi-line, monospaced text box that keeps the script text
    /// (Text, IsReadOnly) and the highlighting definition chosen for it. The code colouring itself is a
    /// renderer's work and is not done here.
    /// </summary>
    public class TextEditor : TextBox
    {
        public static readonly DependencyProperty SyntaxHighlightingProperty =
            DependencyProperty.Register(nameof(SyntaxHighlighting), typeof(IHighlightingDefinition), typeof(TextEditor));

        public TextEditor()
        {
            AcceptsReturn = true;
            AcceptsTab = true;
            TextWrapping = TextWrapping.NoWrap;
            FontFamily = new FontFamily("Consolas, Courier New");
            HorizontalScrollBarVisibility = ScrollBarVisibility.Auto;
            VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
        }

        public IHighlightingDefinition SyntaxHighlighting
        {
            get => (IHighlightingDefinition)GetValue(SyntaxHighlightingProperty);
            set => SetValue(SyntaxHighlightingProperty, value);
        }
    }
}

using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using PrilaDex.Common.Platform.Scripting.CodeEditor.Document;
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
            TextArea = new TextArea(this);
            TextChanged += (s, e) => { if (_document != null) _document.Text = Text; };
        }

        private TextDocument _document;

        /// <summary>The area the text is edited in, with the layer drawn behind it.</summary>
        public TextArea TextArea { get; }

        /// <summary>The document shown and edited; the editor and the document keep the same text.</summary>
        public TextDocument Document
        {
            get => _document ?? (Document = new TextDocument(Text));
            set
            {
                if (_document != null) _document.TextChanged -= DocumentTextChanged;
                _document = value;
                if (_document == null) return;
                _document.TextChanged += DocumentTextChanged;
                Text = _document.Text;
            }
        }

        private void DocumentTextChanged(object sender, System.EventArgs e)
        {
            if (Text != _document.Text) Text = _document.Text;
        }

        public IHighlightingDefinition SyntaxHighlighting
        {
            get => (IHighlightingDefinition)GetValue(SyntaxHighlightingProperty);
            set => SetValue(SyntaxHighlightingProperty, value);
        }
    }
}

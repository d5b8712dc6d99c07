using System;
using ICSharpCode.NRefactory.Editor;

namespace PrilaDex.Common.Platform.Scripting.CodeEditor.Document
{
    /// <summary>The text a code editor edits, readable by lines (numbered from 1).</summary>
    public class TextDocument : IDocument
    {
        private string _text;

        public TextDocument(string text = "")
        {
            _text = text ?? string.Empty;
        }

        public event EventHandler TextChanged;

        public string Text
        {
            get => _text;
            set
            {
                value = value ?? string.Empty;
                if (value == _text) return;
                _text = value;
                TextChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public int LineCount => _text.Split('\n').Length;

        /// <summary>The line of the given number; a number past either end gives the first or last line.</summary>
        public DocumentLine GetLineByNumber(int number)
        {
            var lines = _text.Split('\n');
            number = Math.Max(1, Math.Min(number, lines.Length));
            int offset = 0;
            for (int i = 0; i < number - 1; i++)
                offset += lines[i].Length + 1;
            return new DocumentLine(number, offset, lines[number - 1].TrimEnd('\r').Length);
        }
    }
}

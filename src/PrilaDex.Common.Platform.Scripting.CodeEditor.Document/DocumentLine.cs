namespace PrilaDex.Common.Platform.Scripting.CodeEditor.Document
{
    /// <summary>A line of a <see cref="TextDocument"/>: its number, where it starts and its length without the line break.</summary>
    public class DocumentLine
    {
        public DocumentLine(int lineNumber, int offset, int length)
        {
            LineNumber = lineNumber;
            Offset = offset;
            Length = length;
        }

        public int LineNumber { get; }

        public int Offset { get; }

        public int Length { get; }
    }
}

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Windows.Forms;
using DevExpress.Pdf;

namespace PrilaDex.UI.Controls
{
    /// <summary>
    /// A read-only view of a rich text (RTF) document, e.g. an agreement, that can show a print
    /// preview of its text and write it as a PDF file (A4 pages of its lines, wrapped to the page).
    /// </summary>
    public class RTPreview : UserControl
    {
        private const int LinesPerPage = 60;
        private const int CharsPerLine = 95;

        private readonly RichTextBox _text;
        private int _printedLine;

        public RTPreview()
        {
            _text = new RichTextBox { Dock = DockStyle.Fill, ReadOnly = true, BackColor = SystemColors.Window };
            Controls.Add(_text);
        }

        /// <summary>The document as RTF; text that is not RTF is shown as plain text.</summary>
        public string RtfText
        {
            get { return _text.Rtf; }
            set
            {
                if (!string.IsNullOrEmpty(value) && value.TrimStart().StartsWith(@"{\rtf", StringComparison.Ordinal))
                    _text.Rtf = value;
                else
                    _text.Text = value ?? string.Empty;
            }
        }

        /// <summary>The document's text without formatting.</summary>
        public string PlainText
        {
            get { return _text.Text; }
        }

        /// <summary>Shows the print preview of the document's text.</summary>
        public void Preview()
        {
            using (var document = new PrintDocument())
            using (var dialog = new PrintPreviewDialog { Document = document, UseAntiAlias = true })
            {
                var lines = WrappedLines();
                document.BeginPrint += (s, e) => _printedLine = 0;
                document.PrintPage += (s, e) =>
                {
                    float y = e.MarginBounds.Top;
                    float lineHeight = _text.Font.GetHeight(e.Graphics);
                    while (_printedLine < lines.Count && y + lineHeight <= e.MarginBounds.Bottom)
                    {
                        e.Graphics.DrawString(lines[_printedLine++], _text.Font, Brushes.Black, e.MarginBounds.Left, y);
                        y += lineHeight;
                    }
                    e.HasMorePages = _printedLine < lines.Count;
                };
                dialog.ShowDialog(FindForm());
            }
        }

        /// <summary>Writes the document's text as a PDF file in the temporary folder and gives its path.</summary>
        public string CreatePdfFile()
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".pdf");
            var lines = WrappedLines();
            using (var processor = new PdfDocumentProcessor())
            using (var font = new Font(FontFamily.GenericSansSerif, 10))
            using (var brush = new SolidBrush(Color.Black))
            {
                processor.CreateEmptyDocument(path);
                for (int first = 0; first < Math.Max(lines.Count, 1); first += LinesPerPage)
                {
                    using (PdfGraphics graphics = processor.CreateGraphics())
                    {
                        int count = Math.Min(LinesPerPage, lines.Count - first);
                        string page = count > 0 ? string.Join("\n", lines.GetRange(first, count)) : string.Empty;
                        graphics.DrawString(page, font, brush, 50, 50);
                        processor.RenderNewPage(PdfPaperSize.A4, graphics);
                    }
                }
            }
            return path;
        }

        private List<string> WrappedLines()
        {
            var result = new List<string>();
            foreach (string line in PlainText.Replace("\r", string.Empty).Split('\n'))
            {
                string rest = line;
                while (rest.Length > CharsPerLine)
                {
                    int cut = rest.LastIndexOf(' ', CharsPerLine);
                    if (cut <= 0)
                        cut = CharsPerLine;
                    result.Add(rest.Substring(0, cut));
                    rest = rest.Substring(cut).TrimStart();
                }
                result.Add(rest);
            }
            return result;
        }
    }
}

// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers (TagService and the product tag converters).
using System.Windows.Media;

namespace PrilaDex.Handel.Core.Interfaces.Converters.Products
{
    /// <summary>
    /// A product tag marker: its stored Id, the letter or digit shown, and the colours of its gradient.
    /// </summary>
    public class Tag
    {
        public short Id { get; set; }
        public string Name { get; set; }
        public string Text { get; set; }
        public string ToolTip { get; set; }
        public Color StartColor { get; set; }
        public Color EndColor { get; set; }
    }
}

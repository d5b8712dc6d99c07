using System.Windows.Forms;

namespace PrilaDex.Documents
{
    /// <summary>A document control asks to open an item of one of its lists (a linked document, an attachment, a subject).</summary>
    public delegate void OpenListItemDelegate(Control owner, object listItem, ShowFormMode openMode);
}

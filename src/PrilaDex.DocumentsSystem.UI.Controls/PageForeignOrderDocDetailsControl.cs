using PrilaDex.DocumentsSystem.UI.ViewLayer;

namespace PrilaDex.DocumentsSystem.UI.Controls
{
    /// <summary>
    /// Details page of a document zamówienia obcego: the document's number, date and description.
    /// </summary>
    public class PageForeignOrderDocDetailsControl : CustomPage
    {
    }
}

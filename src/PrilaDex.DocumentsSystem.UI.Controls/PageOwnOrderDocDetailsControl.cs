using PrilaDex.DocumentsSystem.UI.ViewLayer;

namespace PrilaDex.DocumentsSystem.UI.Controls
{
    /// <summary>
    /// Details page of a document zamówienia własnego: the document's number, date and description.
    /// </summary>
    public class PageOwnOrderDocDetailsControl : CustomPage
    {
    }
}

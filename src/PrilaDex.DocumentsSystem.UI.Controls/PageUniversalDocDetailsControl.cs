using PrilaDex.DocumentsSystem.UI.ViewLayer;

namespace PrilaDex.DocumentsSystem.UI.Controls
{
    /// <summary>
    /// Details page of a document uniwersalnego: the document's number, date and description.
    /// </summary>
    public class PageUniversalDocDetailsControl : CustomPage
    {
    }
}

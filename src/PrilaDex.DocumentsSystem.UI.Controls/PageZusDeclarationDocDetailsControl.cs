using PrilaDex.DocumentsSystem.UI.ViewLayer;

namespace PrilaDex.DocumentsSystem.UI.Controls
{
    /// <summary>
    /// Details page of a document deklaracji ZUS: the document's number, date and description.
    /// </summary>
    public class PageZusDeclarationDocDetailsControl : CustomPage
    {
    }
}

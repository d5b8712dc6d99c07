using PrilaDex.Documents;
using PrilaDex.DocumentsSystem.UI.ViewLayer;

namespace PrilaDex.DocumentsSystem.UI.Controls
{
    /// <summary>
    /// Details page of an unrecognised document: beside the common data, the name of the imported file.
    /// </summary>
    public class PageUnknownDocDetailsControl : CustomPage
    {
        private readonly System.Windows.Forms.Label file;

        public PageUnknownDocDetailsControl()
        {
            file = AddInfoRow("Plik");
        }

        protected override void ShowDocument(IDocument value)
        {
            file.Text = (value as IUnknownDocument)?.UnknownFile?.Name ?? string.Empty;
        }
    }
}

using System;
using System.Drawing;
using Symfonia.Common.Defs;
using PrilaDex.Documents;

namespace PrilaDex.DocumentsSystem.UI.Controls.DocTypesDetails
{
    /// <summary>
    /// The rest of the document-control contract of the UPO page. The page only shows the UPO, so it
    /// keeps no changes of its own: saving finds nothing to refuse.
    /// </summary>
    public partial class PageUpoXmlDetailsControl
    {
        public Size MinimalRequiredSize
        {
            get { return MinimumSize; }
        }

        public void ForceDocumentChanged()
        {
            DocumentChanged?.Invoke(this, new DocumentChangedEventArgs(Document));
        }

        public void SetDocumentUnchanged()
        {
        }

        public IResult SavingValidate()
        {
            return new CResult("SavingValidate");
        }
    }
}

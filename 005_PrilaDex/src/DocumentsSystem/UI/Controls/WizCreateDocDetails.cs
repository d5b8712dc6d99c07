/*
 * Hosts the document-creation control that matches a chosen document type and forwards document
 * access, validation and subject preselection to it. DocType must be set first; until then
 * Document has no control to read from.
 */
using System.Windows.Forms;
using PrilaDex.Documents;
using PrilaDex.DocumentsSystem.UI.Tools;
using Symfonia.Common.Defs;

namespace PrilaDex.DocumentsSystem.UI.Controls
{
  public partial class WizCreateDocDetails : UserControl
  {
    private IDocumentsType docType;
    private IDocumentCreateControl docControl;

    public WizCreateDocDetails()
    {
      InitializeComponent();
    }

    public IDocument Document
    {
      get { return docControl.Document; }
    }

    public IDocumentsType DocType
    {
      set
      {
        // Everything is cleared first, so a null type leaves an empty box and no control behind.
        grbMain.Controls.Clear();
        docControl = null;
        docType = null;

        if (value != null)
        {
          docType = value;
          // The element type is looked up by the document type's GUID id. Its create control is
          // shown only when it is also a WinForms Control.
          docControl = ListedDetailedDocumentElementTypeFactory.GetListedDetailedDocumentElementType(((IIdentifiable)docType).Id.GuidId).GetCreateNewDocumentControl();

          if (docControl != null)
          {
            Control ctrl = docControl as Control;
            if (ctrl != null)
            {
              ctrl.Dock = DockStyle.Fill;
              grbMain.Controls.Add(ctrl);
            }
          }
        }
      }
    }

    public bool AfterWizardNextClicked()
    {
      // With no create control, the wizard step is refused by returning false.
      if (docControl != null)
        return docControl.Validate();

      return false;
    }

    public void PreselectDocumentSubject(IDocumentSubject documentSubject, bool lockChange)
    {
      if (docControl != null)
        docControl.PreselectSubject(documentSubject, lockChange);
    }
  }
}

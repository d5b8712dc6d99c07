/*
 * Shows an acknowledgement document in a docked WebBrowser. The document itself becomes the
 * BindingSource's data source, and the designer binds the control's Tag to that object's Upo
 * property.
 */
namespace PrilaDex.DocumentsSystem.UI.Controls.DocTypesDetails
{
    using System;
    using System.Windows.Forms;

    public partial class PageUpoXmlDetailsControl : UserControl, PrilaDex.Documents.IDocumentControl
    {
        public PageUpoXmlDetailsControl()
        {
            this.InitializeComponent();
        }

        #region IDocumentControl membersy

        /// Właściwość/IDocumentControl member <c>Document</c>
        /// <summary>
        /// Właściwość zwracająca lub ustawiająca obiekt IUpoConfirmable.
        /// </summary>
        public PrilaDex.Documents.IDocument Document
        {
            get
            {
                return iUpoConfirmableBindingSource.DataSource as PrilaDex.Documents.IDocument;
            }
            set
            {
                // Any value, including null, is stored as given; the getter returns null whenever
                // the stored object does not implement IDocument, as with the designer's initial
                // type.
                iUpoConfirmableBindingSource.DataSource = value;
            }
        }

        /// Zdarzenie przekazujące informację o zmianach w dokumencie
        public event EventHandler<PrilaDex.Documents.DocumentChangedEventArgs> DocumentChanged;

        #endregion
    }
}

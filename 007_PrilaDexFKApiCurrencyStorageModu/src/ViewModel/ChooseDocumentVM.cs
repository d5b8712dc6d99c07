/*
 * Backs a document-type choice dialog. The view passes a value through DocumentCommand, which
 * stores it as an integer DocumentType and then sets DialogResult to true. DialogResult stays null
 * until that happens, and each setter raises a change notification for bindings.
 */
using Prism.Commands;

namespace PrilaDex.FK.Api.CurrencyStorageModule.ViewModel
{
    public class ChooseDocumentVM : BasePropertyChanged
    {
        #region Fields
        private bool? dialogResult;
        private int documentType;
        private string documentTypeName;
        #endregion Fields

        #region Properties
        public bool? DialogResult
        {
            get
            {
                return dialogResult;
            }

            set
            {
                dialogResult = value;
                OnPropertyChanged("DialogResult");
            }
        }

        public int DocumentType
        {
            get
            {
                return documentType;
            }

            set
            {
                documentType = value;
                OnPropertyChanged("DocumentType");
            }
        }

        public string DocumentTypeName
        {
            get
            {
                return documentTypeName;
            }

            set
            {
                documentTypeName = value;
                OnPropertyChanged("DocumentTypeName");
            }
        }

        public DelegateCommand<object> DocumentCommand { get; private set; }
        #endregion Properties

        public ChooseDocumentVM()
        {
            // DocumentType is assigned before DialogResult, so anything reacting to DialogResult
            // already sees the chosen type. Convert.ToInt32 turns a null parameter into 0 and
            // throws on a non-numeric string.
            DocumentCommand = new DelegateCommand<object>(o => 
            {
                DocumentType = System.Convert.ToInt32(o);
                DialogResult = true;
            });
        }
    }
}

/*
 * Loads the documents related to one document into a bindable list. It also answers whether a
 * related document of a given character, or of a given type and id, is present. The constructor
 * runs the loader while DocumentId is still zero, which produces an empty list. The caller then
 * sets DocumentId and TableId and calls InitializeReletedDocumentSource again to fill it.
 */
using PrilaDex.App.Interfaces.Commands;
using PrilaDex.Common.Wpf.ViewModel;
using PrilaDex.Handel.Core.Interfaces.Services.Documents;
using PrilaDex.Handel.Interfaces.DTO;
using PrilaDex.Handel.Interfaces.Enums;
using System.Collections.ObjectModel;
using System.Linq;

namespace PrilaDex.Handel.ApplicationLayer.ViewModels
{
    public class RelatedDocumentsViewModel : ViewModelBase
    {
        private readonly IRelatedDocumentsService relatedDocumentsService;

        public int DocumentId { get; set; }

        public Tables TableId { get; set; }

        public ObservableCollection<RelatedDocuments> RelatedDocuments { get; set; }

        public ICommandPlugin<RelatedDocuments> OpenRelatedDocumentCommand { get; set; }

        public RelatedDocumentsViewModel(IRelatedDocumentsService relatedDocumentsService,
            ICommandPlugin<RelatedDocuments>[] commands)
        {
            this.relatedDocumentsService = relatedDocumentsService;
            // Only the first element is used, so the array must hold at least one command.
            this.OpenRelatedDocumentCommand = commands[0];
            this.InitializeReletedDocumentSource();
        }

        public void InitializeReletedDocumentSource()
        {
            // A zero DocumentId means no document is loaded. The list is then replaced by an empty
            // one without a change notification.
            if (this.DocumentId != 0)
            {
                var relatedDocuments = relatedDocumentsService.GetRelatedDocumentsForDocument(this.DocumentId, this.TableId);
                this.RelatedDocuments = new ObservableCollection<RelatedDocuments>(relatedDocuments);
                OnPropertyChanged(nameof(RelatedDocuments));
            }
            else
            {
                this.RelatedDocuments = new ObservableCollection<RelatedDocuments>();
            }

        }

        /// <summary>
        /// Both checks scan the current list and return false when it is empty.
        /// </summary>
        public bool RelatedDocumentOfTypeExists(int characterOfDocument) => RelatedDocuments.Where(e => e.CharakterDocumentId == characterOfDocument).Any();

        public bool RelatedDocumentOfTypeAndIdExists(int documentTypeId, int documentId) => RelatedDocuments.Where(e => e.DocumentTypeId == documentTypeId && e.Id == documentId).Any();

        private bool disposedValue;
        /// <summary>
        /// Base disposal runs first. The command reference is dropped only once, and only when
        /// disposing is true.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (!disposedValue)
            {
                if (disposing)
                {
                    this.OpenRelatedDocumentCommand = null;
                }

                disposedValue = true;
            }
        }
    }
}

/*
 * View model contract for a document's attachments. It holds the attachment list and the
 * selection, commands to add, open, remove and save files, flags that allow opening, deleting and
 * editing descriptions, and the document and table ids.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;
using PrilaDex.Handel.Interfaces.DTO;

namespace PrilaDex.Handel.ApplicationLayer.Interfaces
{
    public interface IDocumentDetailsAttachmentsViewModel
    {
        ICommand AddNewFileCommand { get; set; }
        ObservableCollection<DocumentAttachment> Attachments { get; set; }
        bool CanDeleteFile { get; set; }
        bool CanOpenFile { get; set; }
        int DocumentId { get; set; }
        ICommand OpenFileCommand { get; set; }
        ICommand RemoveFileCommand { get; set; }
        ICommand SaveFileCommand { get; set; }
        /// <summary>
        /// This collection is get-only, so the selection changes by editing it, not by replacing
        /// it.
        /// </summary>
        ObservableCollection<DocumentAttachment> SelectedAttachments { get; }
        int TableId { get; set; }
        ObservableCollection<ICommand> ToolbarCommands { get; set; }
        /// <summary>
        /// This value will define description read-only property
        /// for DocumentAttachment edit row.
        /// </summary>
        bool IsDescriptionReadonly { get; set; }

        void SaveAttachments();
    }
}

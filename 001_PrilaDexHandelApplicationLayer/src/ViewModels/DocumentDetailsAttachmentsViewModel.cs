/*
 * Holds a document's attachment list for the document card and drives the add, remove, open and
 * save-to-disk commands through the file service, repository and message service. OnLoadData or
 * OnNewDocument creates Attachments, so they must run before any command or save touches it. The
 * SelectedAttachments collection controls CanOpenFile, CanDeleteFile and IsDescriptionReadonly,
 * and it tracks description edits on a single selected item. Removal only marks items
 * ObjectDeleted, except that never-saved items are dropped at once. SaveAttachments sends the
 * whole list to the repository and then purges the deleted items.
 */
using Prism.Commands;
using PrilaDex.App.Interfaces.Commands;
using PrilaDex.Common.Interfaces;
using PrilaDex.Handel.ApplicationLayer.Interfaces;
using PrilaDex.Handel.BusinessLayer.Enums;
using PrilaDex.Handel.Interfaces.DTO;
using PrilaDex.Handel.Interfaces.DTO.Attachments;
using PrilaDex.Handel.Interfaces.Repositories.Orders;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;

namespace PrilaDex.Handel.ApplicationLayer.ViewModels
{
	/// <summary>
	/// T is the document DTO whose Attachments list is read in OnLoadData and filled in
	/// OnCollectData.
	/// </summary>
	public class DocumentDetailsAttachmentsViewModel<T> : DocumentPartViewModel<T>, IDocumentDetailsAttachmentsViewModel where T : class, IDocumentDTO
	{
		#region Constructors and fields ...

		private readonly IShowMessage showMessageService;
		private readonly IDocumentAttachmentsRepository attachmentsRepository;
		private readonly IDocumentAttachmentFileService attachmentFileService;

		public DocumentDetailsAttachmentsViewModel(IEnumerable<ICommandPlugin<DocumentAttachment>> attachmentsCommands,
			IShowMessage showMessageService,
			IDocumentAttachmentsRepository attachmentsRepository,
			IDocumentAttachmentFileService attachmentFileService)
		{
			this.showMessageService = showMessageService;
			this.attachmentsRepository = attachmentsRepository;
			this.attachmentFileService = attachmentFileService;

			// The commands have no can-execute predicate. Availability is exposed through the
			// CanOpenFile and CanDeleteFile flags instead.
			AddNewFileCommand = new DelegateCommand(AddAttachments);
			RemoveFileCommand = new DelegateCommand(RemoveAttachments);
			OpenFileCommand = new DelegateCommand(OpenAttachment);
			SaveFileCommand = new DelegateCommand(SaveSelectedAttachmentsToDisk);

			SelectedAttachments = new ObservableCollection<DocumentAttachment>();
			// Subscribing here, before any selection exists, keeps the availability flags in step
			// from the first change.
			SelectedAttachments.CollectionChanged += OnSelectedAttachmentsCollectionChanged;

			ToolbarCommands = new ObservableCollection<ICommand>(attachmentsCommands);
		}

		#endregion

		#region Properties ...

		/// <summary>
		/// Both values come from the DTO in OnLoadData and are stamped onto every attachment before
		/// saving or collecting.
		/// </summary>
		public int DocumentId { get; set; }
		public int TableId { get; set; }

		public ObservableCollection<ICommand> ToolbarCommands { get; set; }
		public ObservableCollection<DocumentAttachment> SelectedAttachments { get; set; }
		public ObservableCollection<DocumentAttachment> Attachments { get; set; }

		public ICommand AddNewFileCommand { get; set; }
		public ICommand RemoveFileCommand { get; set; }
		public ICommand SaveFileCommand { get; set; }
		public ICommand OpenFileCommand { get; set; }

		#region - Dostępność -

		bool canOpenFile;
		public bool CanOpenFile
		{
			get => canOpenFile;
			set
			{
				this.canOpenFile = value;
				OnPropertyChanged(nameof(CanOpenFile));
			}
		}

		bool canDeleteFile;
		public bool CanDeleteFile
		{
			get => canDeleteFile;
			set
			{
				this.canDeleteFile = value;
				OnPropertyChanged(nameof(CanDeleteFile));
			}
		}

		#endregion

		#endregion

		#region Public methods

		/// <summary>
		/// Metoda wykonywana po dodaniu nowych załączników i zaktualizowaniu pól CreatedObjectId i CreatedObjectTableId
		/// </summary>
		public void SaveAttachments()
		{
			// Attachments added from disk carry no document key, so the current DocumentId and
			// TableId are written onto each one first.
			foreach (DocumentAttachment attachment in Attachments)
			{
				attachment.DocumentId = DocumentId;
				attachment.TableId = TableId;
			}

			var attachments = Attachments.ToList();
			// The list still contains ObjectDeleted items. They are removed from the collection
			// only after this call, so the repository receives them too.
			attachmentsRepository.UpdateDocumentAttachments(attachments);
			RemoveAttachmentsWithDeletedState();

			// Resetting to ObjectUnchanged lets the next description edit mark the item as
			// ObjectChanged again.
			foreach (var attachment in Attachments)
				attachment.State = ObjectState.ObjectUnchanged;

			IsDirty = false;
		}

		#endregion

		#region Protected methods

		protected override void OnCollectData(T dto)
		{
			foreach (DocumentAttachment attachment in Attachments)
			{
				attachment.DocumentId = DocumentId;
				attachment.TableId = TableId;
			}

			// Each attachment, including deleted ones with their state, is copied into a new
			// AttachmentDTO. The document key is not copied because the DTO already holds it.
			foreach(var doca in Attachments)
			{
				dto.Attachments.Add(new AttachmentDTO()
				{
					AddTime = doca.AddTime,
					Description = doca.Description,
					File = doca.File,
					FileName = doca.FileName,
					Id = doca.Id,
					PictureThumbnail = doca.PictureThumbnail,
					State = doca.State,
					TemporaryFilePath = doca.TemporaryFilePath,
					UserId = doca.UserId,
					UserInfo = doca.UserInfo
				});
			}
		}

		protected override void OnLoadData(T dto)
		{
			DocumentId = dto.Id;
			TableId = dto.TableId;

			// A zero Id means an unsaved document. In that case the DTO's attachments are ignored
			// and an empty list is started.
			if (DocumentId != 0)
			{
				var attachments = dto.Attachments.Select(x=>new DocumentAttachment() 
				{ 
					AddTime = x.AddTime, 
					Description = x.Description, 
					DocumentId = DocumentId, 
					File = x.File, 
					FileName = x.FileName, 
					Id = x.Id, 
					PictureThumbnail = x.PictureThumbnail, 
					State = x.State, 
					TableId = TableId, 
					TemporaryFilePath = x.TemporaryFilePath, 
					UserId = x.UserId, 
					UserInfo = x.UserInfo 
				}).ToList();
				Attachments = new ObservableCollection<DocumentAttachment>(attachments);
				// The collection instance is replaced, so the binding needs an explicit
				// notification. The base LoadData then resets IsDirty.
				OnPropertyChanged("Attachments");
			}
			else
			{
				Attachments = new ObservableCollection<DocumentAttachment>();
				// Any add or remove on a new document's list marks the part dirty.
				Attachments.CollectionChanged +=(s,a) => IsDirty = true;
			}

			base.OnLoadData(dto);
		}

		protected override void OnNewDocument(NewDocumentParameters documentParameters)
		{
			// A fresh, empty list with the same dirty tracking as an unsaved loaded document.
			Attachments = new ObservableCollection<DocumentAttachment>();
			Attachments.CollectionChanged += (s, a) => IsDirty = true;

			base.OnNewDocument(documentParameters);
		}

		#endregion

		#region Private methods

		void OnSelectedAttachmentsCollectionChanged(object sender, NotifyCollectionChangedEventArgs notifyCollectionChangedEventArgs)
		{
			// For example, one selected item enables open and description editing; three selected
			// items enable only delete.
			var selectedSingleAttachment = SelectedAttachments.Count == 1;

			CanOpenFile = selectedSingleAttachment;
			CanDeleteFile = SelectedAttachments.Any();
			IsDescriptionReadonly = !selectedSingleAttachment;
			if (selectedSingleAttachment)
			{
				// The previous item is unhooked so that its handler is not attached twice.
				if (selectedAttachment != null)
					selectedAttachment.PropertyChanged -= OnSelectedAttachmentChanged;

				// Single cannot throw here because the count was just checked to be 1.
				selectedAttachment = SelectedAttachments.Single();
				selectedAttachment.PropertyChanged += OnSelectedAttachmentChanged;
			}
		}

		DocumentAttachment selectedAttachment;
		bool isDescriptionReadonly;
		public bool IsDescriptionReadonly
		{
			get => isDescriptionReadonly;
			set
			{
				isDescriptionReadonly = value;
				OnPropertyChanged(nameof(IsDescriptionReadonly));
			}
		}

		void OnSelectedAttachmentChanged(object sender, PropertyChangedEventArgs eventArgs)
		{
			// Only a Description change on an ObjectUnchanged item is acted on. For example,
			// editing a freshly added or already changed item leaves its state alone.
			if (eventArgs.PropertyName != nameof(DocumentAttachment.Description) ||
				selectedAttachment.State != ObjectState.ObjectUnchanged)
				return;
			selectedAttachment.State = ObjectState.ObjectChanged;
			IsDirty = true;
		}

		/// <summary>
		/// The list is materialized first because Attachments cannot be modified while it is being
		/// enumerated.
		/// </summary>
		private void RemoveAttachmentsWithDeletedState()
		{
			var updatedAttachments = Attachments
				.Where(x => x.State == ObjectState.ObjectDeleted)
				.ToList();

			foreach (var attachment in updatedAttachments)
				Attachments.Remove(attachment);
		}

		private void SaveSelectedAttachmentsToDisk()
		{
			try
			{
				attachmentFileService.SaveAttachmentsToDisk(SelectedAttachments);
			}
			catch (Exception ex)
			{
				// Failures are reported to the user rather than propagated to the command.
				showMessageService.ShowError(ex.Message, "Nie można zapisać wybranych załączników");
			}
		}

		private void OpenAttachment()
		{
			var attachment =
				SelectedAttachments.FirstOrDefault();

			if (attachment is null)
				return;

			// An Id of 0 means the file was never stored, so there is no binary data to fetch.
			if (attachment.Id == 0)
			{
				showMessageService.ShowError("Wybrany plik nie znajduje się jeszcze w bazie danych",
											 $"Nie można otworzyć pliku {attachment.FileName}");
				return;
			}

			// This call sits outside the try block, so repository exceptions are not caught here.
			var attachmentWithBinaryData =
				attachmentsRepository.GetAttachmentWithBinaryById(attachment.Id);

			try
			{
				attachmentFileService.OpenAttachmentWithDefaultApp(attachmentWithBinaryData);
			}
			catch (Exception ex)
			{
				showMessageService.ShowError(ex.Message);
			}
		}

		private void RemoveAttachments()
		{
			if (SelectedAttachments.Count <= 0)
				return;

			var message = SelectedAttachments.Count == 1
				? "Czy usunąć ten załącznik?"
				: "Czy usunąć te załączniki?";

			if (showMessageService.ShowQuestion(message, "Usuwanie załącznika z dokumentu handlowego") == MessageResult.Yes)
			{
				// Saved items stay in the list as ObjectDeleted until SaveAttachments persists the
				// deletion.
				foreach (var attachment in SelectedAttachments)
				{
					attachment.State = ObjectState.ObjectDeleted;
				}
				// The loop runs backwards so that removals do not shift indexes not yet visited.
				// Only unsaved items (Id 0) are removed, since nothing exists for them in storage.
				for (var index = Attachments.Count - 1; index >= 0; index--)
				{
					if (Attachments[index].State == ObjectState.ObjectDeleted && Attachments[index].Id == 0)
						Attachments.Remove(Attachments[index]);
				}
			}
		}

		private void AddAttachments()
		{
			// If reading fails, the value stays null and nothing is added.
			IEnumerable<DocumentAttachment> attachments = null;
			try
			{
				attachments = attachmentFileService.GetAttachmentsFromDisk();
			}
			catch (Exception ex)
			{
				showMessageService.ShowError(ex.Message, "Nie można dodać załącznika");
			}

			if (attachments != null)
			{
				// Each Add raises CollectionChanged, which marks the part dirty where a handler
				// was attached.
				foreach (var attachment in attachments)
					Attachments.Add(attachment);
			}
		}

		#endregion
	}
}

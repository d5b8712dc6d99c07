/*
 * Provides two operations on the notes attached to documents, contractors and products: a read
 * that reports whether the bound element has a note, and an operation that opens a modal note
 * editor. Both resolve the element through GetElementIdAndTable, which turns the data XPath into
 * an id, a kind id and a table, using the document allocator for documents and the DTO factory
 * otherwise. ShowNote loads the element's text, RTF and kind notes from the notes repository and
 * fills a Note DTO. It shows that DTO through the popup service, together with a small operations
 * service for saving and copying from the kind, and writes back only the fields that changed. Both
 * execution routes end by recomputing the HasNote flag.
 */
using System;
using System.Collections.Generic;
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Enums;
using PrilaDex.Common.Metadata.API.Extensions;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Repositories;
using PrilaDex.Handel.ApplicationLayer.Interfaces;
using PrilaDex.Handel.Interfaces.Enums;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Repositories;
using DataXPathNames = PrilaDex.Handel.Interfaces.Consts.DataName;
using Executions = PrilaDex.Common.Metadata.API.DTO.DataOperations.Execution;

namespace PrilaDex.Handel.ApplicationLayer.Metadata
{

    public class NoteDataOperationsServiceWithGui : IDataOperationsService
    {
        /// <summary>
        /// Builds the Note DTO, rebuilds the element DTOs from the operation arguments and creates
        /// the copy-from-kind result.
        /// </summary>
        private readonly IMetadataDTOFactory metadataDTOFactory;
        /// <summary>
        /// Recognizes document XPaths and materializes BaseDocument instances, which are then used
        /// for ids, kind ids, tables and titles.
        /// </summary>
        private readonly IDocumentAllocator documentAllocator;
        private readonly INotesRepository notesRepository;
        private readonly IDataMetadataService dataMetadataService;
        private readonly IUIMetadataRepository uIMetadataRepository;
        private readonly IPopupUIService popupUIService;

        public NoteDataOperationsServiceWithGui(IMetadataDTOFactory metadataDTOFactory, IDocumentAllocator documentAllocator, INotesRepository notesRepository, IDataMetadataService dataMetadataService, IUIMetadataRepository uIMetadataRepository, IPopupUIService popupUIService)
        {
            this.metadataDTOFactory = metadataDTOFactory;
            this.documentAllocator = documentAllocator;
            this.notesRepository = notesRepository;
            this.dataMetadataService = dataMetadataService;
            this.uIMetadataRepository = uIMetadataRepository;
            this.popupUIService = popupUIService;
        }

        /// <summary>
        /// ReadExt is always allowed, OperationNote depends on CanOpenNote, and any other name gets
        /// the not-implemented error result.
        /// </summary>
        public OperationResult CanExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            switch (operationArgs.OperationName)
            {
                case Operations.ReadExt:
                    return new OperationResult(operationArgs, true);
                case Operations.OperationNote:
                    return CanOpenNote(operationArgs);
                default:
                    return ExecuteOperationNotImplemented(operationArgs);
            }
        }
        /// <summary>
        /// Used as the fallback by both CanExecuteOperation and ExecuteOperation, so unknown names
        /// produce the same Error-severity result from either entry point.
        /// </summary>
        public OperationResult ExecuteOperationNotImplemented(ExecuteOperationArgs operationArgs)
        {
            return new OperationResult(operationArgs, "Operacja '" + operationArgs.OperationName + "' dla danych '" + operationArgs.DataXPath + "' nie jest zaimplementowana", MessageSeverity.Error);
        }

        public OperationResult ExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            bool isEdited = ((bool?)operationArgs.OperationParams?["IsEdited"]).GetValueOrDefault();

            switch (operationArgs.OperationName)
            {
                case Operations.ReadExt:
                    return ExecuteReadExt(operationArgs);
                case Operations.OperationNote:
                    return ShowNote(operationArgs);
                default:
                    return ExecuteOperationNotImplemented(operationArgs);
            }
        }

        /// <summary>
        /// Outside documents the note is allowed unless IsEdited is true, and a null
        /// OperationParams counts as not edited. On documents the result is overwritten by the
        /// saved-id check, so IsEdited is ignored there. For example, a document with Id 0 is
        /// refused even when not edited, and Id 15 is allowed even when edited.
        /// </summary>
        private OperationResult CanOpenNote(ExecuteOperationArgs operationArgs)
        {
            // Wyłącznie na docelowym formularzu da się dodać notatkę
            bool result = !((bool?)operationArgs.OperationParams?["IsEdited"]).GetValueOrDefault();

            // Na dokumentach notatka pojawia się wyłącznie jak da się ustawić numer dokumentu, czyli wyłącznie zapisanych
            if (IsDocument(operationArgs.DataXPath))
            {
                result = documentAllocator.Create<BaseDocument>(operationArgs).Id.Value != default;
            }

            return new OperationResult(operationArgs, result);
        }

        private OperationResult ExecuteReadExt(ExecuteOperationArgs operationArgs)
        {
            return GetHasNoteResult(operationArgs);
        }

        /// <summary>
        /// The flow is to resolve the element, load its current notes, show the popup and, on OK,
        /// persist only the changed note fields. It returns the fresh HasNote state either way.
        /// </summary>
        private OperationResult ShowNote(ExecuteOperationArgs operationArgs)
        {
            ElementIdAndTable element = GetElementIdAndTable(operationArgs);

            Note note = metadataDTOFactory.Create<Note>("Note");
            string textNote;
            string normalNote;
            string kindTextNote;
            bool hasNote;
            bool hasRtfNote;
            // A null element means the XPath is not a document, product or contractor, so the
            // editor opens with empty notes and both flags false.
            if (element != null)
            {
                hasRtfNote = element.HasRtfNote;
                hasNote = element.HasNote;
                // ClearNote maps null to empty and strips invalid characters, so the later change
                // check compares against the same cleaned text that the editor was given.
                textNote = ClearNote(notesRepository.GetElementTextNote(element.Id, element.Table));
                // The kind note is looked up by KindId rather than the element id. It is used only
                // to set KindHasNote and as the source text for the copy-from-kind operation.
                kindTextNote = ClearNote(notesRepository.GetElementKindTextNote(element.KindId, element.Table));
                // The RTF note is queried only when the element supports it, and a missing note
                // becomes empty.
                normalNote = hasRtfNote ? (notesRepository.GetElementRtfNote(element.Id, element.Table) ?? string.Empty) : string.Empty;
            }
            else
            {
                textNote = string.Empty;
                normalNote = string.Empty;
                kindTextNote = string.Empty;
                hasNote = false;
                hasRtfNote = false;
            }

            note.TextNote.Value = textNote;
            note.KindHasNote.Value = !string.IsNullOrEmpty(kindTextNote);
            note.HasRtfNote.Value = hasRtfNote;
            note.HasNote.Value = hasNote;
            note.RtfNote.Value = normalNote;

            PopupServiceArgs popupArgs = GetPopupServiceArgs(note, kindTextNote);
            PopupServicePresentationArgs presentationArgs = GetPopupServicePresentationArgs(operationArgs);

            // Blocks until the modal window closes. Cancel skips all saving.
            PopupServiceResult result = popupUIService.Show(popupArgs, presentationArgs);
            if (result.OperationResult == MessageResult.OK)
            {
                // Replacing the XML reloads the DTO from the editor's data, so TextNote and
                // RtfNote now hold the user's edited values.
                note.Xml = result.ResultData;

                // Null and empty are treated as equal, so an original null note that comes back as
                // "" is not saved.
                if (!((note.TextNote.Value ?? string.Empty) == (textNote ?? string.Empty)))
                {
                    notesRepository.SaveElementTextNote(element.Id, element.Table, note.TextNote.Value);
                }

                if (!((note.RtfNote.Value ?? string.Empty) == (normalNote ?? string.Empty)))
                {
                    notesRepository.SaveElementRtfNote(element.Id, element.Table, note.RtfNote.Value);
                }
            }

            // This is recomputed after any save so the caller sees the new HasNote state.
            return GetHasNoteResult(operationArgs);
        }

        /// <summary>
        /// Builds the popup from the Note data and UI metadata, with the current note XML as the
        /// initial data. The popup gets its own operations service backed by two delegates, so its
        /// buttons do not route back through this class.
        /// </summary>
        private PopupServiceArgs GetPopupServiceArgs(Note note, string kindNote)
        {
            const string dataXPath = "Note";

            string dataUiXPath = new string[] { dataXPath }.JoinWithRoot();
            string dataMetadataXml = dataMetadataService.GetDataMetadataXml(dataXPath);

            UIDataOperationExt uIDataOperation = new UIDataOperationExt(dataUiXPath, Operations.Update, "Zapisz", uiMetadataName: string.Empty, uiMetadataXml: string.Empty);
            // Update only returns a plain result, because the actual saving happens in ShowNote
            // after the popup returns OK.
            Func<ExecuteOperationArgs, OperationResult> updateFunc = opArgs => new OperationResult(opArgs);

            DataOperation dataOperation = new DataOperation(dataUiXPath, Operations.CopyNoteFromKind, Executions.BuildIn);
            // The lambda captures the kind note loaded when the popup was opened, so copying uses
            // that snapshot.
            Func<ExecuteOperationArgs, OperationResult> copyFunc = opArgs => CopyNoteFromKind(opArgs, kindNote);

            return new PopupServiceArgs
            {
                PossibleButtons = PossibleResults.OKCancel,
                DataMetadata = dataMetadataXml,
                UiMetadata = uIMetadataRepository.GetUIMetadata(dataXPath),
                InitialData = note.Xml,
                DataOperationsService = new DelegatesToDataOperationsService(new Dictionary<DataOperation, Func<ExecuteOperationArgs, OperationResult>>(capacity: 2)
                    {
                        { uIDataOperation, updateFunc },
                        { dataOperation, copyFunc }
                    })
            };
        }

        /// <summary>
        /// Rebuilds the Note from the popup's current data and overwrites only TextNote. The RTF
        /// note and the flags keep whatever the editor holds.
        /// </summary>
        private OperationResult CopyNoteFromKind(ExecuteOperationArgs operationArgs, string kindNote)
        {
            // Kopiujemy zawartość notatki z ustawień kind

            Note document = metadataDTOFactory.Create<Note>(operationArgs);
            document.TextNote.Value = kindNote;

            return metadataDTOFactory.GetResult(document, operationArgs);
        }

        /// <summary>
        /// The title is the prefix followed by the document number or shortcut from GetTitle, or
        /// nothing for an unrecognized XPath.
        /// </summary>
        private PopupServicePresentationArgs GetPopupServicePresentationArgs(ExecuteOperationArgs operationArgs)
        {
            return new PopupServicePresentationArgs
            {
                Title = "Notatka " + GetTitle(operationArgs),
                WindowType = WindowType.ModalWithButtons,
                Width = 640,
                Height = 480
            };
        }

        /// <summary>
        /// Reports false without touching the repository when the XPath resolves to no element.
        /// </summary>
        private OperationResult GetHasNoteResult(ExecuteOperationArgs operationArgs)
        {
            ElementIdAndTable element = GetElementIdAndTable(operationArgs);

            bool hasNote = element != null && notesRepository.HasNotes(element.Id, element.Table);

            OperationResult operationResult = new OperationResult(operationArgs)
                {
                ["HasNote"] = hasNote
            };

            return operationResult;
        }

        /// <summary>
        /// Documents are checked first, then products, then contractors, and anything else returns
        /// null. Offers are the only case with HasNote false, and every resolved element has
        /// HasRtfNote true.
        /// </summary>
        private ElementIdAndTable GetElementIdAndTable(ExecuteOperationArgs operationArgs)
        {
            ElementIdAndTable result = null;

            if (IsDocument(operationArgs.DataXPath))
            {
                BaseDocument document = documentAllocator.Create<BaseDocument>(operationArgs);
                result = new ElementIdAndTable
                {
                    Id = document.Id.Value,
                    KindId = document.KindId.Value,
                    HasNote = !IsOffer(operationArgs.DataXPath),
                    HasRtfNote = true,
                    Table = document.GetDocumentTable()
                };
            }
            else if (IsProduct(operationArgs.DataXPath))
            {
                Product document = metadataDTOFactory.Create<Product>(operationArgs);
                result = new ElementIdAndTable
                {
                    Id = document.Id.Value,
                    KindId = document.Kind.Value,
                    HasNote = true,
                    HasRtfNote = true,
                    Table = Tables.TW,
                };
            }
            else if (IsContractor(operationArgs.DataXPath))
            {
                PrilaDex.Common.Business.Interfaces.Metadata.DTO.Contractor document = metadataDTOFactory.Create<PrilaDex.Common.Business.Interfaces.Metadata.DTO.Contractor>(operationArgs);
                result = new ElementIdAndTable
                {
                    Id = document.Id.Value,
                    KindId = document.ContractorKindId.Value,
                    HasNote = true,
                    HasRtfNote = true,
                    Table = Tables.KH
                };
            }

            return result;
        }

        /// <summary>
        /// Returns the document number for documents, the shortcut for products and contractors,
        /// and an empty string otherwise.
        /// </summary>
        private string GetTitle(ExecuteOperationArgs operationArgs)
        {
            if (IsDocument(operationArgs.DataXPath))
            {
                BaseDocument document = documentAllocator.Create<BaseDocument>(operationArgs);

                return document.DocumentNumber.Value;
            }
            else if (IsProduct(operationArgs.DataXPath))
            {
                Product document = metadataDTOFactory.Create<Product>(operationArgs);

                return document.Shortcut.Value;
            }
            else if (IsContractor(operationArgs.DataXPath))
            {
                PrilaDex.Common.Business.Interfaces.Metadata.DTO.Contractor document = metadataDTOFactory.Create<PrilaDex.Common.Business.Interfaces.Metadata.DTO.Contractor>(operationArgs);

                return document.Shortcut.Value;
            }

            return string.Empty;
        }

        private string ClearNote(string note)
        {
            return string.IsNullOrEmpty(note) ? string.Empty : note.RemoveInvalidCharacters();
        }

        /// <summary>
        /// The allocator returns a data name only for document XPaths, so a non-null value marks a
        /// document.
        /// </summary>
        private bool IsDocument(string dataXPath)
        {
            return documentAllocator.GetDocumentDataName(dataXPath) != null;
        }
        private bool IsOffer(string dataXPath)
        {
            return documentAllocator.GetDocumentDataName(dataXPath) == DataXPathNames.OfferDocument;
        }
        /// <summary>
        /// This is an exact comparison against the rooted product path, so nested paths under a
        /// product do not match.
        /// </summary>
        private bool IsProduct(string dataXPath)
        {
            return string.Equals(dataXPath, new string[] { DataXPathNames.Product }.JoinWithRoot());
        }

        private bool IsContractor(string dataXPath)
        {
            return string.Equals(dataXPath, new string[] { DataXPathNames.Contractor }.JoinWithRoot());
        }

        public DataOperation GetOperation(string dataXPath, string operationName)
        {
            IList<DataOperation> operations = GetOperations(dataXPath);
            return operations.GetOperationByName(operationName);
        }

        /// <summary>
        /// Both operations are offered for any XPath passed in. ReadExt gets the lowest possible
        /// execution priority, and OperationNote may run either built-in or with UI.
        /// </summary>
        public IList<DataOperation> GetOperations(string dataXPath)
        {
            List<DataOperation> result = new List<DataOperation>();

            string[] executionBuldInUI = new string[] { Executions.BuildIn, Executions.WithUI };

            result.Add(new DataOperation(dataXPath, Operations.ReadExt) { ExecutionPriority = int.MinValue });
            result.Add(new DataOperation(dataXPath, Operations.OperationNote, executionBuldInUI));

            return result;
        }

        /// <summary>
        /// A new array is built on every access, listing the document, contractor and product
        /// XPaths.
        /// </summary>
        public static IList<string> DataXPaths => new string[]
        {
            new string[] { DataXPathNames.SaleDocument }.JoinWithRoot(),
            new string[] { DataXPathNames.ForeignOrderDocument }.JoinWithRoot(),
            new string[] { DataXPathNames.OfferDocument }.JoinWithRoot(),
            new string[] { DataXPathNames.InventoryDocument }.JoinWithRoot(),
            new string[] { DataXPathNames.PurchaseDocument }.JoinWithRoot(),
            new string[] { DataXPathNames.Contractor }.JoinWithRoot(),
            new string[] { DataXPathNames.Product }.JoinWithRoot()
        };

        /// <summary>
        /// Carries what the note operations need about one element: the keys for its own note and
        /// its kind's note, the table, and which note kinds it supports.
        /// </summary>
        private class ElementIdAndTable
        {
            public int Id { get; set; }
            public int KindId { get; set; }
            public bool HasNote { get; set; }
            public bool HasRtfNote { get; set; }
            public Tables Table { get; set; }
        }
    }
}

/*
 * Builds and serves the document user interface: the document navigator tree, the detail panels
 * for existing and new documents, and the permission check run before each document change.
 * Initialize registers that permission callback and three home page elements once. The first read
 * of DocumentsNavigation creates the navigator, and its data callback fills it from the document
 * type tree, using either one flat tree query or a recursive walk. Every detail panel built for an
 * existing document routes saving, dictionary lookups, subject and document picking, and opening
 * of list items to the private handlers here. Shared static state is the navigator in _docs, the
 * initialization guards and the ShowSubject hook.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Text;
using System.IO;

using System.Windows.Forms;
using System.Drawing;
using System.Configuration;


using Symfonia.Common.Defs;
using Symfonia.Common.Defs.Tracing;
using PrilaDex.Subjects;
using PrilaDex.Common.Linq;
using PrilaDex.Common.Licences;
using Symfonia.Common.Clasifications;
using PrilaDex.Documents;
using PrilaDex.Documents.UI;
using PrilaDex.DocumentsSystem.Services;
using PrilaDex.DocumentsSystem.Services.Facades;
using PrilaDex.DocumentsSystem.UI.Tools;
using PrilaDex.DocumentsSystem.UI.Controls;
using PrilaDex.Interfaces;
using Symfonia.Common.Subjects.Company;
using PrilaDex.UI;
using Symfonia.Common.Subjects;
using Symfonia.Common.StructTree.Struct;
using PrilaDex.Documents.Services;
using Symfonia.Common.Enumerates;
using PrilaDex.DocumentsSystem.Services.Configuration;
using PrilaDex.Security;
using PrilaDex.Tools;
using Symfonia.Common.Subjects.Persons;
using Symfonia.Common.Subjects.Employees;
using PrilaDex.Tools.ServiceProgress;
using PrilaDex.Documents.PredefinedResources.Dictionaries;
using Symfonia.Common.StructTree.StructAdvance;
using PrilaDex.UI.Forms;
using Symfonia.Common.Subjects.Contractors;
using PrilaDex.DocumentsSystem.Services.Proxies;
using PrilaDex.DocumentsRepository.BO.DataContracts;
using PrilaDex.DocumentsRepository.BO.Enumerates;

namespace PrilaDex.DocumentsSystem.UI
{    
    /// <summary>
    /// Zapewnia usługi związane z obsługą dokumentów.
    /// </summary>
    public static class DocumentsUIManager
    {
        /// <summary>
        /// Identifier of the documents navigator. NavigationGroupIdentifier returns the same value
        /// so outside navigators can join this group.
        /// </summary>
        private static readonly Guid NAVID_DOCUMENTS = new Guid("264ac84a-2a09-4454-9862-133fd4699390");

        /// <summary>
        /// Serves as the monitor for Initialize and, through its conversion to bool, as the done
        /// flag. The _initializing flag below is only touched under that lock. The lock is
        /// re-entrant for the same thread, so the flag stops a nested Initialize call made during
        /// registration.
        /// </summary>
        private static BoolLock _initialized = new BoolLock(false);
        /// <summary> Parametr wewnętrzny określający, czy trwa inicjalizacja ma miejsce. </summary>
        private static bool _initializing;

        /// <summary>Inicjalizuje obsługi dokumentów</summary>
        public static IResult Initialize()
        {   
            // Collects the outcome of each registration. Exceptions are added to it rather than
            // thrown, so callers must inspect the returned result.
            CResult result = new CResult("DocumentsUIManager.Initialize");
            try
            {
                lock (_initialized)
                {
                    // Returns an empty result both when setup has finished and when this thread is
                    // already inside it. Repeated calls are therefore harmless.
                    if (_initializing || _initialized) return result;
                    try
                    {
                        _initializing = true;

                        // From here on the document services call
                        // _CheckDocumentOperationPermissions before document operations, and that
                        // callback may cancel them.
                        DocumentsSystemServiceProvider.RegisterDocumentOperationData(new DocumentPermissions(_CheckDocumentOperationPermissions));

                        // Each home page registration outcome is recorded through Check. The
                        // sales, purchase and unknown elements are registered in that order.
                        result.Check(PrilaDex.Tools.HomePageService.RegisterElement(new SalesDocHomePageElement()));
                        result.Check(PrilaDex.Tools.HomePageService.RegisterElement(new PurchaseDocHomePageElement()));
                        result.Check(PrilaDex.Tools.HomePageService.RegisterElement(new UnknownDocHomePageElement()));

                        // Set only when no preceding call threw. An exception leaves the flag
                        // false, and the finally block clears _initializing, so a later call
                        // retries the whole setup.
                        _initialized.State = true;
                    }
                    finally { _initializing = false; }
                }
            }
            catch (Exception ex) { result.Add(ex); }
            // Failures from the lock body are caught above, so this is reached on both the success
            // and the error path.
            return result;
        }

        /// <summary>
        /// Navigator created on first access of DocumentsNavigation. The loaders further down write
        /// into it, so they depend on it having been assigned.
        /// </summary>
        private static DocumentsWithFiltersNavigation _docs = null;
        /// <summary>Pobiera usługę obsługi nawigatora dokumentów obsługującą wyszuktwanie z filtrami.</summary>
        public static DocumentsWithFiltersNavigation DocumentsNavigation
        {
            get
            {
                // Built once. Later reads return the same instance, including its loaded tree.
                if (_docs == null)
                {
                    // The last argument is the callback that loads the navigator's changeable
                    // data, meaning the document type tree and its static filter entries.
                    _docs = new DocumentsWithFiltersNavigation(NAVID_DOCUMENTS,
                        "Dokumenty",
                        "150101",
                        PrilaDex.UI.Resources.CoreImageResource.Documents_24, 
                        PrilaDex.UI.Resources.CoreImageResource.Documents_16, 
                        _DocumentsNavigationReadChangeableData);
                    // Performs the navigator's initial work right after construction, before the
                    // instance is handed out.
                    _docs.Perform();
                }
                return _docs;
            }
        }

        /// <summary>Pobiera identyfikator grupy nawigatorów, na której mogą być dołączane do nawigatorów zewnętrznych.</summary>
        public static Guid NavigationGroupIdentifier { get { return NAVID_DOCUMENTS; } }

        /// <summary> 
        /// Pobiera funkcję, określającą funkcję do obsługi elementu listy typu <see cref="IListedDetailedElementType"/>, 
        /// zwracającą control do obsługi szczegółów wybranego elementu listy typu <see cref="IListedDetailedElementType"/>. 
        /// </summary>
        /// <param name="elementType">Element listy typu <see cref="IListedDetailedElementType"/>.</param>
        public static GetDetailedControlHandler GetDetailControlHandler(IListedDetailedElementType elementType)
        {
            // The as cast yields null for element types that are not document element types. The
            // returned handler is only a closure and builds nothing until it is invoked.
            return _GetDetailControlHandler(elementType as ListedDetailedDocumentElementType);
        }
        
        /// <summary>
        /// Pobiera control do obsługi szczegółów dokumentu obsługiwanego przez podany interfejs <see cref="IDocumentControl"/>.
        /// </summary>
        /// <param name="docControl">Interfejs obsługi dokumentu.</param>
        public static DocumentPanelControl GetDocumentControl(IDocumentControl docControl)
        {
            // Wraps an existing document control without attaching any of this class's event
            // handlers, unlike the overloads below.
            return new DocumentPanelControl(docControl);
        }

        /// <summary>
        /// Pobiera control do obsługi szczegółów podanego dokumentu.
        /// Control udostępnia interfejs <see cref="IDocumentControl"/>.
        /// </summary>
        /// <param name="doc">Dokument.</param>
        public static DocumentPanelControl GetDocumentControl(IDocument doc)
        {
            // Stays null when anything fails. The error is shown to the user instead of being
            // thrown.
            DocumentPanelControl result = null;
            try
            {
                if (doc == null) { throw new ArgumentNullException("doc"); }
                // The element type is looked up from the document's type Guid, then the fully
                // wired panel is built.
                result = GetDocumentDocControl(ListedDetailedDocumentElementTypeFactory.GetListedDetailedDocumentElementType(doc.TypeId.GuidId), doc);
            }
            catch (Exception ex) { PrilaDex.Messenger.ShowError(ex); }
            return result;
        }

        /// <summary>
        /// Pobiera control do obsługi szczegółów podanego typu dokumentu dla danego dokumentu.
        /// Control udostępnia interfejs <see cref="IDocumentControl"/>.
        /// </summary>
        /// <param name="documentElementType">Typ dokumentu.</param>
        /// <param name="document">Dokument dla którego ma byc obsłużony.</param>
        public static DocumentPanelControl GetDocumentDocControl(ListedDetailedDocumentElementType documentElementType, IDocument document)
        {
            // Uses the editing control supplied by the element type. When there is no type or it
            // supplies none, the generic UniversalDocControl is used.
            IDocumentControl docCntrl = null;
            if (documentElementType != null)
            {
                docCntrl = documentElementType.GetEditDocumentControl();
            }
            if (docCntrl == null)
            {
                docCntrl = new UniversalDocControl();
            }
            if (document != null)
            {
                // The document's history is synchronised before the document is attached to the
                // control. The null check lets the detail handler from _GetDetailControlHandler
                // build an empty panel.
                FortePoohService.SynchronizePoohDocumentHistory(document.Id);
            }            
            // SetDocumentUnchanged must follow the assignment, so the loaded state becomes the
            // baseline for change tracking and the panel does not open as already modified.
            docCntrl.Document = document;
            docCntrl.SetDocumentUnchanged();
            var documentPanelControl = new DocumentPanelControl(docCntrl, documentElementType.DocumentsType);
            // Saving goes through docCntrl_SaveDocument. That handler updates XML contractors,
            // saves and logs history inside one transaction scope.
            documentPanelControl.SaveDocument += new EventHandler<SaveDocumentEventArgs>(docCntrl_SaveDocument);
            // Dictionary, subject and document lookups and opening of linked items are all served
            // by the shared static handlers of this class.
            documentPanelControl.NeedElements += new EventHandler<NeedDictionaryElementsEventArgs>(docCntrl_NeedElements);
            documentPanelControl.NeedSubjects += new EventHandler<NeedSubjectsEventArgs>(docCntrl_NeedSubjects);
            documentPanelControl.NeedDocuments += new EventHandler<NeedDocumentsEventArgs>(docCntrl_NeedDocuments);
            documentPanelControl.OpenListItem += new OpenListItemDelegate(docCntrl_OpenListItem);
            return documentPanelControl;
        }

        /// <summary>
        /// Pobiera control do obsługi szczegółów nowego (dodawanego) dokumentu.
        /// Control udostępnia interfejs <see cref="IDocumentControl"/>.
        /// </summary>
        /// <param name="doc">Dokument.</param>
        /// <param name="saveHandler">Zdarzenie obłsugi zapisu dokumentu.</param>
        public static DocumentPanelControl GetNewDocumentControl(IDocument doc, EventHandler<SaveDocumentEventArgs> saveHandler)
        {
            // Errors are shown to the user and null is returned, the same contract as
            // GetDocumentControl.
            DocumentPanelControl result = null;
            try
            {
                if (doc == null) { throw new ArgumentNullException("doc"); }
                // Same type lookup as for an existing document, but the caller's save handler is
                // passed through.
                result = GetNewDocumentDocControl(ListedDetailedDocumentElementTypeFactory.GetListedDetailedDocumentElementType(doc.TypeId.GuidId), doc, saveHandler);
            }
            catch (Exception ex) { PrilaDex.Messenger.ShowError(ex); }
            return result;
        }

        /// <summary>
        /// Pobiera control do obsługi szczegółów nowego (dodawanego) dokumentu.
        /// Control udostępnia interfejs <see cref="IDocumentControl"/>.
        /// </summary>
        /// <param name="documentElementType">Typ dokumentu.</param>
        /// <param name="document">Dokument.</param>
        /// <param name="saveHandler">Zdarzenie obłsugi zapisu dokumentu.</param>
        public static DocumentPanelControl GetNewDocumentDocControl(ListedDetailedDocumentElementType documentElementType, IDocument document, EventHandler<SaveDocumentEventArgs> saveHandler)
        {
            // Differs from GetDocumentDocControl in three ways. History is not synchronised, the
            // document is not marked unchanged, and saving goes to the caller-supplied handler
            // instead of docCntrl_SaveDocument.
            IDocumentControl docCntrl = null;
            if (documentElementType != null)
            {
                docCntrl = documentElementType.GetEditDocumentControl();
            }
            if (docCntrl == null) 
            {
                docCntrl = new UniversalDocControl();
            }
            docCntrl.Document = document;
            DocumentPanelControl documentPanelControl = new DocumentPanelControl(docCntrl, documentElementType.DocumentsType);
            // The caller decides how a new document is persisted. All the other events use the
            // shared handlers.
            documentPanelControl.SaveDocument += saveHandler;
            documentPanelControl.NeedElements += new EventHandler<NeedDictionaryElementsEventArgs>(docCntrl_NeedElements);
            documentPanelControl.NeedSubjects += new EventHandler<NeedSubjectsEventArgs>(docCntrl_NeedSubjects);
            documentPanelControl.NeedDocuments += new EventHandler<NeedDocumentsEventArgs>(docCntrl_NeedDocuments);
            documentPanelControl.OpenListItem += new OpenListItemDelegate(docCntrl_OpenListItem);
            return documentPanelControl;
        }

        /// <summary>
        /// Pobiera element listowany i szczegółowy zawierający dokument.
        /// </summary>
        /// <param name="document">Dokument.</param>
        public static IListedDetailedElement GetDocumentElement(IDocument document)
        {
            // The document must not be null, because its TypeId is read to find the element type.
            return new ListedDetailedDocument(document, ListedDetailedDocumentElementTypeFactory.GetListedDetailedDocumentElementType(document.TypeId.GuidId));
        }

        /// <summary>
        /// Pobiera wszystkie dzieci obiektów typu <see cref="IListedDetailedElementType"/> z podanej listy.
        /// </summary>
        /// <param name="parent">Obiekty, których dzieci szukamy.</param>        
        /// <returns></returns>
        public static IEnumerable<IListedDetailedElementType> GetElementTypesTree(IEnumerable<IListedDetailedElementType> parent)
        {
            // Keeps only plain type entries. Entries that stand for a static filter carry a
            // non-null second item and are dropped.
            return GetElementTypesTreeWithStaticFilters(parent).Where(t => t.Item2 == null).Select(t => t.Item1).ToArray();
        }

        /// <summary>
        /// Pobiera wszystkie dzieci obiektów typu <see cref="IListedDetailedElementType"/> z podanej listy.
        /// </summary>
        /// <param name="parent">Obiekty, których dzieci szukamy.</param>        
        /// <returns></returns>
        public static IEnumerable<Tuple<IListedDetailedElementType, IListedDetailedElementFeatureFilterSet>> GetElementTypesTreeWithStaticFilters(IEnumerable<IListedDetailedElementType> parent)
        {
            // With a parent list, the result holds each given type plus all its descendants and
            // filter entries. Without one, everything under the root document type is returned.
            if (parent != null)
            {
                // Keyed by identifier, so the first entry seen for a key wins. Example: parents
                // [A, B], where both have child C. C is taken from A's read, and B's copy is
                // ignored.
                Dictionary<Guid, Tuple<IListedDetailedElementType, IListedDetailedElementFeatureFilterSet>> result = new Dictionary<Guid, Tuple<IListedDetailedElementType, IListedDetailedElementFeatureFilterSet>>();
                foreach (IListedDetailedElementType parentElement in parent)
                {
                    // An inactive document element type is skipped together with its children,
                    // because continue also bypasses the child read below.
                    if (parentElement is ListedDetailedDocumentElementType)
                    {
                        ListedDetailedDocumentElementType oldElememntType = parentElement as ListedDetailedDocumentElementType;
                        if (!oldElememntType.DocumentsType.IsActive) continue;
                    }
                    // A parent already added as a child of an earlier parent keeps its earlier
                    // entry. That entry may carry a filter.
                    if (!result.ContainsKey(parentElement.Identifier))
                    {
                        result.Add(parentElement.Identifier, new Tuple<IListedDetailedElementType, IListedDetailedElementFeatureFilterSet>(parentElement, null));
                    }
                    // The child read is recursive, so this yields all descendants of the parent,
                    // not just the direct ones, along with their static filter entries.
                    var children = _ReadDocumentTypesDictWithStaticFilters(parentElement.Identifier);
                    foreach (Guid key in children.Keys)
                    {
                        IListedDetailedElementType childElement = children[key].Item1;
                        if (childElement is ListedDetailedDocumentElementType)
                        {
                            ListedDetailedDocumentElementType childElememntType = childElement as ListedDetailedDocumentElementType;
                            // Inactive children are dropped here. Their own descendants may still
                            // arrive, because the recursive read returned them separately.
                            if (!childElememntType.DocumentsType.IsActive) continue;
                        }
                        if (!result.ContainsKey(key))
                        {
                            result.Add(key, new Tuple<IListedDetailedElementType, IListedDetailedElementFeatureFilterSet>(childElement, children[key].Item2));
                        }
                    }
                }
                // Dictionary enumeration order is not guaranteed to match insertion, so callers
                // should not rely on the order.
                return result.Values;
            }
            else
            {
                // The root type itself is not part of this result. Only its active, authorized
                // descendants and their filter entries are.
                return _ReadDocumentTypesDictWithStaticFilters(DocumentsHierarchy.Dictionaries.DocumentsTypes.Elements.Root.Guid).Values;
            }
        }

        /// <summary>
        /// Loads only the listed elements of one dictionary. For null or empty ids, elements stays
        /// null and the result reports no error.
        /// </summary>
        internal static IResult GetDictionaryElements(
            IEnumerable<IIdentifier> elementIds,
            IIdentifier elementKindId,
            out DREnumerable<CElement> elements)
        {
            elements = null;
            CResult result = new CResult("DocumentsUIManager.GetElements");
            try
            {
                if (elementIds != null)
                {
                    // Copied into a list only to count the ids. The query below enumerates
                    // elementIds again.
                    List<IIdentifier> ids = new List<IIdentifier>(elementIds);
                    if (ids.Count > 0)
                    {
                        // The table instance only supplies the ElementId and Guid column objects.
                        // The condition builder uses them to match each identifier by either
                        // column.
                        DataSetStruct.ElementsDataTable elementsTable = new DataSetStruct.ElementsDataTable();
                        result.AddAndVerify(
                            FElements.GetElements(
                            out elements,
                            elementKindId,
                            null,
                            null,
                            elementIds.MakeIdentifiersConditions(elementsTable.ElementIdColumn, elementsTable.GuidColumn),
                            0));
                    }
                }
            }
            catch (Exception ex) { result.Add(ex); }
            return result;
        }

        /// <summary> <para>Przypina obsługę zdarzenia <see cref="INeedDictionaryElements.NeedElements"/> dla podanego <i>docCntrl</i>.</para></summary>
        /// <param name="docCntrl">Control z określaniem opisów załączników i ich zawartości.</param>
        /// <remarks> <para> Grupuje kod obsługi zdarzenia <see cref="INeedDictionaryElements.NeedElements"/>,
        /// wywoływanego przez kontrolki rozwijające się. Chodzi o ustalenia wszystkich elemenów danego słownika </para></remarks>
        public static void AttachDictionaryElementsHandler(INeedDictionaryElements docCntrl)
        {
            // Lets any control that raises NeedElements share the dictionary lookup used by the
            // document panels, including the per-type filtering in docCntrl_NeedElements.
            docCntrl.NeedElements += new EventHandler<NeedDictionaryElementsEventArgs>(docCntrl_NeedElements);
        }

        /// <summary>
        /// Decides whether a document operation may proceed by setting e.Cancel. The branch depends
        /// on the document type: sale documents, invoice sending agreements, tax declarations, or
        /// any other type. Actions not listed in a branch leave e.Cancel untouched. A null document
        /// falls to the last branch.
        /// </summary>
        private static void _CheckDocumentOperationPermissions(object source, CancelDocumentOperationEventArgs e)
        {
            // The stored document may only be a generic document, so it is first turned into
            // ISaleDocument to read its sent and signed state.
            if (e.Document != null && e.Document.TypeId.GuidId == DocumentsHierarchy.Types.Own.SaleDocuments.Guid)
            {
                var document = _GetSpecifiedDocumentType<ISaleDocument>(e.Document);
                if (document == null)
                {
                    // When no sale document view can be obtained, every action on it is refused.
                    e.Cancel = true;
                    return;
                }

                // Removing the data, visualisation or signature attachment counts as deleting the
                // document and needs the delete right. The repeated sale-type test is always true
                // in this branch.
                if (e.Action == DocumentChangingAction.DeleteAttachment)
                {
                    if (e.Attachment.ContentType.Id.GuidId == DocumentsHierarchy.Dictionaries.AttachmentContentTypes.Elements.DocumentData.Guid
                        || e.Attachment.ContentType.Id.GuidId == DocumentsHierarchy.Dictionaries.AttachmentContentTypes.Elements.DocumentVisualisation.Guid
                        || (e.Document.TypeId.GuidId == DocumentsHierarchy.Types.Own.SaleDocuments.Guid &&
                            e.Attachment.ContentType.Id.GuidId == DocumentsHierarchy.Dictionaries.AttachmentContentTypes.Elements.Signature.Guid))
                    {
                        // Brak uprawnień do usunięcia dokumentu
                        e.Cancel = !SecurityManager.GetCurrentUserOperationRight(PermissionData.RDF_Permission_DocumentsDelete);
                        // Stops on refusal. Otherwise DeleteAttachment also passes through the
                        // switch below and needs the edit right as well.
                        if (e.Cancel) return;
                    }
                }

                // Every listed action that changes content is gated in steps.
                switch (e.Action)
                {
                    case DocumentChangingAction.UpdateContractorSubjectVisualization:
                    case DocumentChangingAction.AddSubject:
                    case DocumentChangingAction.DeleteSubject:
                    case DocumentChangingAction.AddAttachment:
                    case DocumentChangingAction.DeleteAttachment:
                    case DocumentChangingAction.SaveDocument:
                    case DocumentChangingAction.AddHistory:
                    case DocumentChangingAction.AddNote:
                    case DocumentChangingAction.AddProperty:
                    case DocumentChangingAction.UpdateProperty:
                        // Brak uprawnień do modyfikacji dokumentu
                        e.Cancel = !SecurityManager.GetCurrentUserOperationRight(PermissionData.RDF_Permission_DocumentsEdit);
                        // Each further right is checked only if the previous ones were granted, so
                        // all applicable rights must hold. Example: the user has edit and
                        // sent-edit but not signed-edit, and the document is sent and signed. The
                        // operation is cancelled.
                        if (!e.Cancel && document.IsSent)
                        {
                            // Zablokuj zmiany w dokumencie Wysłanym
                            e.Cancel = !SecurityManager.GetCurrentUserOperationRight(PermissionData.EDF_Permission_SentElectronicInvoiceEdit);
                        }
                        if (!e.Cancel && document.IsSigned)
                        {
                            // Zablokuj zmiany w dokumencie Podpisanym
                            e.Cancel = !SecurityManager.GetCurrentUserOperationRight(PermissionData.EDF_Permission_SignedElectronicInvoiceEdit);
                        }
                        break;
                    // Editing a document's contractor needs the view right of the contractor
                    // operations.
                    case DocumentChangingAction.EditContractorSubject:
                        e.Cancel = !SecurityManager.GetCurrentUserOperationRight(new CIdentifier(FContractors.OperationsGuids.View));
                        break;
                    default:
                        break;
                }
            }
            else if (e.Document != null && e.Document.TypeId.GuidId == DocumentsHierarchy.Types.Others.SendingInvoicesAgreements.Guid)
            {
                // An agreement from the external portal can never be saved, deleted or have a
                // document inserted after it. Other actions on it still go through the switch
                // below.
                var document = e.Document as ISendingInvoicesAgreement;
                if (document != null && AgreementService.IsAgreementFromBiznesPortal(document))
                {
                    switch (e.Action)
                    {
                        case DocumentChangingAction.SaveDocument:
                        case DocumentChangingAction.DeleteDocument:
                        case DocumentChangingAction.InsertAfterDocument:
                            e.Cancel = true;
                            return;
                        default:
                            break;
                    }
                }
                // Changing an agreement's content needs the agreement management right rather than
                // the general document edit right.
                switch (e.Action)
                {
                    case DocumentChangingAction.UpdateContractorSubjectVisualization:
                    case DocumentChangingAction.AddSubject:
                    case DocumentChangingAction.DeleteSubject:
                    case DocumentChangingAction.AddAttachment:
                    case DocumentChangingAction.DeleteAttachment:
                    case DocumentChangingAction.SaveDocument:
                    case DocumentChangingAction.AddHistory:
                    case DocumentChangingAction.AddNote:
                    case DocumentChangingAction.AddProperty:
                    case DocumentChangingAction.UpdateProperty:
                        // Brak uprawnień do modyfikacji zgody
                        e.Cancel = !SecurityManager.GetCurrentUserOperationRight(PermissionData.EDF_Permission_AgreementsManagement);
                        break;
                    case DocumentChangingAction.EditContractorSubject:
                        e.Cancel = !SecurityManager.GetCurrentUserOperationRight(new CIdentifier(FContractors.OperationsGuids.View));
                        break;
                    default:
                        break;
                }
            }
            else if (e.Document != null && e.Document.TypeId.GuidId == DocumentsHierarchy.Types.Own.Declarations.Tax.Guid)
            {
                // Every action on a tax declaration depends only on the document type
                // authorization. A failure cancels it and passes the short error text as the
                // reason.
                var result = DocumentsSystemManager.TestDocumentTypeAuthorization(e.Document.TypeId.GuidId);
                if (result.Error)
                {
                    e.Cancel = true;
                    e.CancelReason = result.ToStringShort();
                }
            }
            else
            {
                // Covers all remaining types and a null document. Content changes need the edit
                // right, and contractor editing needs the contractor view right.
                switch (e.Action)
                {
                    case DocumentChangingAction.UpdateContractorSubjectVisualization:
                    case DocumentChangingAction.AddSubject:
                    case DocumentChangingAction.DeleteSubject:
                    case DocumentChangingAction.AddAttachment:
                    case DocumentChangingAction.DeleteAttachment:
                    case DocumentChangingAction.SaveDocument:
                    case DocumentChangingAction.AddHistory:
                    case DocumentChangingAction.AddNote:
                    case DocumentChangingAction.AddProperty:
                    case DocumentChangingAction.UpdateProperty:
                        // Brak uprawnień do modyfikacji dokumentu
                        e.Cancel = !SecurityManager.GetCurrentUserOperationRight(PermissionData.RDF_Permission_DocumentsEdit);
                        break;
                    case DocumentChangingAction.EditContractorSubject:
                        e.Cancel = !SecurityManager.GetCurrentUserOperationRight(new CIdentifier(FContractors.OperationsGuids.View));
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Fills e.Elements for a dictionary. When the document type declares supported attachment
        /// content types, link types or subject roles, only those entries are returned. Otherwise
        /// the whole dictionary is returned.
        /// </summary>
        private static void docCntrl_NeedElements(object sender, NeedDictionaryElementsEventArgs e)
        {
            try
            {
                if (e != null && !CIdentifier.IsNullOrEmpty(e.DictionaryId))
                {
                    List<IIdentifier> filter = null;
                    // Without a document type no filter is built, and the whole dictionary is
                    // loaded.
                    if (!CIdentifier.IsNullOrEmpty(e.DocumentTypeId))
                    {
                        IDocumentsType docType;
                        // Verify throws on a failed result. The catch below shows it and leaves
                        // e.Elements unset.
                        CResult.Verify(FDocumentsTypes.GetDocumentsType(e.DocumentTypeId, out docType));
                        if (e.DictionaryId.GuidId == DocumentsHierarchy.Dictionaries.AttachmentContentTypes.Guid)
                        {
                            ISupportedAttachmentContentTypes attContType = docType as ISupportedAttachmentContentTypes;
                            if (attContType != null)
                            {
                                // The filter is created as soon as the type supports the
                                // interface, even if its list is null. An empty filter makes
                                // GetDictionaryElements return no elements, so e.Elements stays
                                // unset.
                                filter = new List<IIdentifier>();
                                if (attContType.SupportedAttachmentContentTypes != null)
                                {
                                    foreach (ISupportedAttachmentContentType item in attContType.SupportedAttachmentContentTypes)
                                    {
                                        filter.Add(item.Id);
                                    }
                                }
                            }
                        }
                        else if (e.DictionaryId.GuidId == DocumentsHierarchy.Dictionaries.LinkTypes.Guid)
                        {
                            ISupportedDocumentLinkTypes linkTypesDoc = docType as ISupportedDocumentLinkTypes;
                            if (linkTypesDoc != null)
                            {
                                filter = new List<IIdentifier>();
                                if (linkTypesDoc.SupportedDocumentLinkTypes != null)
                                {
                                    foreach (ISupportedDocumentLinkType item in linkTypesDoc.SupportedDocumentLinkTypes)
                                    {
                                        filter.Add(item.Id);
                                    }
                                }
                            }
                        }
                        else if (e.DictionaryId.GuidId == DocumentsHierarchy.Dictionaries.SubjectRoles.Guid)
                        {
                            ISupportedDocumentSubjectRoles subjectRolesDoc = docType as ISupportedDocumentSubjectRoles;
                            if (subjectRolesDoc != null)
                            {
                                // Unlike the two branches above, a null role list creates no
                                // filter, so the whole role dictionary is loaded.
                                if (subjectRolesDoc.SupportedDocumentSubjectRoles != null)
                                {
                                    filter = new List<IIdentifier>();
                                    foreach (ISupportedDocumentSubjectRole item in subjectRolesDoc.SupportedDocumentSubjectRoles)
                                    {
                                        filter.Add(item.Id);
                                    }
                                }
                            }
                        }
                    }
                    DREnumerable<CElement> elements = null;
                    if (filter != null)
                    {
                        // Loads only the allowed element ids of this dictionary.
                        CResult.Verify(GetDictionaryElements(filter, e.DictionaryId, out elements));
                    }
                    else
                    {
                        CResult.Verify(FElements.GetElements(e.DictionaryId, out elements));
                    }
                    if (elements != null)
                    {
                        // The enumerable is copied to an array and then disposed, so the handler
                        // that raised the event receives plain data.
                        using (elements)
                        {
                            List<CElement> elementList = new List<CElement>(elements);
                            e.Elements = elementList.ToArray();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                PrilaDex.Messenger.ShowError(ex);
            }
        }

        /// <summary>
        /// Uaktualnia kontrahentów w atrybucie XML (załączniku).
        /// </summary>
        /// <param name="doc"></param>
        private static IResult _UpdateContractorsInAttachment(IDocument doc)
        {
            // Writes the document's current recipient and issuer contractors into its XML data
            // attachment when they differ from what the XML holds. The attachment content is
            // replaced only if at least one of them changed.
            var result = new CResult("_UpdateContractorsInAttachment");
            try
            {
                var isModificationAllowed = false;
                // Fills isModificationAllowed from the document history for the contractor-changed
                // operation. When it stays false, the attachment is left untouched.
                result.Check(FDocumentsHistory.CheckDocumentHistoryEntry(doc.Id, DocumentsHierarchy.OperationTypes.ContractorChanged.Id, ref isModificationAllowed));
                // Only the first Data attachment in XML format is considered.
                var attachment = doc.Attachments.FirstOrDefault(a => a.Type == AttachmentType.Data 
                    && a.ContentFormat.Id.GuidId == DocumentsHierarchy.Dictionaries.AttachmentContentFormats.Elements.XmlFormat.Guid);
                if (attachment != null && isModificationAllowed)
                {
                    var xmlDocument = new XmlDocument();
                    // With no resolver, loading does not fetch external DTDs or entities
                    // referenced by the XML.
                    xmlDocument.XmlResolver = null;
                    using (var stream = attachment.Content)
                    {
                        xmlDocument.Load(stream);
                    }

                    // Contractor subjects are matched to roles by role name, not by identifier.
                    var recipientSubjects = doc.Subjects.Where(d =>
                        d is DocumentSubject<IContractor>
                        && d.Role.Name == DocumentsHierarchy.Dictionaries.SubjectRoles.Elements.Recipient.Name)
                            .ToArray();
                    var senderSubjects = doc.Subjects.Where(d =>
                        d is DocumentSubject<IContractor>
                        && d.Role.Name == DocumentsHierarchy.Dictionaries.SubjectRoles.Elements.Issuer.Name)
                            .ToArray();

                    var isModified = false;

                    #region Sprawdzanie i aktualizacja podmiotu subject w załączniku XML dla roli subject odbiorcy

                    // Runs only when there is exactly one recipient. With zero or several, the XML
                    // recipient is left as it is.
                    if (recipientSubjects.Length == 1)
                    {
                        var recipientSubject = recipientSubjects[0] as DocumentSubject<IContractor>;

                        // Rewrites the XML only when it holds a recipient id and that id differs
                        // from the subject's id. A missing id in the XML means no change.
                        if (result.Check(DocumentsXmlDataParser.GetContractorRecipientId(xmlDocument, out var repositoryContractorId)).Success && repositoryContractorId != null && repositoryContractorId.GuidId != recipientSubject.Subject.Id.GuidId)
                        {
                            isModified = true;
                            result.Check(DocumentsXmlDataParser.SetContractorRecipient4Document(xmlDocument, new CEdsContractor(recipientSubject.Subject)));
                        }
                    }

                    #endregion

                    #region Sprawdzanie i aktualizacja podmiotu subject w załączniku XML dla roli subject nadawcy

                    if (senderSubjects.Length == 1)
                    {
                        var senderSubject = senderSubjects[0] as DocumentSubject<IContractor>;

                        // Same rule for the issuer: exactly one sender subject, an id present in
                        // the XML, and a different id.
                        if (result.Check(DocumentsXmlDataParser.GetContractorIssuerId(xmlDocument, out var repositoryContractorId)).Success && repositoryContractorId != null && repositoryContractorId.GuidId != senderSubject.Subject.Id.GuidId)
                        {
                            isModified = true;
                            result.Check(DocumentsXmlDataParser.SetContractorIssuer4Document(xmlDocument, new CEdsContractor(senderSubject.Subject)));
                        }
                    }

                    #endregion

                    // The new content is the UTF-8 bytes of the whole document markup. It is set
                    // only after a real change, so an unchanged attachment keeps its original
                    // stream.
                    if (isModified) attachment.Content = new MemoryStream(Encoding.UTF8.GetBytes(xmlDocument.InnerXml));
                }
            }
            catch (Exception ex)
            {
                result.Add(ex);
            }

            return result;
        }

        /// <summary>
        /// Handles saving from panels built by GetDocumentDocControl. The steps run in order in one
        /// transaction scope: update contractors in XML, save, log each status message, log
        /// success. The first failure skips the later steps.
        /// </summary>
        private static void docCntrl_SaveDocument(object sender, PrilaDex.Documents.SaveDocumentEventArgs e)
        {
            CResult result = new CResult("DocumentsUIManager.docCntrl_SaveDocument");
            using (TransScope trans = new TransScope())
            {
                // Runs before the save, so a rewritten XML attachment is stored together with the
                // document.
                result.Check(_UpdateContractorsInAttachment(e.Document));
                if (result.Success) result.Add(FDocuments.SaveDocument(e.Document));
                // Each message from the control becomes a status-changed history entry.
                if (result.Success && e.Messages != null && e.Messages.Count > 0)
                {
                    foreach (string message in e.Messages)
                    {
                        result.Add(FDocumentsHistory.LogOnDocumentOperation(e.Document.Id, message, DocumentsHierarchy.OperationTypes.StatusChanged.Id));
                    }
                }
                if (result.Success)
                {
                    result.Add(FDocumentsHistory.LogOnDocumentOperation(e.Document.Id, DocumentHistoryLabels.ModificationSuccess, DocumentsHierarchy.OperationTypes.ModificationSuccess.Id));
                }
                
                // The scope is completed only if every step succeeded. On failure the save is
                // cancelled and the failing result is handed back to the panel.
                if (result.Success)
                {
                    trans.Complete();
                }
                else
                {
                    e.Cancel = true;
                    e.Result = result;
                }

            }
            // This error log runs after the transaction scope has ended, so it is written
            // separately from the work that was not completed.
            if (result.Error)
            {
                FDocumentsHistory.LogOnDocumentOperation(e.Document.Id, DocumentHistoryLabels.EffortToModifyError, DocumentsHierarchy.OperationTypes.EffortToModifyError.Id);
            }
        }

        /// <summary>
        /// Opens a picker for the requested kind of subject and puts the chosen ones into
        /// e.Subjects. A cancelled dialog leaves e.Subjects unset.
        /// </summary>
        private static void docCntrl_NeedSubjects(object sender, NeedSubjectsEventArgs e)
        {
            try
            {
                if (e == null)
                {                    
                    return;
                }
                // The sender is used as the dialog owner only if it is a window. Otherwise the
                // dialog has no owner.
                IWin32Window owner = sender as IWin32Window;
                switch (e.SubjectKind)
                {
                    case SubjectKind.Contractor:                        
                        ChooseElementsForm contractorForm = new ChooseElementsForm(new ContractorElementType(true), null, false, true, false, false, false);
                        if (contractorForm.ShowDialog(owner) == DialogResult.OK)
                        {
                            if (contractorForm.SelectedData != null)
                            {
                                List<IBaseSubject> subjects = new List<IBaseSubject>();
                                foreach (IListedDetailedElement item in contractorForm.SelectedData)
                                {
                                    ContractorElement contractorElement = item as ContractorElement;
                                    if (contractorElement != null)
                                    {
                                        // Contractors are passed on by identifier only, while
                                        // persons and employees carry their loaded objects.
                                        subjects.Add(new DocumentSubjectContractor(new CIdentifier(contractorElement.Identifier), null));
                                    }
                                }
                                e.Subjects = subjects;
                            }
                        }
                        break;
                    case SubjectKind.Person:
                        List<IBaseSubject> personSubjects = new List<IBaseSubject>();
                        ChooseElementsForm personForm = new ChooseElementsForm(new PersonElementType(), null, false, true, false, false, false);
                        if (personForm.ShowDialog(owner) == DialogResult.OK)
                        {
                            foreach (IListedDetailedElement item in personForm.SelectedData)
                            {
                                PersonElement personElement = item as PersonElement;
                                if (personElement != null)
                                {
                                    personSubjects.Add(new DocumentSubjectPerson(personElement.Person, null));
                                }
                            }
                            e.Subjects = personSubjects;
                        }
                        break;
                    case SubjectKind.Employee:                        
                        List<IBaseSubject> empSubjects = new List<IBaseSubject>();
                        ChooseElementsForm employeeForm = new ChooseElementsForm(new EmployeeElementType(true), null, false, true, false, false, false);
                        if (employeeForm.ShowDialog(owner) == DialogResult.OK)
                        {
                            foreach (IListedDetailedElement item in employeeForm.SelectedData)
                            {
                                EmployeeElement employeeElement = item as EmployeeElement;
                                if (employeeElement != null)
                                {
                                    empSubjects.Add(new DocumentSubjectEmployee(employeeElement.Employee, null));
                                }
                            }
                            e.Subjects = empSubjects;
                        }
                        break;
                    // No dialog here: the single company record is returned as the only subject.
                    case SubjectKind.Company:
                        ICompany company;
                        CResult.Verify(FCompany.GetCompany(out company));
                        if (company != null)
                        {
                            e.Subjects = new IBaseSubject[] { new DocumentSubjectCompany(company, null) };
                        }
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex) { PrilaDex.Messenger.ShowError(ex); }
        }

        /// <summary>
        /// Opens whatever list item was activated. Documents and linked documents open a detail
        /// window, attachments open a preview, and document subjects open the contractor view. The
        /// checks are independent, so an item matching several kinds triggers each action.
        /// </summary>
        private static void docCntrl_OpenListItem(Control owner, object listItem, ShowFormMode openMode)
        {
            try
            {
                if (listItem is ILinkedDocument || listItem is IDocument)
                {
                    IDocument doc = listItem as IDocument;
                    PrilaDex.Documents.IDocumentsType dType = null;
                    // A linked document holds only basic data. The full document is created
                    // through its type's document provider, under a wait cursor.
                    if (doc == null)
                    {
                        using (new WaitCursorScope(owner))
                        {
                            ILinkedDocument lDoc = listItem as ILinkedDocument;
                            if (lDoc != null && lDoc.Document != null)
                            {
                                CResult.Verify(FDocumentsTypes.GetDocumentsType(lDoc.Document.TypeId, out dType));
                                if (dType != null && dType.DocumentProvider != null)
                                {
                                    doc = dType.DocumentProvider.CreateDocument(lDoc.Document);
                                }
                            }
                        }
                    }
                    else
                    {
                        // The type is still read for an already full document, because its name
                        // becomes the window title.
                        CResult.Verify(FDocumentsTypes.GetDocumentsType(doc.TypeId, out dType));
                    }
                    if (doc != null)
                    {
                        var docPanelControl = DocumentsUIManager.GetDocumentControl(doc);
                        if (docPanelControl != null)
                        {
                            string wndText = doc.ToString();
                            // The window title uses the type name and falls back to the document's
                            // own text.
                            if (dType != null && !string.IsNullOrEmpty(dType.Name)) wndText = dType.Name;
                            DetailedWindowManagement.ShowAndRegisterDetailForm(docPanelControl, "Szczegóły: " + wndText, owner);
                        }
                    }
                }
                IAttachment att = listItem as IAttachment;
                if (att != null)
                {
                    SCTUtility.Verify(FDocuments.PreviewAttachment(att));
                }
                if (listItem is IDocumentSubject)
                {
                    Guid id = (listItem as IDocumentSubject).Id.GuidId;
                    // An empty id means the subject has no stored contractor, so nothing is shown.
                    if (!id.Equals(Guid.Empty))
                    {
                        IRepositoryContractor ec = null;

                        using (new WaitCursorScope(owner))
                        {
                            SCTUtility.Verify(ContractorService.GetContractor(out ec, id));
                        }
                        // Nothing is shown unless a ShowSubject hook was set. A top-level owner
                        // with no parent is passed as null.
                        if (ec != null && ShowSubject != null)
                            if (owner.Parent == null)
                            {
                                ShowSubject(null, ec);
                            }
                            else
                            {
                                ShowSubject(owner, ec); 
                            }
                        
                    }
                }
            }
            catch (BadResultException bre) { PrilaDex.Messenger.ShowError(bre.Result); }
            catch (Exception ex) { PrilaDex.Messenger.ShowError(ex); }            
        }

        /// <summary>
        /// Lets the user pick documents of any type under the root. Only document items are
        /// returned, and e.Documents is set only for a non-empty selection.
        /// </summary>
        private static void docCntrl_NeedDocuments(object sender, NeedDocumentsEventArgs e)
        {
            try
            {                
                IWin32Window owner = sender as IWin32Window;
                ChooseElementsForm form = new ChooseElementsForm(ListedDetailedDocumentElementTypeFactory.GetListedDetailedDocumentElementType(DocumentsHierarchy.Dictionaries.DocumentsTypes.Elements.Root.Guid), null, false, true, false, false, false);
                if (form.ShowDialog(owner) == DialogResult.OK)
                {
                    if (form.SelectedData != null && form.SelectedData.Count > 0)
                    {
                        List<IDocument> docs = new List<IDocument>();
                        foreach (IListedDetailedElement item in form.SelectedData)
                        {
                            ListedDetailedDocument doc = item as ListedDetailedDocument;
                            if (doc != null)
                            {
                                docs.Add(doc.Document);
                            }
                        }
                        e.Documents = docs;
                    }
                }
            }
            catch (Exception ex) { PrilaDex.Messenger.ShowError(ex); }
        }

        /// <summary>
        /// Navigator data callback. It loads the whole type tree from the root and traces the time
        /// taken in seconds.
        /// </summary>
        private static void _DocumentsNavigationReadChangeableData()
        {
            DateTime st = DateTime.Now;
            PrepareDocumentNavigation(new CIdentifier(DocumentsHierarchy.Dictionaries.DocumentsTypes.Elements.Root.Guid));
            FTrace.TraceDebug("Loading document types: {0}s", "DocumentsUIManager._DocumentsNavigationReadChangeableData", (DateTime.Now - st).TotalSeconds);
        }

        /// <summary>
        /// Plain type entries only. Static filter entries are left out.
        /// </summary>
        private static IEnumerable<IListedDetailedElementType> _ReadDocumentTypes(Guid parentListedDetailedElementType)
        {
            Dictionary<Guid, IListedDetailedElementType> res = _ReadDocumentTypesDict(parentListedDetailedElementType);
            return res.Values;
        }

        private static Dictionary<Guid, IListedDetailedElementType> _ReadDocumentTypesDict(Guid parentListedDetailedElementType)
        {
            Dictionary<Guid, IListedDetailedElementType> res= new Dictionary<Guid, IListedDetailedElementType>();

            // Filter entries are skipped, so each key maps to a document element type.
            foreach (var item in _ReadDocumentTypesDictWithStaticFilters(parentListedDetailedElementType).Where(k => k.Value.Item2 == null))
                res.Add(item.Key, item.Value.Item1);

            return res;
        }

        /// <summary>
        /// Recursively collects every active, authorized descendant of a type, plus its static
        /// filters shown on the tree. Example: root with child A, A with child B, and filter F on A
        /// gives A and B as plain entries and F as a filtered entry for A. A skipped type also
        /// hides all its descendants.
        /// </summary>
        private static Dictionary<Guid, Tuple<IListedDetailedElementType, IListedDetailedElementFeatureFilterSet>> _ReadDocumentTypesDictWithStaticFilters(Guid parentListedDetailedElementType)
        {
            Dictionary<Guid, Tuple<IListedDetailedElementType, IListedDetailedElementFeatureFilterSet>> res = new Dictionary<Guid, Tuple<IListedDetailedElementType, IListedDetailedElementFeatureFilterSet>>();
            using (new OnDemand.ReadOnDemandCache())
            {
                IEnumerable<IDocumentsType> ret = null;
                SCTUtility.Verify(FDocumentsTypes.GetNestedDocumentsTypes(new CIdentifier(parentListedDetailedElementType), ref ret));
                if (ret != null)
                {
                    foreach (IDocumentsType type in ret)
                    {
                        if (!type.IsActive) continue;
                        // Types that no document system plugin authorizes are skipped together
                        // with their subtree.
                        if (!DocumentsSystemManager.CheckDocumentTypeAuthorization(type.Id.GuidId)) continue;
                        IListedDetailedElementType ldelType = ListedDetailedDocumentElementTypeFactory.GetListedDetailedDocumentElementType(type.Id.GuidId, parentListedDetailedElementType);
                        // A type reached twice keeps its first entry.
                        if (!res.ContainsKey(type.Id.GuidId)) res.Add(type.Id.GuidId, new Tuple<IListedDetailedElementType, IListedDetailedElementFeatureFilterSet>(ldelType, null));
                        //Rekursywne przeszukiwanie dzieci danego typu.
                        foreach (var item in _ReadDocumentTypesDictWithStaticFilters(ldelType.Identifier))
                        {
                            if (!res.ContainsKey(item.Key)) res.Add(item.Key, item.Value);
                        }
                        //Wyszukanie filtrów z danym typem
                        List<IListedDetailedElementFeatureFilterSet> filters = null;
                        SCTUtility.Verify(UserFilterService.GetStaticFilters(out filters,ldelType));
                        if (filters != null)
                        {
                            foreach (IListedDetailedElementFeatureFilterSet item in filters.Where(f => f.ShowOnTree))
                            {
                                ListedDetailedDocumentElementType filteldelType = ListedDetailedDocumentElementTypeFactory.GetListedDetailedDocumentElementType(ldelType.Identifier, item.Identifier, type.Id.GuidId);
                                // Filter entries are keyed by the filter's own identifier, and
                                // their element type is bound to the filter and the document type.
                                res.Add(item.Identifier, new Tuple<IListedDetailedElementType, IListedDetailedElementFeatureFilterSet>(filteldelType, item));
                            }
                        }
                    }
                }
                return res;
            }
        }

        /// <summary>
        /// Fills the navigator. It uses one flat tree query when the product line is DocumentsPro
        /// and the OldTree app setting is not true. In every other case it walks the types
        /// recursively from the root.
        /// </summary>
        private static void PrepareDocumentNavigation(IIdentifier docTypeId)
        {
            System.Collections.Generic.IEnumerable<ISimpleDocumentsType> simpleDocs = null;

            bool getOldType = false;
            bool useOldTree;
            // A missing or non-boolean OldTree value fails to parse and leaves getOldType false.
            if(bool.TryParse(ConfigurationManager.AppSettings["OldTree"], out useOldTree))
                getOldType = useOldTree;

            if (FConfig.ConfigurationProductLine == EConfigurationProductLine.DocumentsPro && !getOldType)
                CResult.Verify(FDocumentsTypes.GetDocumentTypesTree(docTypeId, ref simpleDocs));

            if (simpleDocs != null)
            {
                using (new OnDemand.ReadOnDemandCache())
                {
                    Dictionary<ISimpleDocumentsType, IListedDetailedElementType> parentNavs = new Dictionary<ISimpleDocumentsType, IListedDetailedElementType>();
                    using (new PerformanceMeterScope("PrepareDocumentNavigation -> Creating navigation elements"))
                    {
                        Dictionary<ISimpleDocumentsType, bool> authorized;
                        // Inactive types and top-level types with an empty parent are excluded
                        // before authorization. The result maps each checked type to whether it
                        // was authorized.
                        DocumentsSystemManager.CheckDocumentsTypesAuthorization(simpleDocs.Where(x => x.IsActive && !x.ParentId.GuidId.Equals(Guid.Empty)), out authorized);

                        // Sortowanie po ParentId zapewnia, że rodzice dodawani do DocumentsNavigation przed dziećmi
                        var ma = authorized.Where(d => d.Value).Select(d => d.Key).OrderBy(d => d.ParentId.IntId);
                        // Builds all navigator elements for the authorized types in one batch.
                        var docNavi = _ParseTypes(ma);
                        if (docNavi != null)
                        {
                            // All elements are added at once. Each is then mapped back to its
                            // simple type, so the filter pass below can look up filters by element
                            // type.
                            _docs.AddChangeableElements(docNavi);
                            foreach (var navigationElement in docNavi)
                            {
                                parentNavs.Add(ma.First(d => d.Id.GuidId.Equals(navigationElement.ChildIdentifier)), navigationElement.ConnectedType);
                            }
                        }
                        else
                        {
                            foreach (var d in ma)
                                FTrace.TraceInfo("Typ dokumentów '{0}' nie został załadowany, gdyż żaden z uruchomionych pluginów systemu dokumentów nie dokonał jego autoryzacji.", "DocumentsUIManager.ReadDocumentTypes", d.Text);
                        }
                        // Types that failed authorization are only traced. They and their filters
                        // never reach the navigator.
                        foreach (var d in authorized.Where(d => !d.Value))
                            FTrace.TraceInfo("Typ dokumentów '{0}' nie został załadowany, gdyż żaden z uruchomionych pluginów systemu dokumentów nie dokonał jego autoryzacji.", "DocumentsUIManager.ReadDocumentTypes", d.Key.Text);
                    }
                    using (new PerformanceMeterScope("PrepareDocumentNavigation -> Set filters"))
                    {
                        // wyszukanie filtrów z danym typem
                        foreach (var item in parentNavs)
                        {
                            List<IListedDetailedElementFeatureFilterSet> filters = null;
                            using (new PerformanceMeterScope("PrepareDocumentNavigation -> GetStaticFilters"))
                            {
                                CResult.Verify(UserFilterService.GetStaticFilters(out filters, item.Value));
                            }
                            if (filters != null)
                            {
                                using (new PerformanceMeterScope("PrepareDocumentNavigation -> AddChangeableElement with filter"))
                                {
                                    foreach (IListedDetailedElementFeatureFilterSet fSet in filters.Where(f => f.ShowOnTree))
                                    {
                                        // Each visible static filter becomes a child element of
                                        // its type, with the type's own parent passed on for
                                        // building the filtered element type.
                                        _docs.AddChangeableElement(_ParseTypeWithFilter(item.Key, fSet, item.Key.ParentId.GuidId));
                                    }
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // Recursive path, starting at the root with an empty parent element type id.
                _ReadDocumentTypes(new CIdentifier(DocumentsHierarchy.Dictionaries.DocumentsTypes.Elements.Root.Guid), System.Guid.Empty);
            }
        }

        /// <summary>
        /// Depth first: each active, authorized type is added, then its whole subtree, then its
        /// visible static filters. The type's navigator identifier becomes the parent id for its
        /// children.
        /// </summary>
        private static void _ReadDocumentTypes(IIdentifier docTypeId, Guid parentListedDetailedElemTypeId)
        {
            using (new OnDemand.ReadOnDemandCache())
            {
                IEnumerable<ISimpleDocumentsType> ret = null;
                CResult.Verify(FDocumentsTypes.GetNestedSimpleDocumentsTypes(docTypeId, ref ret));
                if (ret != null)
                {
                    foreach (ISimpleDocumentsType type in ret.Where(x => x.IsActive))
                    {
                        if (DocumentsSystemManager.CheckDocumentTypeAuthorization(type.Id.GuidId))
                        {
                            var parent = _ParseType(type, parentListedDetailedElemTypeId);

                            // Added before recursing, so a parent element always precedes its
                            // children in the navigator.
                            _docs.AddChangeableElement(parent);
                            _ReadDocumentTypes(type.Id, parent.ChildIdentifier);
                            
                            // wyszukanie filtrów z danym typem
                            List<IListedDetailedElementFeatureFilterSet> filters = null;
                            CResult.Verify(UserFilterService.GetStaticFilters(out filters, parent.ConnectedType));
                            if (filters != null)
                            {
                                foreach (IListedDetailedElementFeatureFilterSet fSet in filters.Where(f => f.ShowOnTree))
                                {
                                    _docs.AddChangeableElement(_ParseTypeWithFilter(type, fSet, parentListedDetailedElemTypeId));
                                }
                            }
                        }
                        else
                        {
                            FTrace.TraceInfo("Typ dokumentów '{0}' nie został załadowany, gdyż żaden z uruchomionych pluginów systemu dokumentów nie dokonał jego autoryzacji.", "DocumentsUIManager.ReadDocumentTypes", type.Text);
                        }
                    }                    
                }
            }
        }

        /// <summary>
        /// The element type is not built here. The delegate builds it, together with its detail
        /// control handler, only when the navigator asks for it.
        /// </summary>
        private static INavigationSimpleElement _ParseType(ISimpleDocumentsType type, Guid parentListedDetailedElemTypeId)
        {
            GetListedDetailedElementTypeFromSimple getListedDetailedElementType = 
                () => 
                    { 
                        return _GetListedDetailedElementTypeWithGetDetailControlHandler(type.Id, parentListedDetailedElemTypeId); 
                    };
            return new ListedDetailedNavigationSimpleElement(type.Id.GuidId, type.ParentId.GuidId, type.Image, type.Text, getListedDetailedElementType, null, true, true, true);
        }

        /// <summary>
        /// Tworzy elementy nawigatora na podstawie dokumentów.
        /// </summary>
        /// <param name="docTypes"></param>
        /// <returns></returns>
        private static IEnumerable<INavigationSimpleElement> _ParseTypes(IEnumerable<ISimpleDocumentsType> docTypes)
        {
            List<INavigationSimpleElement> types = new List<INavigationSimpleElement>();
            // Element types for all given types are created in one factory call. Each is then
            // matched back to its simple type by Guid.
            IEnumerable<ListedDetailedElementsSimpleType> simpleListedDetailedElementTypes = _GetListedDetailedElementTypeWithGetDetailControlHandler(docTypes);
            foreach (ListedDetailedElementsSimpleType simpleListedDetailedElementType in simpleListedDetailedElementTypes)
            {
                var simpleDocsType = docTypes.FirstOrDefault(dt => dt.Id.GuidId.Equals(simpleListedDetailedElementType.ElementType.Identifier));
                // An element type with no matching simple type gets no navigator element.
                if (simpleDocsType != null)
                {
                    // Each foreach iteration has its own variable, so every delegate returns its
                    // own element type.
                    GetListedDetailedElementTypeFromSimple getListedDetailedElementType =
                        () =>
                        {
                            return simpleListedDetailedElementType;
                        };
                    types.Add(new ListedDetailedNavigationSimpleElement(
                        simpleDocsType.Id.GuidId, simpleDocsType.ParentId.GuidId, simpleDocsType.Image, simpleDocsType.Text,
                        getListedDetailedElementType, null, true, true, true));

                }
            }

            return types;
        }

        private static INavigationSimpleElement _ParseTypeWithFilter(ISimpleDocumentsType type, IListedDetailedElementFeatureFilterSet fSet, Guid parentListedDetailedElemTypeId)
        {
            GetListedDetailedElementTypeFromSimple getListedDetailedElementType =
                () =>
                {
                    return _GetListedDetailedElementTypeWithGetDetailControlHandler(type.Id, fSet.Identifier, parentListedDetailedElemTypeId);
                };
            // The filter's identifier is the element id and the document type's id is its parent,
            // so the filter appears under its type, labelled with the filter name.
            return new ListedDetailedNavigationSimpleElement(fSet.Identifier, type.Id.GuidId, fSet, type.Image, fSet.Name, getListedDetailedElementType, null, true, true, true);
        }

        /// <summary>
        /// Pairs a document element type with a handler that builds an empty detail panel for it.
        /// </summary>
        private static ListedDetailedElementsSimpleType _GetListedDetailedElementTypeWithGetDetailControlHandler(IIdentifier typeId, Guid parentListedDetailedElemTypeId)
        {
            ListedDetailedDocumentElementType ldelt = ListedDetailedDocumentElementTypeFactory.GetListedDetailedDocumentElementType(typeId.GuidId, parentListedDetailedElemTypeId);
            GetDetailedControlHandler gdch = _GetDetailControlHandler(ldelt);
            return new ListedDetailedElementsSimpleType() { ElementType = ldelt, GetDetailControl = gdch };
        }

        private static IEnumerable<ListedDetailedElementsSimpleType> _GetListedDetailedElementTypeWithGetDetailControlHandler(IEnumerable<ISimpleDocumentsType> docTypes)
        {
            var types = ListedDetailedDocumentElementTypeFactory.GetListedDetailedDocumentElementTypes(docTypes);
            List<ListedDetailedElementsSimpleType> ldelts = new List<ListedDetailedElementsSimpleType>();
            foreach (ListedDetailedDocumentElementType item in types)
                ldelts.Add(new ListedDetailedElementsSimpleType() { ElementType = item, GetDetailControl = _GetDetailControlHandler(item) });
            return ldelts;
        }

        private static ListedDetailedElementsSimpleType _GetListedDetailedElementTypeWithGetDetailControlHandler(IIdentifier typeId, Guid filterId, Guid parentListedDetailedElemTypeId)
        {
            ListedDetailedDocumentElementType ldelt = ListedDetailedDocumentElementTypeFactory.GetListedDetailedDocumentElementType(typeId.GuidId, filterId, parentListedDetailedElemTypeId);
            GetDetailedControlHandler gdch = _GetDetailControlHandler(ldelt);
            return new ListedDetailedElementsSimpleType() { ElementType = ldelt, GetDetailControl = gdch };
        }

        /// <summary>
        /// Each call of the returned handler builds a new, fully wired panel with no document
        /// assigned.
        /// </summary>
        private static GetDetailedControlHandler _GetDetailControlHandler(ListedDetailedDocumentElementType listedDetailedElementType)
        {
            GetDetailedControlHandler func = () =>
                {
                    return GetDocumentDocControl(listedDetailedElementType, null);
                };
            return func;
        }

        /// <summary>
        /// Returns the document as T when it already implements T. Otherwise the type's document
        /// provider creates a T from it. When neither works, null is returned.
        /// </summary>
        private static T _GetSpecifiedDocumentType<T>(IDocument doc) where T : class
        {
            if (doc != null && doc is T)
            {
                return doc as T;
            }
            else if (FDocumentsTypes.GetDocumentsType(doc.TypeId, out IDocumentsType type).Success && type != null && type.DocumentProvider != null)
            {
                return type.DocumentProvider.CreateDocument(doc) as T;
            }
            return default(T);
        }

        /// <summary>
        /// Backing field of the ShowSubject hook. While it is null, opening a document subject
        /// shows nothing.
        /// </summary>
        private static ShowContractorForm showSubject;
        /// <summary>
        ///  pozwala na obsluge pokazania kontrahenta jako informacji o kontrahencie
        /// </summary>
        public static ShowContractorForm ShowSubject
        {
            get { return showSubject; }
            set { showSubject = value; }
        }
        
    }

}

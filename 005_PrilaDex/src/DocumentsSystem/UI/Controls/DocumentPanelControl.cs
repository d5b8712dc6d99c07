/*
 * Hosts one document editor control (IDocumentControl) docked inside this panel, and connects it
 * to the list and detail host. SetElement keeps the list's document in selectedDoc and gives the
 * editor a copy made by reflection, so edits can be thrown away by copying again. The editor's
 * DocumentChanged event marks the panel as changed and raises ElementChanged, except while the
 * panel swaps documents itself under the _setElementChanged flag. Before a switch or refresh,
 * _CanClose asks the user to save, discard or cancel. A save goes through the SaveDocument event
 * and then refreshes the list through the stored handler, and at Load the panel's own event
 * subscribers are wired onto the editor's matching events.
 */
using System;
using System.Windows.Forms;
using Symfonia.Common.Defs;
using PrilaDex.Documents;
using PrilaDex.Documents.UI;
using PrilaDex.UI.Presentation;
using PrilaDex.UI;
using DocumentsHierarchy = PrilaDex.DocumentsSystem.DocumentsHierarchy;
using PrilaDex.DocumentsSystem.UI.temp.documentssystem;
using System.Drawing;
using PrilaDex.Documents.Services;
using System.Collections.Generic;
using System.Reflection;
using PrilaDex.Definitions;

namespace PrilaDex.DocumentsSystem.UI.Controls
{
	/// <summary>
	/// Kontrolka umożliwiająca przeglądanie  edycję dokumentów.
	/// Instancji tej klasy nie należy tworzyć bezpośrednio, gdyż nie korzysta ona z żadnego serwisu.
	/// Konsument informacji korzysta z metody CDocumentsSystemUIClient.CreateDocumentControl.
	/// </summary>
	public partial class DocumentPanelControl : UserControl, IListedDetailedControl, ISizeControlledElement, INeedDictionaryElements, INeedSubjects, INeedDocuments, IListItemOpenable, IAskBeforeClosing, IHelpInfo, IListedDetailedRefreshable
	{
        #region private field

        /// <summary>
        /// Change messages taken from DocumentChanged events since the last save or discard; null
        /// when none were collected. They are passed to SaveDocumentEventArgs and reset to null
        /// after a successful save or in SetElementUnchanged.
        /// </summary>
        List<String> Messages;
        /// <summary>
        /// Backing field of DocumentControl; only assigned through its setter, which also
        /// subscribes the change event.
        /// </summary>
        IDocumentControl docCntrl;
	    /// <summary>
	    /// Dokument selekcji jednego elementu
	    /// </summary>
	    private IDocument selectedDoc;

        /// <summary>
        /// Both are stored by SetElement and used only after a successful save, to ask the host to
        /// refresh the list row of the edited element.
        /// </summary>
        NotifyEventHandler<RefreshMode, IListedDetailedElement> refreshAction;
        IListedDetailedElement elementToEdit;
        /// <summary>
        /// Set by docCntrl_DocumentChanged or ForceSetChanged, and cleared on load, discard,
        /// refresh and successful save; while true, _CanClose prompts before the element is
        /// switched or refreshed.
        /// </summary>
        bool changed;
		/// <summary>
		/// Fixed at construction; the parameterless-type constructor sets it to true.
		/// </summary>
		bool canEdit;

        /// <summary>
        /// Only the first constructor sets this; the other leaves it null, so HelpKeyWord skips
        /// straight to the document type checks.
        /// </summary>
        IDocumentsType docType;
        #endregion





        #region cstors

        /// <summary>
		/// Konstruktor parametryczny.
		/// </summary>
		/// <param name="docControl">Kontrolka dokumentu.</param>
		/// <param name="type">Obsługa dokumentu.</param>
		internal DocumentPanelControl(IDocumentControl docControl, IDocumentsType type)
		{
			// Must run before DocumentControl is assigned, because the setter clears Controls and
			// adds the editor to them.
			InitializeComponent();

            DocumentControl = docControl;

			// selectedDoc is a provider-made instance built from the editor's current document;
			// discard and save use it as the reference copy.
			IDocumentProvider provider = type.DocumentProvider;
            if (DocumentControl.Document != null)
                selectedDoc = provider.CreateDocument(DocumentControl.Document);
            else selectedDoc = null;

			// Editing is allowed only when the type implements IUIDocumentEditable and reports
			// CanEditDocument; any other type gives false.
			IUIDocumentEditable editableControl = type as IUIDocumentEditable;
			canEdit = ( editableControl != null && editableControl.CanEditDocument );

            docType = type;
        }

        /// <summary>
        /// Konstruktor uzywany przy tworzeniu podkontrolek dziedziczacych. Poniewaz nie znamy typu dokumentu to business logic (JPK_Types) tworzone jest na podstawie kontrolki dokumentu.
        /// </summary>
        /// <param name="docControl"></param>
        internal DocumentPanelControl(IDocumentControl docControl)
        {
            InitializeComponent();

            // The type is read from the editor's document, so docControl.Document must be non-null
            // here, unlike in the other constructor.
            IDocumentProvider provider = docControl.Document.DocumentsType.DocumentProvider;

            DocumentControl = docControl;
            selectedDoc = provider.CreateDocument(DocumentControl.Document);

            canEdit = true;
        }

        #endregion

        #region events

        /// <summary>
        /// Zdarzenie pojawiające się w momencie żądania elementów słownikowych w kontrolce dokumentu.
        /// </summary>
        public event EventHandler<NeedDictionaryElementsEventArgs> NeedElements;

		/// <summary>
		/// Zdarzenie pojawiające się w momencie żądania listy podmiotów.
		/// </summary>
		public event EventHandler<NeedSubjectsEventArgs> NeedSubjects;

		/// <summary>
		/// Zdarzenie pojawiające się w momencie żądania listy  dokumentów.
		/// </summary>
		public event EventHandler<NeedDocumentsEventArgs> NeedDocuments;

		/// <summary>
		/// Zdarzenie pojawiające się w momencie zapisywania dokumentu.
		/// </summary>
		public event EventHandler<SaveDocumentEventArgs> SaveDocument;

        /// <summary>
        /// Zdarzenie pojawiające się w momencie żądania otwarcia elementu listy wewnątrz kontrolki dokumentu. Np. otwarcie dokumentu połączonego z bierzącym.
        /// </summary>
        public event OpenListItemDelegate OpenListItem;

        /// <summary>
        /// Zdarzenie pojawiające się w momencie sprawdzania czy można wykonać operację na dokumencie.
        /// </summary>
        public event DocumentPermissions CheckDocumentOperationPermissions;

		/// <summary>
		/// Raised when the editor reports a change outside the panel's own document swaps, or by
		/// ForceSetChanged when there is no editor.
		/// </summary>
		public event NotifyEventHandler ElementChanged;

		public event NotifyEventHandler ChangesRejected;

		/// <summary>
		/// Raised with the loaded element by SetElement and with null by ClearElement.
		/// </summary>
		public event NotifyEventHandler<IListedDetailedElement> ElementSet;

        #endregion

        #region properties

		/// <summary>
		/// Size.Empty is returned both when no editor is present and when the editor itself reports
		/// an empty size.
		/// </summary>
		public Size MinimalRequiredSize
		{
			get
			{
				if ( DocumentControl == null || DocumentControl.MinimalRequiredSize.IsEmpty )
					return Size.Empty;
				else
					return DocumentControl.MinimalRequiredSize;
			}
		}

		IDocumentControl DocumentControl {
			get {
				return docCntrl;
			}
			// A null value is ignored, so an editor, once set, cannot be removed. Each non-null
			// value clears all child controls, subscribes DocumentChanged and, for a UserControl
			// editor, docks it to fill the panel with no margin. It also subscribes the editor's
			// Load event, so DocumentPanelControl_Load runs on both the panel's and the editor's
			// Load.
			set {
				if ( value != null ) {
					this.Controls.Clear();
					docCntrl = value;
					docCntrl.DocumentChanged += new EventHandler<DocumentChangedEventArgs>(docCntrl_DocumentChanged);
					if ( docCntrl is UserControl ) {
						UserControl userControl = docCntrl as UserControl;
						userControl.Load += new EventHandler( DocumentPanelControl_Load );
						userControl.Dock = DockStyle.Fill;
						userControl.Margin = new System.Windows.Forms.Padding( 0 );						
						this.Controls.Add( userControl );
					}
				}
			}
		}

		/// <summary>
		/// Forwards to the editor's document; it reads null and ignores writes when there is no
		/// editor. Writing may make the editor raise DocumentChanged, which is why internal swaps
		/// set _setElementChanged.
		/// </summary>
		IDocument Document {
			get {
				if ( DocumentControl != null )
					return DocumentControl.Document;
				else
					return null;
			}
			set {
				if ( DocumentControl != null )
					DocumentControl.Document = value;
			}
		}

        /// <summary>
        /// Dostarcza identyfikator pomocy dla okna szczegółów, uzależniony od typu tego dokumentu.
        /// </summary>
        public string HelpKeyWord
        {
            // The first match wins. The type given at construction is checked first against a
            // short list of hierarchy GUIDs; if it is null or matches none of them, the current
            // document's TypeId is checked against a longer list in order.
            get {
                if(docType != null)
                {
                    if(docType.Id.GuidId.Equals(DocumentsHierarchy.Types.Own.Guid))
                    {
                        return "150750";//KCP-5157
                    }
                    if(docType.Id.GuidId.Equals(DocumentsHierarchy.Types.Foreign.Guid))
                    {
                        return "150754";
                    }
                    if(docType.Id.GuidId.Equals(DocumentsHierarchy.Types.Others.Guid))
                    {
                        return "150757";
                    }
                    if(docType.Id.GuidId.Equals(DocumentsHierarchy.Types.Own.Declarations.Guid))
                    {
                        return "150751";//KCP-5195                        
                    }
                    if(docType.Id.GuidId.Equals(DocumentsHierarchy.Types.Own.Declarations.Zus.Guid))
                    {
                        return "150752";//KCP-5193
                    }
                    if(docType.Id.GuidId.Equals(DocumentsHierarchy.Types.Own.Declarations.Tax.Guid))
                    {
                        return "150753";//KCP-5194
                    }
                    if(docType.Id.GuidId.Equals(DocumentsHierarchy.Types.Own.Declarations.Zus.Financial.Guid))
                    {
                        return "150143";
                    }
                    if(docType.Id.GuidId.Equals(DocumentsHierarchy.Types.Jpk.Guid))
                    {
                        return "150141";
                    }
                }

                if(Document.TypeId.GuidId.Equals(DocumentsHierarchy.Types.Own.SaleDocuments.Guid))
                    return "150402";
                else if(Document.TypeId.GuidId.Equals(DocumentsHierarchy.Types.Foreign.PurchaseDocuments.Guid))
                    return "150755";
                else if(Document.TypeId.GuidId.Equals(DocumentsHierarchy.Types.Others.SendingInvoicesAgreements.Guid))
                    return "150758";
                else if(Document.TypeId.GuidId.Equals(DocumentsHierarchy.Types.Own.Declarations.Guid))
                    return "150751";
                else if(Document.TypeId.GuidId.Equals(DocumentsHierarchy.Types.Own.Declarations.Zus.Guid))
                    return "150752";
                else if(Document.TypeId.GuidId.Equals(DocumentsHierarchy.Types.Own.Declarations.Zus.Financial.Dra.Guid))
                    return "150220";
                else if(Document.TypeId.GuidId.Equals(DocumentsHierarchy.Types.Own.Declarations.Zus.Financial.Rca.Guid))
                    return "150221";
                else if(Document.TypeId.GuidId.Equals(DocumentsHierarchy.Types.Own.Declarations.Zus.Financial.Rpa.Guid))
                    return "150221";
                else if(Document.TypeId.GuidId.Equals(DocumentsHierarchy.Types.Own.Declarations.Zus.Financial.Ria.Guid))
                    return "150221";
                else if(Document.TypeId.GuidId.Equals(DocumentsHierarchy.Types.Own.Declarations.Zus.Financial.Rza.Guid))
                    return "150222";
                else if(Document.TypeId.GuidId.Equals(DocumentsHierarchy.Types.Own.Declarations.Zus.Financial.Rsa.Guid))
                    return "150223";
                else if(Document.TypeId.GuidId.Equals(DocumentsHierarchy.Types.Own.Declarations.Zus.Notification.Zcna.Guid))
                    return "150227";
                else if (Document.TypeId.GuidId.Equals(DocumentsHierarchy.Types.Own.Declarations.Zus.Notification.Ziua.Guid))
                    return "150226";
                else if(Document.TypeId.GuidId.Equals(DocumentsHierarchy.Types.Own.Declarations.Zus.Notification.Zswa.Guid))
                    return "150228";
                else if (Document.TypeId.GuidId.Equals(DocumentsHierarchy.Types.Own.Declarations.Zus.Notification.Zua.Guid))
                    return "150224";
                else if(Document.TypeId.GuidId.Equals(DocumentsHierarchy.Types.Own.Declarations.Zus.Notification.Zwua.Guid))
                    return "150229";
                else if(Document.TypeId.GuidId.Equals(DocumentsHierarchy.Types.Own.Declarations.Zus.Notification.Osw.Guid))
                    return "150229";
                else if(Document.TypeId.GuidId.Equals(DocumentsHierarchy.Types.Own.Declarations.Zus.Notification.Zza.Guid))
                   return "150225";
                else if(Document.TypeId.GuidId.Equals(DocumentsHierarchy.Types.Own.Declarations.Tax.Guid))
                    return "150753";
                else if(Document.TypeId.GuidId.Equals(DocumentsHierarchy.Types.Foreign.Guid))
                    return "150754";
                else if(Document.TypeId.GuidId.Equals(DocumentsHierarchy.Types.Foreign.PurchaseDocuments.Guid))
                    return "150755";
                else if(Document.TypeId.GuidId.Equals(DocumentsHierarchy.Types.Foreign.ForeignOrders.Guid))
                    return "150756";
                else if(Document.TypeId.GuidId.Equals(DocumentsHierarchy.Types.Others.Guid))
                    return "150757";
                else if(Document.TypeId.GuidId.Equals(DocumentsHierarchy.Types.Others.UnknownDocuments.Guid))
                    return "150759";
                else if(Document.TypeId.GuidId.Equals(DocumentsHierarchy.Types.Own.OwnOrders.Guid))//KCP-5162
                    return "150401";
                else if(Document.TypeId.GuidId.Equals(DocumentsHierarchy.Types.Own.Guid))//KCP-5157
                    return "150750";
                else
                {
                    // When no type matched, the editor's own help key is used if it implements
                    // IHelpInfo and returns a non-empty string. For example, with docType null, an
                    // unlisted document type and an editor returning "", the result is "150410".
                    if(DocumentControl != null && DocumentControl is IHelpInfo)
                    {
                        string hKW = (DocumentControl as IHelpInfo).HelpKeyWord;
                        if(!string.IsNullOrEmpty(hKW)) return hKW;
                    }
                    return "150410";
                }
            }
        }
#endregion

        #region INeedLegalPersonServices Members

        /// <summary>
        /// The host places the panel itself, not the inner editor.
        /// </summary>
        public System.Windows.Forms.Control Control {
			get {
				return this;
			}
		}

		public bool CanEdit {
			get {
				return canEdit;	
			}
		}

        /// <summary>
        /// Each read wraps _CanClose in a new delegate; calling it may show the save prompt.
        /// </summary>
        public PrilaDex.ReturnEventHandler<bool> CanClose
        {
            get { return new ReturnEventHandler<bool>(_CanClose); }
        }

        public bool HasUnsavedChanges { get { return changed; } }

		/// <summary>
		/// Discards edits by giving the editor a fresh copy of selectedDoc, but only while a
		/// document is shown. That copy can be null if the type has no matching constructor. Any
		/// change event caused by the swap is overridden because changed is reset afterwards. It
		/// always returns true.
		/// </summary>
		public bool SetElementUnchanged() {
            if ( Document != null ) {
                using ( WaitCursorScope wcr = new WaitCursorScope( this ) )
                    Document = _CopyDocument( selectedDoc );
            }
			if ( DocumentControl != null )
                DocumentControl.SetDocumentUnchanged();

            changed = false;
            Messages = null;

            return true;
		}

		public IResult PerformSave() {
			return _SaveDocument();
		}

        /// <summary>
        /// True only while the panel itself replaces Document, so that docCntrl_DocumentChanged
        /// ignores changes caused by loading rather than by the user; it is reset in finally
        /// blocks.
        /// </summary>
        bool _setElementChanged = false;
        /// <summary>
        /// First offers to save pending changes; if the user cancels or the save fails, the current
        /// document stays and forceCancel is true.
        /// </summary>
        public void SetElement(IListedDetailedElement elementToEdit, NotifyEventHandler<RefreshMode, IListedDetailedElement> refreshHandler, out bool forceCancel, out bool documentExists)
        {
            documentExists = true;

            if ( !_CanClose() ) {
                forceCancel = true;
                documentExists = true;
                
                return;
            }

            if ( elementToEdit != null )
            {
                // pierwsze sprawdzamy, bo nie można pobrać dokumentu
                bool exists = false;
                // The existence check by identifier runs before loading. A missing document gives
                // forceCancel true and documentExists false and leaves the panel as it was.
                FDocuments.DocumentExists(new CIdentifier(elementToEdit.Identifier), ref exists);

                if (exists)
                {
                    this.Visible = true;

                    IDocument doc = null;
                    // Only a ListedDetailedDocument supplies a document; any other element type
                    // leaves doc null, so the editor is given null.
                    ListedDetailedDocument lDoc = elementToEdit as ListedDetailedDocument;
                    if (lDoc != null)
                    {
                        doc = lDoc.Document;
                    }

                    // The list's instance is kept as the original while the editor works on a
                    // copy, so unsaved edits never touch it; a save writes back through ICopyFrom.
                    selectedDoc = doc;
                    try
                    {
                        _setElementChanged = true;
                        Document = _CopyDocument(doc);
                    }
                    finally
                    {
                        _setElementChanged = false;                                            
                    }
                    this.refreshAction = refreshHandler;
                    this.elementToEdit = elementToEdit;

                    if (ElementSet != null)
                        ElementSet(elementToEdit);

                    // Resets the editor's own change tracking after loading, matching changed =
                    // false below.
                    if (DocumentControl != null)
                        DocumentControl.SetDocumentUnchanged();

                    changed = false;
                    forceCancel = false;
                    documentExists = true;
                }
                else
                {
                    forceCancel = true;
                    documentExists = false;
                }
            }
            else
                ClearElement(out forceCancel);          
        }

        /// <summary>
        /// Wywołuje metodę zwracającą nowy, świeży element do interfejsu użytkownika.
        /// Metoda jest wywoływana w momencie odświeżenia informacji z WUI.
        /// </summary>
        public IListedDetailedElement RefreshElement( IListedDetailedElementType documentType ) {
            // Returns null when the user cancels or a save fails at the pending-change prompt.
            if ( !_CanClose() )
                return null;

            if ( Document != null ) {

                try
                {
                    _setElementChanged = true;
                    IDocument newDoc;
                    // Reloads by id. When found, the new instance is wrapped by the current type's
                    // provider and returned from inside the try, so only the finally runs; the
                    // SetDocumentUnchanged and changed reset below run only when nothing was
                    // found.
                    FDocuments.GetDocument( Document.Id, out newDoc );

                    if ( newDoc != null ) {
                        Document = Document.DocumentsType.DocumentProvider.CreateDocument( newDoc );
                        return new ListedDetailedDocument( Document, documentType );
                    }
                }
                finally
                {
                    _setElementChanged = false;                                            
                }
                if ( DocumentControl != null )
                    DocumentControl.SetDocumentUnchanged();
                changed = false;
            }

            // If the reload found nothing, the document already shown is returned again, or null
            // when none is shown.
            if ( Document != null )
                return new ListedDetailedDocument( Document, documentType );
            return null;
        }

		/// <summary>
		/// Only hides the panel and notifies with null; Document and changed are left as they are,
		/// and forceCancel is always false.
		/// </summary>
		public void ClearElement(out bool forceCancel) {
			this.Visible = false; 
            if ( ElementSet != null )
                ElementSet( null );

			forceCancel = false;
		}


		/// <summary>
		/// With an editor, the change is routed through the editor's ForceDocumentChanged, so
		/// changed is set only if that raises DocumentChanged outside an internal swap. Without an
		/// editor, the panel marks itself and notifies directly.
		/// </summary>
		public void ForceSetChanged() {
            if (DocumentControl != null)
            {
                DocumentControl.ForceDocumentChanged();
            }
            else
            {
                changed = true;

                if (ElementChanged != null)
                    ElementChanged();
            }
            }
		#endregion
	
		#region private methods

		/// <summary>
		/// Each panel event is forwarded only if the editor implements the matching interface and
		/// the panel event already has subscribers at Load time; handlers added later are not
		/// forwarded.
		/// </summary>
		void DocumentPanelControl_Load( object sender, EventArgs e ) {
            ControlPresentationManager.PerformSimplePresentation(this, SpecificAppElementKind.treeview);

			if ( DocumentControl != null ) {
				if ( DocumentControl is INeedDictionaryElements && NeedElements != null ) {
					(DocumentControl as INeedDictionaryElements).NeedElements += NeedElements;
				}
				if ( DocumentControl is INeedSubjects && NeedSubjects != null ) {
					(DocumentControl as INeedSubjects).NeedSubjects += NeedSubjects;
				}
				if ( DocumentControl is INeedDocuments && NeedDocuments != null ) {
					(DocumentControl as INeedDocuments).NeedDocuments += NeedDocuments;
				}
				if ( DocumentControl is IListItemOpenable && OpenListItem != null ) {
					(DocumentControl as IListItemOpenable).OpenListItem += OpenListItem;
				}
			}
        }

		void docCntrl_DocumentChanged( object sender, DocumentChangedEventArgs e ) {
            // Changes are ignored during internal swaps. Otherwise changed is always set, but
            // messages are collected only when someone listens to ElementChanged.
            if(!_setElementChanged)
            {
                changed = true;
                if(ElementChanged != null)
                {
                    if(Messages == null) Messages = new List<string>();
                    if(!string.IsNullOrEmpty(e.Message)) Messages.Add(e.Message);
                    ElementChanged();
                }
            }
		}

        /// <summary>
        /// Returns a result instead of throwing. A validation error from the editor stops the save
        /// before anything else happens; when SaveDocument has no subscribers nothing is saved and
        /// changed stays as it was.
        /// </summary>
        IResult _SaveDocument()
        {
            var res = new CResult("DocumentPanelControl.SaveDocument");

            try
            {
                if (Document != null)
                {
                    if (res.Check(DocumentControl.SavingValidate()).Error)
                        return res;

                    using (new WaitCursorScope(this))
                    {
                        if (SaveDocument != null)
                        {
                            bool exists = false;
                            // Ids of any kind other than AssignedGuid count as existing without a
                            // query; assigned GUIDs are looked up in FDocuments.
                            if (Document.Id.Kind.IsNot(IdentifierKind.AssignedGuid)) // jest to dokument wprowadzony ręcznie
                            {
                                exists = true;
                            }
                            else
                            {
                                FDocuments.DocumentExists(Document.Id, ref exists);
                            }

                            SaveDocumentEventArgs sdea = new SaveDocumentEventArgs(Document, Messages);
                            if (exists)
                            {
                                SaveDocument(this, sdea);
                                if (sdea.Result != null)
                                    res.Check(sdea.Result);

                            }
                            else
                            {
                                // The document was deleted elsewhere; the user is told and the
                                // SaveDocument event is not raised.
                                MessageBox.Show("Dokument został usunięty.");
                            }

                            // On cancel or error the editor gets a fresh copy of its own document
                            // and changed stays true, so the prompt appears again on the next
                            // switch.
                            if (sdea.Cancel || (sdea.Result != null && sdea.Result.Error))
                            {
                                Document = _CopyDocument(Document);
                                return res;
                            }

                            changed = false;
                            // Writing the saved state back into the original means a later discard
                            // restores the saved version, not the pre-save one.
                            if (selectedDoc is ICopyFrom)
                            {
                                (selectedDoc as ICopyFrom).CopyFrom(Document);
                            }

                            if (refreshAction != null && elementToEdit != null)
                            {
                                refreshAction(RefreshMode.List, elementToEdit);
                            }

                            Messages = null;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions from validation, saving or refreshing are added to the result, so
                // callers like _CanClose see them as errors.
                res.Add(ex);
            }
            return res;
        }

        /// <summary>
        /// Finds a public instance constructor on the runtime type that takes one IDocument and
        /// calls it with the source. It returns null for a null source, a missing constructor or a
        /// result that is not an IDocument; exceptions thrown by the constructor are not caught
        /// here.
        /// </summary>
        IDocument _CopyDocument( IDocument sourceDoc)
        {
            if ( sourceDoc != null )
            {
                var cPrivateConstructorInfo = sourceDoc.GetType().GetConstructor(BindingFlags.Instance | BindingFlags.Public, null, new Type[] { typeof(IDocument) }, null);
                if ( cPrivateConstructorInfo != null )
                {
                    var obj = cPrivateConstructorInfo.Invoke( new object[] { sourceDoc });
                    if ( obj is IDocument )
                    {
                        return obj as IDocument;
                    }
                }                
            }
            return null;
        }


		/// <summary>
		/// Without pending changes it returns true with no prompt. Yes saves, No discards and
		/// Cancel keeps the element; after Yes or No the panel takes focus back and true is
		/// returned.
		/// </summary>
		bool _CanClose()
		{
			if(changed)
			{
				switch(Messenger.AskYesNoCancelWarning(DocumentsSystemResources.SaveDocumentChanges))
				{
					case MessengerResult.Yes:
						IResult res = PerformSave();
						// ProviderValidationException errors are removed from the result first.
						// When that removal reports true and the result then counts as success,
						// closing is refused without showing the result; otherwise the result is
						// shown and any error refuses closing.
						if(res.RemoveError(res.GetErrors(false, typeof(ProviderValidationException))) && res.Success)
							return false;

						if(Messenger.ShowResult(res).Error)
							return false;
						break;

					case MessengerResult.No:
						SetElementUnchanged();
						break;

					case MessengerResult.Cancel:
						return false;
				}
				this.Focus();
			}
			return true;
		}
		#endregion
	}
}

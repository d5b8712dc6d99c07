/*
 * Turns one document type from a tree of document types into a list element type: it holds the
 * help keywords, features, actions and editor control types for a list of documents, and it reads
 * the documents to show. The main constructor picks help keywords from the type's id. It then
 * walks up the type tree to the nearest ancestor that supplies each of the feature provider,
 * action provider, edit control and create control, and wraps the features and actions it finds.
 * GetElements, GetPartialElements and GetElementsCount turn grouped filter values into DAL
 * conditions, add a default anonymization filter and the imported/not-imported joins, and then
 * query the document provider. Filters of the IndirectSearch kind cannot become DAL conditions, so
 * they are applied in memory after loading, and the partial and count paths fall back to
 * GetElements when such filters are present. Edit and create controls are created by reflection
 * from the stored control types.
 */
namespace PrilaDex.DocumentsSystem.UI
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Reflection;

    using Forte.DocumentsSystem.UI;

    using PrilaDex.Documents;
    using PredefinedResources = PrilaDex.Documents.PredefinedResources;
    using PrilaDex.DocumentsSystem.Services.DataSet;
    using PrilaDex.OnDemand;
    using PrilaDex.Tools;

    using Symfonia.Common.Defs;
    using Symfonia.Common.Defs.Tracing;
    using Symfonia.Common.StructTree.Struct;
    using Symfonia.Common.Users;

    using FClientDocuments = PrilaDex.DocumentsSystem.Services.FClientDocuments;
    using CCondition = Symfonia.Common.DAL.CCondition;
    using CJoinCriteria = Symfonia.Common.DAL.CJoinCriteria;
    using ICondition = Symfonia.Common.DAL.ICondition;
    using IJoinCriteria = Symfonia.Common.DAL.IJoinCriteria;
    using IResult = Symfonia.Common.Defs.IResult;
    using LocalJoinType = Symfonia.Common.DAL.SSJoinType;
    using LocalOperationType = Symfonia.Common.Defs.SSOperationType;

    /// <summary>
    /// Typ elementu dokumentów.
    /// </summary>
    public class ListedDetailedDocumentElementType : IListedDetailedElementType
    {
        #region Private fields

        /// <summary>
        /// Copied from type.Id.GuidId in the constructor; it picks the help keywords and is exposed
        /// as Identifier.
        /// </summary>
        private Guid _id;
        private string _name;
        /// <summary>
        /// Help keyword strings for the list, filter, single-choice and multi-choice views. The
        /// constructor fills them from the type id, and a null choose keyword is replaced by "1".
        /// </summary>
        private string _hList;
        private string _hFilter;
        private string _hChoose;
        private string _hChooses;
        /// <summary>
        /// Parent type id taken as given by the caller; this class never reads it except through
        /// Parent.
        /// </summary>
        private Guid _parent;
        /// <summary>
        /// The document type's Symbol, exposed as XmlElementName.
        /// </summary>
        private string _xml;
        /// <summary>
        /// Actions placed on the toolbar (Toolbar or ToolbarButton placement), filled once in the
        /// constructor.
        /// </summary>
        private List<IListedDetailedElementTypeAction> _list;
        /// <summary>
        /// Actions placed on the selected element, filled once in the constructor.
        /// </summary>
        private List<IListedDetailedElementAction> _elem;
        /// <summary>
        /// Wrapped display features from the feature provider, in the provider's order.
        /// </summary>
        private List<IListedDetailedElementFeature> _feat;
        /// <summary>
        /// Set only when the type is an ITreeElement, from its Image; otherwise it stays null.
        /// </summary>
        private System.Drawing.Image _img;
        /// <summary>
        /// Always false after construction; exposed as InheritFromParent.
        /// </summary>
        private bool _inherit;
        private EnableState _enable;

        /// <summary>
        /// Decides which joins and conditions PrepareDocumentsConditionForClientDataSet adds on
        /// received documents.
        /// </summary>
        private ShowImportedNotImportedDocuments showImportedNotImportedDocuments;

        /// <summary>
        /// The type given to the constructor; every query method reads its DocumentProvider and
        /// classifications through it.
        /// </summary>
        private IDocumentsType documentType;
        /// <summary>
        /// Control types found on the nearest tree ancestor that has one. A failed instantiation
        /// clears them, so later Get...Control calls return null.
        /// </summary>
        private Type documentControl;
        private Type documentCreateControl;
        /// <summary>
        /// Nearest provider in the type tree with a non-empty DisplayFeatures list. The query
        /// methods do nothing unless it is set.
        /// </summary>
        private IDisplayFeatureProvider<IDocument> featureProvider;
        /// <summary>
        /// Contractor action scope. When it is non-null, location and ledger-receipt features are
        /// hidden and the scope is handed to every wrapped action.
        /// </summary>
        private IIdentifier scope;
        #endregion

        #region Public static method
        /// <summary>
        /// Metoda pobierająca obiekt dokumentu.
        /// </summary>
        /// <param name="element">Element listy</param>
        /// <returns>Obiekt dokumentu, null w przypadku typu innego niż dokument.</returns>
        public static IDocument GetDocumentByElement(IListedDetailedElement element)
        {
            // Any element that is not a ListedDetailedDocument, null included, gives null.
            if (element is ListedDetailedDocument)
                return (element as ListedDetailedDocument).Document;
            else
                return null;
        }

        #endregion

        #region Constructors

        #region public ListedDetailedDocumentElementType(IDocumentsType type, Guid parentId) : this(type, parentId, null) { }

        /// <summary>
        /// No contractor scope, and through the three-argument constructor the
        /// ShowImportedAndNotImported mode.
        /// </summary>
        public ListedDetailedDocumentElementType(IDocumentsType type, Guid parentId) : this(type, parentId, null) { }
        #endregion

        /// <summary>
        /// Filled by the tree walk in the main constructor, like featureProvider; it is only used
        /// there to build the action lists.
        /// </summary>
        private IDisplayActionProvider actionProvider = null;

        #region public ListedDetailedDocumentElementType(IDocumentsType type, Guid parentId, IIdentifier contractorActionScopeIdentifier, ShowImportedNotImportedDocuments showImportedNotImportedDocuments)
        /// <summary>
        /// The steps run in this order: name and image, id, help keywords, list allocation, tree
        /// walk for providers and controls, then wrapping of features and actions. The feature and
        /// action loops need the providers the walk found, and the walk needs temp, which is set
        /// before the name is read.
        /// </summary>
        public ListedDetailedDocumentElementType(IDocumentsType type, Guid parentId, IIdentifier contractorActionScopeIdentifier, ShowImportedNotImportedDocuments showImportedNotImportedDocuments)
        {
            documentType = type;
            scope = contractorActionScopeIdentifier;

            // When the type is not an ITreeElement, temp is null. The name then comes from
            // type.Name, no image is set, and the tree walk below is skipped, so the providers and
            // control types stay null and the query methods return nothing.
            ITreeElement<IDocumentsType> temp = type as ITreeElement<IDocumentsType>;
            if (temp != null)
            {
                _name = temp.Text;
                _img = temp.Image;
            }
            else
            {
                _name = type.Name;
            }
            // Everything below depends on this id: the help keyword branches compare it against
            // known hierarchy ids.
            _id = type.Id.GuidId;

            // This block is separate from the if/else chain that follows. If the root id matches
            // none of that chain's ids, the chain ends in the factory call, and its out parameters
            // replace all four values set here.
            if (_id.Equals(PredefinedResources.Dictionaries.DocumentsTypes.Elements.Root.Guid))
            {
                _hFilter = "150600";
                _hList = "150600";
                _hChoose = "150600";
                _hChooses = "150600";
            }

            // Fixed help keywords for known hierarchy nodes, tested from the most general node
            // down. Most branches set only the filter and list keywords and leave the choose
            // keywords null, so the defaulting below turns them into "1".
            if (_id.Equals(DocumentsHierarchy.Types.Own.Guid))
            {
                _hFilter = "150301";
                _hList = "150124";
            }
            else if (_id.Equals(DocumentsHierarchy.Types.Own.SaleDocuments.Guid))
            {
                _hFilter = "150302";
                _hList = "150102";
                _hChoose = "150861";
                _hChooses = "150861";
            }
            else if (_id.Equals(DocumentsHierarchy.Types.Own.OwnOrders.Guid))
            {
                _hFilter = "150301";
                _hList = "150105";
            }
            else if (_id.Equals(DocumentsHierarchy.Types.Own.Declarations.Guid))
            {
                _hFilter = "150301";
                _hList = "150106";
            }
            else if (_id.Equals(DocumentsHierarchy.Types.Own.Declarations.Zus.Guid))
            {
                _hFilter = "150316";
                _hList = "150107";
            }
            else if (_id.Equals(DocumentsHierarchy.Types.Own.Declarations.Zus.Financial.Guid))
            {
                _hFilter = "150316";
                _hList = "150143";
            }
            else if (_id.Equals(DocumentsHierarchy.Types.Own.Declarations.Zus.Financial.Dra.Guid))
            {
                _hFilter = "150316";
                _hList = "150220";
            }
            else if (_id.Equals(DocumentsHierarchy.Types.Own.Declarations.Zus.Financial.Rca.Guid))
            {
                _hFilter = "150316";
                _hList = "150221";
            }
            else if (_id.Equals(DocumentsHierarchy.Types.Own.Declarations.Zus.Financial.Rpa.Guid))
            {
                _hFilter = "150316";
                _hList = "150221";
            }
            else if (_id.Equals(DocumentsHierarchy.Types.Own.Declarations.Zus.Financial.Ria.Guid))
            {
                _hFilter = "150316";
                _hList = "150221";
            }
            else if (_id.Equals(DocumentsHierarchy.Types.Own.Declarations.Zus.Financial.Rza.Guid))
            {
                _hFilter = "150316";
                _hList = "150222";
            }
            else if (_id.Equals(DocumentsHierarchy.Types.Own.Declarations.Zus.Financial.Rsa.Guid))
            {
                _hFilter = "150316";
                _hList = "150223";
            }
            else if (_id.Equals(DocumentsHierarchy.Types.Own.Declarations.Zus.Notification.Guid))
            {
                _hFilter = "150316";
                _hList = "150144";
            }
            else if (_id.Equals(DocumentsHierarchy.Types.Own.Declarations.Zus.Notification.Zua.Guid))
            {
                _hFilter = "150316";
                _hList = "150224";
            }
            else if (_id.Equals(DocumentsHierarchy.Types.Own.Declarations.Zus.Notification.Zza.Guid))
            {
                _hFilter = "150316";
                _hList = "150225";
            }
            else if (_id.Equals(DocumentsHierarchy.Types.Own.Declarations.Zus.Notification.Ziua.Guid))
            {
                _hFilter = "150316";
                _hList = "150226";
            }
            else if (_id.Equals(DocumentsHierarchy.Types.Own.Declarations.Zus.Notification.Zcna.Guid))
            {
                _hFilter = "150316";
                _hList = "150227";
            }
            else if (_id.Equals(DocumentsHierarchy.Types.Own.Declarations.Zus.Notification.Zswa.Guid))
            {
                _hFilter = "150316";
                _hList = "150228";
            }
            else if (_id.Equals(DocumentsHierarchy.Types.Own.Declarations.Zus.Notification.Zwua.Guid))
            {
                _hFilter = "150316";
                _hList = "150229";
            }
            else if (_id.Equals(DocumentsHierarchy.Types.Own.Declarations.Zus.Notification.Osw.Guid))
            {
                _hFilter = "150316";
                _hList = "150229";
            }
            else if (_id.Equals(DocumentsHierarchy.Types.Own.Declarations.Tax.Guid))
            {
                _hFilter = "150309";
                _hList = "150133";
            }
            else if (_id.Equals(DocumentsHierarchy.Types.Foreign.Guid))
            {
                // Only the list keyword is set for this node, so HelpKeyWordForFilter stays null
                // for it.
                _hList = "150125";
            }
            else if (_id.Equals(DocumentsHierarchy.Types.Foreign.PurchaseDocuments.Guid))
            {
                _hFilter = "150303";
                _hList = "150103";
                _hChoose = "150862";
                _hChooses = "150862";
            }
            else if (_id.Equals(DocumentsHierarchy.Types.Foreign.ForeignOrders.Guid))
            {
                _hFilter = "150301";
                _hList = "150126";
            }
            else if (_id.Equals(DocumentsHierarchy.Types.Others.Guid))
            {
                _hFilter = "150301";
                _hList = "150127";
            }
            else if (_id.Equals(DocumentsHierarchy.Types.Others.SendingInvoicesAgreements.Guid))
            {
                _hFilter = "150305";
                _hList = "150111";
            }
            else if (_id.Equals(DocumentsHierarchy.Types.Others.UnknownDocuments.Guid))
            {
                _hFilter = "150304";
                _hList = "150104";
            }
            else if (_id.Equals(DocumentsHierarchy.Types.Jpk.Guid))
            {
                _hFilter = "150317";
                _hList = "150140";
            }
            else
            {
                // Any other id gets all four keywords from the factory through out parameters.
                // Choose values that come back null are still defaulted to "1" just below.
                Tools.ListedDetailedDocumentElementTypeFactory.GetHelpKeywordsForDocumentType(_id, out _hList, out _hFilter, out _hChoose, out _hChooses);
            }

            // Runs after every branch, so HelpKeyWordForChooseElement and
            // HelpKeyWordForChooseElements are never null once construction ends.
            if (_hChoose == null)
                _hChoose = "1";
            if (_hChooses == null)
                _hChooses = "1";
            // The three lists are created empty here and filled only by the provider loops further
            // down; the properties return these same instances.
            _parent = parentId;
            _xml = type.Symbol;
            _list = new List<IListedDetailedElementTypeAction>();
            _elem = new List<IListedDetailedElementAction>();
            _feat = new List<IListedDetailedElementFeature>();

            #region Gathering proper IDocumentProvider and proper Dictionary of IDataColumns only for actions

            // 2.7.0.7. Jeżeli feature provider jest null, to szukamy go wyżej ...
            while (temp != null)
            {
                // Each of the four lookups keeps the first match found while climbing from the
                // type itself upward, so the nearest node wins. For example, if the type has
                // features but no actions and its parent has actions, features come from the type
                // and actions from the parent.
                if (featureProvider == null)
                {
                    IDisplayFeatureProvider<IDocument> prov = temp as IDisplayFeatureProvider<IDocument>;
                    // A provider with an empty or null feature list does not count, so the search
                    // goes on to the parent.
                    if (prov != null && prov.DisplayFeatures != null && prov.DisplayFeatures.Count > 0)
                    {
                        featureProvider = prov;
                    }
                }

                if (actionProvider == null)
                {
                    IDisplayActionProvider act = temp as IDisplayActionProvider;
                    // Same rule as for features: an ancestor is used only when it actually lists
                    // actions.
                    if (act != null && act.DisplayActions != null && act.DisplayActions.Count > 0)
                    {
                        actionProvider = act;
                    }
                }

                if (documentControl == null)
                {
                    IUIDocumentEditable uiditable = temp as IUIDocumentEditable;
                    // Only a non-null DocumentControl type counts; otherwise the search continues
                    // upward for an editor.
                    if (uiditable != null && uiditable.DocumentControl != null)
                    {
                        documentControl = uiditable.DocumentControl;
                    }
                }

                if (documentCreateControl == null)
                {
                    IUIDocumentCreatable uiditable = temp as IUIDocumentCreatable;
                    // Looked up on its own, so the create control can come from a different
                    // ancestor than the edit control.
                    if (uiditable != null && uiditable.NewDocumentControl != null)
                    {
                        documentCreateControl = uiditable.NewDocumentControl;
                    }
                }

                // Stops as soon as all four are known, so higher ancestors are not visited.
                if (featureProvider != null && actionProvider != null && documentControl != null && documentCreateControl != null)
                {
                    break;
                }

                // The walk also ends when the parent is not an ITreeElement of document types,
                // which leaves anything still missing as null.
                temp = temp.Parent as ITreeElement<IDocumentsType>;
                if (temp == null)
                {
                    break;
                }
            }

            // 2.7.0.7. Jeżeli feature provider jest ustawiony, to wtedy ustawiamy ...
            if (featureProvider != null && featureProvider.DisplayFeatures != null && featureProvider.DisplayFeatures.Count > 0)
            {
                // Each display feature becomes one ListedDetailedElementFeature, tied to the
                // original type rather than to the ancestor that supplied it.
                foreach (IDisplayDocumentFeature feature in featureProvider.DisplayFeatures)
                {
                    ListedDetailedElementFeature edef = new ListedDetailedElementFeature(feature, type);

                    if (feature.Kind == DisplayDocumentFeatureKind.RemoteBranche ||
                        feature.Kind == DisplayDocumentFeatureKind.RemotePosition ||
                        feature.Kind == DisplayDocumentFeatureKind.RemoteFirm ||
                        feature.Kind == DisplayDocumentFeatureKind.RemoteOffice ||
                        feature.Kind == DisplayDocumentFeatureKind.LocalBranche ||
                        feature.Kind == DisplayDocumentFeatureKind.LocalPosition ||
                        feature.Kind == DisplayDocumentFeatureKind.LocalFirm ||
                        feature.Kind == DisplayDocumentFeatureKind.LocalOffice ||
                        feature.Kind == DisplayDocumentFeatureKind.GeneralLedgerReceipt)
                    {
                        // For these location and ledger-receipt kinds, a contractor scope hides
                        // the feature even when IsVisible is true; without a scope, IsVisible
                        // decides. Other kinds keep whatever visibility
                        // ListedDetailedElementFeature gives them.
                        edef.Visible = scope == null && feature.IsVisible;
                    }
                    _feat.Add(edef);
                }
            }

            if (actionProvider != null && actionProvider.DisplayActions != null)
            {
                // Actions are sorted by placement. SelectedElement goes to ElementActions, Toolbar
                // and ToolbarButton go to ListActions, and any other placement is dropped.
                foreach (IDisplayElementAction action in actionProvider.DisplayActions)
                {
                    ListedDetailedElementAction lAction = new ListedDetailedElementAction(action, scope);

                    if (lAction.Action.Placement == ItemPlacements.SelectedElement)
                        _elem.Add(lAction);
                    else if (lAction.Action.Placement == ItemPlacements.Toolbar || lAction.Action.Placement == ItemPlacements.ToolbarButton)
                        _list.Add(lAction);
                }
            }

            #endregion
            // These are set after the walk; the imported/not-imported mode is stored last and only
            // read later by the query methods.
            _inherit = false;
            _enable = new EnableState();
            this.showImportedNotImportedDocuments = showImportedNotImportedDocuments;
        }
        #endregion

        #region public ListedDetailedDocumentElementType(IDocumentsType type, Guid parentId, IIdentifier contractorActionScopeIdentifier)
        /// <summary>
        /// Defaults the mode to ShowImportedAndNotImported, so no joins on received documents are
        /// added.
        /// </summary>
        public ListedDetailedDocumentElementType(IDocumentsType type, Guid parentId, IIdentifier contractorActionScopeIdentifier)
            : this(type, parentId, contractorActionScopeIdentifier, ShowImportedNotImportedDocuments.ShowImportedAndNotImported)
        {
        }
        #endregion
        #endregion

        #region Public Properties

        /// <summary>
        /// Read by PrepareDocumentsConditionForClientDataSet on every query; it is set once in the
        /// constructor.
        /// </summary>
        public ShowImportedNotImportedDocuments ShowImportedNotImportedDocuments { get { return this.showImportedNotImportedDocuments; } }

        /// <summary>
        /// Typ dokumentu.
        /// </summary>
        public IDocumentsType DocumentsType { get { return documentType; } }

        /// <summary>
        /// Dostawca dokumentu.
        /// </summary>
        public IDocumentProvider DocumentProvider
        {
            get
            {
                // Read from the document type on each call rather than cached, so the query
                // methods always use the type's current provider.
                if (documentType != null)
                {
                    return documentType.DocumentProvider;
                }
                else
                    return null;
            }
        }

        /// <summary>
        /// Bogactwo dokumentu.
        /// </summary>
        public IDisplayFeatureProvider<IDocument> FeatureProvider { get { return featureProvider; } }

        #endregion

        #region IListedDetailedElementType Members

        /// <summary>
        /// Unikalny identyfikator typu elementu.
        /// </summary>
        public Guid Identifier { get { return _id; } }

        /// <summary>
        /// Nazwa typu elementu.
        /// </summary>
        public string Name { get { return _name; } }

        /// <summary>
        /// Unikalny identyfikator tematu pomocy dla listy dokumentów.
        /// </summary>
        public string HelpKeyWordForList { get { return _hList; } }

        /// <summary>
        /// Unikalny identyfikator tematu pomocy dla filtrowania dokumentów.
        /// </summary>
        public string HelpKeyWordForFilter { get { return _hFilter; } }

        /// <summary>
        /// Unikalny identyfikator tematu pomocy dla wyboru dokumentu.
        /// </summary>
        public string HelpKeyWordForChooseElement { get { return _hChoose; } }

        /// <summary>
        /// Unikalny identyfikator tematu pomocy dla wyboru dokumentów.
        /// </summary>
        public string HelpKeyWordForChooseElements { get { return _hChooses; } }

        /// <summary>
        /// Unikalny identyfikator typu elementu-rodzica, protected bo umożliwia ustalenie funkcjonalności dokumentu
        /// z poziomu listy (czy jest to moduł handlowy lub kadry/płaca).
        /// </summary>
        public Guid Parent { get { return _parent; } }

        /// <summary>
        /// Nazwa XML'owa względna elementu. Jest to nazwa id typu np. Towar uzyskiwane jako Symbol w rekordzie).
        /// </summary>
        public string XmlElementName { get { return _xml; } }

        /// <summary>
        /// Lista typów elementów określających dostępne dla tego typu elementu akcje.
        /// </summary>
        public List<IListedDetailedElementTypeAction> ListActions { get { return _list; } }

        /// <summary>
        /// Lista typów elementów określających dostępne dla elementu tego typu akcje - skrojone pod aktualny element.
        /// </summary>
        public List<IListedDetailedElementAction> ElementActions { get { return _elem; } }

        /// <summary>
        /// Lista typów elementów określających dostępne dla tego typu elementu filtry.
        /// </summary>
        public List<IListedDetailedElementFeature> Features { get { return _feat; } }

        /// <summary>
        /// Obrazek w liście dla danego typu elementu.
        /// </summary>
        public System.Drawing.Image ListImage { get { return _img; } }

        /// <summary>
        /// Informuje czy należy dziedziczyć od typu-rodzica (żaden nie ma dziedziczyć).
        /// </summary>
        public bool InheritFromParent { get { return _inherit; } }

        /// <summary>
        /// Zwraca sortowanie, które powinno być użyte w przypadku requeru.
        /// </summary>
        public IListedDetailedSorter DefaultSorter { get { return null; } }

        /// <summary>
        /// Stan całej grupy dokumentów.
        /// </summary>
        public EnableState Enable { get { return _enable; } }

        /// <summary>
        /// Zwraca wartości pobierane w sposób częściowy.
        /// </summary>
        public bool PartialReadEnabled
        {
            get
            {
                // Always true, so list callers can use GetPartialElements. That method still falls
                // back to a full read itself when it cannot map a feature.
                return true;
            }
        }
        #endregion

        #region Prepare and Get in on GetElements

        /// <summary>
        /// Maps a feature kind to its fixed document data column. Kinds not in the switch give
        /// DocumentDataColumn.None, which GetPartialElements treats as unmappable and answers with
        /// a full GetElements read.
        /// </summary>
        private static DocumentDataColumn GetDocumentDataColumn(DisplayDocumentFeatureKind featureKind)
        {
            // Stays None for classification, indirect-search and any other kind not listed below.
            DocumentDataColumn dataColumn = DocumentDataColumn.None;
            switch (featureKind)
            {
                case DisplayDocumentFeatureKind.NameOnDocumentsList:
                    dataColumn = DocumentDataColumn.Name;
                    break;
                case DisplayDocumentFeatureKind.SymbolCategory:
                    dataColumn = DocumentDataColumn.SymbolCategory;
                    break;
                case DisplayDocumentFeatureKind.SymbolInDocument:
                    dataColumn = DocumentDataColumn.SymbolInDocument;
                    break;
                case DisplayDocumentFeatureKind.PeriodKind:
                    dataColumn = DocumentDataColumn.PeriodKind;
                    break;
                case DisplayDocumentFeatureKind.PeriodYear:
                    dataColumn = DocumentDataColumn.PeriodYear;
                    break;
                case DisplayDocumentFeatureKind.PeriodMonth:
                    dataColumn = DocumentDataColumn.PeriodMonth;
                    break;
                // Remote and local location kinds map to identifier columns; their role is added
                // separately in _GetDocumentResultColumn.
                case DisplayDocumentFeatureKind.RemoteBranche:
                    dataColumn = DocumentDataColumn.RemoteBranchIdentifier;
                    break;
                case DisplayDocumentFeatureKind.RemotePosition:
                    dataColumn = DocumentDataColumn.RemotePositionIdentifier;
                    break;
                case DisplayDocumentFeatureKind.RemoteFirm:
                    dataColumn = DocumentDataColumn.RemoteFirmIdentifier;
                    break;
                case DisplayDocumentFeatureKind.RemoteOffice:
                    dataColumn = DocumentDataColumn.RemoteFirmOfficeIdentifier;
                    break;
                case DisplayDocumentFeatureKind.LocalBranche:
                    dataColumn = DocumentDataColumn.LocalBranchIdentifier;
                    break;
                case DisplayDocumentFeatureKind.LocalPosition:
                    dataColumn = DocumentDataColumn.LocalPositionIdentifier;
                    break;
                case DisplayDocumentFeatureKind.LocalFirm:
                    dataColumn = DocumentDataColumn.LocalFirmIdentifier;
                    break;
                case DisplayDocumentFeatureKind.LocalOffice:
                    dataColumn = DocumentDataColumn.LocalFirmOfficeIdentifier;
                    break;
                case DisplayDocumentFeatureKind.Approver:
                    dataColumn = DocumentDataColumn.ApproverIdentifier;
                    break;
                case DisplayDocumentFeatureKind.Owner:
                    dataColumn = DocumentDataColumn.OwnerIdentifier;
                    break;
                case DisplayDocumentFeatureKind.Id:
                    dataColumn = DocumentDataColumn.Id;
                    break;
                // Both ledger-receipt kinds read from the transferred-receipt columns.
                case DisplayDocumentFeatureKind.GeneralLedgerReceipt:
                    dataColumn = DocumentDataColumn.TransferredGeneralLedgerReceiptIdentifier;
                    break;
                case DisplayDocumentFeatureKind.GeneralLedgerReceiptSyncDateTime:
                    dataColumn = DocumentDataColumn.TransferredGeneralLedgerReceiptSyncDateTime;
                    break;
            }
            return dataColumn;
        }

        /// <summary>
        /// Pobiera obiar DocumentFeatureColumn na podstawie obiektu IClassifications.
        /// </summary>
        private static DocumentFeatureColumn GetDocumentFeatureColumnFromClassifications(IList<IClasification> classifications, string dimensionSymbol)
        {
            // Scans every classification's dimensions for one whose Symbol equals dimensionSymbol.
            // The break leaves only the inner loop and the outer loop keeps going, so if several
            // classifications own a matching dimension, the last one scanned is returned. A null
            // list gives null.
            DocumentFeatureColumn result = null;
            if (classifications != null)
            {
                foreach (IClasification cl in classifications)
                {
                    if (cl.ClasificationDef != null && cl.ClasificationDef.ClasificationDimensions != null)
                    {
                        foreach (IClasificationDimension cld in cl.ClasificationDef.ClasificationDimensions)
                        {
                            // Ordinal comparison: case-sensitive and culture-independent, so
                            // "anonymized" does not match "Anonymized".
                            if (String.CompareOrdinal(dimensionSymbol, cld.Symbol) == 0)
                            {
                                // The column is identified by the classification's GUID paired
                                // with the matching dimension's GUID.
                                result = new DocumentFeatureColumn(cl.Id.GuidId, cld.Id.GuidId);
                                break;
                            }
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Pobiera obiar DocumentFeatureColumn na podstawie obiektu IClassifiable.
        /// </summary>
        private static DocumentFeatureColumn GetDocumentFeatureColumn(IMultiClassifiable classifiable, string dimensionSymbol)
        {
            // Searches the type's own classifications first and its parent classifications only
            // when nothing is found. If the classifiable is null (the type is not
            // IMultiClassifiable), nothing is searched and the method throws.
            DocumentFeatureColumn result = null;
            if (classifiable != null)
            {
                // 2.7.1.0, Obsługa poziomu logiczności cech zdefiniowanych rozszerzeniami.
                result = GetDocumentFeatureColumnFromClassifications(classifiable.Classifications, dimensionSymbol);
                if (result == null)
                {
                    result = GetDocumentFeatureColumnFromClassifications(classifiable.ParentClassifications, dimensionSymbol);
                }
            }
            // A missing dimension is an error here. Callers that need a yes/no answer use
            // HasDocumentFeatureColumn first.
            if (result == null)
            {
                throw new InvalidOperationException(String.Format(CultureInfo.CurrentCulture, ExceptionRes.ExtendedFeatureNotFound, dimensionSymbol));
            }
            return result;
        }

        /// <summary>
        /// Same two-level lookup as GetDocumentFeatureColumn, but it answers false instead of
        /// throwing. _AdditionalAnonymizedCondition relies on this before it builds its condition.
        /// </summary>
        private static bool HasDocumentFeatureColumn(IMultiClassifiable classifiable, string dimensionSymbol)
        {
            DocumentFeatureColumn result = null;
            if (classifiable != null)
            {
                // 2.7.1.0, Obsługa poziomu logiczności cech zdefiniowanych rozszerzeniami.
                result = GetDocumentFeatureColumnFromClassifications(classifiable.Classifications, dimensionSymbol);
                if (result == null)
                {
                    result = GetDocumentFeatureColumnFromClassifications(classifiable.ParentClassifications, dimensionSymbol);
                }
            }
            return result != null;
        }

        /// <summary>
        /// Builds the column description GetPartialElements requests for one visible feature.
        /// GetErrorDefault leaves it as constructed. A classification feature uses its Name as the
        /// dimension symbol, and this throws when no such dimension exists. Every other kind maps
        /// to a fixed data column.
        /// </summary>
        private static DocumentResultColumn _GetDocumentResultColumn(IDocumentsType documentType, IDisplayDocumentFeature displayFeature)
        {
            DocumentResultColumn dataColumn = new DocumentResultColumn();
            switch (displayFeature.Kind)
            {
                case DisplayDocumentFeatureKind.GetErrorDefault:
                    break;
                case DisplayDocumentFeatureKind.GetErrorClassification:
                    dataColumn.FeatureColumn = GetDocumentFeatureColumn(documentType as IMultiClassifiable, displayFeature.Name);
                    dataColumn.FeatureType = displayFeature.Type;
                    break;
                default:
                    dataColumn.DataColumn = GetDocumentDataColumn(displayFeature.Kind);
                    if (displayFeature.Kind == DisplayDocumentFeatureKind.RemoteBranche ||
                        displayFeature.Kind == DisplayDocumentFeatureKind.RemotePosition ||
                        displayFeature.Kind == DisplayDocumentFeatureKind.RemoteFirm ||
                        displayFeature.Kind == DisplayDocumentFeatureKind.RemoteOffice ||
                        displayFeature.Kind == DisplayDocumentFeatureKind.LocalBranche ||
                        displayFeature.Kind == DisplayDocumentFeatureKind.LocalPosition ||
                        displayFeature.Kind == DisplayDocumentFeatureKind.LocalFirm ||
                        displayFeature.Kind == DisplayDocumentFeatureKind.LocalOffice)
                    {
                        DisplayDocumentFeature doc = displayFeature as DisplayDocumentFeature;
                        if (doc != null)
                        {
                            // Only the concrete DisplayDocumentFeature carries a Role; other
                            // implementations get no requested role.
                            dataColumn.RequestedFeatureRole = doc.Role;
                        }
                    }
                    break;
            }
            return dataColumn;
        }

        /// <summary>
        /// Builds one condition for one feature, operation and value. Each kind reads the value in
        /// its own way, and some kinds give null when the value does not fit.
        /// </summary>
        private static ICondition _GetDocumentCondition(IDocumentsType documentType, IDisplayDocumentFeature displayFeature, LocalOperationType operation, object value)
        {
            ICondition condition = null;
            switch (displayFeature.Kind)
            {
                case DisplayDocumentFeatureKind.GetErrorDefault:
                    break;
                case DisplayDocumentFeatureKind.HasDocumentFeature:
                    // A null value is compared as false, so an Equals filter with no value selects
                    // documents without the feature.
                    condition = new DocumentFeatureCondition(GetDocumentFeatureColumn(documentType as IMultiClassifiable, displayFeature.Name), operation, (value == null) ? false : value);
                    break;
                case DisplayDocumentFeatureKind.GetErrorClassification:
                    // A selected list element is compared by its Identifier. Otherwise a null
                    // value turns Equals into IsNull and NotEquals into IsNotNull, and any other
                    // value is compared as given. For example, Equals with null becomes an IsNull
                    // test on the dimension.
                    IListedDetailedElement element = value as IListedDetailedElement;
                    if (element != null && !element.Identifier.Equals(Guid.Empty))
                    {
                        condition = new DocumentFeatureCondition(GetDocumentFeatureColumn(documentType as IMultiClassifiable, displayFeature.Name), operation, element.Identifier);
                    }
                    if (condition == null)
                    {
                        if (value == null && operation == LocalOperationType.Equals)
                        {
                            operation = LocalOperationType.IsNull;
                        }
                        else if (value == null && operation == LocalOperationType.NotEquals)
                        {
                            operation = LocalOperationType.IsNotNull;
                        }
                        condition = new DocumentFeatureCondition(GetDocumentFeatureColumn(documentType as IMultiClassifiable, displayFeature.Name), operation, value);
                    }
                    break;

                // Local position, firm and office compare against a GUID taken from a list element
                // or a raw Guid value; any other value leaves the condition null. LocalBranche and
                // the remote kinds are not in this group and go to the default, which passes the
                // value unchanged.
                case DisplayDocumentFeatureKind.LocalPosition:
                case DisplayDocumentFeatureKind.LocalFirm:
                case DisplayDocumentFeatureKind.LocalOffice:
                    // The element variable declared in the classification case is reused here,
                    // because all sections of a switch share one scope; it is assigned again
                    // before use.
                    element = value as IListedDetailedElement;
                    if (element != null && !element.Identifier.Equals(Guid.Empty))
                    {
                        condition = new DocumentsCondition(GetDocumentDataColumn(displayFeature.Kind), operation, element.Identifier);
                    }
                
                    if (condition == null)
                    {
                        if (value is Guid)
                        {
                            Guid guid = (Guid)value;
                            condition = new DocumentsCondition(GetDocumentDataColumn(displayFeature.Kind), operation, guid);
                        }
                    }
                    break;

                // The element's Identifier is resolved to a user, and the comparison uses the
                // user's integer id rather than the GUID. If there is no list element or no user
                // is found, the result is null.
                case DisplayDocumentFeatureKind.Approver:
                case DisplayDocumentFeatureKind.Owner:
                    element = value as IListedDetailedElement;
                    if (element != null)
                    {
                        IUser user;
                        CResult.Verify(FUsers.GetUser(new CIdentifier(element.Identifier), out user));
                        if (user != null)
                        {
                            condition = new DocumentsCondition(GetDocumentDataColumn(DisplayDocumentFeatureKind.Approver), operation, user.Id.IntId);
                        }
                    }
                    break;

                case DisplayDocumentFeatureKind.GeneralLedgerReceiptSyncDateTime:
                default:
                    // The value goes through untouched, including whole lists for In/NotIn and the
                    // date bounds worked out by GetDocumentCondition.
                    condition = new DocumentsCondition(GetDocumentDataColumn(displayFeature.Kind), operation, value);
                    break;
            }
            return condition;
        }

        /// <summary>
        /// For Date features with a DateTime value, a comparison is widened to whole days. For
        /// example, Equals with 14:30 on day D becomes at least D 00:00:00 and at most D
        /// 23:59:59.997. NotEquals becomes before the start of D or after its end. All other cases
        /// go to _GetDocumentCondition unchanged.
        /// </summary>
        private static ICondition GetDocumentCondition(IDocumentsType documentType, IDisplayDocumentFeature displayFeature, ListedDetailedElementFeatureType featureType, LocalOperationType operation, object value)
        {
            ICondition condition = null;
            switch (featureType)
            {
                case ListedDetailedElementFeatureType.Date:
                    if (value is DateTime)
                    {
                        DateTime dt = Convert.ToDateTime(value);
                        DateTime from = new DateTime(dt.Year, dt.Month, dt.Day);
                        // The upper bound is the day's last moment at millisecond 997, so
                        // LessOrEquals and Greater both refer to the end of the day.
                        DateTime to = new DateTime(dt.Year, dt.Month, dt.Day, 23, 59, 59, 997);
                        switch (operation)
                        {
                            case LocalOperationType.Equals:
                                ICondition cond1 = _GetDocumentCondition(documentType, displayFeature, LocalOperationType.GreaterOrEquals, from);
                                ICondition cond2 = _GetDocumentCondition(documentType, displayFeature, LocalOperationType.LessOrEquals, to);
                                // If either half could not be built, no condition is returned,
                                // rather than a half-range.
                                if (cond1 != null && cond2 != null)
                                {
                                    condition = new CCondition(SSLogic.And, cond1, cond2);
                                }
                                break;
                            case LocalOperationType.NotEquals:
                                ICondition cond3 = _GetDocumentCondition(documentType, displayFeature, LocalOperationType.Less, from);
                                ICondition cond4 = _GetDocumentCondition(documentType, displayFeature, LocalOperationType.Greater, to);
                                if (cond3 != null && cond4 != null)
                                {
                                    condition = new CCondition(SSLogic.Or, cond3, cond4);
                                }
                                break;
                            case LocalOperationType.LessOrEquals:
                                condition = _GetDocumentCondition(documentType, displayFeature, LocalOperationType.LessOrEquals, to);
                                break;
                            case LocalOperationType.GreaterOrEquals:
                                condition = _GetDocumentCondition(documentType, displayFeature, LocalOperationType.GreaterOrEquals, from);
                                break;
                            // Less uses the start of the day and Greater uses the end, so the
                            // whole day D is excluded in both cases: Less means before D and
                            // Greater means after D.
                            case LocalOperationType.Less:
                                condition = _GetDocumentCondition(documentType, displayFeature, LocalOperationType.Less, from);
                                break;
                            case LocalOperationType.Greater:
                                condition = _GetDocumentCondition(documentType, displayFeature, LocalOperationType.Greater, to);
                                break;
                            default:
                                condition = _GetDocumentCondition(documentType, displayFeature, operation, value);
                                break;
                        }
                    }
                    else
                    {
                        // A Date feature whose value is not a DateTime, for example a string, is
                        // compared as given without widening.
                        condition = _GetDocumentCondition(documentType, displayFeature, operation, value);
                    }
                    break;
                default:
                    condition = _GetDocumentCondition(documentType, displayFeature, operation, value);
                    break;
            }
            return condition;
        }

        /// <summary>
        /// Checks how many values each filter type expects and shapes them into one condition.
        /// count is kept separately only so the exception messages can report it. A null
        /// displayFeature gives null.
        /// </summary>
        private static ICondition PrepareDocumentCondition(IDocumentsType documentType, IDisplayDocumentFeature displayFeature, ListedDetailedElementFeatureType featureType, ListedDetailedElementFeatureFilterType filterType, IList<object> filterValues)
        {
            int count = (filterValues != null) ? filterValues.Count : 0;
            ICondition result = null;
            if (displayFeature != null)
            {
                // The DAL operation is mapped once from the filter type. Between and Last ignore
                // it and choose their own operations.
                LocalOperationType operation = DALTools._getSSOperationType(filterType);
                switch (filterType)
                {
                    // Between needs exactly two values and becomes GreaterOrEquals on the first
                    // AND LessOrEquals on the second, each built recursively so dates are widened.
                    // For example, dates D1 to D2 give from D1 00:00 through D2 23:59:59.997.
                    case ListedDetailedElementFeatureFilterType.Between:
                        if (filterValues.Count != 2)
                        {
                            throw new ArgumentException(String.Format(CultureInfo.CurrentCulture, ExceptionRes.ValueCountMismatch, filterType.ToString(), 2, count));
                        }
                        var list = new List<object>();
                        list.Add(filterValues[0]);
                        ICondition cond1 = PrepareDocumentCondition(documentType, displayFeature, featureType, ListedDetailedElementFeatureFilterType.GreaterOrEquals, list);
                        // The same list is reused for the second bound; the first recursive call
                        // has already read its value and passes on the element itself, not the
                        // list.
                        list.Clear();
                        list.Add(filterValues[1]);
                        ICondition cond2 = PrepareDocumentCondition(documentType, displayFeature, featureType, ListedDetailedElementFeatureFilterType.LessOrEquals, list);
                        if (cond1 != null && cond2 != null)
                        {
                            result = new CCondition(SSLogic.And, cond1, cond2);
                        }
                        break;
                    case ListedDetailedElementFeatureFilterType.Contains:
                    case ListedDetailedElementFeatureFilterType.DoesNotContain:
                        if (filterValues.Count != 1)
                        {
                            throw new ArgumentException(String.Format(CultureInfo.CurrentCulture, ExceptionRes.ValueCountMismatch, filterType.ToString(), 1, count));
                        }
                        // The single value is wrapped in wildcards, so "abc" becomes "%abc%".
                        // Whether the match is positive or negated comes from the mapped
                        // operation.
                        result = GetDocumentCondition(documentType, displayFeature, featureType, operation, String.Format(CultureInfo.CurrentCulture, "%{0}%", filterValues[0]));
                        break;
                    case ListedDetailedElementFeatureFilterType.StartsWith:
                    case ListedDetailedElementFeatureFilterType.EndsWith:
                        if (filterValues.Count != 1)
                        {
                            throw new ArgumentException(String.Format(CultureInfo.CurrentCulture, ExceptionRes.ValueCountMismatch, filterType.ToString(), 1, count));
                        }
                        // StartsWith turns "abc" into "abc%" and EndsWith turns it into "%abc".
                        result = GetDocumentCondition(documentType, displayFeature, featureType, operation, String.Format(CultureInfo.CurrentCulture, (filterType == ListedDetailedElementFeatureFilterType.StartsWith) ? "{0}%" : "%{0}", filterValues[0]));
                        break;
                    case ListedDetailedElementFeatureFilterType.In:
                    case ListedDetailedElementFeatureFilterType.NotIn:
                        if (filterValues.Count == 0)
                        {
                            throw new ArgumentException(String.Format(CultureInfo.CurrentCulture, ExceptionRes.ValueCountMismatch, filterType.ToString(), ">0", count));
                        }
                        // The whole value list goes down as the condition's value; an empty list
                        // is rejected just above.
                        result = GetDocumentCondition(documentType, displayFeature, featureType, operation, filterValues);
                        break;
                    case ListedDetailedElementFeatureFilterType.Last:
                        if (featureType == ListedDetailedElementFeatureType.Date)
                        {
                            if (filterValues.Count != 1)
                            {
                                throw new ArgumentException(String.Format(CultureInfo.CurrentCulture, ExceptionRes.ValueCountMismatch, filterType.ToString(), 1, count));
                            }
                            double days = Convert.ToDouble(filterValues[0]);
                            DateTime sub = DateTime.Now.Date.AddDays(-days);
                            result = GetDocumentCondition(documentType, displayFeature, featureType, LocalOperationType.GreaterOrEquals, sub);
                        }
                        else
                        {
                            // Last is defined only for date features; any other feature type
                            // throws NotImplementedException.
                            throw new NotImplementedException(ExceptionRes.LastOperatorAvailableOnlyToDate);
                        }
                        break;
                    default:
                        // Wszystkie pozostałe przypadki oparte na pojedynczej wartości.
                        if (filterValues.Count != 1)
                        {
                            throw new ArgumentException(String.Format(CultureInfo.CurrentCulture, ExceptionRes.ValueCountMismatch, filterType.ToString(), 1, count));
                        }
                        result = GetDocumentCondition(documentType, displayFeature, featureType, operation, filterValues[0]);
                        break;
                }
            }
            return result;
        }

        /// <summary>
        /// Turns each filter group into one DAL condition. IndirectSearch values are set aside in
        /// notDalConditions for in-memory filtering. It returns null when groupValues is null, but
        /// notDalConditions is always a list, possibly empty.
        /// </summary>
        private static IList<ICondition> PrepareDocumentDalConditions(IDocumentsType documentType, List<IListedDetailedElementFeatureGroupValue> groupValues, out IList<IListedDetailedElementFeatureFilterValue> notDalConditions)
        {
            List<ICondition> conditions = null;
            notDalConditions = new List<IListedDetailedElementFeatureFilterValue>();
            if (groupValues != null)
            {
                conditions = new List<ICondition>();
                notDalConditions = new List<IListedDetailedElementFeatureFilterValue>();
                foreach (IListedDetailedElementFeatureGroupValue group in groupValues)
                {
                    ICondition groupCond = null;
                    if (group.FilterValues != null)
                    {
                        var inner = new List<ICondition>();
                        foreach (IListedDetailedElementFeatureFilterValue item in group.FilterValues)
                        {
                            // Values whose parent feature is not a ListedDetailedElementFeature,
                            // or has no Feature, are skipped without error.
                            ListedDetailedElementFeature feature = item.ParentFeature as ListedDetailedElementFeature;
                            if (feature != null && feature.Feature != null)
                            {
                                // IndirectSearch features cannot be expressed as DAL conditions.
                                // The callers check this list to filter in memory (GetElements) or
                                // to fall back to GetElements (partial and count reads).
                                if (feature.Feature.Kind == DisplayDocumentFeatureKind.IndirectSearch)
                                {
                                    notDalConditions.Add(item);
                                }
                                else
                                {
                                    // Filtry działają tutaj, a nie w Documents, przez to wartości dat ostatnich itp. muszą zostać
                                    // przeliczone i przekonwertowane przed przekazaniem do warstwy Documents.
                                    var cond = PrepareDocumentCondition(documentType, feature.Feature, feature.FeatureType, item.FilterType, (List<object>)item.FilerValue) as CCondition;
                                    // When a group does not require all values, every condition
                                    // after the first gets the Or operator, so the group's
                                    // conditions combine as alternatives rather than all having to
                                    // hold.
                                    if (inner.Count > 0 && !group.RequireAllValues)
                                    {
                                        if (cond != null)
                                        {
                                            cond.LogicalOperator = SSLogic.Or;
                                        }
                                    }
                                    inner.Add(cond);
                                }
                            }
                        }

                        // NB Filter condition może być null!
                        if (inner.Count > 0)
                        {
                            // A single condition is used directly. Several are wrapped in one And
                            // condition whose members carry their own Or operators when set above.
                            if (inner.Count == 1)
                            {
                                groupCond = inner[0];
                            }
                            else
                            {
                                groupCond = new CCondition(SSLogic.And, inner.ToArray());
                            }
                        }
                    }
                    // Groups with no values, or with only IndirectSearch values, contribute no
                    // condition.
                    if (groupCond != null)
                    {
                        conditions.Add(groupCond);
                    }
                }
            }

            return conditions;
        }

        #endregion

        #region private void PrepareDocumentsConditionForClientDataSet(out List<ICondition> conds, out List<IJoinCriteria> joins)

        /// <summary>
        /// Builds the extra joins and conditions on received documents, limited to the importing
        /// client family. Callers add conds to their condition list and pass joins to the provider
        /// separately.
        /// </summary>
        private void PrepareDocumentsConditionForClientDataSet(out List<ICondition> conds, out List<IJoinCriteria> joins)
        {
            var checkResult = new CResult("PrepareDocumentsConditionForClientDataSet");

            conds = new List<ICondition>();
            joins = new List<IJoinCriteria>();
          
            // The importing family is read on every call and used as the ModuleName value in the
            // join conditions.
            var importingClientFamily = FClientDocuments.ImportingClientFamily;

            // A fresh ClientDataSet supplies the column objects for the Documents and
            // ReceivedDocuments tables used in the joins.
            ClientDataSet clientDataSet = new ClientDataSet();
            switch (this.ShowImportedNotImportedDocuments)
            {
                case ShowImportedNotImportedDocuments.ShowOnlyNotImported:
                    // The module filter sits inside the left join, and the where-condition below
                    // keeps rows where no received row for that module joined. So only documents
                    // never received by this family remain.
                    joins.Add(new CJoinCriteria(clientDataSet.Documents.IdColumn, clientDataSet.ReceivedDocuments.DocumentIdColumn, LocalJoinType.Left, new ICondition[] {
                       new CCondition(
                            clientDataSet.ReceivedDocuments.ModuleNameColumn,
                            LocalOperationType.Equals,
                            importingClientFamily) }));
                    conds.Add(
                       new CCondition(
                            clientDataSet.ReceivedDocuments.ModuleNameColumn,
                            LocalOperationType.IsNull,
                            DBNull.Value));

                    break;
                case ShowImportedNotImportedDocuments.ShowOnlyImported:

                    // An inner join with the same module condition keeps only documents that have
                    // a received row for this family.
                    joins.Add(new CJoinCriteria(clientDataSet.Documents.IdColumn, clientDataSet.ReceivedDocuments.DocumentIdColumn, LocalJoinType.Inner, new ICondition[] {
                       new CCondition(
                            clientDataSet.ReceivedDocuments.ModuleNameColumn,
                            LocalOperationType.Equals,
                            importingClientFamily) }));
                    break;

                // No join and no condition, so documents are listed whatever their import state.
                case ShowImportedNotImportedDocuments.ShowImportedAndNotImported:
                    break;
            }
        }
        #endregion

        #region private DocumentFeatureCondition _AdditionalAnonymizedCondition(IList<ICondition> filterConditions)
        /// <summary>
        /// When the type has an "Anonymized" dimension, it returns a condition that the dimension
        /// equals 0, unless the filters already hold a DocumentFeatureCondition on the same
        /// classification and dimension. It returns null when the dimension is missing.
        /// </summary>
        private DocumentFeatureCondition _AdditionalAnonymizedCondition(IList<ICondition> filterConditions)
        {
            if (DocumentsType is IMultiClassifiable && HasDocumentFeatureColumn(DocumentsType as IMultiClassifiable, "Anonymized"))
            {
                DocumentFeatureCondition anoCondition = new DocumentFeatureCondition(GetDocumentFeatureColumn(DocumentsType as IMultiClassifiable, "Anonymized"), LocalOperationType.Equals, 0);

                DocumentFeatureCondition[] conds = null;
                // Only top-level conditions are checked. A user filter on Anonymized is recognized
                // when it was its group's only condition, because a single condition is passed on
                // unwrapped.
                if (filterConditions != null) conds = filterConditions.Where(c => c is DocumentFeatureCondition).Select(c => c as DocumentFeatureCondition).ToArray();

                // Matching is by both classification GUID and dimension GUID, so another dimension
                // in the same classification does not suppress the default.
                if (conds == null || !conds.Any(c => c.FeatureColumn.ClassificationUniqueId == anoCondition.FeatureColumn.ClassificationUniqueId && c.FeatureColumn.DimensionUniqueId == anoCondition.FeatureColumn.DimensionUniqueId)) return anoCondition;
            }

            return null;
        }
        #endregion

        #region public IResult GetElements(out List<IListedDetailedElement> elements, List<IListedDetailedElementFeatureGroupValue> filters)
        /// <summary>
        /// Full read: builds conditions and joins, loads whole documents from the provider and
        /// wraps each one in a ListedDetailedDocument. Any exception is added to the returned
        /// result instead of being thrown. elements is never null and stays empty when the
        /// providers are missing.
        /// </summary>
        public IResult GetElements(out List<IListedDetailedElement> elements, List<IListedDetailedElementFeatureGroupValue> filters)
        {
            elements = new List<IListedDetailedElement>();
            CResult checkResult = new CResult(Name + ".GetElements");

            try
            {
                // Document creation runs inside a ReadOnDemandCache scope, so on-demand reads
                // during element creation share one cache for this call.
                using (new PerformanceMeterScope("Documents.GetElements"))
                {
                    using (new ReadOnDemandCache())
                    {
                        // Without both a document provider and a feature provider, nothing is
                        // queried and an empty list is returned with the unchanged result.
                        if (DocumentProvider != null && FeatureProvider != null)
                        {
                            var conds = new List<ICondition>();

                            #region Prepare documents condition

                            IList<IListedDetailedElementFeatureFilterValue> notDalConditions;
                            IList<ICondition> filterConditions = PrepareDocumentDalConditions(DocumentsType, filters, out notDalConditions);

                            // The anonymization condition is added before the user's filters, and
                            // the imported/not-imported conditions are added after them.
                            DocumentFeatureCondition anoCondition = this._AdditionalAnonymizedCondition(filterConditions);
                            if (anoCondition != null) conds.Add(anoCondition);

                            if (filterConditions != null)
                            {
                                conds.AddRange(filterConditions);
                            }

                            #endregion

                            #region Documents ClientDataSet condition

                            List<ICondition> conds2;
                            List<IJoinCriteria> joins2;
                            // The joins are kept apart from the conditions and passed as a
                            // separate argument to GetDocuments.
                            this.PrepareDocumentsConditionForClientDataSet(out conds2, out joins2);
                            conds.AddRange(conds2);

                            #endregion

                            IList<IDocument> documents = null;
                            using (new PerformanceMeterScope("GetElements.PrepareDocuments"))
                            {
                                // The provider's result goes into checkResult; the document list
                                // is used only when it is not null.
                                checkResult.CheckAndVerify(DocumentProvider.GetDocuments(out documents, conds, joins2));
                            }

                            if (documents != null)
                            {
                                // Metoda uzyskująca elementy listy. NIE MASKUJE faktu filtrowania - ZAKŁADA że wszystkie przechowywane dokumenty
                                // to załadowane prawidłowe - te o które chodzi w ramach wyszukiwania. Nie wykonuje dodatkowej analizy filtrów
                                // i po prostu dociąga wszystko co jest i dociągnie.
                                if (notDalConditions.Count < 1)
                                {
                                    #region Create elements, but not in special situation
                                    // With no in-memory filters, every loaded document becomes an
                                    // element in the provider's order.
                                    using (new PerformanceMeterScope("GetElements.CreateElements"))
                                    {
                                        foreach (IDocument document in documents)
                                        {
                                            elements.Add(new ListedDetailedDocument(document, this));
                                        }
                                    }
                                    #endregion
                                }
                                else
                                {
                                    #region Collect elements one by one to avoid logical issues with Enum conditions ...
                                    // A document is kept as soon as any one in-memory filter
                                    // matches, so several such filters act as alternatives. The
                                    // break after a match means each document is added at most
                                    // once.
                                    using (new PerformanceMeterScope("CollectDocumentElementsWithDBOutsideFilters"))
                                    {
                                        foreach (IDocument document in documents)
                                        {
                                            ListedDetailedDocument lDoc = new ListedDetailedDocument(document, this);
                                            foreach (IListedDetailedElementFeatureFilterValue item in notDalConditions)
                                            {
                                                // Enums!
                                                PropertyInfo PropType = lDoc.Document.GetType().GetProperty(item.ParentFeature.XmlElementName);
                                                // The value is read by reflection from the property
                                                // named by the feature's XmlElementName on the
                                                // document's runtime type.
                                                object ElementValue = PropType.GetValue(lDoc.Document, null);
                                                // For an enum property, the enum's integer value is
                                                // compared as text with the first filter value,
                                                // whatever the filter type. For example, value 2
                                                // matches "2". If it does not match, the text
                                                // comparisons below are tried instead.
                                                if (PropType.PropertyType.IsEnum && ((Int32)ElementValue).ToString().Equals((item.FilerValue as List<Object>)[0].ToString()))
                                                {
                                                    elements.Add(new ListedDetailedDocument(document, this));
                                                    break;
                                                }
                                                else
                                                {
                                                    #region Others, except Enums ...
                                                    bool filrCompareResult = false;
                                                    // Both sides are lower-cased with the current
                                                    // culture and only the first filter value is used.
                                                    // For example, Contains "abc" matches the feature
                                                    // text "XAbcY".
                                                    string elementValue = lDoc.GetFeatureValue(item.ParentFeature.Identifier).ToLower();
                                                    string filterValue = (item.FilerValue as List<Object>)[0].ToString().ToLower();

                                                    // Only these six filter types are handled; any other
                                                    // type leaves the result false, so that filter never
                                                    // keeps a document.
                                                    if (item.FilterType == ListedDetailedElementFeatureFilterType.Equals)
                                                        filrCompareResult = elementValue.Equals(filterValue);
                                                    if (item.FilterType == ListedDetailedElementFeatureFilterType.NotEquals)
                                                        filrCompareResult = !elementValue.Equals(filterValue);

                                                    if (item.FilterType == ListedDetailedElementFeatureFilterType.Contains)
                                                        filrCompareResult = elementValue.Contains(filterValue);
                                                    if (item.FilterType == ListedDetailedElementFeatureFilterType.DoesNotContain)
                                                        filrCompareResult = !elementValue.Contains(filterValue);

                                                    if (item.FilterType == ListedDetailedElementFeatureFilterType.EndsWith)
                                                        filrCompareResult = elementValue.EndsWith(filterValue);
                                                    if (item.FilterType == ListedDetailedElementFeatureFilterType.StartsWith)
                                                        filrCompareResult = elementValue.StartsWith(filterValue);
                                                    
                                                    if (filrCompareResult)
                                                    {
                                                        // The match adds a fresh wrapper for the document;
                                                        // lDoc was used only to read values for the
                                                        // comparison.
                                                        elements.Add(new ListedDetailedDocument(document, this));
                                                        break;
                                                    }
                                                    #endregion
                                                }
                                            }
                                        }
                                    }
                                    #endregion
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                checkResult.Add(ex);
            }
            return checkResult;
        }
        #endregion

        #region public IResult GetPartialElements(out List<IListedDetailedElement> elements, List<IListedDetailedElementFeature> visibleFeatures, List<IListedDetailedElementFeatureGroupValue> filters)
        /// <summary>
        /// Reads only the columns needed by the visible features. If there are IndirectSearch
        /// filters, or if any visible feature maps to no column, it returns GetElements' result
        /// instead and drops the result built here.
        /// </summary>
        public IResult GetPartialElements(out List<IListedDetailedElement> elements, List<IListedDetailedElementFeature> visibleFeatures, List<IListedDetailedElementFeatureGroupValue> filters)
        {
            CResult checkResult = new CResult(Name + ".GetPartialElements");
            // Unlike GetElements, elements stays null when the providers are missing or the
            // provider call fails.
            elements = null;

            try
            {
                using (new PerformanceMeterScope("Documents.GetPartialElements"))
                {
                    if (DocumentProvider != null && FeatureProvider != null)
                    {
                        var conds = new List<ICondition>();

                        #region Prepare documents condition

                        IList<IListedDetailedElementFeatureFilterValue> notDalConditions;
                        IList<ICondition> filterConditions = PrepareDocumentDalConditions(DocumentsType, filters, out notDalConditions);
                        if (notDalConditions != null && notDalConditions.Count > 0)
                        {
                            // In-memory filters need whole documents, so the full read handles
                            // this request.
                            return GetElements(out elements, filters);
                        }

                        DocumentFeatureCondition anoCondition = this._AdditionalAnonymizedCondition(filterConditions);
                        if (anoCondition != null) conds.Add(anoCondition);

                        if (filterConditions != null)
                        {
                            conds.AddRange(filterConditions);
                        }

                        #endregion

                        #region Documents ClientDataSet condition

                        List<ICondition> conds2;
                        List<IJoinCriteria> joins2;
                        this.PrepareDocumentsConditionForClientDataSet(out conds2, out joins2);
                        conds.AddRange(conds2);

                        #endregion
                        
                        // One result column per distinct feature Identifier. Repeated features are
                        // mapped only once, and features that are not ListedDetailedElementFeature
                        // are left out.
                        var dataColumnFactory = new Dictionary<Guid, DocumentResultColumn>();
                        foreach (IListedDetailedElementFeature item in visibleFeatures)
                        {
                            if (!dataColumnFactory.ContainsKey(item.Identifier))
                            {
                                ListedDetailedElementFeature detailedElementFeature = item as ListedDetailedElementFeature;
                                if (detailedElementFeature != null && detailedElementFeature.Feature != null)
                                {
                                    DocumentResultColumn resColumn = _GetDocumentResultColumn(DocumentsType, detailedElementFeature.Feature);
                                    // A GetErrorDefault feature, or a kind that
                                    // GetDocumentDataColumn does not know, has neither a feature
                                    // column nor a data column, and that alone sends the whole
                                    // request to GetElements.
                                    if (resColumn.FeatureColumn != null || resColumn.DataColumn != DocumentDataColumn.None)
                                    {
                                        dataColumnFactory.Add(item.Identifier, resColumn);
                                    }
                                    else
                                    {
                                        return GetElements(out elements, filters);
                                    }
                                }
                            }
                        }

                        IList<DocumentResultData> documents = null;
                        using (new PerformanceMeterScope("GetPartialElements.PrepareDocuments"))
                        {
                            // On a provider error it returns at once, leaving elements null.
                            if (checkResult.Check(DocumentProvider.GetDocuments(out documents, dataColumnFactory, conds, joins2)).Error) return checkResult;
                        }

                        if (documents != null)
                        {
                            // Here the cache scope covers only element creation, because the
                            // provider call already returned the column data.
                            using (new ReadOnDemandCache())
                            {
                                elements = new List<IListedDetailedElement>();
                                foreach (DocumentResultData result in documents)
                                {
                                    elements.Add(new ListedDetailedDocument(result, this));
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                checkResult.Add(ex);
            }
            return checkResult;
        }

        #endregion

        #region public IResult GetElementsByGuids(out List<IListedDetailedElement> elements, List<Guid> guids)
        ///<summary>
        /// Metoda odczytująca kolekcje list dla danego elementu.
        /// </summary>
        public IResult GetElementsByGuids(out List<IListedDetailedElement> elements, List<Guid> guids)
        {
            // Loads documents by id only. The filters, the anonymization condition and the
            // imported/not-imported joins are not applied. Exceptions go into the result; the list
            // is empty when nothing loads.
            CResult checkResult = new CResult(Name + ".GetElementsByGuids");
            elements = new List<IListedDetailedElement>();

            try
            {
                using (new ReadOnDemandCache())
                {
                    if (DocumentProvider != null && FeatureProvider != null)
                    {
                        var conds = new List<ICondition>();
                        // The whole guid list is passed as one IdentifierIn value. An empty or
                        // null list is handed to the provider as it is.
                        conds.Add(new DocumentsCondition(DocumentDataColumn.Id, LocalOperationType.IdentifierIn, guids));

                        IList<IDocument> documents = null;
                        DocumentProvider.GetDocuments(out documents, conds, null);
                        // I nie weryfikuj zwrotu CResult.
                        if (documents != null)
                        {
                            foreach (IDocument document in documents)
                            {
                                elements.Add(new ListedDetailedDocument(document, this));
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                checkResult.Add(ex);
            }
            return checkResult;
        }

        #endregion

        #region public IResult GetElementsCount(out int elementsCount, List<IListedDetailedElementFeatureGroupValue> filters)
        /// <summary>
        /// Metoda pobierająca ilość dokumentów dla danego zestawu filtrów.
        /// </summary>
        /// <param name="elementsCount">Ilość elementów dla podanych warunków.</param>
        /// <param name="filters">Lista parametrów filtrowania danych zbioru.</param>        
        /// <returns>Wynik operacji.</returns>
        public IResult GetElementsCount(out int elementsCount, List<IListedDetailedElementFeatureGroupValue> filters)
        {
            // Counts with the same conditions and joins as GetElements. The count is 0 when the
            // providers are missing, and any exception is added to the returned result.
            elementsCount = 0;
            CResult checkResult = new CResult(Name + ".GetElementsCount");
            try
            {
                using (new PerformanceMeterScope("Documents.GetElementsCount"))
                {
                    if (DocumentProvider != null && FeatureProvider != null)
                    {
                        var conds = new List<ICondition>();

                        #region Prepare documents condition

                        IList<IListedDetailedElementFeatureFilterValue> notDalConditions;
                        IList<ICondition> filterConditions = PrepareDocumentDalConditions(DocumentsType, filters, out notDalConditions);
                        // In-memory filters cannot be counted by the provider, so all matching
                        // documents are loaded through GetElements and the list is counted.
                        if (notDalConditions != null && notDalConditions.Count > 0)
                        {
                            List<IListedDetailedElement> elements = null;
                            if (checkResult.Check(GetElements(out elements, filters)).Error) return checkResult;
                            if (elements != null)
                                elementsCount = elements.Count;
                            return checkResult;
                        }

                        DocumentFeatureCondition anoCondition = this._AdditionalAnonymizedCondition(filterConditions);
                        if (anoCondition != null) conds.Add(anoCondition);

                        if (filterConditions != null)
                        {
                            conds.AddRange(filterConditions);
                        }

                        #endregion

                        #region Documents ClientDataSet condition

                        List<ICondition> conds2;
                        List<IJoinCriteria> joins2;
                        this.PrepareDocumentsConditionForClientDataSet(out conds2, out joins2);
                        conds.AddRange(conds2);

                        #endregion

                        using (new PerformanceMeterScope("GetElementsCount.PrepareDocuments"))
                        {
                            // The provider fills elementsCount directly. On error the result is
                            // returned at once with whatever count the provider left.
                            if (checkResult.Check(DocumentProvider.GetDocumentCount(out elementsCount, conds, joins2)).Error) return checkResult;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                checkResult.Add(ex);
            }
            return checkResult;
        }
        #endregion

        #region public override string ToString()
        /// <summary>
        /// Opis typu elementu.
        /// </summary>
        public override string ToString()
        {
            // Gives the id followed by the name, for example "<guid>: Sale documents".
            return Identifier.ToString() + ": " + Name;
        }
        #endregion

        #region public IDocumentControl GetEditDocumentControl()
        /// <summary>
        /// Pobierz kontrolkę - breadcrumbsa do edycji dokumentu poprzez IDocumentControl.
        /// </summary>
        /// <returns>Kontrolka breadcrumb.</returns>
        public IDocumentControl GetEditDocumentControl()
        {
            // Creates a new control on each call with the type's parameterless constructor. If the
            // type does not implement IDocumentControl, the result is null and the type is kept.
            if (documentControl == null)
            {
                return null;
            }
            else
            {
                IDocumentControl result = null;
                try
                {
                    result = Activator.CreateInstance(documentControl) as IDocumentControl;
                }
                catch (Exception ex)
                {
                    FTrace.TraceError(ex.Message, "DocumentsSystem.UI.GetEditDocumentControl");
                    // After a failed instantiation the type is cleared, so later calls return null
                    // without trying again.
                    documentControl = null;
                }
                return result;
            }
        }
        #endregion

        #region public IDocumentCreateControl GetCreateNewDocumentControl()
        /// <summary>
        /// Pobierz kontrolkę - breadcrumbsa pierwszego tworzenia dokumentu poprzez IDocumentCreateControl.
        /// </summary>
        public IDocumentCreateControl GetCreateNewDocumentControl()
        {
            // Works like GetEditDocumentControl, for the control that creates a new document.
            if (documentCreateControl == null)
            {
                return null;
            }
            else
            {
                IDocumentCreateControl result = null;
                try
                {
                    result = Activator.CreateInstance(documentCreateControl) as IDocumentCreateControl;
                }
                catch (Exception ex)
                {
                    FTrace.TraceError(ex.Message, "DocumentsSystem.UI.GetCreateNewDocumentControl");
                    // Cleared after the error is traced, so a failing create control is not tried
                    // again by this instance.
                    documentCreateControl = null;
                }
                return result;
            }
        }
        #endregion
    }
}

/*
 * Builds a navigation group that pairs a tree of document types with a filter panel, and turns XML
 * filter text into filter values for a document type.
 * DocumentsTypesFilters.GetListedDetailedFilter looks up a document type and validates XML against
 * the schema that type provides. DocumentsWithFiltersNavigation keeps navigation elements in
 * dictionaries keyed by identifier and returns the list control of whichever element matches the
 * last-used side, tree or filter panel. Selecting a document type rebuilds the filter panel from
 * saved user filters plus predefined "last X days" and "all" filters, then tries to select a
 * default filter. Static UserFilterService events rebuild or select filters, and
 * FinishInitialization must run after elements are added because it is what fills the tree.
 */
using PL = PrilaDex;
using PrilaDex.DocumentsSystem.UI.Tools;
using PrilaDex.DocumentsSystem.Services;
using PrilaDex.UI;
using Symfonia.Common.Defs;
using System;
using System.Collections.Generic;
using System.Linq;
using DKF = PrilaDex.Documents.DisplayDocumentFeatureKind;

namespace PrilaDex.DocumentsSystem.UI
{
    public static class DocumentsTypesFilters
    {
        /// <summary>
        /// Reports failures only through the returned CResult, never by exception: a failed type
        /// lookup returns early, and a missing type or a type without an IXmlFilterSchemaProvider
        /// schema throws inside the try, where the catch records it. filters is set to null first
        /// and stays null on every path that fails before validation.
        /// </summary>
        public static CResult GetListedDetailedFilter(IIdentifier docTypeIdentifier, string xmlFilter, out List<IListedDetailedElementFeatureGroupValue> filters)
        {
            var result = new CResult("DocumentsTypesFilters.GetListedDetailedFilter");
            filters = null;

            try
            {
                Documents.IDocumentsType documentsType;
                if (result.Check(Documents.Services.FDocumentsTypes.GetDocumentsType(docTypeIdentifier, out documentsType)).Error)
                    return result;

                if (documentsType == null)
                    throw new Exception($"Brak typu dokumentów o identyfikatorze '{docTypeIdentifier.ToString()}'");
                else if(documentsType is Documents.IXmlFilterSchemaProvider xmlFilterSchemaProvider 
                    && xmlFilterSchemaProvider.XmlFilterSchema != null) 
                {
                    // Validation gets the listed-detailed element type built from the document
                    // type's GUID, the schema and the raw XML. It sets filters and its error ends
                    // the method at once.
                    if (result.Check(PrilaDex.Tools.ListedDetailedXmlFilterService.ValidateXmlFilter(Tools.ListedDetailedDocumentElementTypeFactory.GetListedDetailedDocumentElementType(documentsType.Id.GuidId),
                        xmlFilterSchemaProvider.XmlFilterSchema,
                        xmlFilter,
                        out filters)).Error)
                    {
                        return result;
                    }
                }
                else
                    throw new Exception($"Typ dokumentów '{documentsType.Name}' nie posiada schematu filtrowania");
            }
            catch (Exception ex)
            {
                result.Add(ex);
            }

            return result;
        }

    }

    /// <summary>
    /// Navigation group whose control holds the document type tree and the filter panel side by
    /// side; elements added here supply the list controls shown for the current selection.
    /// </summary>
    public class DocumentsWithFiltersNavigation : INavigationGroup
    {

        #region constants
        
        /// <summary>
        /// Read once, in the static constructor, from the application settings.
        /// </summary>
        private static readonly string LastXDaysFilterConfigKey = "Filter.LastXDays";
        private const int LAST_X_DAYS_DEFAULT = 30;
        private static int LastXDays { get; }
        private static string LastXDaysFilterName { get; }

        #endregion constants

        #region ctor

        /// <summary>
        /// If the setting is missing or not an integer, TryParse fails and 30 is kept; a setting of
        /// "7" gives LastXDays 7 and a filter name formatted with 7. Any integer that parses is
        /// used as is. The same name both creates the predefined filter and selects it in
        /// SetDefaultFilter, so both rely on this single value.
        /// </summary>
        static DocumentsWithFiltersNavigation()
        {
            var temp = LAST_X_DAYS_DEFAULT;

            if (int.TryParse(System.Configuration.ConfigurationManager.AppSettings[LastXDaysFilterConfigKey], out var config))
            {
                temp = config;
            }

            LastXDays = temp;
            LastXDaysFilterName = string.Format(UI.temp.documentssystem.DocumentsSystemResources.FilterLastXDaysName, LastXDays); 
        }

        /// <summary>
        /// Tworzy instancje <see cref="DocumentsWithFiltersNavigation"/>
        /// </summary>
        /// <param name="identifier">Identifikator elementu nawigacji</param>
        /// <param name="title">nazya</param>
        /// <param name="helpKey">klucz pomocy online</param>
        /// <param name="image">rozszerzona ikona</param>
        /// <param name="smallImage">ikonka mała</param>
        protected DocumentsWithFiltersNavigation(Guid identifier, string title, string helpKey, System.Drawing.Image image, System.Drawing.Image smallImage) :
            this(identifier, title, helpKey, image, smallImage, null)
        { }

        /// <summary>
        /// Set by SetNavigationPoint so that the next SetDefaultFilter call skips selecting a
        /// default filter; that call clears it again.
        /// </summary>
        private bool externalLinkSelected = false;

        /// <param name="identifier">Identifikator elementu nawigacji</param>
        /// <param name="title">nazya</param>
        /// <param name="helpKey">klucz pomocy online</param>
        /// <param name="image">rozszerzona ikona</param>
        /// <param name="smallImage">ikonka mała</param>
        public DocumentsWithFiltersNavigation(Guid identifier, string title, string helpKey, System.Drawing.Image image, System.Drawing.Image smallImage, NotifyEventHandler performDataLoadDuringRefreshHandler)
        {
            // All dictionaries are created before any handler can run, because the tree and panel
            // events wired below and Perform read them.
            id = identifier;
            this.title = title;
            this.helpKey = helpKey;
            normal = image;
            small = smallImage;
            docFixed = new Dictionary<Guid, PL.Interfaces.INavigationSimpleElement>();
            docChangeable = new Dictionary<Guid, PL.Interfaces.INavigationSimpleElement>();

            nav = new PrilaDex.UI.Controls.DocumentsWithFilters();
            docNav = nav.ListedDetailedElementTree;
            docNav.Selected += _nav_TypeSelected;
            docNav.Selecting += _nav_TypeSelecting;
            docTypes = new Dictionary<Guid, PL.Interfaces.INavigationSimpleElement>();
            docRefresh = performDataLoadDuringRefreshHandler;

            filterEdt = new Dictionary<Guid, INavigationElement>();
            filterRefresh = new Dictionary<Guid, GetDetailedControlHandler>();
            filterFixed = new List<FilterNavigationElement>();
            filterNav = nav.FiltersNavigation;
            filterNav.FilterSelected += _nav_FilterSelected;

            // Static service events: any user filter change rebuilds this instance's filter list,
            // and a newly added user filter is selected in the panel.
            PrilaDex.Tools.UserFilterService.UserFiltersChanged += UserFilterService_UserFiltersChanged;
            PrilaDex.Tools.UserFilterService.UserFiltersAdded += UserFilterService_UserFiltersAdded;

            selectedControl = SelectedControlType.None;

            // Registers the user filter group with no element type and no handler, so
            // filterRefresh has an entry before any document type is selected.
            RegisterUserFilterGroup(PrilaDex.Resources.PublicTextResource.UserFilters, null, null);

            Perform();
        }

        

        #endregion ctor

        #region INavigationGroup Members

        public Guid Identifier
        {
            get { return id; }
        }

        public string Name
        {
            get { return title; }
        }

        public string HelpKeyWord
        {
            get { return helpKey; }
        }

        public System.Drawing.Image NavigationImage
        {
            get { return normal; }
        }

        public System.Drawing.Image SmallNavigationImage
        {
            get { return small; }
        }

        public System.Windows.Forms.Control NavigationControl
        {
            get { return nav; }
        }

        /// <summary>
        /// Null means the group is not tied to an application functionality.
        /// </summary>
        public PrilaDex.ApplicationFuncionality? Functionality
        {
            get { return null; }
        }

        

        public void AddChangeableElement(PL.Interfaces.INavigationSimpleElement element)
        {
            _AddChangeableElement(element);
        }

        public void AddChangeableElements(IEnumerable<PL.Interfaces.INavigationSimpleElement> elements)
        {
            _AddChangeableElements(elements);
        }


        /// <summary>
        /// Returns null while nothing has been selected yet (selectedControl None). On the tree
        /// side the lookup order is: the fixed element for the current type, then the changeable
        /// element matching the tree's current filter, then the changeable element for the current
        /// type.
        /// </summary>
        public System.Windows.Forms.Control ProvideListControl()
        {
            if (selectedControl == SelectedControlType.DocNav)
            {
                if (docNav.Current != null && docFixed.ContainsKey(docNav.Current.Identifier))
                {
                    return docFixed[docNav.Current.Identifier].ListControl;
                }
                else if (docNav.CurrentFilter != null && docChangeable.ContainsKey(docNav.CurrentFilter.Identifier))
                {
                    return docChangeable[docNav.CurrentFilter.Identifier].ListControl;
                }
                else if (docNav.Current != null && docChangeable.ContainsKey(docNav.Current.Identifier))
                {
                    return docChangeable[docNav.Current.Identifier].ListControl;
                }
            }
            else if (selectedControl == SelectedControlType.FilterNav)
            {
                if (filterNav.Current != null && filterEdt.ContainsKey(filterNav.Current.Identifier))
                {
                    return filterEdt[filterNav.Current.Identifier].ListControl;
                }
            }

            return null;
        }

        public IListedDetailedElementType ProvideElementType()
        {
            return docNav.Current;
        }

        public void Perform()
        {
            filterNav.Perform();
        }

        /// <summary>
        /// Only INavigationSimpleElement instances are taken; anything else is ignored. Both
        /// dictionaries are keyed by ChildIdentifier and Dictionary.Add throws on a repeated key.
        /// The list control starts hidden until ProvideListControl hands it out.
        /// </summary>
        public void AddElement(PrilaDex.INavigationElement element)
        {
            if (element is PL.Interfaces.INavigationSimpleElement navigationElement)
            {
                docTypes.Add(navigationElement.ChildIdentifier, navigationElement);
                element.ListControl.Visible = false;
                docFixed.Add(navigationElement.ChildIdentifier, navigationElement);
            }
        }

        /// <summary>
        /// Odświeża aktualnie wyświetlony element nawigacji
        /// </summary>
        public void Refresh()
        {
            // The fixed element for the current type is refreshed on its own; after it, exactly
            // one of the changeable element for the current filter, the current filter panel
            // element, or the changeable element for the current type is refreshed, in that
            // priority.
            if (docNav.Current != null && docFixed.ContainsKey(docNav.Current.Identifier))
                docFixed[docNav.Current.Identifier].Refresh();
            if (docNav.CurrentFilter != null && docChangeable.ContainsKey(docNav.CurrentFilter.Identifier))
            {
                docChangeable[docNav.CurrentFilter.Identifier].Refresh();
            }
            else
            {
                if (filterNav.Current != null && filterEdt.ContainsKey(filterNav.Current.Identifier))
                    filterEdt[filterNav.Current.Identifier].Refresh();
                else if (docNav.Current != null && docChangeable.ContainsKey(docNav.Current.Identifier))
                    docChangeable[docNav.Current.Identifier].Refresh();
            }
        }

        /// <summary>
        /// Ustawia punkt nawigacji na wybrany element
        /// </summary>
        public IResult SetNavigationPoint(Guid navigationElementIdentifier, string navigationLabelExtension, List<IListedDetailedElementFeatureGroupValue> filters)
        {
            var result = new CResult("ListedDetailedNavigation.SetNavigationPoint");
            // Set before anything else, so the next type selection leaves the filter panel without
            // a default filter, even when the identifier turns out to be a filter panel element.
            externalLinkSelected = true;

            try
            {
                // Filter panel elements take priority; otherwise the tree is moved first and then
                // both a fixed and a changeable element with that identifier can receive the label
                // and filters.
                if (filterEdt.ContainsKey(navigationElementIdentifier))
                {
                    filterEdt[navigationElementIdentifier].SetNavigationPoint(navigationLabelExtension, filters);
                }
                else
                {
                    // Wybiera elementy w drzewie element listowania dokumentów
                    if (result.Add(nav.SetLDETNavigationPoint(navigationElementIdentifier)).Error)
                        return result;

                    if (docFixed.ContainsKey(navigationElementIdentifier))
                        docFixed[navigationElementIdentifier].SetNavigationPoint(navigationLabelExtension, filters);

                    if (docChangeable.ContainsKey(navigationElementIdentifier))
                        docChangeable[navigationElementIdentifier].SetNavigationPoint(navigationLabelExtension, filters);
                }
            }
            catch (Exception ex)
            {
                result.Add(ex);
            }

            return result;
        }

        /// <summary>
        /// With a refresh handler, changeable elements are dropped and docTypes is rebuilt from the
        /// fixed ones before the handler runs, so changeable entries come only from what the
        /// handler adds through AddChangeableElement(s). Without a handler the tree simply gets
        /// everything added so far.
        /// </summary>
        public void FinishInitialization()
        {
            if (docRefresh != null)
            {
                //perform data refresher
                if (docChangeable == null)
                    docChangeable = new Dictionary<Guid, PL.Interfaces.INavigationSimpleElement>();
                else
                {
                    docTypes.Clear();
                    docChangeable.Clear();
                    foreach (var elem in docFixed)
                        docTypes.Add(elem.Value.ChildIdentifier, elem.Value);
                }
                docRefresh();
            }

            // The tree is only filled here, so elements added before this call appear in it.
            docNav.AddElements(docTypes.Values);
        }

        public System.Windows.Forms.Control ProvideFilterListControl()
        {
            if (filterNav.Current != null && filterEdt.ContainsKey(filterNav.Current.Identifier))
                return filterEdt[filterNav.Current.Identifier].ListControl;
            return null;
        }
        public IListedDetailedElementType ProvideFilterElementType()
        {
            return filterNav.Current.ParentType;
        }
        /// <summary>
        /// The list control is hidden even when the identifier is already present; the first
        /// element stored for a ChildIdentifier is kept.
        /// </summary>
        public void AddFilterElement(INavigationElement element)
        {
            element.ListControl.Visible = false;
            if (!filterEdt.ContainsKey(element.ChildIdentifier))
            {
                filterEdt.Add(element.ChildIdentifier, element);
            }
        }

        /// <summary>
        /// Dodaje grupę stałych filtrów
        /// </summary>
        /// <param name="allowUserFilters">Umożliwia ustawienie czy istnieje możliwość zapisania wartości filtra jako filtr użytkownika</param>
        public void AddFixedFilterGroup(string groupName, List<INavigationDetails<IListedDetailedElementFeatureFilterSet>> filterDetails, bool allowUserFilters)
        {

            var connectedElements = new List<IListedDetailedElementFeatureFilterSet>();
            foreach (var detail in filterDetails)
            {
                connectedElements.Add(detail.ConnectedElement);
                filterFixed.Add(new FilterNavigationElement(detail, allowUserFilters));
            }
            
            filterNav.AddNavigationGroup(groupName, connectedElements);
        }
        /// <param name="allowUserFilters">Umożliwia ustawienie czy istnieje możliwość zapisania wartości filtra jako filtr użytkownika</param>
        public void AddNavigationGroup(string groupName, List<INavigationDetails<IListedDetailedElementFeatureFilterSet>> filterDetails, bool allowUserFilters)
        {
            var connectedElements = new List<IListedDetailedElementFeatureFilterSet>();
            foreach(var detail in filterDetails)
            {
                connectedElements.Add(detail.ConnectedElement);
                filterFixed.Add(new FilterNavigationElement(detail, allowUserFilters));
            }

            filterNav.AddNavigationGroup(groupName, connectedElements);
        }
        /// <summary>
        /// The key returned by the panel for the group indexes the handler; Dictionary.Add throws
        /// if that key is already present.
        /// </summary>
        public void RegisterUserFilterGroup(string groupName, IListedDetailedElementType elementType, GetDetailedControlHandler detailControlHandler)
        {
            filterRefresh.Add(filterNav.RegisterNavigationGroup(groupName, elementType), detailControlHandler);
        }
        /// <summary>
        /// Rebuilds filterEdt from scratch: fixed elements first, then the sets of every registered
        /// group that has a known handler and a non-null set list. Unlike type selection, sets
        /// shown on the tree are included here as well.
        /// </summary>
        protected void RefreshFiltersList()
        {
            filterEdt.Clear();

            foreach (var element in filterFixed)
            {
                AddFilterElement(element);
            }

            foreach (var group in filterNav.RefreshRegisteredGroups())
            {
                if (filterRefresh.ContainsKey(group.Key) && group.Value != null)
                {
                    foreach (var set in group.Value)
                    {
                        AddFilterElement(new FilterNavigationElement(set, filterRefresh[group.Key]));
                    }
                }
            }
        }

        /// <summary>
        /// Items can be added after initialization through this method
        /// </summary>
        /// <param name="element"></param>
        protected void _AddChangeableElement(PL.Interfaces.INavigationSimpleElement element)
        {
            // Does nothing while docChangeable is null. docTypes keeps the first element per
            // ChildIdentifier, but docChangeable.Add throws on a repeated one.
            if (docChangeable != null)
            {
                if (!docTypes.ContainsKey(element.ChildIdentifier))
                    docTypes.Add(element.ChildIdentifier, element);
                if (element.ListControl != null)
                    element.ListControl.Visible = false;
                docChangeable.Add(element.ChildIdentifier, element);
            }
        }


        /// <summary>
        /// Same bookkeeping as _AddChangeableElement for several elements, without touching their
        /// list controls.
        /// </summary>
        protected void _AddChangeableElements(IEnumerable<PL.Interfaces.INavigationSimpleElement> elements)
        {
            if (docChangeable != null)
            {
                foreach (var elem in elements)
                {
                    if (!docTypes.ContainsKey(elem.ChildIdentifier))
                        docTypes.Add(elem.ChildIdentifier, elem);
                    docChangeable.Add(elem.ChildIdentifier, elem);
                }
            }
        }

        #endregion

        /// <summary>
        /// Passed straight through from the tree before a type change, so a subscriber can cancel
        /// it through the event arguments.
        /// </summary>
        public event NotifyEventHandler<System.ComponentModel.CancelEventArgs> Selecting;
        public event NotifyEventHandler Selected;

        private void _nav_TypeSelecting(System.ComponentModel.CancelEventArgs cancelArgs)
        {
            if (Selecting != null)
                Selecting(cancelArgs);
        }

        /// <summary>
        /// Runs under a wait cursor. The order matters: the panel is reset and filterEdt cleared
        /// before RefreshFilters rebuilds the groups for the new type, and only then are the fixed
        /// elements and the user filter sets not shown on the tree turned into filter elements.
        /// </summary>
        private void _nav_TypeSelected()
        {
            using (new Symfonia.Common.UI.Controls.CursorScope(System.Windows.Forms.Cursors.WaitCursor))
            {
                filterNav.Reset();
                filterEdt.Clear();
                RefreshFilters();
                foreach (var element in filterFixed)
                    AddFilterElement(element);
                foreach (var group in filterNav.RefreshRegisteredGroups())
                {
                    if (filterRefresh.ContainsKey(group.Key) && group.Value != null)
                    {
                        foreach (var set in group.Value.Where(f => !f.ShowOnTree))
                        {
                            AddFilterElement(new FilterNavigationElement(set, filterRefresh[group.Key]));
                        }
                    }
                }

                // Set before SetDefaultFilter, so list control lookups use the tree side.
                selectedControl = SelectedControlType.DocNav;


                // Selected is raised here only when SetDefaultFilter selected nothing.
                if (!SetDefaultFilter())
                {
                    if (Selected != null)
                    {
                        Selected();
                    }
                }
            }
        }

        /// <summary>
        /// Returns true only if a filter was selected in the panel. Just after an external
        /// navigation point it returns false once and clears the flag. Example: with no saved
        /// default (Guid.Empty) it selects the predefined filter named by LastXDaysFilterName; if
        /// the type has no CreateDate feature that filter was never created and the result is
        /// false.
        /// </summary>
        private bool SetDefaultFilter()
        {
            bool defaultExists = false;
            filterNav.ClearSelection();
            if (externalLinkSelected)
            {
                externalLinkSelected = false;
                return false;
            }

            var defaultFilter = PrilaDex.Tools.UserFilterService.GetDefaultFilterIdentifier(docNav.Current.Identifier);

            if (defaultFilter != Guid.Empty)
            {
                defaultExists = filterNav.SelectFilter(PrilaDex.Resources.PublicTextResource.UserFilters, defaultFilter);
            }

            if (!defaultExists)
            {
                defaultExists = filterNav.SelectFilter(PrilaDex.Resources.PublicTextResource.PredefinedFilters, LastXDaysFilterName);
            }

            return defaultExists;
        }

        /// <summary>
        /// Each saved user filter row passes item[0] to GetFeatureFilterSet and parses item[1] as
        /// XML filter text for the current type. Any exception, including one raised by Verify,
        /// ends the rebuild at that point, so later groups are not added.
        /// </summary>
        private void RefreshFilters()
        {
            try
            {
                PrilaDex.Tools.UserFilterService.GetFiltersDyListedDetailedElementType(docNav.Current.Identifier, out List<string[]> buff).Verify();
                var filters = new List<IListedDetailedElementFeatureFilterSet>();

                List<IListedDetailedElementFeatureGroupValue> defFilters = null;
                System.Type displayType = docNav.Current.GetType();

                Documents.IDocumentsType document;
                PrilaDex.Documents.Services.FDocumentsTypes.GetDocumentsType(new CIdentifier(docNav.Current.Identifier), out document).Verify();

                var element = Tools.ListedDetailedDocumentElementTypeFactory.GetListedDetailedDocumentElementType(document.Id.GuidId);
                foreach (var item in buff)
                {
                    DocumentsTypesFilters.GetListedDetailedFilter(new CIdentifier(docNav.Current.Identifier), item[1], out defFilters).Verify();

                    IListedDetailedElementFeatureFilterSet outSet = null;
                    PrilaDex.Tools.UserFilterService.GetFeatureFilterSet(item[0], docNav.Current, defFilters, out outSet);
                    filters.Add(outSet);
                }


                var navigationFilters = new List<INavigationDetails<IListedDetailedElementFeatureFilterSet>>();
                foreach(var set in filters)
                {
                    navigationFilters.Add(new FilterConnectedDetail(set, GetDetailControlHandler(element)));
                }

                // Insert(0) reverses the predefined sets: for [last X days, all] the list starts
                // with "all", then "last X days", then the user filters.
                foreach (var set in GetPredefinedFilters(element))
                {
                    navigationFilters.Insert(0, new FilterConnectedDetail(set, GetDetailControlHandler(element)));
                }
                
                // The predefined group is added only when it has at least one entry.
                if (navigationFilters.Count > 0)
                {
                    AddFixedFilterGroup(PrilaDex.Resources.PublicTextResource.PredefinedFilters, navigationFilters, true);
                }

                // The user filter group is registered again, now tied to the current type and a
                // handler that builds its detail control.
                RegisterUserFilterGroup(PrilaDex.Resources.PublicTextResource.UserFilters, docNav.Current, GetDetailControlHandler(element));
                Perform();
            }
            catch
            {    
            }
        }

        /// <summary>
        /// Returns an empty list unless the type has a CreateDate feature; otherwise a "last X
        /// days" set filtering that feature by LastXDays and an "all" set with no value of its own.
        /// Each call makes new GUIDs, which is why the default is selected by name. Filters of the
        /// tree's current filter are appended to both sets.
        /// </summary>
        private IList<IListedDetailedElementFeatureFilterSet> GetPredefinedFilters(ListedDetailedDocumentElementType elementType)
        {
            var retVal = new List<IListedDetailedElementFeatureFilterSet>();

            var last30DayFilter = new SimpleListedDetailedElementFeatureFilterSet(Guid.NewGuid(), LastXDaysFilterName, elementType);

            // Features that are not ListedDetailedElementFeature give a null Kind and never match.
            var createdDate = elementType.Features.FirstOrDefault(x => (x as ListedDetailedElementFeature)?.Feature.Kind == DKF.CreateDate);
            
            if (createdDate != null)
            {
                last30DayFilter.AddFilterValue(new BaseListedDetailedElementFeatureFilterGroup(true, 
                    new SimpleDateFeatureFilterValue(createdDate, new List<object> { LastXDays }, ListedDetailedElementFeatureFilterType.LastXDays)));
                retVal.Add(last30DayFilter);

                var allResultFilter = new SimpleListedDetailedElementFeatureFilterSet(Guid.NewGuid(), UI.temp.documentssystem.DocumentsSystemResources.FilterAllName, elementType);
                retVal.Add(allResultFilter);

                if (docNav.CurrentFilter != null)
                {
                    retVal.ForEach(x => x.Filters.AddRange(docNav.CurrentFilter.Filters));
                }
            }
            
            return retVal;
        }

        /// <summary>
        /// The detail control is created each time the handler is called, not when the handler is
        /// built.
        /// </summary>
        private GetDetailedControlHandler GetDetailControlHandler(ListedDetailedDocumentElementType listedDetailedElementType)
        {
            return () => DocumentsUIManager.GetDocumentDocControl(listedDetailedElementType, null);
        }

        /// <summary>
        /// Switches ProvideListControl to the filter panel side.
        /// </summary>
        private void _nav_FilterSelected()
        {
            selectedControl = SelectedControlType.FilterNav;
            if (Selected != null)
                Selected();
        }

        /// <summary>
        /// Any change rebuilds the whole filter list, whatever element type is passed.
        /// </summary>
        private void UserFilterService_UserFiltersChanged(IListedDetailedElementType parameter)
        {
            RefreshFiltersList();
        }

        /// <summary>
        /// Selects the newly added filter by identifier in the user filters group.
        /// </summary>
        private void UserFilterService_UserFiltersAdded(Guid filterIdentifier)
        {
            filterNav.SelectFilter(PrilaDex.Resources.PublicTextResource.UserFilters, filterIdentifier);
        }

        #region fields

        private Guid id;
        private string title, helpKey;
        private System.Drawing.Image normal, small;

        private PrilaDex.UI.Controls.DocumentsWithFilters nav;
        /// <summary>
        /// Everything handed to the tree in FinishInitialization, keyed by ChildIdentifier.
        /// </summary>
        private Dictionary<Guid, PL.Interfaces.INavigationSimpleElement> docTypes;
        /// <summary>
        /// Elements added through AddElement; kept across FinishInitialization.
        /// </summary>
        private Dictionary<Guid, PL.Interfaces.INavigationSimpleElement> docFixed;
        /// <summary>
        /// Elements added after setup; cleared by FinishInitialization when a refresh handler
        /// exists.
        /// </summary>
        private Dictionary<Guid, PL.Interfaces.INavigationSimpleElement> docChangeable;
        /// <summary>
        /// Optional handler run by FinishInitialization to re-add changeable elements.
        /// </summary>
        private NotifyEventHandler docRefresh;

        /// <summary>
        /// Filter panel elements whose list controls ProvideListControl can return, keyed by
        /// ChildIdentifier.
        /// </summary>
        private Dictionary<Guid, INavigationElement> filterEdt;
        /// <summary>
        /// Detail control handler for each registered user filter group, keyed by the panel's group
        /// key.
        /// </summary>
        private Dictionary<Guid, GetDetailedControlHandler> filterRefresh;
        private List<FilterNavigationElement> filterFixed;

        private PrilaDex.UI.Controls.ListedDetailedSimpleElementTypeTree docNav;
        private PrilaDex.UI.Controls.FilterNavigation filterNav;

        private enum SelectedControlType
        {
            None,
            DocNav,
            FilterNav
        }

        /// <summary>
        /// Which side was last used, tree or filter panel; decides where ProvideListControl looks.
        /// </summary>
        private SelectedControlType selectedControl;

        #endregion fields

    }
}

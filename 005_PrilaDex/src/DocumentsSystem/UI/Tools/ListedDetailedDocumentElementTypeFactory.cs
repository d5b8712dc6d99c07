/*
 * Builds and caches ListedDetailedDocumentElementType objects for document types, keyed by
 * document type GUID and optionally by an import filter, parent type, filter id or contractor
 * scope. The static facade forwards every call to one
 * ListedDetailedDocumentElementTypeFactorySessionData instance, which is created on first use and
 * kept in the current FCommonServer session. Each cache miss loads the document type through
 * FDocumentsTypes, builds the element and stores it, so later calls with the same key get the same
 * object. The session object also holds help keywords per document type and handlers that supply
 * feature elements per dimension, and Clear empties only the element caches.
 */
#region Using directives


using System;
using System.Collections.Generic;
using System.Linq;

using Symfonia.Common.Defs;

using PrilaDex.Documents.Services;
using PrilaDex.Documents;

using PrilaDex.DocumentsDb.Common;

#endregion

namespace PrilaDex.DocumentsSystem.UI.Tools
{
    /// <summary>
    /// Static entry point whose methods delegate to the session-scoped cache object returned by
    /// SessionData, so callers never hold that object themselves.
    /// </summary>
    public static class ListedDetailedDocumentElementTypeFactory
    {
        /// <summary>
        /// Drops all cached elements for the current session, but registered help keywords and
        /// dimension handlers are kept.
        /// </summary>
        public static void Clear() => SessionData.Clear();

        public static ListedDetailedDocumentElementType GetListedDetailedDocumentElementType( Guid documentsTypeGuid ) => SessionData.GetListedDetailedDocumentElementType( documentsTypeGuid );
        /// <summary>
        /// Same as the three-argument overload with no custom actions, so it returns the cached
        /// element exactly as earlier callers left it.
        /// </summary>
        public static ListedDetailedDocumentElementType GetListedDetailedDocumentElementType( Guid documentsTypeGuid, 
                                                                                              ShowImportedNotImportedDocuments showImportedNotImportedDocuments ) => GetListedDetailedDocumentElementType(    documentsTypeGuid, 
                                                                                                                                                                                                            showImportedNotImportedDocuments, 
                                                                                                                                                                                                            null );
        /// <summary>
        /// Returns the element cached for the type and import filter, then appends any custom
        /// actions it does not already have. The actions are added to the cached instance itself,
        /// so they remain visible to every later caller that gets this element for the same GUID
        /// and filter value.
        /// </summary>
        public static ListedDetailedDocumentElementType GetListedDetailedDocumentElementType( Guid documentsTypeGuid, 
                                                                                              ShowImportedNotImportedDocuments showImportedNotImportedDocuments,
                                                                                              IList<IDisplayElementAction> customActions )
        {
            ListedDetailedDocumentElementType element = SessionData.GetListedDetailedDocumentElementType( documentsTypeGuid, showImportedNotImportedDocuments );
            // If customActions is null, or the element or its ListActions is null, the element is
            // returned without changes.
            if ( customActions != null
              && element?.ListActions != null )
            {
                foreach ( IDisplayElementAction action in customActions )
                {
                    // An action is skipped when some existing action's Name equals its Text. For
                    // example, if ListActions already holds an action named "Export", a custom
                    // action whose Text is "Export" is not added, which also stops repeated calls
                    // from adding it again.
                    if ( action != null
                      && !element.ListActions.Any( x => x.Name.Equals( action.Text ) ) )
                    {
                        // Wraps the display action with null as the second constructor argument
                        // before adding it to the shared list.
                        element.ListActions.Add( new ListedDetailedElementAction( action, null ) );
                    }
                }
            }
            return element;
        }
                  
        /// <summary>
        /// Cached under "&lt;typeGuid&gt;_&lt;parentGuid&gt;", which is the same key
        /// GetListedDetailedDocumentElementTypes reads and writes, so the two share entries.
        /// </summary>
        public static ListedDetailedDocumentElementType GetListedDetailedDocumentElementType( Guid documentsTypeGuid, Guid parentTypeIdentifier ) => SessionData.GetListedDetailedDocumentElementType( documentsTypeGuid, parentTypeIdentifier );

        /// <summary>
        /// Loads <see cref="ListedDetailedDocumentElementType"/>s for <paramref name="docTypes"/> all in one Request utilizing In clause, when possible.
        /// </summary>
        /// <param name="docTypes"> Document Types, for which to generate <see cref="ListedDetailedDocumentElementType"/>s</param>
        public static IEnumerable<ListedDetailedDocumentElementType> GetListedDetailedDocumentElementTypes( IEnumerable<ISimpleDocumentsType> docTypes ) => SessionData.GetListedDetailedDocumentElementTypes( docTypes );
                  
        /// <summary>
        /// Uses a three-part key in the same dictionary as the parent-only overload; GUID strings
        /// contain no underscores, so these keys cannot collide with two-part keys.
        /// </summary>
        public static ListedDetailedDocumentElementType GetListedDetailedDocumentElementType( Guid documentsTypeGuid, Guid filterId, Guid parentTypeIdentifier ) => SessionData.GetListedDetailedDocumentElementType( documentsTypeGuid, filterId, parentTypeIdentifier );
        /// <summary>
        /// Elements are cached per document type and contractor and are built with an empty parent
        /// GUID.
        /// </summary>
        public static ListedDetailedDocumentElementType GetListedDetailedDocumentElementTypeWithContractorScopeLock( Guid documentsTypeGuid, IIdentifier contractorIdentifier ) => SessionData.GetListedDetailedDocumentElementTypeWithContractorScopeLock( documentsTypeGuid, contractorIdentifier );

        /// <summary>
        /// Packs the four keywords into a help-data container; only the first registration for a
        /// document type is kept.
        /// </summary>
        public static void RegisterHelpKeywordsForDocumentType( Guid documentTypeGuid, string keywordForList, string keywordForFilter, string keywordForChooseElement, string keywordForChooseElements ) => SessionData.RegisterHelpKeywordsForDocumentType( documentTypeGuid, new ListedDetailedDocumentElementTypeHelpData( keywordForList, keywordForFilter, keywordForChooseElement, keywordForChooseElements ) );
        /// <summary>
        /// Returns the registered keywords, or the container's default values when none were
        /// registered for this type.
        /// </summary>
        public static void GetHelpKeywordsForDocumentType( Guid documentTypeGuid, out string keywordForList, out string keywordForFilter, out string keywordForChooseElement, out string keywordForChooseElements ) 
        {
            ListedDetailedDocumentElementTypeFactory.ListedDetailedDocumentElementTypeHelpData data = SessionData.GetHelpKeywordsForDocumentType( documentTypeGuid );
            keywordForList = data.HelpKeyWordForList;
            keywordForFilter = data.HelpKeyWordForFilter;
            keywordForChooseElement = data.HelpKeyWordForChooseElement;
            keywordForChooseElements = data.HelpKeyWordForChooseElements;
        }

        /// <summary>
        /// Only the first handler registered for a dimension is kept, and the handler is stored,
        /// not called, at this point.
        /// </summary>
        public static void RegisterDocumentFeatureElementsForDimension( Guid dimensionId, ReturnEventHandler<IDictionary<string, string>> handler ) => SessionData.RegisterDocumentFeatureElementsForDimension( dimensionId, handler );
        public static bool IsDocumentFeatureElementsForDimensionRegistered( Guid dimensionId ) => SessionData.IsDocumentFeatureElementsForDimensionRegistered( dimensionId );
        public static IDictionary<string, string> GetRegisteredDocumentFeatureElementsForDimension( Guid dimensionId ) => SessionData.GetRegisteredDocumentFeatureElementsForDimension( dimensionId );

        /// <summary>
        /// Reads the cache object from the current session under the class's simple name and stores
        /// a new one there if none exists, so cached data lasts as long as that session object.
        /// </summary>
        private static ListedDetailedDocumentElementTypeFactorySessionData SessionData
        {
            get
            {
                var sessionKey = typeof( ListedDetailedDocumentElementTypeFactory ).Name;
                var data = FCommonServer.CurrentSession.GetData<ListedDetailedDocumentElementTypeFactorySessionData>( sessionKey );
                if ( data == null )
                {
                    data = new ListedDetailedDocumentElementTypeFactorySessionData();
                    FCommonServer.CurrentSession[ sessionKey ] = data;
                }
                return data;
            }
        }
        /// <summary>
        /// Holds the per-session caches. Each dictionary is also used as its own lock, so a lookup,
        /// load and insert for one dictionary happen as one step.
        /// </summary>
        private class ListedDetailedDocumentElementTypeFactorySessionData
        {
            #region Variables
            private Boolean initializing;
            private BoolLock initialized;
            /// <summary>
            /// Keyed "&lt;typeGuid&gt;_&lt;enum value name&gt;" for elements built with an
            /// import/non-import filter.
            /// </summary>
            private Dictionary<string, ListedDetailedDocumentElementType> _withShowImportedNotImportedDocumentsEnum;
            /// <summary>
            /// Keyed by type GUID alone, for elements with an empty parent.
            /// </summary>
            private Dictionary<Guid, ListedDetailedDocumentElementType> _withoutParent;
            /// <summary>
            /// Holds both "&lt;typeGuid&gt;_&lt;parentGuid&gt;" keys and
            /// "&lt;typeGuid&gt;_&lt;filterId&gt;_&lt;parentGuid&gt;" keys.
            /// </summary>
            private Dictionary<string, ListedDetailedDocumentElementType> _withParent;
            /// <summary>
            /// Keyed "&lt;typeGuid&gt;__&lt;contractor&gt;" with a double underscore, for
            /// contractor-scoped elements.
            /// </summary>
            private Dictionary<string, ListedDetailedDocumentElementType> _withScope;
            private Dictionary<Guid, ListedDetailedDocumentElementTypeHelpData> _help;
            /// <summary>
            /// Maps a dimension id to the handler that produces that dimension's key/value pairs on
            /// each request.
            /// </summary>
            private Dictionary<Guid, ReturnEventHandler<IDictionary<string, string>>> _dim;
            #endregion
            #region Constructor
            public ListedDetailedDocumentElementTypeFactorySessionData()
            {
                _withShowImportedNotImportedDocumentsEnum = new Dictionary<string, ListedDetailedDocumentElementType>();
                _withoutParent = new Dictionary<Guid, ListedDetailedDocumentElementType>();
                _withParent = new Dictionary<string, ListedDetailedDocumentElementType>();
                _withScope = new Dictionary<string, ListedDetailedDocumentElementType>();
                _help = new Dictionary<Guid, ListedDetailedDocumentElementTypeHelpData>();
                _dim = new Dictionary<Guid, ReturnEventHandler<IDictionary<string, string>>>();
            }
            #endregion
            #region Methods

            /// <summary>
            /// Clears the four element caches one at a time, each under its own lock; _help and
            /// _dim are not touched.
            /// </summary>
            public void Clear()
            {
                lock ( _withoutParent )
                {
                    _withoutParent.Clear();
                }
                lock ( _withParent )
                {
                    _withParent.Clear();
                }
                lock ( _withScope )
                {
                    _withScope.Clear();
                }
                lock ( _withShowImportedNotImportedDocumentsEnum )
                {
                    _withShowImportedNotImportedDocumentsEnum.Clear();
                }
            }                
            /// <summary>
            /// Returns the cached element for the GUID or builds one with an empty parent. The
            /// whole check, load and Add runs under the lock, so two threads missing the same key
            /// cannot both call Add, which would throw on the duplicate key.
            /// </summary>
            public ListedDetailedDocumentElementType GetListedDetailedDocumentElementType( Guid documentsTypeGuid )
            {
                lock ( _withoutParent )
                {
                    if ( !_withoutParent.ContainsKey( documentsTypeGuid ) )
                    {
                        // The lookup result goes to CResult.Verify first; a null documentsType
                        // after that raises an exception whose message includes the GUID, and
                        // nothing is cached for it.
                        CResult.Verify( FDocumentsTypes.GetDocumentsType( new CIdentifier( documentsTypeGuid ), out IDocumentsType documentsType ) );
                        if ( documentsType == null )
                             throw new Exception( string.Format( "Nie znaleziono typu dokumentów o identyfikatorze '{0}'", documentsTypeGuid.ToString() ) );
                        _withoutParent.Add( documentsTypeGuid, new ListedDetailedDocumentElementType( documentsType, Guid.Empty ) );
                    }
                    return _withoutParent[ documentsTypeGuid ];
                }
            }
            public ListedDetailedDocumentElementType GetListedDetailedDocumentElementType( Guid documentsTypeGuid, 
                                                                                            ShowImportedNotImportedDocuments showImportedNotImportedDocuments )
            {
                // Builds a key such as "<typeGuid>_" followed by the enum value's name, so each
                // filter setting for a type gets its own element.
                string data = documentsTypeGuid.ToString() + "_" + showImportedNotImportedDocuments.ToString();
                lock ( _withShowImportedNotImportedDocumentsEnum )
                {
                    if ( !_withShowImportedNotImportedDocumentsEnum.ContainsKey( data ) )
                    {
                        CResult.Verify( FDocumentsTypes.GetDocumentsType( new CIdentifier( documentsTypeGuid ), out IDocumentsType documentsType ) );
                        if ( documentsType == null )
                            throw new Exception( string.Format( "Nie znaleziono typu dokumentów o identyfikatorze '{0}'", documentsTypeGuid.ToString() ) );
                        // Passes an empty parent GUID and null for the third argument together
                        // with the filter value.
                        _withShowImportedNotImportedDocumentsEnum.Add( data, new ListedDetailedDocumentElementType( documentsType, Guid.Empty, null, showImportedNotImportedDocuments ) );
                    }
                    return _withShowImportedNotImportedDocumentsEnum[ data ];
                }
            }
            public ListedDetailedDocumentElementType GetListedDetailedDocumentElementType( Guid documentsTypeGuid, Guid parentTypeIdentifier )
            {
                // A miss here builds an element that carries parentTypeIdentifier as its parent.
                var key = documentsTypeGuid.ToString() + "_" + parentTypeIdentifier.ToString();
                lock ( _withParent )
                {
                    if ( !_withParent.ContainsKey( key ) )
                    {
                        CResult.Verify( FDocumentsTypes.GetDocumentsType( new CIdentifier( documentsTypeGuid ), out IDocumentsType documentsType ) );
                        if ( documentsType == null )
                            throw new Exception( string.Format( "Nie znaleziono typu dokumentów o identyfikatorze '{0}'", documentsTypeGuid.ToString() ) );
                        _withParent.Add( key, new ListedDetailedDocumentElementType( documentsType, parentTypeIdentifier ) );
                    }
                    return _withParent[ key ];
                }
            }
            /// <summary>
            /// Returns cached elements for the given types and loads all missing types with one
            /// FDocumentsTypes.GetDocumentsTypes call. Cached hits are added first in input order,
            /// followed by newly loaded elements sorted by parent int id and then type int id, so
            /// the result order can differ from the input order.
            /// </summary>
            public IEnumerable<ListedDetailedDocumentElementType> GetListedDetailedDocumentElementTypes( IEnumerable< ISimpleDocumentsType > docTypes )
            {
                var res = new List<ListedDetailedDocumentElementType>();
                // Locks _withParent for the whole batch, which blocks the single-type parent
                // lookups until the load finishes.
                lock ( _withParent )
                {
                    var toDownload = new List<ISimpleDocumentsType>();
                    foreach ( var type in docTypes )
                    {
                        // The cache key combines each input type's own Id and ParentId GUIDs,
                        // matching the key format of the two-GUID overload.
                        if ( _withParent.TryGetValue( type.Id.GuidId.ToString() + "_" + type.ParentId.GuidId.ToString(), out ListedDetailedDocumentElementType fromCache ) )
                            res.Add( fromCache );
                        else
                            toDownload.Add( type );
                    }
                    // When every type was found in the cache, no load call is made.
                    if ( toDownload.Count > 0 )
                    {
                        var loadedDocumentsTypes = new List<DBDocumentsType>();
                        CResult.Verify( FDocumentsTypes.GetDocumentsTypes( toDownload.Select( d => d.Id ), out IDREnumerable<DBDocumentsType> documentsTypes ) );
                        if ( documentsTypes != null )
                        {
                            // Copies the results into a list inside the using block, so the
                            // enumerable is disposed only after all rows have been read.
                            using ( documentsTypes )
                            {
                                loadedDocumentsTypes.AddRange( new List<DBDocumentsType>( documentsTypes ) );
                            }
                        }
                        // When fewer types were loaded than requested, the message names the first
                        // requested GUID that has no loaded match.
                        if ( toDownload.Count != loadedDocumentsTypes.Count )
                            throw new Exception( $"Nie znaleziono typu dokumentów o identyfikatorze '{toDownload.First( t => !loadedDocumentsTypes.Any( d => d.Id.GuidId.Equals( t.Id.GuidId ) ) ).Id.GuidId.ToString()}'" );
                        foreach ( var dt in loadedDocumentsTypes.OrderBy( d => d.ParentId.IntId ).ThenBy( d => d.Id.IntId ) )
                        {
                            // Each new element takes its parent GUID from the loaded type.
                            var el = new ListedDetailedDocumentElementType( dt, dt.ParentId.GuidId );
                            _withParent.Add( dt.Id.GuidId.ToString() + "_" + dt.ParentId.GuidId.ToString(), el );
                            res.Add( el );
                        }
                        
                    }               
                }
                return res;
            }
            /// <summary>
            /// Keeps a separate element for each filter id under the same type and parent; filterId
            /// is used only in the key and is not passed to the constructor.
            /// </summary>
            public ListedDetailedDocumentElementType GetListedDetailedDocumentElementType( Guid documentsTypeGuid, Guid filterId, Guid parentTypeIdentifier )
            {
                string key = documentsTypeGuid.ToString() + "_" + filterId.ToString() + "_" + parentTypeIdentifier.ToString();
                lock ( _withParent )
                {
                    if ( !_withParent.ContainsKey( key ) )
                    {
                        CResult.Verify( FDocumentsTypes.GetDocumentsType( new CIdentifier( documentsTypeGuid ), out IDocumentsType documentsType ) );
                        if ( documentsType == null )
                            throw new Exception( string.Format( "Nie znaleziono typu dokumentów o identyfikatorze '{0}'", documentsTypeGuid.ToString() ) );
                        _withParent.Add( key, new ListedDetailedDocumentElementType( documentsType, parentTypeIdentifier ) );
                    }
                    return _withParent[ key ];
                }
            }
            public ListedDetailedDocumentElementType GetListedDetailedDocumentElementTypeWithContractorScopeLock( Guid documentsTypeGuid, IIdentifier contractorIdentifier )
            {
                // The contractor part of the key comes from the identifier's ToString.
                string key = documentsTypeGuid.ToString() + "__" + contractorIdentifier.ToString();
                lock ( _withScope )
                {                    
                    if ( !_withScope.ContainsKey( key ) )
                    {
                        CResult.Verify( FDocumentsTypes.GetDocumentsType( new CIdentifier( documentsTypeGuid ), out IDocumentsType documentsType ) );
                        if ( documentsType == null )
                            throw new Exception( string.Format( "Nie znaleziono typu dokumentów o identyfikatorze '{0}'", documentsTypeGuid.ToString() ) );
                        // Passes the contractor identifier to the constructor so the element
                        // carries that scope.
                        _withScope.Add( key, new ListedDetailedDocumentElementType( documentsType, Guid.Empty, contractorIdentifier ) );
                    }
                    return _withScope[ key ];
                }
            }

            /// <summary>
            /// Registration is ignored when the type already has help data, so a second call cannot
            /// replace the first keywords.
            /// </summary>
            public void RegisterHelpKeywordsForDocumentType(Guid documentTypeId, ListedDetailedDocumentElementTypeHelpData helpData)
            {
                lock ( _help )
                {
                    if ( !_help.ContainsKey( documentTypeId ) )
                    {
                        _help.Add( documentTypeId, helpData );
                    }
                }
            }
            /// <summary>
            /// The lookup is done under the lock, but the fallback object is created outside it.
            /// </summary>
            public ListedDetailedDocumentElementTypeHelpData GetHelpKeywordsForDocumentType(Guid documentTypeId)
            {
                lock ( _help )
                {
                    if ( _help.ContainsKey( documentTypeId ) )
                    {
                        return _help[ documentTypeId ];
                    }
                }
                // Types without registered keywords get a new container whose four values are all
                // "1".
                return new ListedDetailedDocumentElementTypeHelpData();
            }

            /// <summary>
            /// A second handler for a dimension that already has one is silently dropped.
            /// </summary>
            public void RegisterDocumentFeatureElementsForDimension( Guid dimensionId, ReturnEventHandler<IDictionary<string, string>> handler )
            {
                lock ( _dim )
                {
                    if ( !_dim.ContainsKey( dimensionId ) )
                    {
                        _dim.Add( dimensionId, handler );
                    }
                }
            }
            public bool IsDocumentFeatureElementsForDimensionRegistered( Guid dimensionId )
            {
                lock ( _dim )
                {
                    return _dim.ContainsKey( dimensionId );
                }
            }
            /// <summary>
            /// Calls the registered handler on every request and copies its pairs into a new
            /// dictionary, so callers can change the result without affecting later calls. An
            /// unregistered dimension gives an empty dictionary.
            /// </summary>
            public IDictionary<string, string> GetRegisteredDocumentFeatureElementsForDimension( Guid dimensionId )
            {
                var result = new Dictionary<string, string>();
                lock ( _dim )
                {
                    if ( _dim.ContainsKey( dimensionId ) )
                    {
                        // The handler runs while _dim is locked, so other threads' register and
                        // lookup calls for dimensions wait until it returns. A handler that
                        // returns the same key twice makes Dictionary.Add throw.
                        foreach ( var dict in _dim[ dimensionId ]() )
                        {
                            result.Add( dict.Key, dict.Value );
                        }
                    }
                }
                return result;
            }
            #endregion Methods
            #region Private methods
            private void _CheckInitialized()
            {
                if ( !initialized.State )
                    throw new Exception( "ApplicationLineResourcesManager został zainicjalizowany nieprawidłowo" );
            }
            #endregion Private methods
            #region Properties
            public Boolean Initializing { get { return initializing; } set { initializing = value; } }
            public BoolLock Initialized { get { return initialized; } set { initialized = value; } }
            #endregion
        }

        /// <summary>
        /// Stores a document type's four help keywords in the four parameters of the base container
        /// and exposes them under keyword-specific names.
        /// </summary>
        private sealed class ListedDetailedDocumentElementTypeHelpData : FourElementContainer<string, string, string, string>
        {
            public ListedDetailedDocumentElementTypeHelpData(string keywordForList, string keywordForFilter, string keywordForChooseElement, string keywordForChooseElements)
            : base(keywordForList, keywordForFilter, keywordForChooseElement, keywordForChooseElements)
            {  }
            /// <summary>
            /// Fallback used only by GetHelpKeywordsForDocumentType when a type has no registered
            /// keywords.
            /// </summary>
            internal ListedDetailedDocumentElementTypeHelpData()
            : base("1", "1", "1", "1")
            { }

            public string HelpKeyWordForList { get { return Param1; } }
            public string HelpKeyWordForFilter { get { return Param2; } }
            public string HelpKeyWordForChooseElement { get { return Param3; } }
            public string HelpKeyWordForChooseElements { get { return Param4; } }
        }
    }
}

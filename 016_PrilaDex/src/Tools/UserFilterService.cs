/*
 * Keeps per-user and shared filter sets for listed element types in the database configuration as
 * JSON, and separately loads XML filter descriptions from two data folders. Filter sets are stored
 * under a key built from a constant prefix, the parent type's Guid and either the current user's
 * Guid or Guid.Empty for shared (static) sets; a second entry with the suffix "_default" holds the
 * user's default filter id. The serializable nested classes carry the filter interfaces into JSON,
 * and _Translate rebuilds them, which needs the parent type registered in _types first. Public
 * entry points call _RegisterType, which runs Initialize once and caches the type, before reading
 * or writing filters. Most methods report failures through the returned CResult rather than by
 * throwing.
 */
using Newtonsoft.Json;
using Symfonia.Common.DAL;
using Symfonia.Common.Defs;
using Symfonia.Common.Dictionaries;
using Symfonia.Common.Users;
using System;
using System.Collections.Generic;
using System.Xml;

namespace PrilaDex.Tools
{
    /// <summary>
    /// Statyczna klasa odpowiedzialna za przechowywanie i zapis danych/filtrów utworzonych przez Użytkowników
    /// </summary>
    public static class UserFilterService
    {
        /// <summary>
        /// JSON-friendly copy of one filter set, keeping only the parent type's Guid so that
        /// _Translate can look the type up again in _types.
        /// </summary>
        [Serializable]
        public class ListedDetailedFilterSetSerializable
        {
            /// <summary>
            /// A null argument leaves all properties at their defaults, so the object can also be
            /// built without a source set.
            /// </summary>
            public ListedDetailedFilterSetSerializable(IListedDetailedElementFeatureFilterSet filterSet)
            {
                if (filterSet == null) return;
                Identifier = filterSet.Identifier;
                ParentTypeIdentifier = filterSet.ParentTypeGuid;
                Name = filterSet.Name;
                ShowOnTree = filterSet.ShowOnTree;
                // Each group of the source set is copied into its own serializable group, keeping
                // the order of filterSet.Filters.
                Filters = new List<ListedDetailedElementFeatureGroupValueSerializable>();
                foreach (IListedDetailedElementFeatureGroupValue item in filterSet.Filters)
                    Filters.Add(new ListedDetailedElementFeatureGroupValueSerializable(item));
            }
            public Guid Identifier { get; set; }
            public string Name { get; set; }
            public Guid ParentTypeIdentifier { get; set; }
            public List<ListedDetailedElementFeatureGroupValueSerializable> Filters { get; set; }
            public bool ShowOnTree { get; set; }
        }

        /// <summary>
        /// Serializable form of one filter group: its values and whether all of them are required.
        /// </summary>
        [Serializable]
        public class ListedDetailedElementFeatureGroupValueSerializable
        {
            public ListedDetailedElementFeatureGroupValueSerializable(IListedDetailedElementFeatureGroupValue data)
            {
                if (data == null) return;
                RequireAllValues = data.RequireAllValues;
                FilterValues = new List<ListedDetailedElementFeatureFilterValueSerializable>();
                foreach (IListedDetailedElementFeatureFilterValue item in data.FilterValues)
                    FilterValues.Add(new ListedDetailedElementFeatureFilterValueSerializable(item));
            }
            public List<ListedDetailedElementFeatureFilterValueSerializable> FilterValues { get; set; }
            public bool RequireAllValues { get; set; }
        }

        /// <summary>
        /// Serializable form of a single filter value; the feature is stored only by its identifier
        /// and is resolved back against parentType.Features in _Translate.
        /// </summary>
        [Serializable]
        public class ListedDetailedElementFeatureFilterValueSerializable
        {
            public ListedDetailedElementFeatureFilterValueSerializable(IListedDetailedElementFeatureFilterValue data)
            {
                if (data == null) return;
                // ParentFeature is read without a null check, so a value with no parent feature
                // throws here and the caller's catch records it.
                ParentFeatureIdentifier = data.ParentFeature.Identifier;
                FilterType = data.FilterType;
                FilerValue = data.FilerValue;
            }
            public Guid ParentFeatureIdentifier { get; set; }
            public ListedDetailedElementFeatureFilterType FilterType { get; set; }
            public List<object> FilerValue { get; set; }
        }

        /// <summary>
        /// Raised by SetUserFilters(dictionary, parentType) after a successful save, with the type
        /// whose filters changed.
        /// </summary>
        public static event NotifyEventHandler<IListedDetailedElementType> UserFiltersChanged;
        /// <summary>
        /// Raised by SaveNewUserFilter with the new set's identifier once the set has been saved.
        /// </summary>
        public static event NotifyEventHandler<Guid> UserFiltersAdded;
        /// <summary>
        /// Raised by FilterSelected, only for a non-null name.
        /// </summary>
        public static event Action<string> UserFilterSelected;

        /// <summary>
        /// Set while Initialize is running, so a nested call reached through ReadFiltersFromDisc
        /// returns at once instead of starting again.
        /// </summary>
        private static bool _initializing;
        /// <summary>
        /// nicjalizuje statyczne pola klasy wykorzystywane przy zapisouj odczycie danych odnośnie filtrów utworzonych przez Użytkowników
        /// </summary>
        public static IResult Initialize()
        {
            // Initialize is called from _RegisterType before each filter operation, so after the
            // first successful run it only takes the lock and returns an empty result.
            CResult result = new CResult("UserFilterService.Initialize");
            try
            {
                lock (_initialized)
                {
                    // An already finished or running initialization returns the same empty result
                    // as a successful one.
                    if (_initializing || _initialized)
                        return result;                    
                    try
                    {
                        _initializing = true;
                        // _types must exist before any _RegisterType or _Translate call, since
                        // both lock on it.
                        _types = new Dictionary<Guid, IListedDetailedElementType>();

                    
                        // Its returned result is not checked; exceptions it throws are caught
                        // below and _initialized then stays false, so the next call tries again.
                        ReadFiltersFromDisc();
                        _initialized.State = true;
                    }
                    finally
                    {
                        // Cleared in finally so that a failed run does not leave the service
                        // marked as busy.
                        _initializing = false;
                    }
                }
            }
            catch (Exception ex)
            {
                result.Add(ex);
            }
            return result;
         }

        /// <summary>
        /// Utworzenie nowego Filtru Użytkownika. Na bierząco aktualizuje też kolekcję odpowiednią
        /// </summary>
        /// <param name="name">Nazwa filtru</param>
        /// <param name="showOnTree">Czy był pokazywany na drzewie</param>
        /// <param name="parentType">Typ zasobu de Dictionary</param>
        /// <param name="filterValues">Wartości filtru</param>
        /// <returns>Wynik operacji</returns>
        public static IResult SaveNewUserFilter(string name, bool showOnTree, IListedDetailedElementType parentType,
            List<IListedDetailedElementFeatureGroupValue> filterValues, bool isDefault = false)
        {
            CResult result = new CResult("UserFilterService.SaveNewUserFilter");
            try
            {
                // Registering the type first makes sure the service is initialized and that
                // _Translate can resolve sets of this type while the existing filters are loaded.
                if (result.Add(_RegisterType(parentType)).Error) return result;

                Dictionary<Guid, IListedDetailedElementFeatureFilterSet> userFilters = null;
                // Reads the current user's stored sets for this type; with no logged-in user the
                // dictionary stays null and a new one is used.
                if (result.Add(GetUserFilters(out userFilters, parentType.Identifier)).Error) return result;

                if (userFilters == null)
                    userFilters = new Dictionary<Guid, IListedDetailedElementFeatureFilterSet>();

                // The new set gets a fresh Guid, which is also its key in the stored dictionary.
                SimpleListedDetailedElementFeatureFilterSet setToSave = new SimpleListedDetailedElementFeatureFilterSet(Guid.NewGuid(), name, showOnTree, parentType);
                //Sprawdzenie czy nie ma już filtru o takiej nazwie
                foreach (IListedDetailedElementFeatureFilterSet item in userFilters.Values)
                {
                    // Names are compared with ==, so the match is exact and case-sensitive; the
                    // exception is caught below and returned in the result, and nothing is saved.
                    if (item.Name == name)
                    {
                        throw new Exception("Filtr o podanej nazwie już istnieje");
                    }
                }
                setToSave.AddFilterValues(filterValues);
                userFilters.Add(setToSave.Identifier, setToSave);
                // The default entry is written before the set itself is saved, and its result is
                // not added to this method's result.
                if (isDefault)
                    SetDefaultFilter(setToSave.Identifier, parentType.Identifier);

                // Writes the whole dictionary back, old sets plus the new one, and raises
                // UserFiltersChanged on success.
                if (result.Add(SetUserFilters(userFilters, parentType)).Error) return result;
                UserFiltersAdded?.Invoke(setToSave.Identifier);
            }
            catch (Exception ex)
            {
                result.Add(ex);
            }
            return result;

        }

        /// <summary>
        /// Builds an in-memory set with a new Guid from the given values without registering the
        /// type or saving anything.
        /// </summary>
        public static IResult GetFeatureFilterSet(string name, IListedDetailedElementType parentType,
            List<IListedDetailedElementFeatureGroupValue> filterValues, out IListedDetailedElementFeatureFilterSet filterSet)
        {
            CResult result = new CResult("UserFilterService.GetFeatureFilterSet");
            filterSet = null;
            try
            {
                SimpleListedDetailedElementFeatureFilterSet setToSave = new SimpleListedDetailedElementFeatureFilterSet(Guid.NewGuid(), name, parentType);
                setToSave.AddFilterValues(filterValues);
                filterSet = setToSave;
            }
            catch (Exception ex)
            {
                result.Add(ex);
            }
            return result;
        }

        /// <summary>
        /// Passes the selected filter name to subscribers; does nothing when there are none or the
        /// name is null.
        /// </summary>
        public static void FilterSelected(string name)
        {
            if (UserFilterSelected != null && name != null)
                UserFilterSelected(name);
        }

        /// <summary>
        /// Usunięcie filtru Użytkownika. Na bierząco aktualizuje też kolekcję
        /// </summary>
        /// <param name="userFilterId">Identyfikator filtru Użytkownika</param>
        /// <param name="parentType">Typ zasobu dictionary</param>
        /// <returns>Wynik operacji</returns>
        public static IResult DeleteUserFilter(Guid userFilterId, IListedDetailedElementType parentType)
        {
            CResult result = new CResult("UserFilterService.DeleteUserFilter");

            try
            {
                // A null parentType passes through registration, and the parentType.Identifier
                // call on the next line then throws, which the catch below records.
                if (result.Add(_RegisterType(parentType)).Error) return result;

                Dictionary<Guid, IListedDetailedElementFeatureFilterSet> userFilters = null;
                if (result.Add(GetUserFilters(out userFilters, parentType.Identifier)).Error) return result;

                if (userFilters != null)
                {
                    // An unknown id is not an error; the dictionary is saved back unchanged.
                    if (userFilters.ContainsKey(userFilterId))
                        userFilters.Remove(userFilterId);
                    
                    // DefaultFilterGuid holds whichever default id was last read or written, for
                    // any parent type; when it matches the deleted id the stored default is reset
                    // to Guid.Empty.
                    if(userFilterId == DefaultFilterGuid)
                        SetDefaultFilter(Guid.Empty, parentType.Identifier);

                    // Saving is skipped when no dictionary was read, for example when nobody is
                    // logged in.
                    if (result.Add(SetUserFilters(userFilters, parentType)).Error) return result;
                }
                
            }
            catch (Exception ex)
            {
                result.Add(ex);
            }

            return result;
        }

        /// <summary>
        /// Zwraca wszystkie filtry użytkowników o podanym typie ParentType
        /// </summary>
        /// <param name="returnList">Zwracana lista</param>
        /// <param name="parentType">Typ Rodzica</param>
        /// <returns>Wynik operacji</returns>
        public static IResult GetUserFilters(out List<IListedDetailedElementFeatureFilterSet> returnList, IListedDetailedElementType parentType)
        {
            CResult result = new CResult("UserFilterService.GetUserFilters");
            returnList = null;
            try
            {
                if (result.Add(_RegisterType(parentType)).Error) return result;

                Dictionary<Guid, IListedDetailedElementFeatureFilterSet> userFiltersDictionary = null;
                if (result.Add(GetUserFilters(out userFiltersDictionary, parentType.Identifier)).Error) return result;

                // The list is a new copy of the dictionary values; it stays null when no user is
                // logged in.
                if (userFiltersDictionary != null)
                    returnList = new List<IListedDetailedElementFeatureFilterSet>(userFiltersDictionary.Values);
            }
            catch (Exception ex)
            {
                result.Add(ex);
            }
            return result;
        }

        /// <summary>
        /// Zwraca wszystkie filtru użytkownika o podanym typie ParentType
        /// </summary>
        /// <param name="returnList">Zwracana lista</param>
        /// <param name="parentType">Typ Rodzica</param>
        /// <returns>Wynik operacji</returns>
        public static IResult GetStaticFilters(out List<IListedDetailedElementFeatureFilterSet> returnList, IListedDetailedElementType parentType)
        {
            CResult result = new CResult("UserFilterService.GetStaticFilters");
            returnList = null;
            try
            {
                // Each step runs inside a PerformanceMeterScope named after that step.
                using (new PerformanceMeterScope("UserFilterService.GetStaticFilters._RegisterType"))
                {
                    if (result.Add(_RegisterType(parentType)).Error) return result;
                }

                Dictionary<Guid, IListedDetailedElementFeatureFilterSet> userFiltersDictionary = null;
                using (new PerformanceMeterScope("UserFilterService.GetStaticFilters.GetStaticFilters"))
                {
                    // Calls the Guid overload, which reads the shared entry keyed with Guid.Empty
                    // in place of a user id.
                    if (result.Add(GetStaticFilters(out userFiltersDictionary, parentType.Identifier)).Error) return result;
                }

                if (userFiltersDictionary != null)
                    returnList = new List<IListedDetailedElementFeatureFilterSet>(userFiltersDictionary.Values);
            }
            catch (Exception ex)
            {
                result.Add(ex);
            }
            return result;
        }

        


        #region Private

        /// <summary>
        /// Used both as the lock object and as the initialized flag of Initialize.
        /// </summary>
        private static BoolLock _initialized = new BoolLock(false);
        /// <summary>
        /// Prefix of every configuration key this service reads or writes; the parent type Guid and
        /// a user Guid, or Guid.Empty, are appended to it.
        /// </summary>
        private const string ID_FILTERSET_MAP = "f7fae32c-8bdc-4824-9f89-c2b297cd67fe";
        /// <summary>
        /// Registered parent types by identifier, filled by _RegisterType and read by _Translate
        /// under a lock.
        /// </summary>
        private static Dictionary<Guid, IListedDetailedElementType> _types;
        /// <summary>
        /// Cached default filter id, updated when a stored default is read and after
        /// SetDefaultFilter saves successfully.
        /// </summary>
        private static Guid DefaultFilterGuid = Guid.Empty;
        /// <summary>
        /// Dodaje typ po którego filtry będziemy sięgać w kolekcjach
        /// </summary>
        /// <param name="parentType">Typ Rodzica filtrów</param>
        /// <returns>Wynik operacji</returns>
        private static IResult _RegisterType(IListedDetailedElementType parentType)
        {
            CResult result = new CResult("RegisterType");
            try
            {
                // Each registration runs Initialize, which returns at once after the first
                // successful run.
                if (result.Add(UserFilterService.Initialize()).Error) return result;
                lock (_types)
                {
                    // A null type or one already present is skipped, so registering the same type
                    // twice is harmless.
                    if (parentType != null && !_types.ContainsKey(parentType.Identifier))
                        _types.Add(parentType.Identifier, parentType);
                }
            }
            catch (Exception ex)
            {
                result.Add(ex);
            }
            return result;
        }

        /// <summary>
        /// Daje JSONa zserializowanego Dictionary z filtrami
        /// </summary>
        /// <param name="returnList">Zwracany słownik</param>
        /// <param name="parentType">Typ rodzica</param>
        /// <returns>Wynik operacji</returns>
        public static IResult GetUserFilters(out Dictionary<Guid, IListedDetailedElementFeatureFilterSet> returnList, Guid parentTypeGuid)
        {
            CResult result = new CResult("UserFilterService.GetUserFilters");
            returnList = null;
            try
            {
                // With no user logged in the result is a success and returnList stays null.
                if (!FLoginService.IsAnyUserLoggedIn()) return result; //safegard -> jeżeli nie został zalogowany żaden użytkownik - zwróc jak gdyby nie było filtrów
                IIdentifier userId = null;
                if (result.Add(FLoginService.GetCurrentUserId(out userId)).Error) return result;

                if (userId == null) return result; //safegard -> jeżeli nie ma oczkiwanego przez nas użytkonika - zwróc jak gdyby nie było filtrów

                // Key example: prefix, then the parent type Guid in "D" format, then the user
                // Guid, concatenated with no separator.
                result.Add(_GetFilters(out returnList, ID_FILTERSET_MAP + parentTypeGuid.ToString() + userId.GuidId.ToString()));
            }
            catch (Exception ex)
            {
                result.Add(ex);
            }
            return result;
        }

        /// <summary>
        /// Pobiera JSONa zserializowanego Dictionary z filtrami typu statycznego
        /// </summary>
        /// <param name="returnList">Zwracany słownik</param>
        /// <param name="parentType">Typ rodzica</param>
        /// <returns>Wynik operacji</returns>
        public static IResult GetStaticFilters(out Dictionary<Guid, IListedDetailedElementFeatureFilterSet> returnList, Guid parentTypeGuid)
        {
            CResult result = new CResult("UserFilterService.GetStaticFilters");
            returnList = null;
            try
            {
                // The user part of the key is Guid.Empty, so all users share these sets; no login
                // check or type registration happens here.
                result.Add(_GetFilters(out returnList, ID_FILTERSET_MAP + parentTypeGuid.ToString() + Guid.Empty.ToString()));
            }
            catch (Exception ex)
            {
                result.Add(ex);
            }
            return result;
        }

        /// <summary>
        /// DAje JSONa zserializowanego Dictionary z filtrami
        /// </summary>
        /// <param name="returnList">Zwracany słownik</param>
        /// <param name="parentType">Typ rodzica</param>
        /// <returns>Wynik operacji</returns>
        private static IResult _GetFilters(out Dictionary<Guid, IListedDetailedElementFeatureFilterSet> returnList, string id)
        {
            // Shared reader behind the user and static getters; it returns an empty dictionary,
            // not null, when nothing is stored.
            CResult result = new CResult("UserFilterService.GetFilters");
            // Created before the try block, so callers get a non-null dictionary even when an
            // error is recorded.
            returnList = new Dictionary<Guid, IListedDetailedElementFeatureFilterSet>();
            try
            {
                bool entityExists = false;
                if (result.Add(FConfig.EntityExists(id, ConfigEntryScope.Database, out entityExists)).Error)
                    return result;

                if (entityExists)
                {
                    string jsonString = null;
                    // On a read failure the entry is overwritten with an empty string and the
                    // configuration is saved, so later reads find an empty entry; the results of
                    // these writes are checked but not added as errors.
                    if (FConfig.GetEntityValue(id, ConfigEntryScope.Database, out jsonString).Error)
                    {
                        result.Check(FConfig.SetEntityValue(id, String.Empty, ConfigEntryScope.Database));
                        result.Check(FConfig.SaveConfig(ConfigEntryScope.Database));
                        result.Check(DALFInitialization.SaveDatabaseConfig());
                    }

                    // A missing or empty value means no filters and returns the empty dictionary.
                    if (string.IsNullOrEmpty(jsonString)) return result;
                    Dictionary<Guid, ListedDetailedFilterSetSerializable> serializableData;
                    try
                    {
                        // Text that cannot be parsed as the expected dictionary is treated as no
                        // filters; the error is not reported.
                        serializableData = JsonConvert.DeserializeObject(jsonString, typeof(Dictionary<Guid, ListedDetailedFilterSetSerializable>)) as Dictionary<Guid, ListedDetailedFilterSetSerializable>;
                    }
                    catch (Exception)
                    {
                        //safeguard -> nie ma i nie było filtrów by więc pobrać prawidłowych
                        return result;
                    }

                    // Reads the "_default" entry for the same key, which also updates
                    // DefaultFilterGuid when that entry exists.
                    Guid defaultFilterId = GetDefaultFilterIdentifier(id);
                    if (serializableData != null)
                    {
                        foreach (KeyValuePair<Guid, ListedDetailedFilterSetSerializable> item in serializableData)
                        {
                            // _Translate throws when the set's parent type is not registered or a
                            // feature is missing; the outer catch records it, and sets added
                            // before the failing one stay in returnList.
                            returnList.Add(item.Key, _Translate(item.Value, defaultFilterId));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                result.Add(ex);
            }
            return result;
        }

        /// <summary>
        /// Returns Guid.Empty when no user is logged in, the user id cannot be read, or any
        /// exception occurs.
        /// </summary>
        public static Guid GetDefaultFilterIdentifier(Guid parentTypeGuid)
        {
            Guid result = Guid.Empty;
            try
            {
                if (!FLoginService.IsAnyUserLoggedIn()) return result; //safegard -> jeżeli nie zotał zalogowany żaden użytkownik - zwróc jak gdyby nie było filtrów

                IIdentifier userId = null;
                if (FLoginService.GetCurrentUserId(out userId).Error) return result;

                if (userId == null) return result; //safegard -> jeżeli nie ma oczkiwanego przez nas użytkonika - zwróc jak gdyby nie było filtrów

                // Uses the same key as the user's filter sets; the string overload appends
                // "_default".
                return GetDefaultFilterIdentifier(ID_FILTERSET_MAP + parentTypeGuid.ToString() + userId.GuidId.ToString());
            }
            catch { }
            return result;
        }

        /// <summary>
        /// Reads the stored default id for a filter key; a missing entry or any error gives
        /// Guid.Empty.
        /// </summary>
        private static Guid GetDefaultFilterIdentifier(string id)
        {
            Guid result = Guid.Empty;
            try
            {
                // Example: key K becomes "K_default", the same key that SetDefaultFilter writes.
                id += "_default";
                bool entityExists = false;
                if (FConfig.EntityExists(id, ConfigEntryScope.Database, out entityExists).Error)
                    return result;

                if (entityExists)
                {
                    // When the value cannot be read the entry is reset to Guid.Empty and the
                    // configuration is saved.
                    if (FConfig.GetEntityValue(id, ConfigEntryScope.Database, out result).Error)
                    {
                        FConfig.SetEntityValue(id, Guid.Empty, ConfigEntryScope.Database);
                        FConfig.SaveConfig(ConfigEntryScope.Database);
                        DALFInitialization.SaveDatabaseConfig();
                    }
                    // Only updated when the entry exists, so a missing entry leaves the previous
                    // cached value in place.
                    DefaultFilterGuid = result;
                }
            }
            catch { }
            return result;
        }

        /// <summary>
        /// Looks up the name of the set with the given identifier among the current user's sets for
        /// the type; returns an empty string when nothing matches or any step fails.
        /// </summary>
        public static string GetDefaultFilterName(Guid parentTypeGuid, Guid defaultFilterGuid)
        {
            string result = string.Empty;
            try
            {
                if (!FLoginService.IsAnyUserLoggedIn()) return result; //safegard -> jeżeli nie zotał zalogowany żaden użytkownik - zwróc jak gdyby nie było filtrów

                IIdentifier userId = null;
                if (FLoginService.GetCurrentUserId(out userId).Error) return result;

                if (userId == null) return result; //safegard -> jeżeli nie ma oczkiwanego przez nas użytkonika - zwróc jak gdyby nie było filtrów

                Dictionary<Guid, IListedDetailedElementFeatureFilterSet> filters;
                // The result of _GetFilters is ignored; on failure filters is still an empty or
                // partly filled dictionary, so the loop just finds nothing.
                _GetFilters(out filters, ID_FILTERSET_MAP + parentTypeGuid.ToString() + userId.GuidId.ToString());

                if (filters != null)
                {
                    foreach (var item in filters)
                    {
                        if (item.Value.Identifier == defaultFilterGuid)
                        {
                            result = item.Value.Name;
                            break;
                        }
                    }
                }
            }
            catch { }
            return result;


        }

        /// <summary>
        /// Ustawia JSONa zserializowanego Dictionary o filtrach statycznych
        /// </summary>
        /// <param name="listToSet">Zapisywana lista</param>
        /// <param name="parentType">Typ rodzica</param>
        /// <returns>Wynik operacji</returns>
        public static IResult SetStaticFilters(Dictionary<Guid, IListedDetailedElementFeatureFilterSet> listToSet, Guid parentTypeGuid)
        {
            CResult result = new CResult("UserFilterService.SetStaticFilters");
            try
            {
                // Writes the shared entry keyed with Guid.Empty in place of a user id; no event is
                // raised.
                result.Add(_SetFilters(listToSet, ID_FILTERSET_MAP + parentTypeGuid.ToString() + Guid.Empty.ToString()));
            }
            catch (Exception ex)
            {
                result.Add(ex);
            }
            return result;
        }

        /// <summary>
        /// Ustawia JSONa zserializowanego Dictionary o filtrach użytkownika
        /// </summary>
        /// <param name="listToSet">Zapisywana lsita</param>
        /// <param name="parentType">Typ rodzica</param>
        /// <returns>Wynik operacji</returns>
        public static IResult SetUserFilters(Dictionary<Guid, IListedDetailedElementFeatureFilterSet> listToSet, Guid parentTypeGuid)
        {
            CResult result = new CResult("UserFilterService.SetUserFilters");
            try
            {
                // With no user logged in nothing is written and the result is a success.
                if (!FLoginService.IsAnyUserLoggedIn()) return result; //safegard -> jeżeli nie zotał zalogowany żaden użytkownik - zwróc jak gdyby nie było filtrów

                IIdentifier userId = null;
                if (result.Add(FLoginService.GetCurrentUserId(out userId)).Error) return result;

                if (userId == null) return result; //safegard -> jeżeli nie ma oczkiwanego przez nas użytkonika - zwróc jak gdyby nie było filtrów
                    
                result.Add(_SetFilters(listToSet, ID_FILTERSET_MAP + parentTypeGuid.ToString() + userId.GuidId.ToString()));
                
            }
            catch(Exception ex)
            {
                result.Add(ex);
            }
            return result;
        }

        /// <summary>
        /// Wraps the Guid overload and raises UserFiltersChanged only when the save succeeded;
        /// parentType must not be null.
        /// </summary>
        public static IResult SetUserFilters(Dictionary<Guid, IListedDetailedElementFeatureFilterSet> listToSet, IListedDetailedElementType parentType)
        {
            CResult result = new CResult(SetUserFilters(listToSet, parentType.Identifier));
            if (result.Success && UserFiltersChanged != null)
                UserFiltersChanged(parentType);
            return result;
        }

        /// <summary>
        ///  Zapis JSONa z serializowanego Dictionary z filtrami
        /// </summary>
        /// <param name="listToSet">Lista do zapisania</param>
        /// <param name="parentType">Typ rodzica</param>
        /// <returns>Wynik opreacji</returns>
        private static IResult _SetFilters(Dictionary<Guid, IListedDetailedElementFeatureFilterSet> listToSet, string id)
        {
            // Serializes the whole dictionary and replaces the stored value; the old value is
            // never merged.
            CResult result = new CResult("UserFilterService.SetFilters");

            try
            {
                bool entityExists = false;
                // Whether the key exists decides between updating it and defining it.
                if (result.Add(FConfig.EntityExists(id, ConfigEntryScope.Database, out entityExists)).Error)
                    return result;

                Dictionary<Guid, ListedDetailedFilterSetSerializable> setSerializable = new Dictionary<Guid, ListedDetailedFilterSetSerializable>();
                // Each set is copied into its serializable form, keeping the same Guid keys that
                // _GetFilters restores.
                foreach (var item in listToSet)
                    setSerializable.Add(item.Key, new ListedDetailedFilterSetSerializable(item.Value));

                string jsonString = JsonConvert.SerializeObject(setSerializable);
                if (entityExists)
                {
                    if (result.Add(FConfig.SetEntityValue(id, jsonString, ConfigEntryScope.Database)).Error)
                        return result;
                }
                else
                {
                    if (result.Add(FConfig.DefineEntity(id, jsonString, ConfigEntryScope.Database)).Error)
                        return result;               
                }

                // The configuration is saved and then the database configuration, and the first
                // failure stops the method.
                if (result.Add(FConfig.SaveConfig()).Error) return result;

                if (result.Check(DALFInitialization.SaveDatabaseConfig()).Error) return result;

            }
            catch(Exception ex)
            {
                result.Add(ex);
            }
            return result;
            
        }

        /// <summary>
        /// Stores the current user's default filter id for a parent type; Guid.Empty clears it.
        /// </summary>
        public static IResult SetDefaultFilter(Guid newDefaultFilterGuid, Guid parentTypeGuid)
        {
            CResult result = new CResult("UserFilterService.SetDefaultFilter");

            try
            {
                if (!FLoginService.IsAnyUserLoggedIn()) return result; //safegard -> jeżeli nie zotał zalogowany żaden użytkownik - zwróc jak gdyby nie było filtrów

                IIdentifier userId = null;
                if (result.Add(FLoginService.GetCurrentUserId(out userId)).Error) return result;

                if (userId == null) return result; //safegard -> jeżeli nie ma oczkiwanego przez nas użytkonika - zwróc jak gdyby nie było filtrów

                // The key matches the one GetDefaultFilterIdentifier reads: the user's filter key
                // plus "_default".
                string id = ID_FILTERSET_MAP + parentTypeGuid.ToString() + userId.GuidId.ToString() + "_default";
                bool entityExists = false;
                if (result.Add(FConfig.EntityExists(id, ConfigEntryScope.Database, out entityExists)).Error)
                    return result;

                if (entityExists)
                {
                    if (result.Add(FConfig.SetEntityValue(id, newDefaultFilterGuid, ConfigEntryScope.Database)).Error)
                        return result;
                }
                else
                {
                    if (result.Add(FConfig.DefineEntity(id, newDefaultFilterGuid, ConfigEntryScope.Database)).Error)
                        return result;
                }

                if (result.Add(FConfig.SaveConfig()).Error) return result;

                if (result.Check(DALFInitialization.SaveDatabaseConfig()).Error) return result;
                // The cache is updated only after both saves succeed, so a failed save keeps the
                // previous value.
                DefaultFilterGuid = newDefaultFilterGuid;
            }
            catch (Exception ex)
            {
                result.Add(ex);
            }
            return result;

        }

        /// <summary>
        /// Tłumaczy obiekt typy serializacyjnego na standardowy
        /// </summary>
        /// <param name="data">Obiekt serializacyjny</param>
        /// <returns>Obiekt normalny</returns>
        private static IListedDetailedElementFeatureFilterSet _Translate(ListedDetailedFilterSetSerializable data, Guid? defaultFilterId = null)
        {
            // Converts a stored set back into a SimpleListedDetailedElementFeatureFilterSet using
            // the registered parent type and its features.
            IListedDetailedElementType parentType = null;

            lock (_types)
            {
                if (_types.ContainsKey(data.ParentTypeIdentifier))
                    parentType = _types[data.ParentTypeIdentifier];
            }

            // The parent type has to be registered through _RegisterType before stored sets of
            // that type can be read.
            if (parentType == null) throw new Exception("Próba użycia niezainicjalizowanego typu");

            // The set is marked as default only when an id is supplied and equals the set's
            // identifier; with Guid.Empty as the id, no set with a real Guid is marked.
            SimpleListedDetailedElementFeatureFilterSet result = 
                new SimpleListedDetailedElementFeatureFilterSet(data.Identifier, data.Name, data.ShowOnTree, parentType, defaultFilterId.HasValue && data.Identifier == defaultFilterId.Value);
            foreach (ListedDetailedElementFeatureGroupValueSerializable item in data.Filters)
            {
                BaseListedDetailedElementFeatureFilterGroup group = new BaseListedDetailedElementFeatureFilterGroup(item.RequireAllValues);
                foreach (ListedDetailedElementFeatureFilterValueSerializable item1 in item.FilterValues)
                {
                    IListedDetailedElementFeature elementFeature = null;
                    // A linear search of the type's features for the stored identifier; the first
                    // match is used.
                    foreach (IListedDetailedElementFeature item2 in parentType.Features)
                        if (item2.Identifier == item1.ParentFeatureIdentifier)
                        {
                            elementFeature = item2;
                            break;
                        }
                    // A stored feature id that the type no longer has makes the whole set fail to
                    // load.
                    if (elementFeature == null) throw new Exception("Próba użycia błędnie zainicjalizowanego typu");
                    group.FilterValues.Add(new SimpleObjetcsFeatureFilterValue(elementFeature, item1.FilerValue, item1.FilterType));
                }
                result.Filters.Add(group);
            }
            return result;

        }

        #region Create Filters PLtools
        /// <summary>
        /// Returns the XML filter descriptions for an element type, each as {name, FilterSet XML};
        /// an unknown type gives a new empty list.
        /// </summary>
        public static IResult GetFiltersDyListedDetailedElementType(Guid listedDetailedElementTypeId, out List<string[]> filters)
        {
            // The dictionary is loaded on first use if Initialize has not filled it yet.
            if (elementTypesFilterDict == null)
            {
                ReadFiltersFromDisc();
            }

            CResult result = new CResult("UserFilterService.ReadFilters");
            filters = new List<string[]>();
            if (elementTypesFilterDict.ContainsKey(listedDetailedElementTypeId))
            {
                // The stored list itself is returned, not a copy, so changes by callers are seen
                // by later calls.
                filters = elementTypesFilterDict[listedDetailedElementTypeId];
            }

            return result;
        }

        /// <summary>
        /// Filter descriptions read from XML files, keyed by element type id; rebuilt on each
        /// ReadFiltersFromDisc call.
        /// </summary>
        private static Dictionary<Guid, List<string[]>> elementTypesFilterDict;

        /// <summary>
        /// Replaces elementTypesFilterDict and fills it from the user folder first, then the common
        /// folder, so user entries come first in each type's list.
        /// </summary>
        private static IResult ReadFiltersFromDisc()
        {
            CResult result = new CResult("UserFilterService.ReadFilters");
            string userFilterPath = ApplicationLineResourcesManager.GetUserDataFolderSpecializedPath("Filters");
            string commonFilterPath = ApplicationLineResourcesManager.GetDataFolderSpecializedPath("Filters");

            elementTypesFilterDict = new Dictionary<Guid, List<string[]>>();
            // A missing folder is skipped without error; the returned result is always empty.
            if (System.IO.Directory.Exists(userFilterPath))
            {
                ReadFiltersFromXml(userFilterPath);
            }
            if (System.IO.Directory.Exists(commonFilterPath))
            {
                ReadFiltersFromXml(commonFilterPath);
            }
            return result;
        }

        /// <summary>
        /// Reads every *.xml file in the folder, not its subfolders, and appends each usable
        /// ListedDetailedElementType node to elementTypesFilterDict.
        /// </summary>
        private static void ReadFiltersFromXml(string path)
        {
            foreach (string filePath in System.IO.Directory.GetFiles(path, "*.xml"))
            {
                try
                {
                    // Each file is handled in its own try block, so a bad file is skipped and the
                    // remaining files are still read.
                    using (XmlTextReader xmlReader = new XmlTextReader(filePath))
                    {
                        // With no resolver, external references in the file are not fetched while
                        // it is loaded.
                        xmlReader.XmlResolver = null;
                        XmlDocument xmlDoc = new XmlDocument();
                        xmlDoc.Load(xmlReader);

                        // Only ListedDetailedElementType nodes directly under a root Filters
                        // element are read.
                        XmlNodeList nodeList = xmlDoc.SelectNodes("Filters/ListedDetailedElementType");
                        foreach (XmlNode filterNode in nodeList)
                        {
                            XmlNode filtrTypeNode = filterNode.SelectSingleNode("ElementTypeId");
                            XmlNode filterNameNode = filterNode.SelectSingleNode("FilterName");
                            XmlNode filterSetNode = filterNode.SelectSingleNode("FilterSet");

                            // Nodes without an ElementTypeId, or with a blank one, are ignored.
                            if (filtrTypeNode != null && !string.IsNullOrEmpty(filtrTypeNode.InnerText.Trim()))
                            {
                                // Text that is not a valid Guid throws, which skips the rest of
                                // that file through the catch below.
                                Guid elementTypeId = new Guid(filtrTypeNode.InnerText);
                                // Guid.Empty is ignored as an element type id.
                                if (!elementTypeId.Equals(Guid.Empty))
                                {
                                    // A missing FilterName gives an empty name rather than
                                    // skipping the entry.
                                    string filterName = filterNameNode != null ? filterNameNode.InnerText.Trim() : string.Empty;

                                    if (filterSetNode != null && !string.IsNullOrEmpty(filterSetNode.OuterXml.Trim()))
                                    {
                                        // Entries for the same type from several nodes or files
                                        // collect in one list; duplicates are kept.
                                        if (!elementTypesFilterDict.ContainsKey(elementTypeId))
                                        {
                                            elementTypesFilterDict.Add(elementTypeId, new List<string[]>());
                                        }

                                        // Example: a node with FilterName "A" and a FilterSet
                                        // child is stored as {"A", "<FilterSet>...</FilterSet>"},
                                        // keeping the whole element with its tags.
                                        string[] filterDesription = new string[] { filterName, filterSetNode.OuterXml.Trim() };

                                        elementTypesFilterDict[elementTypeId].Add(filterDesription);
                                    }
                                }
                            }
                        }
                    }
                }
                catch
                {
                }
            }
        }

        #endregion
        #endregion
    }
}

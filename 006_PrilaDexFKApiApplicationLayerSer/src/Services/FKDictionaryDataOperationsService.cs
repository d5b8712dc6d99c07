/*
 * Serves the metadata operation pipeline for FK dictionary elements at a single rooted data path.
 * It allows New, which returns an empty element, and Read, which loads the elements of one
 * dictionary picked by filters and can narrow them to active or inactive ones. Read results are
 * kept in a per-instance cache keyed by data path plus dictionary shortcut or guid, and every
 * access to it locks the dictionary. Two handlers subscribed in the constructor keep the cache
 * current: a data-change notification removes the entries of the changed dictionary, and user
 * logoff empties it. Dispose removes both handlers, so an instance keeps reacting to events until
 * it is disposed.
 */
using PrilaDex.Users.Interfaces.Services;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Extensions;
using PrilaDex.Common.Metadata.API.Metadata;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Filtering;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using PrilaDex.FK.Api.Interfaces.DTO;
using PrilaDex.FK.Api.Interfaces.Services;
using PrilaDex.FK.Api.Interfaces.Metadata.DTO;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlTypes;
using PrilaDex.Common.Interfaces;

namespace PrilaDex.FK.Api.ApplicationLayer.Server.Services
{
    /// <summary>
    /// Implementuje logikę operacji na danych słownikowych FK
    /// </summary>
    public class FKDictionaryDataOperationsService : IDataOperationsService, IDisposable
    {
        #region Fields
        /// <summary>
        /// Serwis do obsługi powiadomień w procesie aktualizacji danych w metadanych
        /// </summary>
        private readonly IDataNotificationsService notificationsService;

        /// <summary>
        /// Dane, na których mogą być wykonywane operacje, określone ścieżkami XPath
        /// </summary>
        public static IList<string> DataXPaths => dataXPaths;
        /// <summary>
        /// Name registered for data-change notifications in the constructor and unregistered in
        /// Dispose; both calls pass this same array.
        /// </summary>
        private static readonly string[] dataNames = new[] { "FKDictionaryElement" };
        /// <summary>
        /// The rooted path that every operation check compares against operationArgs.DataXPath with
        /// an exact string match.
        /// </summary>
        private static readonly string[] dataXPaths = new[] { XPathExtensions.JoinWithRoot("FKDictionaryElement") };
        /// <summary>
        /// Serwis do atualizacji elementów słownika FK, wywoływany w cyklu <see cref="IDataOperationsService.ExecuteOperation(ExecuteOperationArgs)"/>
        /// </summary>
        private readonly IFKDictionaryElementsService dictionaryElementsRepository;
        /// <summary>
        /// Interfejs usług logowania
        /// </summary>
        private readonly ILoginService loginService;
        /// <summary>
        /// Czy już zwolniono zasoby
        /// </summary>
        private bool disposedValue;

        /// <summary>
        /// Maps keys from GetDictElemsCacheKey to lists already materialized by ToList; every read,
        /// removal and clear locks this dictionary, so lookup, invalidation and clearing do not
        /// interleave.
        /// </summary>
        private readonly Dictionary<string, IEnumerable<DictionaryElement>> readCache = new Dictionary<string, IEnumerable<DictionaryElement>>();
        #endregion

        #region FKDictionaryDataOperationsService constructor

        /// <summary>
        /// Tworzy nową instancję <see cref="FKDictionaryDataOperationsService"/>
        /// </summary>
        /// <param name="dictionaryElementsRepository">Interfejs dostępu do elementów słowników</param>
        /// <param name="notificationsService"></param>
        /// <param name="loginService"></param>
        public FKDictionaryDataOperationsService(IDataNotificationsService notificationsService,
            IFKDictionaryElementsService dictionaryElementsRepository,
            ILoginService loginService)
        {
            this.notificationsService = notificationsService;
            this.dictionaryElementsRepository = dictionaryElementsRepository;
            this.loginService = loginService;
            // Subscribing here means events reach the instance from construction on; Dispose(true)
            // is the only place the handlers are removed.
            SubscribeToEvents();
        }

        #endregion

        private void SubscribeToEvents()
        {
            notificationsService.RegisterForDataNotifications(dataNames, OnDataChangeNotification, null);
            loginService.UserLoggedOff += OnUserLoggedOff;
        }

        /// <summary>
        /// Only acts when RelatedData is a Dictionary; any other payload leaves the cache alone. Up
        /// to two keys are built because Read may have cached the same dictionary under its
        /// shortcut or under its guid.
        /// </summary>
        private void OnDataChangeNotification(Common.Metadata.API.Events.DataNotificationEventArgs e)
        {
            if (e.RelatedData is Dictionary rdDictionary)
            {
                string cacheKeyByShortcut = null;
                string cacheKeyByGuid = null;

                if (!string.IsNullOrEmpty(rdDictionary.Shortcut))
                {
                    // Guid.Empty forces the shortcut form of the key; the empty shortcut passed
                    // below forces the guid form.
                    cacheKeyByShortcut = GetDictElemsCacheKey(e.DataName, rdDictionary.Shortcut, Guid.Empty);
                }
                if (rdDictionary.Guid != Guid.Empty)
                {
                    cacheKeyByGuid = GetDictElemsCacheKey(e.DataName, string.Empty, rdDictionary.Guid);
                }
                lock (readCache)
                {
                    if (!string.IsNullOrEmpty(cacheKeyByShortcut))
                    {
                        readCache.Remove(cacheKeyByShortcut);
                    }
                    if (!string.IsNullOrEmpty(cacheKeyByGuid))
                    {
                        readCache.Remove(cacheKeyByGuid);
                    }
                }
            }
        }

        /// <summary>
        /// The root prefix is stripped so rooted and unrooted forms of one path yield the same key.
        /// A shortcut wins over a guid: path FKDictionaryElement with shortcut ABC gives
        /// FKDictionaryElement_ABC, with only a guid it gives FKDictionaryElement_ followed by the
        /// guid text, and with neither the result is an empty string.
        /// </summary>
        private string GetDictElemsCacheKey(string dataXPath, string dictShortcut, Guid dictGuid)
        {
            if (dataXPath.StartsWith(XPathExtensions.Root))
            {
                dataXPath = dataXPath.Remove(0, XPathExtensions.Root.Length);
            }

            if (!string.IsNullOrEmpty(dictShortcut))
            {
                return string.Join("_", dataXPath, dictShortcut);
            }
            else if (dictGuid != Guid.Empty)
            {
                return string.Join("_", dataXPath, dictGuid.ToString());
            }
            return string.Empty;
        }

        #region IDataOperationsService

        /// <inheritdoc />
        public OperationResult CanExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            // Paths other than the supported one get the not-implemented warning result, not a
            // plain false. Create, Update and Delete are refused, and names not listed also fall
            // through to the warning.
            if (DataXPaths.Contains(operationArgs.DataXPath))
            {
                switch (operationArgs.OperationName)
                {
                    case OperationNames.New:
                    case OperationNames.Read:
                        return new OperationResult(operationArgs, true);
                    case OperationNames.Create:
                    case OperationNames.Update:
                    case OperationNames.Delete:
                        return new OperationResult(operationArgs, false);
                } 
            }
            return ExecuteOperationNotImplemented(operationArgs);
        }

        /// <inheritdoc />
        public OperationResult ExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            // Only New and Read are dispatched; any other name or path ends in the warning result.
            if (DataXPaths.Contains(operationArgs.DataXPath))
            {
                switch (operationArgs.OperationName)
                {
                    case OperationNames.New:
                        return ExecuteNew(operationArgs);
                    case OperationNames.Read:
                        return ExecuteRead(operationArgs);                    
                } 
            }
            return ExecuteOperationNotImplemented(operationArgs);
        }

        /// <summary>
        /// The new element is returned as result data and is not stored anywhere.
        /// </summary>
        private OperationResult ExecuteNew(ExecuteOperationArgs operationArgs)
        {
            var elm = new DictionaryElement();
            return new OperationResult(operationArgs, elm);
        }

        private OperationResult ExecuteRead(ExecuteOperationArgs operationArgs)
        {
            if (!DataXPaths.Contains(operationArgs.DataXPath))
            {
                return ExecuteOperationNotImplemented(operationArgs);
            }

            var filters = operationArgs.GetParam<Filter[]>("Filters");
            // A read with no filters throws instead of returning a warning, so this method never
            // loads elements without a filter.
            if (filters == null || filters.Length == 0)
            {
                throw new ArgumentException("Odczyt elementów wymaga podania filtra", "Filters");
            }

            //create lookup parameters
            string dictShortcut = null;
            Guid dictGuid = Guid.Empty;
            bool? isActive = null;
            // Each filter counts only when its value parses as a simple eq comparison. Shortcut
            // and Guid come only from a RelatedDataFilter whose DataType is exactly Dictionary,
            // while IsActive comes from any other filter. A later filter overwrites an earlier
            // one. Example: IsActive compared with true sets isActive to true, but a value such as
            // yes fails bool.TryParse and leaves it null, so no activity filter is applied.
            foreach (var filter in filters)
            {
                if (!string.IsNullOrEmpty(filter.Value) && ODataParseHelper.TryParseSimpleComparisonExpression(filter.Value, out ODataExpression op, "eq"))
                {
                    var filterName = op.Field.Value;

                    if (filter is RelatedDataFilter rdFilter && string.Equals(rdFilter.DataType, "Dictionary"))
                    {
                        if (string.Equals(filterName, "Shortcut", StringComparison.OrdinalIgnoreCase))
                        {
                            dictShortcut = op.Value;
                        }
                        else if (string.Equals(filterName, "Guid", StringComparison.OrdinalIgnoreCase))
                        {
                            // On a parse failure TryParse sets dictGuid to Guid.Empty, so an
                            // invalid guid acts as if none were given.
                            Guid.TryParse(op.Value, out dictGuid);
                        }
                    }
                    else if (string.Equals(filterName, "IsActive", StringComparison.OrdinalIgnoreCase))
                    {
                        bool isActiveVal;
                        if (bool.TryParse(op.Value, out isActiveVal))
                        {
                            isActive = isActiveVal;
                        }
                    }
                }
            }

            //look up elements
            IEnumerable<DictionaryElement> result = null;
            // The lock covers both the lookup and the repository load, so two reads of the same
            // key cannot both load, and Add cannot meet a key that is already present.
            lock (readCache)
            {
                //look up in cache
                var cacheKey = GetDictElemsCacheKey(operationArgs.DataXPath, dictShortcut, dictGuid);
                if (!readCache.TryGetValue(cacheKey, out result))
                {
                    //if not found, look up using repository
                    result = dictionaryElementsRepository.GetElements(dictShortcut);
                    // Materializing stores a fixed list in the cache rather than a query that
                    // would run against the repository on every enumeration.
                    result = result.ToList();
                    readCache.Add(cacheKey, result);
                }
            }

            if (result == null)
            {
                return new OperationResult(operationArgs, $"Operacja '{operationArgs.OperationName}' dla danych '{operationArgs.DataXPath}' nie zwróciła wyników", MessageSeverity.Warning);
            }

            // The IsActive filter is applied after caching, so one cache entry serves active,
            // inactive and unfiltered reads. The returned sequence is evaluated lazily over the
            // cached list. Example: cached [A active, B inactive] gives [B] for false, [A] for
            // true and both for no filter.
            result = result.Where(e => {
                if (isActive.HasValue)
                {
                    return e.IsActive == isActive.Value;

                }
                return true;
            });
            return new OperationResult(operationArgs, result);
        }
        /// <summary>
        /// Unsupported requests produce a warning result rather than an exception.
        /// </summary>
        private OperationResult ExecuteOperationNotImplemented(ExecuteOperationArgs operationArgs)
        {
            return new OperationResult(operationArgs, $"Operacja '{operationArgs.OperationName}' dla danych '{operationArgs.DataXPath}' nie jest zaimplementowana", MessageSeverity.Warning);
        }

        /// <inheritdoc />
        public DataOperation GetOperation(string dataXPath, string operationName)
        {
            // Searches only the list from GetOperations, so only Read and New can be found, and
            // nothing for other paths.
            return GetOperations(dataXPath).GetOperationByName(operationName);
        }

        /// <inheritdoc />
        public IList<DataOperation> GetOperations(string dataXPath)
        {
            // An unsupported path gets an empty list. Both operations carry the BuildIn and
            // Dictionary tags.
            var ret = new List<DataOperation>();
            if (DataXPaths.Contains(dataXPath))
            {
                var tags = new[] { "BuildIn", "Dictionary" };
                ret.AddRange(new[]
                {
                    new DataOperation(dataXPath, OperationNames.Read, tags),
                    new DataOperation(dataXPath, OperationNames.New, tags),
                }); ;
            }
            return ret;
        }

        #endregion

        /// <summary>
        /// Clears every entry, so the next Read after logoff loads again from the repository.
        /// </summary>
        private void OnUserLoggedOff(object sender, EventArgs e)
        {
            lock (readCache)
            {
                readCache.Clear();
            }
        }

        #region IDisposable
        /// <summary>
        /// Zwalnia zasoby i odsubskrybowuje serwisy
        /// </summary>
        /// <param name="disposing"></param>
        protected virtual void Dispose(bool disposing)
        {
            // disposedValue makes repeated calls do nothing; handlers are removed only when
            // disposing is true.
            if (!disposedValue)
            {
                if (disposing)
                {
                    notificationsService.UnregisterFromDataNotifications(dataNames, this.OnDataChangeNotification);
                    loginService.UserLoggedOff -= OnUserLoggedOff;
                }
                
                disposedValue = true;
            }
        }

        // ten kod został dodany, aby poprawnie zaimplementować wzorzec zwalniania zasobów
        public void Dispose()
        {
            // Nie zmieniaj tego kodu, umieść kod czyszczący w metodzie Dispose(bool disposing) powyżej.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}

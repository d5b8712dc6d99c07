/*
 * Serves lookup dictionaries by shortcut name and raises ElementChanged when the data behind them
 * changes. The dictionaries are contractor, register, document and settlement markers, VAT
 * register definitions, two enum-based lists, and balance and RZiS arrangements for the current
 * year. The constructor subscribes one handler to update notifications for three tables, and
 * another to the year change. OnBasUpdate turns each notification into one event per affected
 * shortcut. Lookups go through the private GetElements(string, int?) switch to a reader per
 * dictionary, where a null id means the whole dictionary and a value filters to that id. Dispose
 * releases the helper that holds the table subscriptions.
 */
using PrilaDex.App.Interfaces.BasUpdate;
using PrilaDex.FK.Api.BusinessLayer.DTO;
using PrilaDex.FK.Api.BusinessLayer.Enums;
using PrilaDex.FK.Api.Interfaces;
using PrilaDex.FK.Api.Interfaces.DTO;
using PrilaDex.FK.Api.Interfaces.Enums;
using PrilaDex.FK.Api.Interfaces.Repositories;
using PrilaDex.FK.Api.Interfaces.Services;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Events;
using PrilaDex.Common.Metadata.API.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Common.Metadata.ApplicationLayer.Services;

namespace PrilaDex.FK.Api.ApplicationLayer.Server.Services
{
    /// <summary>
    /// Implements IDisposable so the owner can release the table subscriptions taken in the
    /// constructor.
    /// </summary>
    public class FKDictionaryElementsService : IFKDictionaryElementsService, IDisposable
    {
        private readonly IBasUpdateSubscription basUpdateSubscription;
        /// <summary>
        /// Holds the registrations for the three tables and is disposed in Dispose(bool) when
        /// disposing is true.
        /// </summary>
        private BasUpdateHelper basUpdateHelper;
        private readonly IMarkerRepository markerRepository;
        private readonly IVatRegisterDefinitionRepository _vatRegisterDefinitionRepository;
        private readonly IGenericRepository<AccountingArrangementDTO> _accountingArrangementRepository;
        private readonly IDateProvider _dateProvider;

        public FKDictionaryElementsService(IBasUpdateSubscription basUpdateSubscription, IMarkerRepository markerRepository,
            IVatRegisterDefinitionRepository vatRegisterDefinitionRepository,
            IGenericRepository<AccountingArrangementDTO> accountingArrangementRepository,
            IDateProvider dateProvider,
            IDateChangedProvider dateChangedProvider)
        {
            this.basUpdateSubscription = basUpdateSubscription;
            basUpdateHelper = new BasUpdateHelper(this.basUpdateSubscription);
            // The same handler serves all three tables, and GetDictionaryShortcut tells the
            // notifications apart by TableName.
            basUpdateHelper.Subscribe(OnBasUpdate, "AMXTFK");
            basUpdateHelper.Subscribe(OnBasUpdate, "defRej");
            basUpdateHelper.Subscribe(OnBasUpdate, "uklady");

            this.markerRepository = markerRepository;
            _vatRegisterDefinitionRepository = vatRegisterDefinitionRepository;
            _accountingArrangementRepository = accountingArrangementRepository;
            _dateProvider = dateProvider;
            // Attaching the handler gives dateChangedProvider a reference to this service for as
            // long as the handler stays attached.
            dateChangedProvider.YearChanged += DateChangedProvider_YearChanged;
        }

        /// <summary>
        /// Arrangement dictionaries are read with the current year id, so a year change makes both
        /// stale. Each of the two shortcuts gets its own Updated event, carrying an identifier
        /// built from 0 and Guid.Empty.
        /// </summary>
        private void DateChangedProvider_YearChanged()
        {
            IEnumerable<string> refreshedDictionaries = new string[]
            {
                "Układy RZiS",
                "Układy Bilansów"
            };

            foreach (var dic in refreshedDictionaries)
            {
                ElementChanged?.Invoke(this, new FKDictionaryElementChangedEventArgs()
                {
                    IdsList = new Identifier[] { new Identifier(0, Guid.Empty) },
                    ChangeType = DataChangeType.Updated,
                    DictionaryShortcut = dic
                });
            }
        }

        /// <summary>
        /// Raised by OnBasUpdate and by the year-change handler, so it fires for both table
        /// notifications and year changes.
        /// </summary>
        public event EventHandler<FKDictionaryElementChangedEventArgs> ElementChanged;

        /// <summary>
        /// A new array is built on each read. It names the same ten shortcuts as the cases of the
        /// private GetElements switch, so a new dictionary has to be added in both places for
        /// IsDictionaryServiced and the lookup to agree.
        /// </summary>
        private IEnumerable<string> ServicedDictionaries
        {
            get
            {
                return new string[]
                {
                    "Znaczniki: kontrahenci",
                    "Znaczniki: kontrahenci (z pustym)",
                    "Znaczniki: rejestry",
                    "Znaczniki: dokumenty",
                    "Znaczniki: transakcje",
                    "Rejestry",
                    "CharakteryDokumentu",
                    "Typy jednostek JPK_KR_PD",
                    "Układy RZiS",
                    "Układy Bilansów"
                };
            }
        }

        private void OnBasUpdate(BasUpdateInfoEx infoEx)
        {
            // With no subscribers the notification is dropped before its table and fields are
            // inspected.
            if (ElementChanged == null) return;

            var shortcuts = GetDictionaryShortcut(infoEx);

            // Null means the notification touched no serviced dictionary, so no event is raised.
            if (shortcuts == null) return;

            foreach (var shortcut in shortcuts)
            {
                // One event per shortcut, each with the change type mapped from Operation. For
                // example, an Update_After on "uklady" raises two Updated events, one for "Układy
                // Bilansów" and one for "Układy RZiS".
                ElementChanged?.Invoke(this, new FKDictionaryElementChangedEventArgs()
                {
                    IdsList = new Identifier[] { new Identifier(GetDictionaryElementId(infoEx), Guid.Empty) },
                    ChangeType = GetDataChangeTypeFromOperationType(infoEx.Operation),
                    DictionaryShortcut = shortcut
                });
            }
        }

        private int GetDictionaryElementId(BasUpdateInfoEx infoEx)
        {
            return 0;
        }

        /// <summary>
        /// Maps a notification to the shortcuts it affects, or to null. Table names are compared
        /// with the default ordinal, case-sensitive string.Equals, so a name differing only in case
        /// is not recognised.
        /// </summary>
        private string[] GetDictionaryShortcut(BasUpdateInfoEx infoEx)
        {
            if (string.Equals(infoEx.TableName, "AMXTFK"))
            {
                // For the marker table, the row's "super" field picks the marker kind, so a
                // notification without row data or without that field produces no event.
                if (infoEx.HasData() && infoEx.HasField("super"))
                {
                    var super = infoEx.FieldToInt("super");
                    if (super.Valid)
                    {
                        // For example, super = 110 yields both contractor marker dictionaries. A
                        // value outside 110, 101, 200 and 100, or an unreadable one, falls through
                        // to the final null.
                        switch (super.Value)
                        {
                            case 110: return new string[] {
                                "Znaczniki: kontrahenci",
                                "Znaczniki: kontrahenci (z pustym)" };
                            case 101: return new string[] {
                                "Znaczniki: rejestry" };
                            case 200: return new string[] {
                                "Znaczniki: transakcje" };
                            case 100: return new string[] {
                                "Znaczniki: dokumenty", };
                        }
                    }
                }
            }
            else if (string.Equals(infoEx.TableName, "defRej"))
            {
                // An Insert is accepted even without row data, while other operations on this
                // table need data before "Rejestry" is reported.
                if (infoEx.HasData() || infoEx.Operation == OperationType.Insert)
                {
                    return new string[] {
                            "Rejestry" };
                }
            }
            else if (string.Equals(infoEx.TableName, "uklady"))
            {
                // Same rule as for defRej; both arrangement dictionaries are reported because a
                // single row change is not split by type here.
                if (infoEx.HasData() || infoEx.Operation == OperationType.Insert)
                {
                    return new string[] {
                            "Układy Bilansów",
                            "Układy RZiS" };
                }
            }

            return null;
        }

        /// <summary>
        /// Update_Before, Update_After and Cancel all count as updates. Any other value also maps
        /// to Updated, so every notification gets a change type.
        /// </summary>
        private DataChangeType GetDataChangeTypeFromOperationType(OperationType operationType)
        {
            switch (operationType)
            {
                case OperationType.Insert:
                    return DataChangeType.Added;
                case OperationType.Update_After:
                case OperationType.Update_Before:
                case OperationType.Cancel:
                    return DataChangeType.Updated;
                case OperationType.Delete:
                    return DataChangeType.Deleted;
                default:
                    return DataChangeType.Updated;
            }
        }


        public DictionaryElement GetElement(string dictionaryShortcut, int elementId)
        {
            // SingleOrDefault returns null when nothing matches and throws if more than one
            // element comes back for the id.
            return GetElements(dictionaryShortcut, elementId).SingleOrDefault();
        }

        public DictionaryElement GetElement(string dictionaryShortcut, string elementTitle)
        {
            return GetElements(dictionaryShortcut, elementTitle).SingleOrDefault();
        }

        public IEnumerable<DictionaryElement> GetElements(string dictionaryShortcut)
        {
            try
            {
                // The cast selects the int? overload, since a bare null would be ambiguous with
                // the string overload. A null id asks every reader for its whole dictionary.
                return GetElements(dictionaryShortcut, (int?)null);
            }
            catch (Exception ex)
            {
                var msg = ex.Message;
            }
            // Reached when reading throws, so callers get an empty array instead of the exception.
            return new DictionaryElement[0];
        }

        private IEnumerable<DictionaryElement> GetElements(string dictionaryShortcut, string elementTitle)
        {
            return new DictionaryElement[0];
        }

        /// <summary>
        /// An unknown shortcut yields an empty array. Each marker and register reader materialises
        /// its result with ToArray, so repository reads happen during this call and not when the
        /// result is enumerated.
        /// </summary>
        private IEnumerable<DictionaryElement> GetElements(string dictionaryShortcut, int? elementId)
        {
            switch (dictionaryShortcut)
            {
                case "CharakteryDokumentu":
                    return GetDocumentTemplateElements(elementId);
                case "Znaczniki: kontrahenci":
                    return GetContractorMarkerElements(elementId, false);
                case "Znaczniki: kontrahenci (z pustym)":
                    return GetContractorMarkerElements(elementId, true);
                case "Znaczniki: rejestry":
                    return GetRegistryMarkerElements(elementId);
                case "Znaczniki: dokumenty":
                    return GetDocumentMarkerElements(elementId);
                case "Znaczniki: transakcje":
                    return GetSettlementMarkerElements(elementId);
                case "Rejestry":
                    return GetRegistryDefinitionElements(elementId);
                case "Typy jednostek JPK_KR_PD":
                    return GetJPK_KR_PD_UnitTypesElements(elementId);
                case "Układy Bilansów":
                    return GetAccountingArrangementElements(AccountingArrangementType.Balance, elementId);
                case "Układy RZiS":
                    return GetAccountingArrangementElements(AccountingArrangementType.RZiS, elementId);
                default:
                    return new DictionaryElement[0];
            }
        }


        public bool IsDictionaryServiced(string dictShortcut)
        {
            return ServicedDictionaries.Contains(dictShortcut);
        }

        /// <summary>
        /// Builds one element per enum value, with the enum's description as both Title and
        /// Description. With an id, a single-element list is returned as soon as a value matches.
        /// An id that matches no value lets the loop finish, so the whole list is returned.
        /// </summary>
        private IEnumerable<DictionaryElement> GetDocumentTemplateElements(int? elementId)
        {
            var patterns = new List<DictionaryElement>();
            foreach (DocumentPattern i in Enum.GetValues(typeof(DocumentPattern)))
            {
                DictionaryElement result = new DictionaryElement
                {
                    Id = (int)i,
                    IsActive = true,
                    Shortcut = i.ToString(),
                    Title = i.GetDescription<DocumentPattern>(),
                    Description = i.GetDescription<DocumentPattern>()
                };

                if (elementId.HasValue)
                {
                    if (result.Id == elementId.GetValueOrDefault())
                    {
                        return new List<DictionaryElement> { result };
                    }
                }

                patterns.Add(result);
            }

            return patterns;
        }

        private IEnumerable<DictionaryElement> GetContractorMarkerElements(int? elementId, bool withEmpty)
        {
            // The null check comes first, so Equals is only reached with a value. Without
            // withEmpty, only positive ids pass. For example, an element with id 0 appears in
            // "Znaczniki: kontrahenci (z pustym)" but not in "Znaczniki: kontrahenci".
            return markerRepository.ReadAllContractorMarkers().Where(r => (elementId == null || r.Id.Equals(elementId)) && (withEmpty || r.Id>0))
                .Select(elem => new DictionaryElement()
                {
                    Id = elem.Id,
                    Shortcut = elem.Name,
                    Title = elem.Name,
                    IsActive = elem.Active
                }).ToArray();
        }

        private IEnumerable<DictionaryElement> GetDocumentMarkerElements(int? elementId)
        {
            // Same projection as the contractor markers, but with no positive-id filter, so ids of
            // 0 or below are kept.
            return markerRepository.ReadAllDocumentMarkers().Where(r => elementId == null || r.Id.Equals(elementId))
                .Select(elem => new DictionaryElement()
                {
                    Id = elem.Id,
                    Shortcut = elem.Name,
                    Title = elem.Name,
                    IsActive = elem.Active
                }).ToArray();
        }

        private IEnumerable<DictionaryElement> GetRegistryMarkerElements(int? elementId)
        {
            return markerRepository.ReadAllRegisterMarkers().Where(r => elementId == null || r.Id.Equals(elementId))
                .Select(elem => new DictionaryElement()
                {
                    Id = elem.Id,
                    Shortcut = elem.Name,
                    Title = elem.Name,
                    IsActive = elem.Active
                }).ToArray();
        }

        private IEnumerable<DictionaryElement> GetSettlementMarkerElements(int? elementId)
        {
            return markerRepository.ReadAllSettlementMarkers().Where(r => elementId == null || r.Id.Equals(elementId))
                .Select(elem => new DictionaryElement()
                {
                    Id = elem.Id,
                    Shortcut = elem.Name,
                    Title = elem.Name,
                    IsActive = elem.Active
                }).ToArray();
        }

        private IEnumerable<DictionaryElement> GetRegistryDefinitionElements(int? elementId)
        {
            // Reads through ReadAllNonBlokcingVatRegisterDefinitions, and every element it returns
            // is marked active.
            return _vatRegisterDefinitionRepository.ReadAllNonBlokcingVatRegisterDefinitions().Where(r => elementId == null || r.Id.Equals(elementId))
                .Select(elem => new DictionaryElement()
                {
                    Id = elem.Id,
                    Shortcut = elem.Name,
                    Title = elem.Name,
                    IsActive = true
                }).ToArray();
        }

        private List<DictionaryElement> GetJPK_KR_PD_UnitTypesElements(int? elementId)
        {
            var unitTypes = new List<DictionaryElement>();
            // Same build-and-match loop as GetDocumentTemplateElements. An unmatched id likewise
            // returns every unit type.
            foreach (JPK_KR_PD_UnitType i in Enum.GetValues(typeof(JPK_KR_PD_UnitType)))
            {
                DictionaryElement result = new DictionaryElement
                {
                    Id = (int)i,
                    IsActive = true,
                    Shortcut = i.ToString(),
                    Title = i.GetDescription<JPK_KR_PD_UnitType>(),
                    Description = i.GetDescription<JPK_KR_PD_UnitType>()
                };

                if (elementId.HasValue)
                {
                    if (result.Id == elementId.GetValueOrDefault())
                    {
                        return new List<DictionaryElement> { result };
                    }
                }

                unitTypes.Add(result);
            }

            return unitTypes;
        }

        private List<DictionaryElement> GetAccountingArrangementElements(AccountingArrangementType type, int? elementId)
        {
            // Both branches use the current year id, which is why the year-change handler reports
            // both arrangement dictionaries.
            int yearId = _dateProvider.GetCurrentYearId();

            List<AccountingArrangementDTO> result;
            if (elementId.HasValue)
            {
                // With an id, the row is read by key (year id, element id), and the arrangement
                // type passed in is not checked.
                result = new List<AccountingArrangementDTO> { _accountingArrangementRepository.ReadByPK(yearId, elementId) };
            }
            else
            {
                // Without an id, rows are filtered by both year and type, so the balance and RZiS
                // shortcuts get separate lists.
                result = _accountingArrangementRepository.Read(dto => dto.YearId == yearId && dto.Type == type);
            }            

            // Unlike the other readers, IsActive and Description are not set here.
            return result.Select(dto => new DictionaryElement()
            {
                Id = dto.Id,
                Shortcut = dto.Name,
                Title = dto.Name
            }).ToList();
        }

        #region IDisposable Support
        /// <summary>
        /// Set after the first call so later Dispose calls do not dispose the helper again.
        /// </summary>
        private bool disposedValue = false;

        /// <summary>
        /// The helper is a managed object, so it is disposed only on the disposing path.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    basUpdateHelper.Dispose();
                }
                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
        #endregion
    }
}

/*
 * Presents six fixed dictionaries (four marker lists, registry definitions and document templates)
 * as uniform DictionaryElement lists, and raises ElementChanged when the underlying tables change.
 * A lookup switches on the dictionary shortcut to one repository read, which loads all rows, keeps
 * those matching an optional id and maps each row's Id, Name and active flag. Change notifications
 * come from a BasUpdateHelper that the constructor subscribes to the tables "AMXTFK" and "defRej".
 * OnBasUpdate turns each notification into a dictionary shortcut and a change type before raising
 * the event. Dispose disposes that helper.
 */
using PrilaDex.App.Interfaces.BasUpdate;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Events;
using PrilaDex.Common.Metadata.ApplicationLayer.Services;
using PrilaDex.FK.Api.BusinessLayer.Entities;
using PrilaDex.FK.Api.Interfaces;
using PrilaDex.FK.Api.Interfaces.Repositories;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PrilaDex.Common.Metadata.ApplicationLayer.Repositories
{
    public class FKDictionaryElementsService :
        IFKDictionaryElementsService,
        IDisposable
    {
        private readonly IBasUpdateSubscription basUpdateSubscription;
        /// <summary>
        /// Created in the constructor and disposed only through Dispose(true), so the instance must
        /// be disposed to release it.
        /// </summary>
        private BasUpdateHelper basUpdateHelper;

        private readonly IMarkerRepository markerRepository;
        private readonly IRegistryRepository registryRepository;
        private readonly IDocumentTemplateRepository documentTemplateRepository;

        /// <summary>
        /// Each constant is both a shortcut accepted by the GetElements switch and the
        /// DictionaryShortcut value sent in ElementChanged, so renaming one changes what callers
        /// must pass and what subscribers receive.
        /// </summary>
        private const string DocumentTemplates = "CharakteryDokumentu";
        private const string MarkersContractor = "Znaczniki: kontrahenci";
        private const string MarkersDocument = "Znaczniki: dokumenty";
        private const string MarkersRegistry = "Znaczniki: rejestry";
        private const string MerkersSettlements = "Znaczniki: transakcje";
        private const string RegistryDefinitions = "Rejestry";


        public FKDictionaryElementsService(
            IBasUpdateSubscription basUpdateSubscription,
            IMarkerRepository markerRepository,
            IRegistryRepository registryRepository,
            IDocumentTemplateRepository documentTemplateRepository)
        {
            this.basUpdateSubscription = basUpdateSubscription;

            basUpdateHelper = new BasUpdateHelper(this.basUpdateSubscription);
            // Both tables go to the same handler; GetDictionaryShortcut tells them apart by
            // TableName.
            basUpdateHelper.Subscribe(OnBasUpdate, "AMXTFK");
            basUpdateHelper.Subscribe(OnBasUpdate, "defRej");
            this.markerRepository = markerRepository;
            this.registryRepository = registryRepository;
            this.documentTemplateRepository = documentTemplateRepository;
        }


        public event EventHandler<FKDictionaryElementChangedEventArgs> ElementChanged;


        /// <summary>
        /// Rebuilt on every access; its six entries match the six named cases in the private
        /// GetElements switch.
        /// </summary>
        private IEnumerable<string> ServicedDictionaries => new[] { MarkersContractor, MarkersRegistry, MarkersDocument, MerkersSettlements, RegistryDefinitions, DocumentTemplates };


        private void OnBasUpdate(BasUpdateInfoEx infoEx)
        { 
            // With no subscribers there is nothing to raise, so the notification is not examined.
            if (ElementChanged == null)
                return;

            var dictionaries = GetDictionaryShortcut(infoEx);

            // Null means the notification concerns no serviced dictionary.
            if (dictionaries == null)
                return;

            foreach (var dictionary in dictionaries)
            {
                // The shortcut arrays built in GetDictionaryShortcut hold one entry each, so one
                // notification raises at most one event.
                ElementChanged(this, new FKDictionaryElementChangedEventArgs
                {
                    IdsList = new[] { new Identifier(GetDictionaryElementId(infoEx), Guid.Empty) },
                    ChangeType = GetDataChangeTypeFromOperationType(infoEx.Operation),
                    DictionaryShortcut = dictionary
                });
            }
        }

        private int GetDictionaryElementId(BasUpdateInfoEx infoEx)
        {
            return 0;
        }

        /// <summary>
        /// For "AMXTFK" the integer field "super" picks the marker dictionary: 110 gives
        /// MarkersContractor, 101 MarkersRegistry, 200 MerkersSettlements, 100 MarkersDocument. Any
        /// other value, a missing field, missing data or an unparsable value gives null. Table
        /// names are compared case-sensitively.
        /// </summary>
        private string[] GetDictionaryShortcut(BasUpdateInfoEx infoEx)
        {
            if (infoEx.TableName.Equals("AMXTFK"))
            {
                if (infoEx.HasData() && infoEx.HasField("super"))
                {
                    var value = infoEx.FieldToInt("super");
                    if (value.Valid)
                    {
                        switch (value.Value)
                        {
                            case 110:
                                return new[] { MarkersContractor };
                            case 101:
                                return new[] { MarkersRegistry };
                            case 200:
                                return new[] { MerkersSettlements };
                            case 100:
                                return new[] { MarkersDocument };
                        }
                    }
                }
                // Returning here keeps an "AMXTFK" row from reaching the "defRej" check.
                return null;
            }

            if (infoEx.TableName.Equals("defRej") && infoEx.HasData())
            {
                return new[] { RegistryDefinitions };
            }
            return null;
        }

        /// <summary>
        /// DELETE maps to Remove and UPDATE to AddOrUpdate; UNKNOWN and every other operation
        /// become Reset.
        /// </summary>
        private API.Events.DataChangeType GetDataChangeTypeFromOperationType(OperationType operationType)
        {
            switch (operationType)
            {
                case OperationType.DELETE:
                    return API.Events.DataChangeType.Remove;
                case OperationType.UPDATE:
                    return API.Events.DataChangeType.AddOrUpdate;
                case OperationType.UNKNOWN:
                default:
                    return API.Events.DataChangeType.Reset;
            }

        }



        /// <summary>
        /// Zwraca element słownika o zadanym ID. 
        /// W przypadku nieistnienia elementu zwracana jest wartość null.
        /// </summary>
        /// <param name="dictionaryShortcut">Short nazwy słownika</param>
        /// <param name="elementId">ID elementu</param>
        /// <returns>Odczytany element słownika</returns>
        public DictionaryElement GetElement(string dictionaryShortcut, int elementId)
        {
            // The int argument binds to the private int? overload, which has no try/catch, so
            // repository exceptions reach the caller. SingleOrDefault gives null when no element
            // matches and throws if several share the id.
            return GetElements(dictionaryShortcut, elementId).SingleOrDefault();
        }

        /// <summary>
        /// Zwraca element słownika o zadanym tytule. 
        /// W przypadku nieistnienia elementu zwracana jest wartość null.
        /// </summary>
        /// <param name="dictionaryShortcut">Short nazwy słownika</param>
        /// <param name="elementTitle">Tytuł elementu</param>
        /// <returns>Odczytany element słownika</returns>
        public DictionaryElement GetElement(string dictionaryShortcut, string elementTitle)
        {
            // The string argument binds to the private title overload, not the int? one.
            return GetElements(dictionaryShortcut, elementTitle).SingleOrDefault();
        }

        /// <summary>
        /// Odczytuje elementy wskazanego słownika
        /// </summary>
        /// <param name="dictionaryShortcut">Short nazwy słownika</param>
        /// <returns>Odczytane elementy słownika</returns>
        public IEnumerable<DictionaryElement> GetElements(string dictionaryShortcut)
        {
            try
            {
                // The cast to int? is needed: a bare null would be ambiguous between the string
                // and int? overloads. Because each reader calls ToArray, repository and mapping
                // errors are raised inside this try.
                return GetElements(dictionaryShortcut, (int?)null);
            }
            catch (Exception e)
            {
                var message = e.Message;
            }

            // Reached only after an exception, so a failed read looks like an empty dictionary.
            return new DictionaryElement[0];
        }


        private IEnumerable<DictionaryElement> GetElements(string dictionaryShortcut, string elementTitle)
        {
            return new DictionaryElement[0];
        }

        
        private IEnumerable<DictionaryElement> GetElements(string dictionaryShortcut, int? elementId)
        {
            // Any unknown shortcut, including null, falls to default and yields an empty array.
            switch (dictionaryShortcut)
            {
                case DocumentTemplates:
                    return GetDocumentTemplateElements(elementId);
                case MarkersContractor:
                    return GetContractorMarkerElements(elementId);
                case MarkersDocument:
                    return GetDocumentMarkerElements(elementId);
                case MarkersRegistry:
                    return GetRegistryMarkerElements(elementId);
                case MerkersSettlements:
                    return GetSettlementMarkerElements(elementId);
                case RegistryDefinitions:
                    return GetRegistryDefinitionElements(elementId);

                default:
                    return new DictionaryElement[0];
            }
        }

        public bool IsDictionaryServiced(string dictShortcut)
        {
            // The comparison is ordinal and case-sensitive; a null shortcut returns false.
            return ServicedDictionaries.Contains(dictShortcut);
        }
        
        private IEnumerable<DictionaryElement> GetDocumentTemplateElements(int? elementId)
        {
            // A null elementId keeps every row; otherwise only rows whose Id equals it remain.
            // Templates carry no active flag and are always reported active, and Name fills both
            // Shortcut and Title. ToArray returns a snapshot taken at call time.
            return documentTemplateRepository.ReadAllDocumentTemplate().Where(r => !elementId.HasValue || r.Id.Equals(elementId)).Select(elem => new DictionaryElement { Id = elem.Id, Shortcut = elem.Name, Title = elem.Name, IsActive = true }).ToArray();
        }

        private IEnumerable<DictionaryElement> GetContractorMarkerElements(int? elementId)
        {
            // Unlike templates and registry definitions, markers report their own Active flag, so
            // inactive markers are still returned but marked inactive.
            return markerRepository.ReadAllContractorMarkers().Where(r => !elementId.HasValue || r.Id.Equals(elementId)).Select(elem => new DictionaryElement { Id = elem.Id, Shortcut = elem.Name, Title = elem.Name, IsActive = elem.Active }).ToArray();
        }

        private IEnumerable<DictionaryElement> GetDocumentMarkerElements(int? elementId)
        {
            return markerRepository.ReadAllDocumentMarkers().Where(r => !elementId.HasValue || r.Id.Equals(elementId)).Select(elem => new DictionaryElement { Id = elem.Id, Shortcut = elem.Name, Title = elem.Name, IsActive = elem.Active }).ToArray();
        }

        private IEnumerable<DictionaryElement> GetRegistryMarkerElements(int? elementId)
        {
            return markerRepository.ReadAllRegisterMarkers().Where(r => !elementId.HasValue || r.Id.Equals(elementId)).Select(elem => new DictionaryElement { Id = elem.Id, Shortcut = elem.Name, Title = elem.Name, IsActive = elem.Active }).ToArray();
        }
        
        private IEnumerable<DictionaryElement> GetSettlementMarkerElements(int? elementId)
        {
            return markerRepository.ReadAllSettlementMarkers().Where(r => !elementId.HasValue || r.Id.Equals(elementId)).Select(elem => new DictionaryElement { Id = elem.Id, Shortcut = elem.Name, Title = elem.Name, IsActive = elem.Active }).ToArray();
        }

        private IEnumerable<DictionaryElement> GetRegistryDefinitionElements(int? elementId)
        {
            // Registry definitions, like templates, are always reported active.
            return registryRepository.ReadAllRegistryDefinitions().Where(r => !elementId.HasValue || r.Id.Equals(elementId)).Select(elem => new DictionaryElement { Id = elem.Id, Shortcut = elem.Name, Title = elem.Name, IsActive = true }).ToArray();
        }

        #region IDisposable Support
        /// <summary>
        /// Makes a second Dispose call do nothing.
        /// </summary>
        private bool disposedValue = false; // To detect redundant calls

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    // Runs only when called through the public Dispose, the sole caller passing
                    // true here.
                    basUpdateHelper.Dispose();
                }

                disposedValue = true;
            }
        }

        public void Dispose()
        {
            // Repeated calls are harmless because disposedValue is checked first.
            Dispose(true);
        }
        #endregion
    }

}

using PrilaDex.Handel.Interfaces.DTO;
using PrilaDex.Handel.Interfaces.DTO.AdditionalFields;
using PrilaDex.Handel.Interfaces.Repositories;
using PrilaDex.Handel.Interfaces.ViewModels.Documents;
using Symfonia.Common.StructTree.Struct;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace PrilaDex.Handel.ApplicationLayer.ViewModels
{
    /// <summary>
    /// Klasa <see cref="DocumentAdditionalFieldsViewModel{T}"/> implementuje interfejs <see cref="IDocumentAdditionalFieldsViewModel{T}"/>, 
    /// udostępniając funkcjonalność właściwości dokumentu z dynamicznymi atrybutami dodatkowych pól.
    /// </summary>
    /// <typeparam name="T">Typ obiektu <see cref="IDocumentDTO"/> przechowującego dane dokumentu.</typeparam>
    public class DocumentAdditionalFieldsViewModel<T> : DocumentPartViewModel<T>, IDocumentAdditionalFieldsViewModel<T> where T : class, IDocumentDTO
    {
        /// <summary>
        /// Objekt do obsługi zestawu dodatkowych pól.
        /// </summary>
        private IAdditionalFieldsRepository fieldsRepository;

        /// <summary>
        /// Informacja, czy zasoby zostały już zwolnione.
        /// </summary>
        private bool disposedValue;

        /// <summary>
        /// Unikalny identyfikator (GUID) definicji klasyfikacji w webapi dla dodatkowych pól.
        /// </summary>
        [Unity.Dependency("ClasificationDefGuid")]
        public Guid ClasificationDefGuid { get; set; }

        /// <summary>
        /// Unikalny identyfikator (GUID) klasyfikacji.
        /// </summary>
        private Guid clasificationGuid;

        /// <summary>
        /// Unikalny identyfikator (GUID) klasyfikacji.
        /// </summary>
        [Unity.Dependency("ClasificationGuid")]
        public Guid ClasificationGuid
        {
            get => clasificationGuid;
            set
            {
                // Fields are reloaded only when the GUID actually changes, so assigning the same
                // value again does not replace the collections or lose entered values.
                if(clasificationGuid != value)
                {
                    clasificationGuid = value;
                    // Until this setter runs with a value different from the current one, Fields
                    // stays null, and the loops over it in the load, collect and initialize steps
                    // would throw.
                    LoadFields();
                }
            }
        }

        /// <summary>
        /// Inicjalizuje obiekt <see cref="DocumentAdditionalFieldsViewModel{T}"/>.
        /// </summary>
        /// <param name="fieldsRepository">Instancja repozytorium Dodatkowych Pol</param>
        public DocumentAdditionalFieldsViewModel(IAdditionalFieldsRepository fieldsRepository)
        {
            this.fieldsRepository = fieldsRepository;
            // The handler is subscribed on a static event, so Dispose must run to unsubscribe it.
            // Otherwise this instance stays reachable and keeps reacting to definition changes.
            FClasifications.ChangedClasificationDef += OnClasificationDefinitionChanged;
        }

        /// <summary>
        /// Zwalnia zasoby wykorzystywane przez obiekt <see cref="DocumentAdditionalFieldsViewModel{T}"/>.
        /// </summary>
        /// <param name="disposing"><c>true</c> aby zwolnić zasoby zarządzane.</param>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if(!disposedValue)
            {
                if(disposing)
                {
                    // Unsubscribing happens only when disposing is true and only once, guarded by
                    // disposedValue.
                    FClasifications.ChangedClasificationDef -= OnClasificationDefinitionChanged;
                }

                disposedValue = true;
            }
        }

        /// <summary>
        /// Ustawia początkowe wartości właściwości dokumentu.
        /// </summary>
        protected override void OnNewDocument(NewDocumentParameters newDocumentParameters)
        {
            base.OnNewDocument(newDocumentParameters);
        }

        /// <summary>
        /// Wczytuje wartości dodatkowych pól dokumentu
        /// </summary>
        protected override void OnLoadData(T dto)
        {
            base.OnLoadData(dto);

            // Values are looked up by DimensionSymbol. Fields without a stored value keep their
            // current value, and a null result leaves every field unchanged.
            Dictionary<string, object> fieldValues = fieldsRepository.GetDocumentFieldsValues(ClasificationGuid, dto.Id);
            if(fieldValues != null)
            {
                foreach(var item in Fields)
                {
                    if(fieldValues.ContainsKey(item.DimensionSymbol))
                    {
                        item.SetValue(fieldValues[item.DimensionSymbol]);
                    }
                }
            }
        }

        /// <summary>
        /// Pobiera wartości dodatkowych pól dokumentu.
        /// </summary>
        protected override void OnCollectData(T dto)
        {
            base.OnCollectData(dto);

            ((IAdditionalFieldsDTO)dto).AdditionalFieldsValues = new Dictionary<string, object>();

            // Every field is written, including empty values, keyed by DimensionSymbol. Two fields
            // with the same symbol would make Add throw.
            foreach(var item in Fields)
            {
                ((IAdditionalFieldsDTO)dto).AdditionalFieldsValues.Add(item.DimensionSymbol, item.GetValue());
            }
        }

        #region Fields for view appearance
        /// <summary>
        /// Lista pól zadeklarowanych jako standardowe
        /// </summary>
        public ObservableCollection<AdditionalField> StandardFields
        {
            get => standardFields;
            set
            {
                if(standardFields != value)
                {
                    standardFields = value;
                    OnPropertyChanged(nameof(StandardFields));
                }
            }
        }

        /// <summary>
        /// Lista pól zadeklarowanych jako ulubione
        /// </summary>
        public ObservableCollection<AdditionalField> FavoriteFields
        {
            get => favoriteFields;
            set
            {
                if(favoriteFields != value)
                {
                    favoriteFields = value;
                    OnPropertyChanged(nameof(FavoriteFields));
                }
            }
        }

        /// <summary>
        /// Lista wszystkich dostępnych pól zadeklarowanych w definicji klasyfikacji
        /// </summary>
        public ObservableCollection<AdditionalField> Fields
        {
            get => fields;
            set
            {
                if(fields != value)
                {
                    fields = value;
                    OnPropertyChanged(nameof(Fields));
                }
            }
        }
        #endregion

        /// <summary>
        /// Zmienna globalna dla listy pól zadeklarowanych jako standardowe
        /// </summary>
        private ObservableCollection<AdditionalField> standardFields;

        /// <summary>
        /// Zmienna globalna dla listy pól zadeklarowanych jako ulubione
        /// </summary>
        private ObservableCollection<AdditionalField> favoriteFields;

        /// <summary>
        /// Zmienna globalna dla listy wszystkich dostępnych, zadeklarowanych pól
        /// </summary>
        private ObservableCollection<AdditionalField> fields;

        /// <summary>
        /// Ładuje dostępne pola klasyfikacji 
        /// </summary>
        private void LoadFields()
        {
            // Sorting by Order before splitting decides which fields count as favourites, so
            // changing the sort changes the favourite group.
            var fieldList = fieldsRepository.GetFields(ClasificationGuid, true).OrderBy(f => f.Order).ToList();
            // All three collections are replaced rather than cleared, so views bound to the old
            // instances rely on the property change notifications to rebind.
            Fields = new ObservableCollection<AdditionalField>(fieldList);
            // The first three fields by Order are favourites and the rest are standard, so the two
            // lists never overlap. With 5 fields, favourites get indexes 0 to 2 and standard
            // fields get 3 and 4. With 2 fields, favourites get both and standard is empty,
            // because Skip(3) on a shorter list returns nothing.
            FavoriteFields = new ObservableCollection<AdditionalField>(fieldList.Take(Math.Min(3, fieldList.Count)));
            StandardFields = new ObservableCollection<AdditionalField>(fieldList.Skip(3));
        }

        /// <summary>
        /// Metoda obsługuje wszelkie operacje związane z załadowaniem danych dostępnych w momencie 
        /// inicjalizacji dokumentu, na których to danych musi operować zmodyfikowany view modelê
        /// </summary>
        /// <param name="masterViewModel">Instancja nadrzędnego view modelu</param>
        protected override void OnInitialize(IDocumentBaseViewModel<T> masterViewModel)
        {
            foreach(var item in Fields)
            {
                // Fields are initialized with the master working context before the base
                // initialization runs. Only the fields present now are initialized; fields created
                // by a later reload are not.
                item.Initialize(masterViewModel.WorkingContext);
            }

            base.OnInitialize(masterViewModel);
        }

        private void OnClasificationDefinitionChanged(object sender, FClasifications.ChangedClasificationDefEventArgs e)
        {
            // The event is raised for any classification definition, so only changes to the one
            // this view model was configured with trigger a reload.
            if(e.Id.GuidId == ClasificationDefGuid)
            {
                ReloadAdditionalFields();
            }
        }

        /// <summary>
        /// Przeładowuje informację o dodatkowych polach wraz z zapamiętaniem chwilowych danych z kontrolek
        /// </summary>
        private void ReloadAdditionalFields()
        {
            // Values are read before LoadFields replaces Fields, because after the reload the old
            // field objects are no longer reachable.
            var fieldsData = CollectFieldsData();
            LoadFields();
            RestoreDataInFields(fieldsData);
        }

        /// <summary>
        /// Metoda zbiera dane definiujące pola z kolekcji pól dodatkowych
        /// </summary>
        /// <returns>Kolekcja danych o danych w polach dodatkowych</returns>
        private Dictionary<int, object> CollectFieldsData()
        {
            // Values are keyed by DimensionId, so a value survives the reload only if the new
            // definition still has a field with the same DimensionId. Values of removed fields are
            // dropped. Add throws if two fields share a DimensionId.
            var fieldsData = new Dictionary<int, object>();

            foreach(var field in Fields)
            {
                int dimensionId = field.DimensionId;
                var value = field.GetValue();
                fieldsData.Add(dimensionId, value);
            }
            return fieldsData;
        }

        /// <summary>
        /// Metoda restauruje dane zapisane w kolekcji do aktualnie zdefiniowanych pól dodatkowych
        /// </summary>
        /// <param name="fieldsData">Zapamiętana kolekcja</param>
        private void RestoreDataInFields(Dictionary<int, object> fieldsData)
        {
            foreach(var field in Fields)
            {
                // Fields that are new in the reloaded definition keep whatever value they start
                // with, since nothing was saved for them.
                if(fieldsData.TryGetValue(field.DimensionId, out var value))
                {
                    field.SetValue(value);
                }
            }
        }
    }
}

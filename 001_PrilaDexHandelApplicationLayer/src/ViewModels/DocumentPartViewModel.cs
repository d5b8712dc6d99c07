using PrilaDex.Common.Interfaces.Validation;
using PrilaDex.Common.Wpf.ViewModel;
using PrilaDex.Handel.Interfaces.ViewModels.Documents;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using PrilaDex.App.Interfaces.Links;
using PrilaDex.Handel.Interfaces.DTO;

namespace PrilaDex.Handel.ApplicationLayer.ViewModels
{
    /// <summary>
    /// Baza dla veiewmodeli kart dokumentów sprzedaży lub zakupu
    /// </summary>
    /// <typeparam name="T">Model danych dokumentu</typeparam>
    public class DocumentPartViewModel<T> : ViewModelValidationBase, IDocumentPartViewModel<T>, IDisposable where T : class
    {
        #region private fields

        private bool isLoadingData;
        private bool isBeingIssued;
        private IDocumentBaseViewModel<T> masterViewModel;

        /// <summary>
        /// Określa czy zasoby zostały juz zwolnione
        /// </summary>
        private bool disposed;

        #endregion private fields

        #region public properties ..
        /// <summary>
        /// Czy dokument w trakcie wprowadzania danych
        /// </summary>
        public bool IsLoadingData
        {
            get { return isLoadingData; }
            set
            {
                if (isLoadingData != value)
                {
                    isLoadingData = value;
                    OnPropertyChanged(nameof(IsLoadingData));
                }
            }
        }
        /// <summary>
        /// Czy dokument jest Issued (parowany z dokumentem źródłowym).
        /// </summary>
        public bool IsBeingIssued
        {
            get { return isBeingIssued; }
            set { if (isBeingIssued != value) isBeingIssued = value; }
        }
        [Obsolete()]
        public IEnumerable<IDocumentPartViewModel<T>> ChildViewModels => childViewModels;
        #endregion public properties
        #region public methods ..
        /// <summary>
        /// Zbieranie danych, zakłada utworzenie nowej instancji obiektu
        /// przekazywanego jako parametr. Tworzy model, który można zapisać do
        /// bazy danych
        /// </summary>
        public void CollectData(T dto)
        {
            // The part collects its own data before its children, so children can add to or
            // override what the parent wrote into the dto.
            OnCollectData(dto);

            foreach (var child in ChildViewModels)
            {
                if (child != null)
                    child.CollectData(dto);
            }
        }

        protected virtual void OnCollectData(T dto)
        {
        }

        protected virtual bool Issue(T dto)
        {
            try
            {
                // IsBeingIssued is true only inside this call; the finally block always clears it
                // and turns off PropertyChangedErrorsAllowed, even when an override throws.
                IsBeingIssued = true;
                return true;
            }
            finally
            {
                IsBeingIssued = false;
                PropertyChangedErrorsAllowed = false;
            }
        }
        /// <summary>
        /// Ładowanie danych przekazanego modelu (zapytanie wykonane na bazie danych)
        /// do widoku
        /// </summary>
        /// <param name="dto"></param>
        public virtual void LoadData(T dto)
        {
            try
            {
                // IsLoadingData stays true for the whole load, including children, so handlers can
                // skip reacting to values set during loading.
                IsLoadingData = true;
                OnLoadData(dto);

                foreach (var child in ChildViewModels)
                {
                    if (child != null)
                        child.LoadData(dto);
                }

                // Clearing IsDirty after the children have loaded discards any changes raised by
                // the loading itself.
                IsDirty = false;
            }
            finally
            {
                // Resetting in finally means a failed load does not leave the part stuck in the
                // loading state.
                IsLoadingData = false;
            }
        }

        protected virtual void OnLoadData(T dto) { }

        /// <summary>
        /// Tworzenie nowego widoku
        /// </summary>
        /// <param name="documentParameters">
        /// Parametry tworzenia widoku nowego dokumentu za pomocą metody PrepareNewDocumentAsync
        /// </param>
        public virtual void NewDocument(NewDocumentParameters documentParameters = null)
        {
            OnNewDocument(documentParameters);

            foreach (var child in ChildViewModels)
            {
                if (child != null)
                    child.NewDocument(documentParameters);
            }
        }

        protected virtual void OnNewDocument(NewDocumentParameters documentParameters) { }

        /// <summary>
        /// Walidacja danych child required property i required by schema
        /// </summary>
        public void Validate(ValidationResult validationResult)
        {
            // Own properties are validated and reported before the children, so the result lists
            // parent errors first.
            ValidateAll();

            PutValidationErrorsToResult(validationResult);

            ValidateChildModels(validationResult);
        }
        private void ValidateChildModels(ValidationResult validationResult)
        {
            foreach (var child in ChildViewModels)
            {
                if (child != null)
                    child.Validate(validationResult);
            }
        }

        #endregion public methods
        #region protected methods ..

        /// <summary>
        /// Entries may be null; every loop over the children skips nulls, except Dispose.
        /// </summary>
        private List<IDocumentPartViewModel<T>> childViewModels = new List<IDocumentPartViewModel<T>>();

        protected void AddChildViewModel(IDocumentPartViewModel<T> childViewModel)
        {
            childViewModels.Add(childViewModel);
        }

        #endregion protected methods

        #region Implementation of IDocumentPartViewModel

        /// <summary>
        /// ViewModel-karty dokumentu. Root dla podwidoków.
        /// </summary>
        public IDocumentBaseViewModel<T> MasterViewModel => masterViewModel;

        /// <summary>
        /// Metoda inicjalizująca viewmodel (np. dla pozycji dokumentów).
        /// </summary>
        /// <param name="masterViewModel">ViewModel-karty dokumentu</param>
        public void Initialize(IDocumentBaseViewModel<T> masterViewModel)
        {
            this.masterViewModel = masterViewModel;
            // The signal manager is shared from the master, so it must be set before children
            // initialise and before OnInitialize runs.
            SignalManager = masterViewModel.SignalManager;

            foreach (var child in ChildViewModels)
            {
                if (child != null)
                    child.Initialize(masterViewModel);
            }

            // OnInitialize runs after the children are initialised, so overrides can rely on fully
            // set-up child view models.
            OnInitialize(masterViewModel);
        }

        /// <summary>
        /// Metoda inicjalizująca viewmodel (np. dla pozycji dokumentów).
        /// </summary>
        /// <param name="masterViewModel">ViewModel-karty dokumentu</param>
        protected virtual void OnInitialize(IDocumentBaseViewModel<T> masterViewModel)
        {
        }

        /// <summary>
        /// Default dispose implementation
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            // The disposed flag makes repeated Dispose calls do the child cleanup only once.
            if (!disposed)
            {
                if (disposing)
                {
                    if (childViewModels != null)
                    {
                        foreach (var child in ChildViewModels)
                            child.Dispose();

                        childViewModels.Clear();
                        // After disposal childViewModels is null, so ChildViewModels enumeration
                        // and AddChildViewModel will fail on a disposed part.
                        childViewModels = null;
                    }
                    masterViewModel = null;
                }

                disposed = true;
            }
        }

        #endregion Implementation of IDocumentPartViewModel

        #region Implementation of ILinkViewModel

        /// <summary>
        /// Klient systemu połączeń
        /// </summary>
        [SuppressMessage("ReSharper", "VirtualMemberNeverOverridden.Global")]
        public virtual ILinkClient LinkClient => MasterViewModel?.LinkClient;

        #endregion
    }
}

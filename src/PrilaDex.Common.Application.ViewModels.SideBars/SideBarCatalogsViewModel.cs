using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using PrilaDex.App.Interfaces.Lists;
using PrilaDex.App.Interfaces.Navigation;
using PrilaDex.Common.Interfaces.Entities;

namespace PrilaDex.Common.Application.ViewModels.SideBars
{
    /// <summary>
    /// The side bar of the catalogs (a tree of folders) of a card index's rows: catalogs are added,
    /// renamed and deleted here, and rows dragged onto a catalog are moved into it.
    /// </summary>
    public abstract class SideBarCatalogsViewModel : SideBarViewModel
    {
        private CardIndexCatalog selectedCatalog;

        public ObservableCollection<CardIndexCatalog> Catalogs { get; } = new ObservableCollection<CardIndexCatalog>();

        public CardIndexCatalog SelectedCatalog
        {
            get { return selectedCatalog; }
            set
            {
                selectedCatalog = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// A new catalog under the selected one (at the top when none is selected); it becomes the
        /// selected catalog and is saved once it has been named.
        /// </summary>
        public CardIndexCatalog CreateNewCatalog()
        {
            var catalog = new CardIndexCatalog { ParentId = SelectedCatalog?.Id };
            Catalogs.Add(catalog);
            SelectedCatalog = catalog;
            return catalog;
        }

        /// <summary>Saves the selected catalog when it has a name.</summary>
        public void SaveSelectedCatalog()
        {
            if (SelectedCatalog != null && !string.IsNullOrEmpty(SelectedCatalog.Name))
            {
                SaveCatalog(SelectedCatalog);
            }
        }

        /// <summary>Deletes the catalog and reads the catalogs again; its parent becomes the selected catalog.</summary>
        public void DeleteCatalog(int catalogId)
        {
            var parentId = Catalogs.FirstOrDefault(c => c.Id == catalogId)?.ParentId;
            DeleteCatalogFromRepository(catalogId);
            LoadCatalogs();
            SelectedCatalog = Catalogs.FirstOrDefault(c => c.Id == parentId) ?? Catalogs.FirstOrDefault();
        }

        protected void LoadCatalogs()
        {
            Catalogs.Clear();
            foreach (var catalog in GetCatalogs())
            {
                Catalogs.Add(catalog);
            }
        }

        /// <summary>Moves the rows that the filter selects into the catalog.</summary>
        public abstract void SetCatalog(ICardIndexQueryFilter filter, int catalogId);

        /// <summary>
        /// Opens the card index in a new window that shows the selected catalog, with the filter the
        /// card index is shown with (none: null); nothing when no catalog is selected.
        /// </summary>
        public abstract void OpenNewWindowWithCatalog(IFilter activeFilter);

        /// <summary>Moves the rows into the catalog.</summary>
        public abstract void SetCatalog(int[] ids, int catalogId);

        protected abstract IEnumerable<CardIndexCatalog> GetCatalogs();

        protected abstract void SaveCatalog(CardIndexCatalog catalog);

        protected abstract void DeleteCatalogFromRepository(int catalogId);
    }

    /// <summary>The catalogs side bar of a card index of rows of type T.</summary>
    public class SideBarCatalogsViewModel<T> : SideBarCatalogsViewModel
    {
        private readonly ICardIndexCatalogRepository<T> catalogRepository;
        private readonly IRepositoryWithCatalogs<T> entitiesRepository;
        private readonly Action<int, IFilter> openNewWindowWithCatalog;

        /// <param name="openNewWindowWithCatalog">Opens the card index's module's new window on the catalog (by id) with the filter.</param>
        public SideBarCatalogsViewModel(ICardIndexCatalogRepository<T> catalogRepository, IRepositoryWithCatalogs<T> entitiesRepository,
            Action<int, IFilter> openNewWindowWithCatalog = null)
        {
            this.catalogRepository = catalogRepository;
            this.entitiesRepository = entitiesRepository;
            this.openNewWindowWithCatalog = openNewWindowWithCatalog;

            LoadCatalogs();
        }

        protected override IEnumerable<CardIndexCatalog> GetCatalogs()
        {
            return catalogRepository.GetAll();
        }

        public override void SetCatalog(ICardIndexQueryFilter filter, int catalogId)
        {
            entitiesRepository.SetEntitiesCatalog(filter, catalogId);
        }

        public override void SetCatalog(int[] ids, int catalogId)
        {
            entitiesRepository.SetEntitiesCatalog(ids, catalogId);
        }

        public override void OpenNewWindowWithCatalog(IFilter activeFilter)
        {
            if (SelectedCatalog != null)
            {
                openNewWindowWithCatalog?.Invoke(SelectedCatalog.Id, activeFilter);
            }
        }

        protected override void SaveCatalog(CardIndexCatalog catalog)
        {
            catalogRepository.Save(catalog);
        }

        protected override void DeleteCatalogFromRepository(int catalogId)
        {
            catalogRepository.Delete(catalogId);
        }
    }
}

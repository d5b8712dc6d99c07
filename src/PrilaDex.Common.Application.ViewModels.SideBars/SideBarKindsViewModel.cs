/*
 * Shows the kinds of a card index's rows in a side bar and lets rows be given a kind. The abstract
 * base lets the view work with kinds by id alone. The generic class backs it with a kind
 * repository and with delegates handed in for permissions and for opening the add and edit views.
 * After either view is opened, the list is read again from the repository. Kind assignment runs
 * off the calling thread as a task.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Prism.Commands;
using PrilaDex.App.Interfaces.Lists;
using PrilaDex.Common.Interfaces;

namespace PrilaDex.Common.Application.ViewModels.SideBars
{
    /// <summary>
    /// The side bar of the kinds of a card index's rows: rows dragged onto a kind get that kind,
    /// and a kind is added or edited in the views that the card index's module opens.
    /// </summary>
    public abstract class SideBarKindsViewModel : SideBarViewModel
    {
        /// <summary>Opens the selected kind for editing.</summary>
        public abstract void EditKind();

        public abstract bool CheckCanSetKinds(ICardIndexQueryFilter filter, int kindId);

        public abstract bool CheckCanSetKinds(int[] ids, int kindId);

        /// <summary>Gives the rows that the filter selects the kind.</summary>
        public abstract Task SetKindsAsync(ICardIndexQueryFilter filter, int kindId);

        /// <summary>Gives the rows the kind.</summary>
        public abstract Task SetKindsAsync(int[] ids, int kindId);
    }

    /// <summary>The kinds side bar over the kinds of type TKind.</summary>
    public class SideBarKindsViewModel<TKind> : SideBarKindsViewModel where TKind : ICartIndexKind
    {
        private readonly ICardIndexKindRepository<TKind> kindRepository;
        private readonly Func<bool> checkCanSaveKinds;
        private readonly Action openNewKindView;
        private readonly Action<int> openEditKindView;
        private readonly Func<bool> checkCanSetKinds;
        private TKind selectedKind;

        public SideBarKindsViewModel(ICardIndexKindRepository<TKind> kindRepository, Func<bool> checkCanSaveKinds,
            Action openNewKindView, Action<int> openEditKindView, Func<bool> checkCanSetKinds)
        {
            this.kindRepository = kindRepository;
            this.checkCanSaveKinds = checkCanSaveKinds;
            this.openNewKindView = openNewKindView;
            this.openEditKindView = openEditKindView;
            this.checkCanSetKinds = checkCanSetKinds;

            // The add button is enabled only while the checkCanSaveKinds delegate returns true,
            // checked each time the command's CanExecute is asked.
            Commands.Add(new SideBarCommand(new DelegateCommand(AddKind, () => this.checkCanSaveKinds()), "AddIcon2"));
            LoadKinds();
        }

        public ObservableCollection<TKind> Kinds { get; } = new ObservableCollection<TKind>();

        public TKind SelectedKind
        {
            get { return selectedKind; }
            set
            {
                selectedKind = value;
                OnPropertyChanged();
            }
        }

        public override void EditKind()
        {
            if (SelectedKind == null)
            {
                return;
            }

            // The id is kept because LoadKinds rebuilds Kinds below. The selection is then found
            // again by id in the reloaded list. If no kind has that id any more, it becomes
            // default(TKind).
            var id = SelectedKind.Id;
            openEditKindView(id);
            LoadKinds();
            SelectedKind = Kinds.FirstOrDefault(k => k.Id == id);
        }

        /// <summary>
        /// Both overloads ignore the filter, the ids and the kind id, and answer only with the
        /// checkCanSetKinds delegate.
        /// </summary>
        public override bool CheckCanSetKinds(ICardIndexQueryFilter filter, int kindId)
        {
            return checkCanSetKinds();
        }

        public override bool CheckCanSetKinds(int[] ids, int kindId)
        {
            return checkCanSetKinds();
        }

        public override Task SetKindsAsync(ICardIndexQueryFilter filter, int kindId)
        {
            // Runs the repository update on a thread-pool thread. Its exceptions surface when the
            // returned task is awaited.
            return Task.Run(() => kindRepository.SetKinds(filter, kindId));
        }

        public override Task SetKindsAsync(int[] ids, int kindId)
        {
            return Task.Run(() => kindRepository.SetKinds(ids, kindId));
        }

        private void AddKind()
        {
            // The list is reloaded after the view returns, so a kind saved there shows in the side
            // bar.
            openNewKindView();
            LoadKinds();
        }

        private void LoadKinds()
        {
            // Clearing first makes each reload replace the whole list with what GetAll returns
            // now.
            Kinds.Clear();
            foreach (var kind in kindRepository.GetAll())
            {
                Kinds.Add(kind);
            }
        }
    }
}

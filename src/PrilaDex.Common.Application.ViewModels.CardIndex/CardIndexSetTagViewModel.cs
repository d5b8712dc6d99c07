using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using PrilaDex.Common.Interfaces.CardIndex;
using PrilaDex.Common.Wpf.Commands;
using PrilaDex.Common.Wpf.ViewModel;

namespace PrilaDex.Common.Application.ViewModels.CardIndex
{
    /// <summary>
    /// The dialog that sets one tag on the rows selected in a card index; DialogResult tells the view
    /// to close (true: the tag was set).
    /// </summary>
    public class CardIndexSetTagViewModel : ViewModelBase
    {
        private bool? dialogResult;

        public bool? DialogResult
        {
            get => dialogResult;
            protected set
            {
                dialogResult = value;
                OnPropertyChanged();
            }
        }
    }

    /// <summary>The tag dialog of the card index whose rows are <typeparamref name="T"/>.</summary>
    public class CardIndexSetTagViewModel<T> : CardIndexSetTagViewModel
    {
        private readonly ICardIndexTagProvider<T> tagProvider;
        private ICardIndexGrid grid;

        public CardIndexSetTagViewModel(ICardIndexTagProvider<T> tagProvider)
        {
            this.tagProvider = tagProvider;
            SetTagCommand = new RelayCommand(_ => SetTag(), _ => SelectedTag != null);
            CancelCommand = new RelayCommand(_ => DialogResult = false);
        }

        /// <summary>The table whose rows are tagged.</summary>
        public string TableName { get; private set; }

        public List<CardIndexTag> Tags { get; private set; } = new List<CardIndexTag>();

        public CardIndexTag SelectedTag { get; set; }

        public ICommand SetTagCommand { get; }

        public ICommand CancelCommand { get; }

        public void Init(ICardIndexGrid listViewModel, string tableName)
        {
            grid = listViewModel;
            TableName = tableName;
            Tags = tagProvider.Tags?.ToList() ?? new List<CardIndexTag>();
            OnPropertyChanged(nameof(Tags));
        }

        /// <summary>Sets the chosen tag on each selected row, then closes the dialog.</summary>
        private void SetTag()
        {
            var tagName = SelectedTag?.Name;
            grid?.UseSelectedRowsId((IEnumerable<int> ids) =>
            {
                foreach (var id in ids)
                {
                    tagProvider.SetTag(id, tagName);
                }
            });
            DialogResult = true;
        }
    }
}

/*
 * A modal dialog edits a grid's filter with a filter editor bound to that grid's filtering
 * context. InitializeView must run before the editor raises events or any button is used, because
 * it sets the grid, services and view model those handlers read. A valid filter is written into
 * the view model's FilterString, and the PropertyChanged handler copies it back onto the grid and
 * the editor. Save applies and validates first, then passes the filter text to the view model's
 * save command.
 */
using DevExpress.Xpf.Core.FilteringUI;
using DevExpress.Xpf.Grid;
using PrilaDex.Common.Application.ViewModels.CardIndex;
using PrilaDex.Common.Controls.Helpers;
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Interfaces.CardIndex;
using PrilaDex.Products.ApplicationLayer.ViewModels;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace PrilaDex.Common.Controls.Views.CardIndex
{
    /// <summary>
    /// Interaction logic for CardIndexFilterView.xaml
    /// </summary>
    public partial class CardIndexFilterView : UserControl
    {
        private BaseGridControl gridControl;
        private ICardIndexLastViewedItemsRepository lastViewedItemsRepository;
        private IShowMessage showMessageService;

        private CardIndexFilterViewModel viewModel;

        public CardIndexFilterView()
        {
            // Subscribed before InitializeComponent so the handler is in place before the control
            // is loaded into its window.
            Loaded += OnLoaded;
            InitializeComponent();
        }

        /// <summary>
        /// Zamknięcie modalnego okna widoku podając rezultat
        /// </summary>
        /// <param name="result"></param>
        public void CloseWindow(bool result)
        {
            // Assigning DialogResult closes a window shown with ShowDialog, handing it true or
            // false.
            Window.GetWindow(this).DialogResult = result;
        }

        public void InitializeView<T>(CardIndexFilterViewModel<T> viewModel,
            DependencyObject control,
            IShowMessage showMessageService,
            ICardIndexLastViewedItemsRepository lastViewedItemsRepository)
        {
            // The cast throws if the given control is not a BaseGridControl.
            gridControl = (BaseGridControl)control;
            this.showMessageService = showMessageService;
            this.lastViewedItemsRepository = lastViewedItemsRepository;
            filterEditor.Context = gridControl.FilteringContext;

            DataContext = viewModel;
            this.viewModel = viewModel;

            // Gives the view model callbacks so its own logic can apply the filter or close the
            // dialog through this view.
            viewModel.ApplyFilter = ApplyFilter;
            viewModel.CloseDialog = CloseWindow;
            viewModel.PropertyChanged += ViewModel_PropretyChanged;
        }

        private void ApplyFilter()
        {
            TryToApplyFilter();
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            CloseWindow(false);
        }

        private void FilterEditor_QueryOperators(object sender, FilterEditorQueryOperatorsEventArgs e)
        {
            if(e.Operators.Any(x=> x.OperatorType == FilterEditorOperatorType.DateBetween))
            {
                // Date operator lists are regrouped by the helper only when they include a
                // date-between operator.
                e.Operators = DateFilterHelper.ManageDateFiltersGroups(e.Operators);
            }
            if (lastViewedItemsRepository.HasLastViewedItems() && e.FieldName == "Id")
            {
                e.Operators.Add(LastViewedItemsFilterHelper.GetLastContactOperator(
                    lastViewedItemsRepository,
                    (gridControl.DataContext as CardIndexViewModel)?.HeaderInfo));
            }
        }

        private void OnLoaded(object? sender, RoutedEventArgs routedEventArgs)
        {
            Window wnd = Window.GetWindow(this);
            wnd.MinHeight = 500;
            wnd.MinWidth = 600;
        }

        private void SaveButton_Click(object sender, RoutedEventArgs e)
        {
            if(TryToApplyFilter())
            {
                viewModel.SaveCommand.Execute(filterEditor.Filter?.ToString());
            }
        }

        private bool TryToApplyFilter()
        {
            // Commits the editor's pending edits into its Filter before that filter is checked.
            filterEditor.ApplyFilter();

            if(CardIndexFilterViewModel.Verify(filterEditor.Filter))
            {
                // Setting this raises the grid update in the PropertyChanged handler below, if the
                // view model reports the change.
                viewModel.FilterString = filterEditor.Filter?.ToString();
                return true;
            }

            showMessageService.ShowError("Definicja filtra jest niepoprawna.\nWartości w warunkach nie mogą być puste.", this);

            return false;
        }

        private void ViewModel_PropretyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if(e.PropertyName == nameof(CardIndexFilterViewModel.FilterString))
            {
                // Parses the text back into criteria so the grid shows the same filter that was
                // saved to the view model.
                gridControl.FilterCriteria = DevExpress.Data.Filtering.CriteriaOperator.Parse(viewModel.FilterString);
                filterEditor.ApplyFilter();
            }
        }
    }
}

/*
 * Hosts a set-tag view model inside a dialog window. InitView must be called first: it initializes
 * the view model with the grid and table name, makes it the DataContext and listens for property
 * changes. When the view model's DialogResult changes, the value is copied to the hosting window,
 * which closes it when it was shown as a dialog.
 */
using PrilaDex.Common.Application.ViewModels.CardIndex;
using PrilaDex.Common.Application.ViewModels;
using PrilaDex.Common.Wpf.ViewModel;
using System.Windows;
using System.Windows.Controls;
using PrilaDex.App.Interfaces.Lists;

namespace PrilaDex.Common.Controls.Views.CardIndex
{
    /// <summary>
    /// Interaction logic for CardIndexSetTagView.xaml
    /// </summary>
    public partial class CardIndexSetTagView : UserControl
    {
        /// <summary>
        /// Kept through the non-generic type so the change handler can read DialogResult whatever
        /// the item type T is.
        /// </summary>
        CardIndexSetTagViewModel viewModel;


        public CardIndexSetTagView()
        {
            InitializeComponent();
        }

        public void InitView<T>(CardIndexSetTagViewModel<T> vm, ICardIndexGrid listViewModel, string tableName)
        {
            vm.Init(listViewModel, tableName);
            viewModel = vm;
            this.DataContext = vm;

            // Each InitView call adds another subscription; no unsubscription happens in this
            // view.
            viewModel.PropertyChanged += ProprtyChanged;
        }

        private void ProprtyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(viewModel.DialogResult))
            {
                // Assigning DialogResult on a window shown with ShowDialog closes that window with
                // this result.
                Window.GetWindow(this).DialogResult = viewModel.DialogResult;
            }
        }
    }
}

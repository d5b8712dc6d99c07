/*
 * Dialog content for saving a grid layout under a name. The constructor fills the given view model
 * with the parent model, the current layout and its name, then binds to it. On load the window
 * sizes to content and focus goes to the name box. Save, or Enter in that box, calls SaveLayout
 * and closes with true; Cancel closes with false.
 */
using System.Windows;

using PrilaDex.Common.Application.ViewModels.CardIndex;
using PrilaDex.Common.Application.ViewModels;
using System.Windows.Input;

namespace PrilaDex.Common.Controls.Views
{
	public partial class SaveGridLayoutSimpleView
	{

		private SaveGridLayoutSimpleViewModel _viewModel;

		#region CONSTRUCTOR

		/// <summary>
		/// The view must be hosted in a Window, since OnLoaded and CloseWindow call
		/// Window.GetWindow.
		/// </summary>
		public SaveGridLayoutSimpleView(SaveGridLayoutSimpleViewModel viewModel, LayoutManagerViewModel parentViewModel,string currentLayoutName, string currentLayout)
		{
			this.InitializeComponent();
			this.Loaded += OnLoaded;

			_viewModel = viewModel;
			_viewModel.ParentViewModel = parentViewModel;
			_viewModel.GridLayout = currentLayout;
			_viewModel.GridLayoutName = currentLayoutName;

			this.DataContext = viewModel;
		}

		#endregion

		#region PUBLIC METHODS

		/// <summary>
		/// Reaguje na zdarzenie ladowania okna.
		/// </summary>
		/// <param name="sender">Obiekt wywolujacy.</param>
		/// <param name="routedEventArgs">Parametry zdarzenia.</param>
		private void OnLoaded(object sender, System.Windows.RoutedEventArgs routedEventArgs)
		{
			Window window = Window.GetWindow(this);
			window.SizeToContent = SizeToContent.WidthAndHeight;

			tbName.Focus();
		}
		
		#endregion

		#region PRIVATE METHODS

		private void CancelButton_Click(object sender, RoutedEventArgs e)
		{
			this.CloseWindow(false);
		}

		private void SaveButton_Click(object sender, RoutedEventArgs e)
		{
			// SaveLayout returns nothing, so the dialog closes with true unless it throws.
			_viewModel.SaveLayout();
			this.CloseWindow(true);
		}

		/// <summary>
		/// Zamyka okno.
		/// </summary>
		/// <param name="result">Wynik dialogu.</param>
		public void CloseWindow(bool result)
		{
			Window window = Window.GetWindow(this);
			// For a window shown with ShowDialog, setting DialogResult closes it and returns this
			// value.
			window.DialogResult = result;
		}
		#endregion

		#region EVENTS

		private void tbName_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.Key == Key.Return)
			{
				// Focus leaves tbName before saving; with WPF's default LostFocus update for
				// TextBox.Text, this pushes typed text to such a binding.
				SaveButton.Focus();
				// Both arguments are unused by the handler, so null is passed.
				SaveButton_Click(this, null);
			}
		}

		#endregion
	}
}

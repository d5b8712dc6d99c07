/*
 * Dialog content bound to a SaveGridLayoutViewModel. On load the host window sizes itself to the
 * content. Cancel closes the dialog with false, and the public CloseWindow lets other code close
 * it with any result.
 */
using System.Windows;

using PrilaDex.Handel.ApplicationLayer.ViewModels;

namespace PrilaDex.Common.Controls.Views
{
    public partial class SaveGridLayoutView
    {
        /// <summary>
        /// Kept alongside DataContext.
        /// </summary>
        private SaveGridLayoutViewModel viewModel;

        #region CONSTRUCTOR

        public SaveGridLayoutView(SaveGridLayoutViewModel viewModel)
        {
            InitializeComponent();
            // Window sizing waits for Loaded because Window.GetWindow needs the control placed in
            // its window.
            Loaded += OnLoaded;
            this.viewModel = viewModel;
            DataContext = viewModel;
        }

        #endregion

        #region PUBLIC METHODS

        /// <summary>
        /// Reaguje na zdarzenie ladowania okna.
        /// </summary>
        /// <param name="sender">Obiekt wywolujacy.</param>
        /// <param name="routedEventArgs">Parametry zdarzenia.</param>
        private void OnLoaded(object sender, RoutedEventArgs routedEventArgs)
        {
            Window window = Window.GetWindow(this);
            window.SizeToContent = SizeToContent.WidthAndHeight;
        }
        
        #endregion

        #region PRIVATE METHODS

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            CloseWindow(false);
        }

        /// <summary>
        /// Zamyka okno.
        /// </summary>
        /// <param name="result">Wynik dialogu.</param>
        public void CloseWindow(bool result)
        {
            Window window = Window.GetWindow(this);
            // For a window shown with ShowDialog, setting DialogResult closes it.
            window.DialogResult = result;
        }
        
        #endregion
    }
}

/*
 * Shows the company list used to switch companies, bound to a ChangeCompanyViewModel whose events
 * close the window, adjust a column and change the search panel mode. The window size it requests
 * comes from user settings, which the SizeChanged handler keeps updated in units divided by the
 * DPI scale and saves. On load the control moves keyboard focus forward and hands itself to the
 * view model before calling UserControlLoaded.
 */
using PrilaDex.Administration.Interfaces;
using PrilaDex.App.Interfaces;
using PrilaDex.Common.Controls;
using PrilaDex.Common.Tools;
using PrilaDex.Common.Wpf.Helpers;
using PrilaDex.Company.ApplicationLayer;
using PrilaDex.Company.ApplicationLayer.ViewModel;
using PrilaDex.Company.ViewLayer.Properties;
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace PrilaDex.Company.ViewLayer.Controls
{
    /// <summary>
    /// Interaction logic for ChangeCompanyList.xaml
    /// </summary>
    public partial class ChangeCompanyList : UserControl, IHasControlParams, ICustomZoomAreas
    {
        /// <summary>
        /// Fallback size that ControlParams uses when no usable size has been saved.
        /// </summary>
        private const int DEFAULT_WINDOW_WIDTH = 750;
        private const int DEFAULT_WINDOW_HEIGHT = 550;
        /// <summary>
        /// What difference makes a difference :-)
        /// </summary>
        private const int NOT_IMPORTANT_DIFFRENCE = 2;

        /// <summary>
        /// The saved size is used only if both values are non-zero and not NaN, so a half-valid
        /// saved size falls back to 750 by 550 as a whole.
        /// </summary>
        public ControlParams ControlParams
        {
            get
            {
                // return zapisane parametry, jeżeli są...
                if (!Double.IsNaN(Settings.Default.ChangeCompanyListWindowWidth)
                    && !Double.IsNaN(Settings.Default.ChangeCompanyListWindowHeight)
                    && Settings.Default.ChangeCompanyListWindowWidth != 0
                    && Settings.Default.ChangeCompanyListWindowHeight != 0)
                {
                    return new ControlParams(String.Empty, new System.Windows.Size(Settings.Default.ChangeCompanyListWindowWidth, Settings.Default.ChangeCompanyListWindowHeight));
                }
                // ... lub zwróć domyslne wartości
                return new ControlParams(String.Empty, new System.Windows.Size(DEFAULT_WINDOW_WIDTH, DEFAULT_WINDOW_HEIGHT));
            }
        }

        public ChangeCompanyList()
        {
            InitializeComponent();

            this.Loaded += (sender, e) =>
            {
                this.MoveFocus(new System.Windows.Input.TraversalRequest(System.Windows.Input.FocusNavigationDirection.Next));
            };
        }

        public ChangeCompanyList(ChangeCompanyViewModel viewModel)
            : this()
        {
            // With a null view model the control has no DataContext and no subscriptions, and the
            // Loaded handler below then does nothing.
            if (viewModel != null)
            {
                viewModel.CloseWindow += CloseWindow;
                this.DataContext = viewModel;
                viewModel.CompanyList.CollectionChanged += CompanyList_CollectionChanged;
                viewModel.LayoutChanged += SetConnectedWithSystemsColumnVisiblity;
            }
        }

        private void SetConnectedWithSystemsColumnVisiblity(object sender, EventArgs e)
        {
            var columnToChange = CompanyGrid.Columns["RowData.Row.ConnectedWithSystems"];
            // The new visibility is ANDed with the current one, so this can hide the column but
            // cannot make it visible again once hidden.
            columnToChange.Visible = columnToChange.Visible && (DataContext as ChangeCompanyViewModel).ConnectedWithSystemsColumnVisible;

        }

        private void CompanyList_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // With more than ten companies the search panel mode is set to Never; with ten or
            // fewer it returns to Default and the panel is hidden.
            if ((sender as ObservableCollection<ICompanyInfo>).Count > 10)
            {
                CompanyGridView.ShowSearchPanelMode = DevExpress.Xpf.Grid.ShowSearchPanelMode.Never;
                CompanyGridView.ShowSearchPanel(false);
            }
            else
            {
                CompanyGridView.ShowSearchPanelMode = DevExpress.Xpf.Grid.ShowSearchPanelMode.Default;
                CompanyGridView.HideSearchPanel();
            }
        }

        private void CloseWindow(bool? dialogResult)
        {
            var win = Window.GetWindow(this);

            if (win != null)
            {
                // Setting DialogResult closes a window opened with ShowDialog; if the control is
                // not yet inside a window, nothing happens.
                win.DialogResult = dialogResult;
            }
        }

        /// <summary>
        /// Change parametern size in application settings
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ChangeCompanyListView_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (!Double.IsNaN(e.NewSize.Width) && !Double.IsNaN(e.NewSize.Height)
                && e.NewSize.Width != 0 && e.NewSize.Height != 0)
            {

                // Sizes are stored divided by the system DPI scale; for example, a width of 1000
                // at a scale of 1.25 is saved as 800.
                double scaleFactor = WindowHelper.GetSystemScaleDpi();

                int width = (int)(e.NewSize.Width / scaleFactor);

                // A dimension is overwritten only when CommonMath.GetPercentageDifference reports
                // more than NOT_IMPORTANT_DIFFRENCE against the saved value, so small resize
                // jitter leaves the setting alone.
                if (CommonMath.GetPercentageDifference(Settings.Default.ChangeCompanyListWindowWidth, width) > NOT_IMPORTANT_DIFFRENCE)
                {
                    Settings.Default.ChangeCompanyListWindowWidth = width;
                }

                int height = (int)(e.NewSize.Height / scaleFactor);

                if (CommonMath.GetPercentageDifference(Settings.Default.ChangeCompanyListWindowHeight, height) > NOT_IMPORTANT_DIFFRENCE)
                {
                    Settings.Default.ChangeCompanyListWindowHeight = height;
                }

                // Save runs on every qualifying size change, even when neither dimension was
                // updated.
                Settings.Default.Save();
            }
        }

        private void ChangeCompanyListView_Loaded(object sender, RoutedEventArgs e)
        {
            // Control is assigned before UserControlLoaded is called, so the view model already
            // holds this control during that call.
            if (this.DataContext != null)
            {
                (this.DataContext as ChangeCompanyViewModel).Control = this;
                (this.DataContext as ChangeCompanyViewModel).UserControlLoaded();
            }
        }
    }
}

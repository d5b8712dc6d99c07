/*
 * Code-behind for a company list control. It wires its view model's events to the DevExpress grid
 * and to the hosting window. The model's close request becomes the window's dialog result. Changes
 * to the company collection switch the grid's filter row and search panel. Changes to the
 * selection move the grid's current item. The window size is read from application settings
 * through ControlParams and saved back on resize, so the next opening reuses the last size. On
 * load, the control gives itself to the view model before calling UserControlLoaded.
 */
using DevExpress.Xpf.Grid;
using PrilaDex.Administration.ApplicationLayer.ViewModels;
using PrilaDex.Administration.Interfaces;
using PrilaDex.App.Interfaces;
using PrilaDex.Common.Controls;
using PrilaDex.Common.Tools;
using PrilaDex.Common.Wpf.Helpers;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace PrilaDex.Administration.ViewLayer.Controls.CompanyList
{
    /// <summary>
    /// Interaction logic for CompanyList.xaml
    /// </summary>
    public partial class CompanyList : UserControl, IHasControlParams, ICustomZoomAreas
    {
        #region Private Constants

        /// <summary>
        /// Fallback window size, used when the stored width or height is NaN or zero.
        /// </summary>
        private const int DEFAULT_WINDOW_WIDTH = 750;
        private const int DEFAULT_WINDOW_HEIGHT = 550;
        /// <summary>
        /// Percentage threshold: a resize is written to settings only when it differs from the
        /// stored value by more than 2 percent.
        /// </summary>
        private const int NOT_IMPORTANT_DIFFRENCE = 2;

        #endregion Private Constants

        #region Public Constructors

        public CompanyList()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// With a null model, no DataContext is set and no handlers are attached, so the Loaded
        /// handler does nothing.
        /// </summary>
        public CompanyList(CompanyListViewModel model) : this()
        {
            if (model != null)
            {
                model.CloseWindow += new Action<bool?>(CloseWindow);
                this.DataContext = model;
                model.CompanyList.CollectionChanged += CompanyList_CollectionChanged;
                model.SelectedCompanies.CollectionChanged += SelectedCompanies_CollectionChanged;
                model.LayoutChanged += SetConnectedWithSystemsColumnVisiblity;
            }
        }

        #endregion Public Constructors

        #region Public Properties

        public ControlParams ControlParams
        {
            get
            {
                // Both stored dimensions must be usable; if either is NaN or 0, the default 750 by
                // 550 is returned instead.
                if ((!double.IsNaN(Properties.Settings.Default.CompanyListWindowWidth)) &&
                    (!double.IsNaN(Properties.Settings.Default.CompanyListWindowHeight)) &&
                    (Properties.Settings.Default.CompanyListWindowWidth != 0) &&
                    (Properties.Settings.Default.CompanyListWindowHeight != 0))
                {
                    return new ControlParams(string.Empty,
                        new Size(Properties.Settings.Default.CompanyListWindowWidth,
                        Properties.Settings.Default.CompanyListWindowHeight));
                }
                return new ControlParams(string.Empty, new Size(DEFAULT_WINDOW_WIDTH, DEFAULT_WINDOW_HEIGHT));
            }
        }

        #endregion Public Properties

        #region Private Methods

        /// <summary>
        /// Set Connected With Systems column visibility.
        /// </summary>
        /// <param name="sender">Object sender.</param>
        /// <param name="e">Event EventArgs.</param>
        private void SetConnectedWithSystemsColumnVisiblity(object sender, EventArgs e)
        {
            var column = CompanyGrid.Columns["RowData.Row.ConnectedWithSystems"];
            // The result is ANDed with the current visibility, so this handler can hide the column
            // but never show it again. For example, if the model flag is false once, the column
            // stays hidden even after the flag turns true.
            column.Visible = column.Visible & (DataContext as CompanyListViewModel).ConnectedWithSystemsColumnVisible;
        }

        /// <summary>
        /// Fires when Selected Company collection is changed.
        /// </summary>
        /// <param name="sender">Objec sender</param>
        /// <param name="e">Event arguemnts</param>
        private void SelectedCompanies_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Only additions move the current item. Removals and resets leave it where it is.
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                // When several items arrive in one notification, only the first becomes current.
                CompanyGrid.CurrentItem = e.NewItems[0];
            }
        }

        /// <summary>
        /// method ivoked when companies collection is changed.
        /// </summary>
        private void CompanyList_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            var companyCollection = sender as ObservableCollection<ICompanyInfo>;

            var itemsCount = (sender as ObservableCollection<ICompanyInfo>).Count;
            // The filter row is switched on once the list holds two or more companies. Nothing
            // here switches it off, so it stays visible if the list later shrinks.
            if (itemsCount > 1)
            {
                CompanyGridView.ShowAutoFilterRow = true;
            }
            // The search panel is shown from 11 companies up. With 10 or fewer, its mode is set to
            // Never and it is hidden.
            if (companyCollection.Count > 10)
            {
                CompanyGridView.ShowSearchPanelMode = ShowSearchPanelMode.Always;
                CompanyGridView.ShowSearchPanel(false);
            }
            else
            {
                CompanyGridView.ShowSearchPanelMode = ShowSearchPanelMode.Never;
                CompanyGridView.HideSearchPanel();
            }
        }

        /// <summary>
        /// Closes window after model request.
        /// </summary>
        /// <param name="dialogResult">True or false if open company was sucessfull o not.</param>
        private void CloseWindow(bool? dialogResult)
        {
            // GetWindow returns null when the control is not hosted in a window, and the request
            // is then ignored. Setting DialogResult closes a window opened with ShowDialog.
            var window = Window.GetWindow(this);
            if (window != null)
            {
                window.DialogResult = dialogResult;
            }
        }

        /// <summary>
        /// Sets visibility of the window in which this control is placed.
        /// </summary>
        /// <param name="visibility">Visibility value.</param>
        private void SetWindowVisibility(Visibility visibility)
        {
            // Does nothing when the control has no hosting window.
            var window = Window.GetWindow(this);
            if (window != null)
            {
                window.Visibility = visibility;
            }
        }

        /// <summary>
        /// Changes enums displayed names in filters popup.
        /// </summary>
        private void CompanyGridView_ShowFilterPopup(object sender, FilterPopupEventArgs e)
        {
            // Only the Status column's filter popup is rewritten.
            if (e.Column.FieldName == "Status")
            {
                // Maps each CompanyStatus name to its description, so a filter item that shows a
                // status name gets the description text instead.
                var enumDescriptions = Enum.GetValues(typeof(CompanyStatus)).
                  Cast<CompanyStatus>().
                  ToDictionary(x => x.ToString(), y => y.GetDescription());

                var test = e.ComboBoxEdit.ItemsSource as List<object>;
                if (test != null)
                {
                    foreach (var item in test)
                    {
                        var customcboxitem = item as CustomComboBoxItem;
                        // Items that are not CustomComboBoxItem, or whose text is not a status
                        // name, keep their display value.
                        if (customcboxitem != null && enumDescriptions.ContainsKey(customcboxitem.DisplayValue.ToString()))
                        {
                            customcboxitem.DisplayValue = enumDescriptions[customcboxitem.DisplayValue.ToString()];
                        }
                    }
                }
            }
        }

        private void CompanyListView_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // NaN or zero sizes are skipped, so the stored values (or the defaults) stay in place.
            if (!double.IsNaN(e.NewSize.Width) && !double.IsNaN(e.NewSize.Height) && e.NewSize.Width != 0 && e.NewSize.Height != 0)
            {
                var dpi = WindowHelper.GetSystemScaleDpi();
                // The new size is divided by the system scale factor from WindowHelper and
                // truncated to an int. For example, a width of 1500 with a factor of 1.5 gives
                // 1000.
                var windowCurrentWidth = (int)(e.NewSize.Width / dpi);
                if (CommonMath.GetPercentageDifference(Properties.Settings.Default.CompanyListWindowWidth, windowCurrentWidth) > NOT_IMPORTANT_DIFFRENCE)
                {
                    Properties.Settings.Default.CompanyListWindowWidth = windowCurrentWidth;
                }

                var windowCurrentHeight = (int)(e.NewSize.Height / dpi);
                if (CommonMath.GetPercentageDifference(Properties.Settings.Default.CompanyListWindowHeight, windowCurrentHeight) > NOT_IMPORTANT_DIFFRENCE)
                {
                    Properties.Settings.Default.CompanyListWindowHeight = windowCurrentHeight;
                }
                // Settings are saved on every valid resize, even when neither dimension passed the
                // threshold.
                Properties.Settings.Default.Save();
            }
        }

        private void CompanyListView_Loaded(object sender, RoutedEventArgs e)
        {
            // The view model receives the control before UserControlLoaded runs, so that call can
            // already use it.
            if (DataContext != null)
            {
                (DataContext as CompanyListViewModel).Control = this;
                (DataContext as CompanyListViewModel).UserControlLoaded();
            }
        }

        #endregion Private Methods
    }
}

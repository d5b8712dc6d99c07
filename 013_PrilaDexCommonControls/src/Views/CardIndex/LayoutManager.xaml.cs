/*
 * Lets the user save, choose and remove named column layouts for a grid, working through a
 * LayoutManagerViewModel taken from DataContext. Setting GridControlToApplyLayout runs Initialize,
 * which waits until the grid is bound or loaded and then hands the view model three delegates:
 * capture the serialized layout, compare layouts and restore one, before asking it to load layouts
 * for LayoutTypeName. Each restore records a fingerprint of the visible columns. ClosingFrame
 * compares the current fingerprint against it, asks the view model to persist the layout when they
 * differ, then detaches the delegates and drops its references.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.IO;
using PrilaDex.Common.Application.ViewModels;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Editors;
using PrilaDex.Common.Controls.Helpers;
using PrilaDex.App.Interfaces;
using System.Windows.Controls.Primitives;
using PrilaDex.Common.Controls.Controls.DXPopup;
using PrilaDex.Common.Application.ViewModels.CardIndex;

namespace PrilaDex.Common.Controls.Views.CardIndex
{
    /// <summary>
    /// Interaction logic for LayoutManager.xaml
    /// </summary>
    public partial class LayoutManager : UserControl, IClosingFrame
    {
        /// <summary>
        /// Every change of this grid reference runs the callback, including the null assignment in
        /// ClosingFrame.
        /// </summary>
        public static readonly DependencyProperty GridControlToApplyLayoutProperty = DependencyProperty.Register("GridControlToApplyLayout", typeof(GridControl), typeof(LayoutManager), new PropertyMetadata(null, new PropertyChangedCallback(GridControlToApplyLayoutPropertyChangedCallback)));
        public static readonly DependencyProperty ApplicationNameProperty = DependencyProperty.Register(nameof(ApplicationName), typeof(string), typeof(LayoutManager));
        public static readonly DependencyProperty LayoutTypeNameProperty = DependencyProperty.Register(nameof(LayoutTypeName), typeof(string), typeof(LayoutManager));

        private LayoutManagerViewModel _viewModel;
        private SaveGridLayoutSimpleViewModel _saveGridLayoutViewModel;

        public LayoutManager()
        {
            InitializeComponent();
        }

        public GridControl GridControlToApplyLayout
        {
            get { return (GridControl)GetValue(GridControlToApplyLayoutProperty); }
            set { SetValue(GridControlToApplyLayoutProperty, value); }
        }

        public string ApplicationName
        {
            get { return (string)GetValue(ApplicationNameProperty); }
            set { SetValue(ApplicationNameProperty, value); }
        }

        public string LayoutTypeName
        {
            // The stored value gets a prefix: "Orders" is returned as "Layout_Orders", and an
            // unset value gives "Layout_".
            get { return "Layout_" + (string)GetValue(LayoutTypeNameProperty); }
            set { SetValue(LayoutTypeNameProperty, value); }
        }

        /// <summary>
        /// A comparison fingerprint of visible columns, not the full serialized layout.
        /// </summary>
        public string CurrentLayout => GetCurrentGridLayoutForComparsion();

        #region Initialization

        /// <summary>
        /// DataContext is read here, so it must already hold a LayoutManagerViewModel when the grid
        /// property is set; with a null grid nothing happens.
        /// </summary>
        public void Initialize()
        {
            if (GridControlToApplyLayout != null)
            {
                SetViewModel(new SaveGridLayoutSimpleViewModel());

                BaseGridControl baseGridControl = GridControlToApplyLayout as BaseGridControl;
                // A BaseGridControl signals readiness through AfterGridControlBinding; any other
                // grid falls back to its Loaded event.
                if (baseGridControl != null)
                {
                    baseGridControl.AfterGridControlBinding += GridControlToApplyLayout_AfterGridControlBinding;
                }
                else
                {
                    GridControlToApplyLayout.Loaded += GridControlToApplyLayout_Loaded;
                }
            }
        }

        private void GridControlToApplyLayout_AfterGridControlBinding()
        {
            BaseGridControl baseGridControl = GridControlToApplyLayout as BaseGridControl;
            if (baseGridControl != null)
            {
                // Unsubscribing before initializing keeps the view model from being initialized
                // again by later bindings.
                baseGridControl.AfterGridControlBinding -= GridControlToApplyLayout_AfterGridControlBinding;
                InitializeViewModel();
            }
        }

        private void GridControlToApplyLayout_Loaded(object sender, EventArgs e)
        {
            if (GridControlToApplyLayout != null)
            {
                GridControlToApplyLayout.Loaded -= GridControlToApplyLayout_Loaded;
                InitializeViewModel();
            }
        }

        /// <summary>
        /// True while no layout has been restored (RestoredLayout null); otherwise the restored
        /// fingerprint must match the current one.
        /// </summary>
        public bool DoesLayoutAreEqual() => _viewModel.RestoredLayout == null || string.Equals(_viewModel.RestoredLayout, CurrentLayout);

        static void GridControlToApplyLayoutPropertyChangedCallback(DependencyObject layoutManager, DependencyPropertyChangedEventArgs e)
        {
            if (layoutManager != null)
            {
                // An ancestor CardIndexGridControl takes priority; the new value is used only when
                // it is not itself a CardIndexGridControl. Example: a manager outside any
                // CardIndexGridControl that is assigned a CardIndexGridControl finds no ancestor,
                // skips the fallback and is hidden.
                GridControl gridControlToApplyLayout = VisualTreeHelpers.FindAncestor<CardIndexGridControl>(layoutManager);
                if (gridControlToApplyLayout == null && !(e.NewValue is CardIndexGridControl))
                {
                    gridControlToApplyLayout = e.NewValue as GridControl;
                }
                if (gridControlToApplyLayout == null) //No view to apply layout
                {
                    // Initialize still runs afterwards; only the visibility depends on this
                    // result.
                    ReflectionHelper.SetPropertyValue(layoutManager, nameof(Visibility), Visibility.Hidden);
                }

                ((LayoutManager)layoutManager).Initialize();
            }
        }

        private void LayoutSelector_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            // Queued on the dispatcher so the selection is cleared after the editor finishes its
            // own handling of the new value, leaving the text unselected.
            Dispatcher.BeginInvoke(new Action(() =>
            {
                LayoutSelector.SelectionLength = 0;
            }));
        }
        #endregion Initialization

        #region Layout functions
        private void RestoreGridLayout(string layout)
        {
            Dispatcher.InvokeAsync(() =>
            {
                using (var stream = ConvertStringToStream(layout))
                {
                    GridControlToApplyLayout.RestoreLayoutFromStream(stream);
                    // The fingerprint is read from the grid after the restore, so later
                    // comparisons start from the grid's actual state rather than the stored
                    // string.
                    _viewModel.RestoredLayout = GetCurrentGridLayoutForComparsion();
                }
            });
        }

        /// <summary>
        /// Full serialized layout as text, used for saving a layout and handed to the view model
        /// through a delegate.
        /// </summary>
        private string GetCurrentGridLayout()
        {
            string stringLayout;
            using (var stream = new MemoryStream())
            {
                GridControlToApplyLayout.SaveLayoutToStream(stream);
                stringLayout = ConvertStreamToString(stream);
            }
            return stringLayout;
        }

        private string GetCurrentGridLayoutForComparsion() // It's dirty, but Layout may change after stream restoration
        {
            StringBuilder sb = new StringBuilder();
            // With SelectionMode None every index is shifted by one: visible columns Name at 0 and
            // Date at 1 give "1Name2Date", otherwise "0Name1Date". Ordering by visible index makes
            // the string independent of the order of the Columns collection.
            int indexOffset = GridControlToApplyLayout.SelectionMode == MultiSelectMode.None ? 1 : 0;
            foreach (var c in GridControlToApplyLayout.Columns.OrderBy(x => x.ActualVisibleIndex))
            {
                // Only visibility, position and field name count, so widths, sorting or grouping
                // changes leave the fingerprint unchanged.
                if (((BaseColumn)c).Visible)
                {
                    sb.Append(((BaseColumn)c).ActualVisibleIndex + indexOffset);
                    sb.Append(c.FieldName);
                }
            }
            return sb.ToString();
        }
        #endregion Layout functions

        #region Buttons
        private void AddLayoutButton_OnClick(object sender, RoutedEventArgs e)
        {
            _saveGridLayoutViewModel.ModelInitialize();
            // The save view receives the existing non-null layout names, the currently selected
            // name as default and the full current layout.
            _saveGridLayoutViewModel.LayoutNames = _viewModel.GridLayouts.Where(l => l.SettingName != null).Select(l => l.SettingName).ToList();
            _saveGridLayoutViewModel.GridLayoutName = _viewModel.SelectedGridLayout;
            var saveGridLayoutView = new SaveGridLayoutSimpleView(_saveGridLayoutViewModel, _viewModel, _viewModel.SelectedGridLayout, GetCurrentGridLayout());
            _viewModel.AddGridLayoutQuestion(saveGridLayoutView);
        }
        private void RemoveLayoutButton_OnClick(object sender, RoutedEventArgs e)
        {
            _viewModel.RemoveGridLayoutRequest();
        }

        #endregion Buttons


        #region Additional functions

        void SetViewModel(SaveGridLayoutSimpleViewModel saveGridLayoutSimpleViewModel)
        {
            // A null DataContext leaves _viewModel null; a DataContext of another type makes this
            // cast throw.
            _viewModel = (LayoutManagerViewModel)DataContext;
            _saveGridLayoutViewModel = saveGridLayoutSimpleViewModel;
        }

        void InitializeViewModel()
        {
            // The delegates give the view model access to the grid without a reference to this
            // control, and they are assigned before InitializeGridControlLayouts runs.
            _viewModel.GetCurrentGridLayout = GetCurrentGridLayout;
            _viewModel.DoesLayoutsAreEqual = DoesLayoutAreEqual;
            _viewModel.RestoreGridLayout = RestoreGridLayout;
            _viewModel.InitializeGridControlLayouts(LayoutTypeName);
        }

        private string GetCurrentLayout()
        {
            StringBuilder sb = new StringBuilder();
            foreach (var c in GridControlToApplyLayout.Columns)
            {
                if (((BaseColumn)c).Visible)
                {
                    sb.Append(((BaseColumn)c).ActualVisibleIndex);
                    sb.Append(c.FieldName);
                }
            }
            return sb.ToString();
        }

        private string ConvertStreamToString(MemoryStream stream)
        {
            using (StreamReader reader = new StreamReader(stream))
            {
                // Writing leaves the position past the data; without the rewind ReadToEnd would
                // return an empty string.
                stream.Position = 0;
                var retStr = reader.ReadToEnd();
                return retStr;
            }
        }

        private MemoryStream ConvertStringToStream(string text)
        {
            // StreamReader reads UTF-8 by default, so text produced by ConvertStreamToString
            // round-trips through this method.
            return new MemoryStream(Encoding.UTF8.GetBytes(text));
        }
        #endregion Additional functions

        /// <summary>
        /// The order matters: the layout comparison needs both the view model and the grid, so it
        /// runs before the delegates, the view model and the grid are released.
        /// </summary>
        public void ClosingFrame()
        {
            BaseGridControl baseGridControl = GridControlToApplyLayout as BaseGridControl;
            if (baseGridControl != null)
            {
                baseGridControl.AfterGridControlBinding -= GridControlToApplyLayout_AfterGridControlBinding;
            }

            // A hidden manager, which had no grid to work with, never asks the view model to save.
            if (!DoesLayoutAreEqual() && Visibility != Visibility.Hidden)
            {
                _viewModel.UpdateLayoutOnClosing();
            }

            _viewModel.GetCurrentGridLayout = null;
            _viewModel.DoesLayoutsAreEqual = null;
            _viewModel.RestoreGridLayout = null;
            (_viewModel as IClosingFrame)?.ClosingFrame();
            _viewModel = null;
            // Clearing the grid runs the property callback once more; Initialize then does nothing
            // because the grid is null.
            GridControlToApplyLayout = null;
        }
    }


}

/*
 * Hosts a DevExpress FilterControl in a dialog window that is its own DataContext. OK and Apply
 * both check the control's current criteria against ActualQueryable through
 * FilterValidationHelper. If the check fails, they raise FilterValidationErrorOcurred and stop.
 * Otherwise they apply the filter, and OK also closes the window. Save closes the window and then
 * hands the criteria text to SaveFilterCommand; the Save button is shown only while that command
 * is set.
 */
using System;
using System.ComponentModel;
using System.Windows.Input;
using System.Linq;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors.Filtering;
using System.Windows;
using PrilaDex.Common.Controls.Helpers;
using System.Linq.Expressions;
using DevExpress.Mvvm.UI.Interactivity;
using DevExpress.Xpf.Grid;

namespace PrilaDex.Common.Controls
{
    /// <summary>
    /// Interaction logic for FilterWindow.xaml
    /// </summary>
    public partial class FilterWindow : DXWindow, INotifyPropertyChanged
    {
        public static DependencyProperty SaveFilterCommandProperty =
            DependencyProperty.Register(nameof(SaveFilterCommand),
                typeof(ICommand),
                typeof(FilterWindow));

        public event EventHandler FilterValidationErrorOcurred;
        private FilterControl filterControl;

        public FilterWindow(FilterControl filterControl)
        {
            InitializeComponent();

            this.filterControl = filterControl;

            // Binding to the window itself lets the XAML reach SaveButtonVisibility and the other
            // properties here directly.
            DataContext = this;
        }

        private void OnOkClick(object sender, RoutedEventArgs e)
        {
            // Validation uses the control passed to the constructor, which is a separate reference
            // from whatever the FilterControl property puts into the host.
            if (!FilterValidationHelper.Validate(this.ActualQueryable, filterControl.ActualFilterCriteria))
            {
                FilterValidationErrorOcurred?.Invoke(this, EventArgs.Empty);
                return;
            }

            filterControl.ApplyFilter();

            Close();
        }

        private void OnCancelClick(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void OnSaveClick(object sender, RoutedEventArgs e)
        {
            if (SaveFilterCommand != null)
            {
                // The criteria are turned into their string form, so the command receives text
                // rather than the criteria object.
                string filter = filterControl.ActualFilterCriteria.ToString();
                // The window is closed before the command runs, so anything the command opens
                // appears with the dialog already gone.
                this.Close();
                SaveFilterCommand.Execute(filter);
            }
        }

        public Visibility SaveButtonVisibility
        {
            get
            {
                if (this.SaveFilterCommand == null)
                {
                    return Visibility.Collapsed;
                }
                else
                {
                    return Visibility.Visible;
                }
            }
        }

        public IQueryable ActualQueryable { get; set; }

        public FilterControl FilterControl
        {
            get {
                // The "as" cast yields null when the host's content is not a FilterControl.
                return this.FilterControlHost.Content as FilterControl;
            }
            set {
                this.FilterControlHost.Content = value;
            }
        }

        private void OnApplyClick(object sender, RoutedEventArgs e)
        {
            if (!FilterValidationHelper.Validate(this.ActualQueryable, filterControl.ActualFilterCriteria))
            {
                FilterValidationErrorOcurred?.Invoke(this, EventArgs.Empty);
                return;
            }

            // Unlike OnOkClick, the window stays open so the user can keep editing after seeing
            // the result.
            filterControl.ApplyFilter();
        }

        public ICommand SaveFilterCommand
        {
            get { return (ICommand)GetValue(SaveFilterCommandProperty); }
            set
            {
                SetValue(SaveFilterCommandProperty, value);
                // SaveButtonVisibility is derived from this command, so it is re-announced here
                // for the Save button's binding.
                OnPropertyChanged(nameof(SaveButtonVisibility));
            }
        }

        #region INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion INotifyPropertyChanged
    }
}

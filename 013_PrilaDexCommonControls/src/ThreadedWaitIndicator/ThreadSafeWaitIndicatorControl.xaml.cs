/*
 * A WPF user control that shows or hides a status border and sets its text through two dependency
 * properties, Status and StatusContent. Each property's change callback writes the new value
 * straight into the StatusBorder and StatusTextBlock elements declared in the XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace PrilaDex.Common.Controls.ThreadedWaitIndicator
{
    /// <summary>
    /// Interaction logic for ThreadSafeWaitIndicatorControl.xaml
    /// </summary>
    public partial class ThreadSafeWaitIndicatorControl : UserControl
    {
        #region Status DP

        /// <summary>
        /// Defaults to false. WPF calls the callback only when the value actually changes, so the
        /// border keeps its XAML visibility until Status is first set to true.
        /// </summary>
        public static readonly DependencyProperty StatusProperty = DependencyProperty.Register(name: nameof(Status),
                                                                                               propertyType: typeof(bool),
                                                                                               ownerType: typeof(ThreadSafeWaitIndicatorControl),
                                                                                               typeMetadata: new PropertyMetadata(defaultValue: false,
                                                                                                                                  propertyChangedCallback: OnStatusPropertyChanged));        

        /// <summary>
        /// Defaults to null. As with Status, the callback does not run for the default value, so
        /// the text block starts with its XAML text.
        /// </summary>
        public static readonly DependencyProperty StatusContentProperty = DependencyProperty.Register(name: nameof(StatusContent),
                                                                                                      propertyType: typeof(string),
                                                                                                      ownerType: typeof(ThreadSafeWaitIndicatorControl),
                                                                                                      typeMetadata: new PropertyMetadata(defaultValue: null,
                                                                                                                                         propertyChangedCallback: OnStatusContentChanged));

        public string StatusContent
        {
            get => (string) this.GetValue(StatusContentProperty);
            set => this.SetValue(StatusContentProperty, value);
        }

        public bool Status
        {
            get => (bool) this.GetValue(StatusProperty);
            set => this.SetValue(StatusProperty, value);
        }

        /// <summary>
        /// Maps true to Visible and false to Collapsed. Collapsed also frees the border's layout
        /// space, unlike Hidden.
        /// </summary>
        private static void OnStatusPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Determine screen state
            if (d is not ThreadSafeWaitIndicatorControl current)
            {
                // Ignores callbacks raised on any other owner type.
                return;
            }

            var isStatus = (bool) e.NewValue;
            current.StatusBorder.Visibility = isStatus ? Visibility.Visible : Visibility.Collapsed;
        }

        private static void OnStatusContentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Determine text
            if (d is not ThreadSafeWaitIndicatorControl current)
            {
                return;
            }

            // The cast accepts null, so clearing StatusContent passes null on to the text block.
            var content = (string) e.NewValue;
            current.StatusTextBlock.Text = content;
        }
        #endregion
        public ThreadSafeWaitIndicatorControl()
        {
            // Creates the StatusBorder and StatusTextBlock fields that both callbacks write to.
            this.InitializeComponent();
        }
    }
}

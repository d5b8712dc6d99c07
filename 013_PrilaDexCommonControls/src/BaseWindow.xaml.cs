/*
 * Hosts a single control as window content and ties its close lifecycle to it: an IAskBeforeClose
 * control can veto closing, a close that goes ahead is announced to an IClosingFrame control, and
 * an IDisposable control is disposed and detached after closing. CommonWindowStyles applies the
 * same veto to a control placed in its Host element, picks a help topic for it and drops zoom and
 * scrolling for ICustomZoomAreas controls. MinSizeConverterStyles computes a size from two bound
 * doubles.
 */
using PrilaDex.App.Interfaces;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Serialization;
using System.Windows.Input;
using PrilaDex.Common.Styles.Generic.Behaviors;
using DevExpress.Xpf.Core;

namespace PrilaDex.Common.Controls
{
    /// <summary>
    /// Interaction logic for BaseWindow.xaml
    /// </summary>
    public partial class BaseWindow : DXWindow
    {
        public BaseWindow()
        {
            InitializeComponent();
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            // The control is asked only when DialogResult is unset, so a close triggered by
            // setting DialogResult is never vetoed.
            if (!this.DialogResult.HasValue
                && this.InnerControl is IAskBeforeClose canCloseControl && canCloseControl.CanClose() == false)
            {
                e.Cancel = true;
            }

            base.OnClosing(e);

            // e.Cancel is checked after base.OnClosing so that a cancel by any Closing handler
            // also suppresses ClosingFrame.
            if (!e.Cancel
                && this.InnerControl is IClosingFrame closingFrame)
            {
                closingFrame.ClosingFrame();
            }
        }

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);

            // Only disposable controls are detached and followed by
            // MemoryCleanupHelper.AfterFrameClosed; other controls stay as Content.
            if (this.InnerControl is IDisposable disposableControl)
            {
                disposableControl.Dispose();
                this.InnerControl = null;

                MemoryCleanupHelper.AfterFrameClosed();
            }
        }

        /// <summary>
        /// Hostovaný control.
        /// </summary>
        public Control InnerControl
        {
            get { return this.Content as Control; }
            set { this.Content = value; }
        }
    }

    /// <summary>
    /// Tzv. základní styly pro Window.
    /// </summary>
    public partial class CommonWindowStyles : DXWindow
    {
        public CommonWindowStyles()
        {
            this.InitializeComponent();
            this.Loaded += CommonWindowStyles_Loaded;
        }

        private void CommonWindowStyles_Loaded(object sender, RoutedEventArgs e)
        {
            // After the first layout has sized the window to its content, switching to Manual
            // stops it from resizing whenever the content changes.
            this.SizeToContent = SizeToContent.Manual;
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            var canCloseControl = this.InnerControl as IAskBeforeClose;
            if (!this.DialogResult.HasValue
                && canCloseControl != null && canCloseControl.CanClose() == false)
            {
                e.Cancel = true;
            }

            base.OnClosing(e);
        }

        /// <summary>
        /// Hostovaný control.
        /// </summary>
        public Control InnerControl
        {
            get { return this.Host.Content as Control; }
            set
            {
                this.Host.Content = value;
                // The help topic is recomputed on every assignment, so it follows the current
                // content.
                this.SetHelpTopic();

                if (value is ICustomZoomAreas)
                {
                    // ICustomZoomAreas controls get no scale transform and no scrollbars, leaving
                    // zooming and scrolling to the control itself.
                    Host.LayoutTransform = null;
                    ContentScrollViewer.HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled;
                    ContentScrollViewer.VerticalScrollBarVisibility = ScrollBarVisibility.Disabled;
                }
            }
        }
        private void SetHelpTopic()
        {
            string topic = this.HelpTopicFromChildControl;
            // A null topic from the child falls back to the main window's topic.
            if (topic == null)
                topic = this.HelpTopicFromMainWindow;

            HelpProvider.SetHelpTopic(this, topic);
        }
        private string HelpTopicFromChildControl
        {
            get { return HelpProvider.GetHelpTopic(this.Host.Content as Control); }
        }
        private string HelpTopicFromMainWindow
        {
            get { return HelpProvider.GetHelpTopic(System.Windows.Application.Current.MainWindow); }
        }

        private void Host_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Marking the event handled stops mouse-down events inside Host from bubbling further
            // up.
            e.Handled = true;
        }
    }
    public class MinSizeConverterStyles : System.Windows.Data.IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            double defValue;
            // parameter must be non-null because ToString is called on it; text that does not
            // parse yields the default 200.
            if (!double.TryParse(parameter.ToString(), out defValue))
                defValue = 200;

            if (values.Length == 2
                && values[0] is double
                && values[1] is double
                && (double)values[0] != 0d)
            {
                // Example: values 300 and 1.5 give 300 * 1.5 + 70 = 520; a zero first value, a
                // count other than two or non-double values return the default.
                return ((double)values[0] * (double)values[1]) + 70;
            }
            return defValue;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}

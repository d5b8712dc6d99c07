/*
 * Hosts a single control inside a Host element and can remember the window's size, position, zoom
 * and maximized state per control type and title. When OpenUsingLastFrameParams is set,
 * RestoreSettings runs on Loaded and SaveSettings on Closing, both passing a WindowSettings object
 * serialized as XML through the ISettingsService at user level. An IAskBeforeClose control can
 * veto closing, and CanMinimize false hides the minimize button and system menu entry. Assigning
 * InnerControl also sets the help topic, turns off zoom and scrolling for ICustomZoomAreas
 * controls and sizes the window from IHasControlParams.
 */
using PrilaDex.App.Interfaces;
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Interfaces.Enums;
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Xml.Serialization;
using System.Windows.Input;
using PrilaDex.Common.Styles.Generic.Behaviors;
using DevExpress.Xpf.Core;
using System.Windows.Data;

namespace PrilaDex.Common.Controls
{
    /// <summary>
    /// Interaction logic for CommonWindow.xaml
    /// </summary>
    public partial class CommonWindow : DXWindow
    {
        /// <summary>
        /// With no service set, saving and restoring are skipped without error.
        /// </summary>
        private ISettingsService settingsService;

        public ISettingsService SettingsService
        {
            get { return this.settingsService; }
            set { this.settingsService = value; }
        }
        public bool OpenUsingLastFrameParams { get; set; }

        /// <summary>
        /// Indicates whether window can be minimized
        /// </summary>
        public bool CanMinimize { get; set; } = true;

        public CommonWindow()
        {
            this.InitializeComponent();
            this.Loaded += CommonWindow_Loaded;
            this.SourceInitialized += CommonWindow_SourceInitialized;
        }

        private void CommonWindow_SourceInitialized(object sender, EventArgs e)
        {
            // SourceInitialized is raised once the native window exists, which the menu removal
            // needs.
            if (!this.CanMinimize)
            {
                RemoveMinimizeButton();
                this.RemoveMenuItem(MenuCommand.SC_MINIMIZE);
            }
        }

        protected override void OnStateChanged(EventArgs e)
        {
            base.OnStateChanged(e);
            // The button is collapsed again after every state change, not only once at startup.
            if (!CanMinimize)
                RemoveMinimizeButton();
        }

        private void RemoveMinimizeButton()
        {
            this.SetElementVisibility(DXWindow.ButtonParts.Minimize.ToString(), Visibility.Collapsed);
        }

        private void CommonWindow_Loaded(object sender, RoutedEventArgs e)
        {
            this.SizeToContent = SizeToContent.Manual;

            // Restoring happens here, so InnerControl and Title must already be set when the
            // window loads, because both form the settings key.
            if (this.OpenUsingLastFrameParams)
                this.RestoreSettings();
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            var canCloseControl = this.InnerControl as IAskBeforeClose;
            if (!this.DialogResult.HasValue
                && canCloseControl != null && canCloseControl.CanClose() == false)
            {
                e.Cancel = true;
            }

            // Settings are saved on every closing attempt when enabled, whether or not it was
            // vetoed, and before base.OnClosing runs.
            if (this.OpenUsingLastFrameParams)
                this.SaveSettings();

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
                this.SetHelpTopic();

                if (value is ICustomZoomAreas)
                {
                    Host.LayoutTransform = null;
                    ContentScrollViewer.HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled;
                    ContentScrollViewer.VerticalScrollBarVisibility = ScrollBarVisibility.Disabled;
                }

                if (value is PrilaDex.App.Interfaces.IHasControlParams)
                {
                    PrilaDex.App.Interfaces.IHasControlParams _controlParamssInterfce = value as PrilaDex.App.Interfaces.IHasControlParams;
                    if (_controlParamssInterfce.ControlParams != null)
                    {
                        // Height gets 30 added to the desired height while width is taken as is; a
                        // DesiredSize of 600 x 400 gives Width 600 and Height 430. RestoreSettings
                        // on Loaded can later override these.
                        this.Height = _controlParamssInterfce.ControlParams.DesiredSize.Height + 30;
                        this.Width = _controlParamssInterfce.ControlParams.DesiredSize.Width;
                    }
                }
            }
        }
        private void SetHelpTopic()
        {
            string topic = this.HelpTopicFromChildControl;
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
            // Unlike the child lookup, this yields an empty string when no Application exists.
            get { return System.Windows.Application.Current != null ? HelpProvider.GetHelpTopic(System.Windows.Application.Current.MainWindow) : ""; }
        }

        private void SaveSettings()
        {
            if (this.settingsService != null
                && this.InnerControl != null)
            {
                var s = new WindowSettings();
                // Actual sizes are stored, so the saved size is what was on screen rather than the
                // requested Width and Height.
                s.Height = this.ActualHeight;
                s.Width = this.ActualWidth;
                s.Zoom = this.uiScaleSlider.Value;
                s.Maximized = this.WindowState == WindowState.Maximized;
                s.PositionLeft = this.Left;
                s.PositionTop = this.Top;

                var xmlSerializer = new XmlSerializer(typeof(WindowSettings));

                using (var ms = new MemoryStream())
                {
                    xmlSerializer.Serialize(ms, s);
                    // The key is the control's type name plus the title when present: type
                    // OrderView with title Orders gives "OrderView - Orders.Window", with no title
                    // "OrderView.Window". RestoreSettings builds the same string, so the two must
                    // stay identical.
                    this.settingsService.SaveSettings(SettingsLevel.User,
                        string.IsNullOrEmpty(this.Title) ? this.InnerControl.GetType().Name + @".Window" : this.InnerControl.GetType().Name + @" - " + this.Title + @".Window", ms);
                }
            }
        }

        private void RestoreSettings()
        {
            if (this.settingsService != null
                && this.InnerControl != null)
            {
                MemoryStream ms;

                this.settingsService.ReadSettings(SettingsLevel.User,
                        string.IsNullOrEmpty(this.Title) ? this.InnerControl.GetType().Name + @".Window" : this.InnerControl.GetType().Name + @" - " + this.Title + @".Window",
                        out ms);

                // A null stream means nothing was saved under this key, so the window keeps its
                // defaults.
                if (ms != null)
                {

                    var xmlSerializer = new XmlSerializer(typeof(WindowSettings));
                    var windowsSetings = xmlSerializer.Deserialize(ms) as WindowSettings;
                    if (windowsSetings != null)
                    {
                        // Size and position are applied only when the saved rectangle still fits
                        // on a screen, so the window is not placed off-screen after monitors
                        // change; zoom and maximized state are restored either way.
                        if (this.IsOnScreen(windowsSetings.PositionLeft, windowsSetings.PositionTop, windowsSetings.Width, windowsSetings.Height))
                        {
                            this.Width = windowsSetings.Width;
                            this.Height = windowsSetings.Height;
                            this.Top = windowsSetings.PositionTop;
                            this.Left = windowsSetings.PositionLeft;
                        }

                        this.uiScaleSlider.Value = windowsSetings.Zoom;

                        // Maximizing after the bounds are set keeps those bounds as the size the
                        // window returns to when restored.
                        if (windowsSetings.Maximized)
                            this.WindowState = WindowState.Maximized;
                    }
                    ms.Dispose();
                }
            }
        }

        private bool IsOnScreen(double left, double top, double width, double height)
        {
            foreach (System.Windows.Forms.Screen screen in System.Windows.Forms.Screen.AllScreens)
            {
                // Coordinates are truncated to int, and the whole rectangle must fit inside one
                // screen's working area, so a window spanning two monitors counts as off-screen.
                System.Drawing.Rectangle formRectangle = new System.Drawing.Rectangle((int)left, (int)top, (int)width, (int)height);

                if (screen.WorkingArea.Contains(formRectangle))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Public, with a parameterless constructor and public settable properties, so
        /// XmlSerializer can write and read it; renaming a property leaves that value at its
        /// default when reading data saved earlier.
        /// </summary>
        public class WindowSettings
        {
            public double Height { get; set; }
            public double Width { get; set; }
            public double Zoom { get; set; }
            public bool Maximized { get; set; }
            public double PositionLeft { get; set; }
            public double PositionTop { get; set; }
        }

        private void Host_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Marking the event handled stops mouse-down events inside Host from bubbling further
            // up the window.
            e.Handled = true;
        }
    }
    public class MinSizeConverter : System.Windows.Data.IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            double defValue;
            // Same rule as MinSizeConverterStyles: parameter must be non-null, and the default is
            // 200 when it does not parse.
            if (!double.TryParse(parameter.ToString(), out defValue))
                defValue = 200;

            if (values.Length == 2
                && values[0] is double
                && values[1] is double
                && (double)values[0] != 0d)
            {
                // Example: 250 and 2 give 250 * 2 + 70 = 570; a zero first value, non-double
                // values or a count other than two fall back to the default.
                return (((double)values[0] * (double)values[1]) + 70);
            }
            return defValue;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}

/*
 * Hosts one inner view with a zoom slider as a decorator, restoring the view's saved size and zoom
 * when the control loads and saving them when closing is allowed. Assigning InnerControl places
 * the view, copies its help topic and view type onto the decorator and sizes it from the view's
 * control params. Activation, close questions and the closing notice go to the inner view when it
 * implements the matching interface. Both SettingsService and InnerControl must be in place before
 * Loaded fires, or nothing is restored.
 */
namespace PrilaDex.Common.Controls
{
    using Prism;
    using PrilaDex.App.Interfaces;
    using PrilaDex.Common.Interfaces;
    using PrilaDex.Common.Styles.Generic.Behaviors;
    using PrilaDex.Common.Wpf.Interfaces;
    using PrilaDex.Navigation.Interfaces;
    using System;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Controls;
    /// <summary>
    /// Interaction logic for ZoomDecoratorControl.xaml
    /// </summary>
    public partial class ZoomDecoratorControl : UserControl, IViewDecorator, INotifyPropertyChanged
    {
        private IControlSettingsService settingsService_;
        private bool isActive;
        /// <summary>
        /// Makes a second Dispose call a no-op once set.
        /// </summary>
        private bool disposedValue = false;

        public IControlSettingsService SettingsService { get => settingsService_; set => settingsService_ = value; }
        public Size DesiredSize { get; set; }
        public event PropertyChangedEventHandler PropertyChanged;

        public ZoomDecoratorControl()
        {
            InitializeComponent();
            // Restoring happens on Loaded rather than on InnerControl assignment, so the order of
            // setting SettingsService and InnerControl does not matter as long as both are set
            // before loading.
            Loaded += CommonWindow_Loaded;
        }

        private void CommonWindow_Loaded(object sender, RoutedEventArgs e)
        {
            RestoreSettings();
        }


        public Control InnerControl
        {
            get { return Host.Content as Control; }
            set
            {
                Host.Content = value;
                SetHelpTopic();
                if (value != null)
                {
                    SetViewType(value);

                    // Views that manage zoom themselves get no layout transform and no host scroll
                    // bars.
                    if (value is ICustomZoomAreas)
                    {
                        Host.LayoutTransform = null;
                        ContentScrollViewer.HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled;
                        ContentScrollViewer.VerticalScrollBarVisibility = ScrollBarVisibility.Disabled;
                    }

                    if (value is IHasControlParams)
                    {
                        IHasControlParams control = value as IHasControlParams;
                        if (control.ControlParams != null)
                        {
                            // A ControlParams.DesiredSize of 400 by 300 gives Width 400 and Height
                            // 330.
                            Height = control.ControlParams.DesiredSize.Height + 30;
                            Width = control.ControlParams.DesiredSize.Width;
                        }
                    }
                }

            }
        }
        private void SetViewType(Control view)
        {
            string viewType = ViewHelper.GetViewType(view);

            if (string.IsNullOrEmpty(viewType))
                viewType = view.GetType().ToString();

            ViewHelper.SetViewType(this, viewType);
        }

        private void SetHelpTopic()
        {
            // The main window's topic is used only when the child topic is null; with no
            // Application it becomes an empty string.
            string helpTopic = HelpTopicFromChildControl ?? HelpTopicFromMainWindow;
            HelpProvider.SetHelpTopic(this, helpTopic);
        }

        private string HelpTopicFromChildControl
        {
            get { return HelpProvider.GetHelpTopic(Host.Content as Control); }
        }

        private string HelpTopicFromMainWindow
        {
            get
            {
                if (Application.Current != null)
                    return HelpProvider.GetHelpTopic(Application.Current.MainWindow);
                else return "";
            }
        }

        /// <summary>
        /// Saves the rendered size and the slider zoom; the position is stored as 0,0 and Maximized
        /// as false.
        /// </summary>
        private void SaveSettings()
        {
            if (settingsService_ != null && InnerControl != null)
            {
                ControlSettings settings = new ControlSettings()
                {
                    Height = ActualHeight,
                    Width = ActualWidth,
                    Zoom = uiScaleSlider.Value,
                    Maximized = false,
                    PositionLeft = 0,
                    PositionTop = 0,
                };
                settingsService_.SaveSettings(InnerControl, settings);
            }
        }

        /// <summary>
        /// Called from Loaded, and it does nothing if SettingsService or InnerControl is still null
        /// at that point.
        /// </summary>
        private void RestoreSettings()
        {
            if (settingsService_ != null && InnerControl != null)
            {
                var settings = settingsService_.RestoreSettings(InnerControl);
                if (settings != null)
                {
                    // DesiredSize is recorded even if the size check fails; with positions saved
                    // as 0,0, the check tests a rectangle of the saved size at the screen origin.
                    DesiredSize = new Size() { Height = settings.Height, Width = settings.Width };
                    //to ponizej nie działa jak się zadokuje 
                    if (IsOnScreen(settings.PositionLeft, settings.PositionTop, settings.Width, settings.Height))
                    {
                        Width = settings.Width;
                        Height = settings.Height;
                    }

                    // The saved zoom is assigned as stored, with no range check here.
                    uiScaleSlider.Value = settings.Zoom;

                }
            }
        }

        /// <summary>
        /// True only if the rectangle, truncated to int, fits wholly inside one screen's working
        /// area.
        /// </summary>
        private bool IsOnScreen(double left, double top, double width, double height)
        {
            foreach (System.Windows.Forms.Screen screen in System.Windows.Forms.Screen.AllScreens)
            {
                System.Drawing.Rectangle formRectangle = new System.Drawing.Rectangle((int)left, (int)top, (int)width, (int)height); ;

                if (screen.WorkingArea.Contains(formRectangle))
                {
                    return true;
                }
            }

            return false;
        }

        public void OnTitleChange(string title)
        {
        }

        #region IViewDecorator Members
        public event EventHandler IsActiveChanged;

        /// <summary>
        /// The inner view is updated before IsActiveChanged fires, and only on an actual change.
        /// </summary>
        public bool IsActive
        {
            get
            {
                return this.isActive;
            }
            set
            {
                if (this.isActive != value)
                {
                    this.isActive = value;
                    this.SetIsActive(value);
                    this.OnIsActveChanged();
                }
            }
        }

        private void SetIsActive(Boolean value)
        {
            var ac = InnerControl as IActiveAware;
            if (ac != null)
            {
                ac.IsActive = value;
            }
        }

        public void OnIsActveChanged()
        {
            if (IsActiveChanged != null)
                IsActiveChanged(this, new EventArgs());
        }

        #endregion

        #region IAskBeforeClose Members

        /// <summary>
        /// Exceptions are swallowed: an inner CanClose that throws leaves result true, so closing
        /// is allowed without saving. Settings are saved only when closing is allowed and nothing
        /// has thrown.
        /// </summary>
        public bool CanClose()
        {
            bool result = true;
            try
            {
                var ac = InnerControl as IAskBeforeClose;
                if (ac != null)
                {
                    result = ac.CanClose();
                }
                if (result)//Jesli jest mozliwosc zamkniecia zapiszemy opcje.
                {
                    SaveSettings();
                }
            }
            catch { }
            return result;
        }



        #endregion

        #region IClosingFrame Members
        /// <summary>
        /// Forwards the closing notice to an inner IClosingFrame and swallows its exceptions.
        /// </summary>
        public void ClosingFrame()
        {
            try
            {
                var ac = InnerControl as IClosingFrame;
                if (ac != null)
                {
                    ac.ClosingFrame();
                }
            }
            catch { }
        }

        #endregion


        #region IDisposable Members
        /// <summary>
        /// The inner view is disposed only when disposing is true, and exceptions from it propagate
        /// before the flag is set. InnerControl and PropertyChanged are cleared for either
        /// argument, once.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    var ac = InnerControl as IDisposable; //obiekt monitorujacy
                    if (ac != null)
                    {
                        ac.Dispose();
                    }

                }


                InnerControl = null;
                PropertyChanged = null;

                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }


        #endregion

        /// <summary>
        /// Marking the mouse-down as handled stops its further routing.
        /// </summary>
        private void Host_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

    }
}

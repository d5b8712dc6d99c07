/*
 * Wraps one inner view in a host with a zoom slider, a busy indicator and an info message line,
 * and passes window contracts on to that view. Assigning InnerControl places the view, copies its
 * help topic and view type onto the host, sizes the host from the view's control params and then
 * from saved settings, and binds the title to HeaderInfo. Activation, close questions and the
 * closing notice go to the inner view when it implements the matching interface, and a successful
 * CanClose stores size and zoom through SettingsService. Routed commands from inside the view
 * drive the info message and the busy overlay.
 */
namespace PrilaDex.Common.Controls
{
    using HtmlAgilityPack;
    using Prism;
    using PrilaDex.App.Interfaces;
    using PrilaDex.Common.Application;
    using PrilaDex.Common.Interfaces;
    using PrilaDex.Common.Styles.Generic.Behaviors;
    using PrilaDex.Common.Wpf.Interfaces;
    using PrilaDex.Navigation.Interfaces;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Threading;

    /// <summary>
    /// Interaction logic for CommonHostControl.xaml
    /// </summary>
    public partial class CommonHostControl : UserControl, IFocusableContent, IActiveAware, IAskBeforeClose, IClosingFrame, IDisposable, INotifyPropertyChanged
    {
        # region Properties

        /// <summary>
        /// Optional; when null, SaveSettings and RestoreSettings do nothing. It has to be set
        /// before InnerControl is assigned for saved settings to be applied there.
        /// </summary>
        public IControlSettingsService SettingsService { get; set; }

        private bool isActive;
        /// <summary>
        /// Set once at the end of Dispose(true); after that, InnerControl assignments are ignored.
        /// </summary>
        private bool disposedValue = false;
        private string infoMessage;
        private bool loadingWindowVisible;
        private string loadingWindowMessage;

        /// <summary>
        /// Returns a new host on every call; no instance is shared.
        /// </summary>
        public static CommonHostControl GetInstance()
        {
            return new CommonHostControl();
        }
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Hides UIElement.DesiredSize; it holds the size RestoreSettings read from saved settings,
        /// not the measured layout size.
        /// </summary>
        public System.Windows.Size DesiredSize { get; set; }

        #endregion


        /// <summary>
        /// Routed commands raised from within the inner view; the Executed handlers below use them
        /// to update InfoMessage and the busy overlay.
        /// </summary>
        public static RoutedCommand ShowSelectedRowsInfoMessageCommand = new RoutedCommand("ShowSelectedRowsInfoMessage", typeof(CommonHostControl));
        public static RoutedCommand ShowInfoMessageCommand = new RoutedCommand("ShowInfoMessage", typeof(CommonHostControl));
        public static RoutedCommand ShowLoadingWindowCommand = new RoutedCommand("ShowLoadingWindowCommand", typeof(CommonHostControl));
        public static RoutedCommand HideLoadingWindowCommand = new RoutedCommand("HideLoadingWindowCommand", typeof(CommonHostControl));


        public CommonHostControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Reading returns Host.Content only when it is a Control, otherwise null.
        /// </summary>
        public Control InnerControl
        {
            get { return Host.Content as Control; }
            set
            {
                if (disposedValue)
                    return;

                // Content is set before SetHelpTopic because the help topic is read from
                // Host.Content.
                Host.Content = value;
                SetHelpTopic();

                if (value != null)
                {
                    SetViewType(value);
                    this.AddLogicalChild(value);

                    // Views that handle zoom themselves get no layout transform and no scroll bars
                    // from the host.
                    if (value is ICustomZoomAreas)
                    {
                        Host.LayoutTransform = null;
                        ContentScrollViewer.HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled;
                        ContentScrollViewer.VerticalScrollBarVisibility = ScrollBarVisibility.Disabled;
                    }

                    if  (value is IHasControlParams)
                    {
                        IHasControlParams control = value as IHasControlParams;
                        if (control.ControlParams != null)
                        {
                            // Example: a DesiredSize of 800 by 600 gives Width 800 and Height 630;
                            // the extra 30 is added only to heights, and the same applies to
                            // MinHeight below.
                            if (!control.ControlParams.DesiredSize.IsEmpty)
                            {
                                Height = control.ControlParams.DesiredSize.Height + 30;
                                Width = control.ControlParams.DesiredSize.Width;
                            }

                            if (!control.ControlParams.MinSize.IsEmpty)
                            {
                                MinHeight = control.ControlParams.MinSize.Height + 30;
                                MinWidth = control.ControlParams.MinSize.Width;
                            }
                        }

                    }

                    // Runs after the control-param sizing, so a saved size, when it is applied,
                    // overrides that sizing.
                    RestoreSettings();

                    // The binding has no source, so HeaderInfo is resolved against this control's
                    // DataContext.
                    Binding headerInfoBinding = new Binding("HeaderInfo");
                    this.SetBinding(ViewHelper.TitleProperty, headerInfoBinding);

                }

            }
        }

        /// <summary>
        /// Does nothing when there is no inner view or focus is already inside it; a view that
        /// implements IFocusableContent picks its own focus target.
        /// </summary>
        public void FocusContent()
        {
            if (InnerControl != null && (InnerControl.IsKeyboardFocusWithin == false))
            {
                if (InnerControl is IFocusableContent)
                {
                    (InnerControl as IFocusableContent).FocusContent();
                    return;
                }
                else
                {
                    InnerControl.Focus();
                    System.Windows.Input.Keyboard.Focus(InnerControl);
                }
            }
        }


        private void SetViewType(Control view)
        {
            string viewType = ViewHelper.GetViewType(view);

            if (String.IsNullOrEmpty(viewType))
                viewType = view.GetType().ToString();

            ViewHelper.SetViewType(this, viewType);
        }

        private void SetHelpTopic()
        {
            // The ?? falls back only on null: an empty topic from the child is kept, and with no
            // running Application the fallback is an empty string.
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
                if (System.Windows.Application.Current != null)
                    return HelpProvider.GetHelpTopic(System.Windows.Application.Current.MainWindow);
                else return "";
            }
        }

        /// <summary>
        /// True only when the open-view parameters attached to this host are OpenViewParams with
        /// EmbeddedControl set; missing parameters or other parameter types give false.
        /// </summary>
        private bool EmbeddedControl()
        {
            OpenViewParams parameters = ViewHelper.GetOpenViewParameters(this) as OpenViewParams;

            if (parameters != null)
                return parameters.EmbeddedControl;
            else
                return false;

        }

        /// <summary>
        /// Stores the current rendered size and the slider zoom; the position is always saved as
        /// 0,0 and Maximized as false.
        /// </summary>
        public void SaveSettings()
        {
            if (SettingsService != null && InnerControl != null)
            {
                ControlSettings settings = new ControlSettings()
                {
                    Height = ActualHeight,
                    Width = ActualWidth,
                    Zoom = uiScaleSlider.Value,
                    Maximized = false,
                    PositionLeft = 0,
                    PositionTop = 0
                };


                SettingsService.SaveSettings(InnerControl, settings);
            }
        }

        /// <summary>
        /// Embedded hosts keep their size and only get the zoom restored.
        /// </summary>
        public void RestoreSettings()
        {
            if (SettingsService != null && InnerControl != null)
            {
                var settings = SettingsService.RestoreSettings(InnerControl);
                if (settings != null)
                {
                    if (!EmbeddedControl())
                    {
                        // DesiredSize is recorded even when the size check below fails. When the
                        // settings came from SaveSettings here, the position is 0,0, so the check
                        // asks whether a rectangle of the saved size at the screen origin fits in
                        // a working area.
                        DesiredSize = new System.Windows.Size() { Height = settings.Height, Width = settings.Width };
                        //to ponizej nie działa jak się zadokuje 
                        if (IsOnScreen(settings.PositionLeft, settings.PositionTop, settings.Width, settings.Height))
                        {
                            Width = settings.Width;
                            Height = settings.Height;
                        }
                    }


                    // Zoom values outside 0 to 2 fall back to 1: 2.5 becomes 1, while 1.5 stays
                    // 1.5.
                    double zoom = settings.Zoom;
                    if (zoom < 0 || zoom > 2) zoom = 1;
                    uiScaleSlider.Value = zoom;

                }
            }
        }

        /// <summary>
        /// True when the rectangle lies entirely within the working area of at least one screen.
        /// Coordinates are truncated to int, so 100.9 becomes 100, and a rectangle that straddles
        /// two monitors fails.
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

        #region IActiveAware Members
        public event EventHandler IsActiveChanged;

        /// <summary>
        /// Acts only on a real change: the inner view is updated first, then IsActiveChanged fires.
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
            IsActiveChanged?.Invoke(this, new EventArgs());
        }

        #endregion

        #region IAskBeforeClose Members

        /// <summary>
        /// Any exception from the inner view or from saving is swallowed and the current result is
        /// returned, so if the inner CanClose throws, result is still true and closing is allowed.
        /// Settings are saved only when closing is allowed.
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
        /// Passes the closing notice on to an inner IClosingFrame; its exceptions are swallowed.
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
        /// Repeat calls do nothing once disposedValue is set, and Dispose(false) only sets the
        /// flag.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    BindingOperations.ClearAllBindings(this); //banalny hack - troche nam uzerano pamieci i oddajemy jej nieco na polu bitwy
                    ViewHelper.ClearAll(this);//runda dwa hacka


                    // Exceptions while disposing the inner view are written to the trace and do
                    // not stop the teardown.
                    var ac = InnerControl as IDisposable; //obiekt monitorujacy
                    if (ac != null)
                    {
                        try
                        {
                            ac.Dispose();
                        }
                        catch (Exception ex)
                        {
                            System.Diagnostics.Trace.WriteLine(ex.Message);
                        }
                    }

                    // Runs before disposedValue is set, so the setter's disposed check does not
                    // block it, and Host.Content is cleared through the setter.
                    InnerControl = null;
                    PropertyChanged = null;
                    IsActiveChanged = null;
                    // Released only after the view has been removed, since the InnerControl setter
                    // reads and writes Host.
                    Host = null;

                    MemoryCleanupHelper.AfterFrameClosed();

                }


                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }


        #endregion

        /// <summary>
        /// Marking the mouse-down as handled stops its further routing past this handler.
        /// </summary>
        private void Host_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        #region INotifyPropertyChanged Members

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion

        #region Prywatne

        /// <summary>
        /// Sets the field and raises PropertyChanged when the value has changed.
        /// </summary>
        protected bool SetField<T>(ref T field, T value, string propertyName)
        {
            // Returns false and raises nothing when the default comparer finds the values equal;
            // otherwise stores, notifies and returns true.
            if (EqualityComparer<T>.Default.Equals(field, value)) return false;
            field = value;
            OnPropertyChanged(propertyName);
            return true;
        }

        #endregion

        #region Komendy debilki

        public string InfoMessage
        {
            get { return infoMessage; }
            set { SetField(ref infoMessage, value, "InfoMessage"); }
        }

        /// <summary>
        /// Non-string parameters, including null, are ignored and leave InfoMessage unchanged.
        /// </summary>
        private void ShowInfoMessageCommandExecuted(object obj, ExecutedRoutedEventArgs e)
        {
            if (e.Parameter is String)
            {
                InfoMessage = e.Parameter.ToString();
            }
        }


        private void ShowSelectedRowsInfoMessageCommandExecuted(object obj, ExecutedRoutedEventArgs e)
        {
            // A positive int shows the selected-row count, 0 or a negative value clears the
            // message, and any other parameter type is ignored.
            if (e.Parameter is int)
            {
                int res = (int)e.Parameter;
                if (res > 0)
                {
                    InfoMessage = String.Format("Liczba zaznaczonych elementów: {0}", res);
                }
                else
                {
                    InfoMessage = String.Empty;
                }
            }
        }

        /// <summary>
        /// A missing or non-string parameter shows the default loading text.
        /// </summary>
        private void ShowLoadingWindowCommandExecuted(object obj, ExecutedRoutedEventArgs e)
        {
            if (e.Parameter is String)
            {
                ShowLoadingMessage((String)e.Parameter);
            }
            else
            {
                ShowLoadingMessage("");
            }
        }


        private void HideLoadingWindowCommandExecuted(object obj, ExecutedRoutedEventArgs e)
        {
            HideLoadingMessage();
        }

        public void ShowLoadingMessage(string message = "")
        {
            LoadingWindowVisible = true;
            // Messages of one character or less use the default text. For example, "Saving" gets a
            // line break and the fixed waiting suffix appended, while "" or "x" show only the
            // default.
            if (message.Length > 1)
            {
                LoadingWindowMessage = message + Environment.NewLine + "Chwilę to potrwa...";
            }
            else
            {
                LoadingWindowMessage = "Proszę czekać, trwa ładowanie danych...";
            }
        }
        public void HideLoadingMessage()
        {
            LoadingWindowVisible = false;
            LoadingWindowMessage = String.Empty;
        }
        /// <summary>
        /// The setter updates BusyIndicator on every assignment, but PropertyChanged fires only
        /// when the value differs.
        /// </summary>
        public bool LoadingWindowVisible
        {
            get { return loadingWindowVisible; }
            set
            {
                if (value)
                    BusyIndicator.Visibility = Visibility.Visible;
                else
                    BusyIndicator.Visibility = Visibility.Collapsed;

                SetField(ref loadingWindowVisible, value, "LoadingWindowVisible");
            }
        }

        public string LoadingWindowMessage
        {
            get { return loadingWindowMessage; }
            set { SetField(ref loadingWindowMessage, value, "LoadingWindowMessage"); }
        }
        #endregion
    }
}

/*
 * Shows a wait indicator whose visual content lives in a threaded child control with its own
 * dispatcher. Dependency properties set on the UI thread are forwarded to the inner
 * ThreadSafeWaitIndicatorControl once that content has been created. Show drives the visibility of
 * both this control and the child, and ShowCurtain toggles a curtain element. Status text updates
 * are throttled by a stopwatch, so at most one is sent per refresh interval; an update arriving
 * sooner is dropped rather than queued.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;

namespace PrilaDex.Common.Controls.ThreadedWaitIndicator
{
    public partial class WaitIndicator : UserControl
    {
        /// <summary>
        /// Measures time since the last status text was dispatched; while it is stopped, the next
        /// update passes at once.
        /// </summary>
        private readonly Stopwatch statusRefreshTimer;
        /// <summary>
        /// Cached TimeSpan form of StatusContentRefreshRateInMs, kept in sync by
        /// OnRefreshRateChanged.
        /// </summary>
        private TimeSpan statusRefreshRate;
        /// <summary>
        /// Inner control on the threaded side; null until ThreadedContentCreated fires.
        /// </summary>
        private ThreadSafeWaitIndicatorControl waitIndicator;

        public WaitIndicator()
        {
            InitializeComponent();

            // Hidden keeps the control's layout space but draws nothing until Show becomes true.
            Visibility = Visibility.Hidden;
            statusRefreshTimer = new Stopwatch();
            
            // Takes the property's current value, which is the 250 ms default unless already set.
            // Later changes arrive through OnRefreshRateChanged.
            statusRefreshRate = System.TimeSpan.FromMilliseconds(this.StatusContentRefreshRateInMs);

            // The inner control reference is captured only when the threaded content reports its
            // creation.
            ThreadedControl.ThreadedContentCreated += OnThreadedContentCreated;
        }

        #region DependencyProperties

        /// <summary>
        /// Show : bool - Property show or hide control
        /// </summary>
        public bool Show
        {
            get { return (bool) GetValue(ShowProperty); }
            set { SetValue(ShowProperty, value); }
        }

        public static readonly DependencyProperty ShowProperty =
            DependencyProperty.Register(
                nameof(Show), 
                typeof(bool),
                typeof(WaitIndicator),
                new PropertyMetadata(false, OnShowPropertyChanged
                ));

        /// <summary>
        /// ShowStatus : bool - Switch status display
        /// </summary>
        public bool ShowStatus
        {
            get { return (bool) GetValue(ShowStatusProperty); }
            set { SetValue(ShowStatusProperty, value); }
        }

        public static readonly DependencyProperty ShowStatusProperty =
            DependencyProperty.Register(
                nameof(ShowStatus), 
                typeof(bool),
                typeof(WaitIndicator), 
                new PropertyMetadata(false)
                );


        /// <summary>
        /// StatusContent : string - Status informative content 
        /// </summary>
        public string StatusContent
        {
            get { return GetValue(StatusContentProperty) as string; }
            set { SetValue(StatusContentProperty, value); }
        }

        public static readonly DependencyProperty StatusContentProperty =
            DependencyProperty.Register(
                nameof(StatusContent), 
                typeof(string),
                typeof(WaitIndicator),
                new PropertyMetadata(null, OnStatusContentPropertyChanged)
            );

        /// <summary>
        /// ShowCurtain : bool - Switch curtain visibility
        /// </summary>
        public bool ShowCurtain
        {
            get { return (bool) GetValue(ShowCurtainProperty); }
            set { SetValue(ShowCurtainProperty, value); }
        }

        public static readonly DependencyProperty ShowCurtainProperty =
            DependencyProperty.Register(
                nameof(ShowCurtain), 
                typeof(bool),
                typeof(WaitIndicator),
                new PropertyMetadata(false, OnShowCurtainPropertyChanged)
            );

        /// <summary>
        /// StatusContentRefreshRateInMs : double - Minimal interval between status content refreshes in milliseconds
        /// </summary>
        public double StatusContentRefreshRateInMs
        {
            get { return (double) GetValue(StatusContentRefreshRateInMsProperty); }
            set { SetValue(StatusContentRefreshRateInMsProperty, value); }
        }

        public static readonly DependencyProperty StatusContentRefreshRateInMsProperty = 
            DependencyProperty.Register(
                nameof(StatusContentRefreshRateInMs), 
                typeof(double),
                typeof(WaitIndicator),
                new PropertyMetadata(250.0d, OnRefreshRateChanged));

        #endregion

        #region DependencyPropertyChangedHandlers

        private static void OnShowPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(d is WaitIndicator waitIndicator))
            {
                return;
            }

            // Made visible first so the threaded child can show; when Show is false, the whole
            // control is hidden again below.
            waitIndicator.Visibility = Visibility.Visible;

            var show = (bool) e.NewValue;
            waitIndicator.ThreadedControl.Visibility = show ? Visibility.Visible : Visibility.Hidden;

            // Show already holds the new value here. Stopping the timer makes IsRunning false, so
            // the first status update after the next show is not throttled.
            if (!waitIndicator.Show)
            {
                waitIndicator.statusRefreshTimer.Stop();
                waitIndicator.Visibility = Visibility.Hidden;
                return;
            }

            // ShowStatus has no change handler, and text set while hidden is skipped by
            // SetStatusContent. Both are therefore pushed here when the indicator is shown.
            waitIndicator.EnableStatus(waitIndicator.ShowStatus);
            waitIndicator.SetStatusContent(waitIndicator.StatusContent);
        }

        private static void OnStatusContentPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(d is WaitIndicator waitIndicator))
            {
                return;
            }

            // Text is forwarded only while ShowStatus is on and the inner control exists.
            // Otherwise the value is picked up the next time Show turns true.
            if (!waitIndicator.ShowStatus)
            {
                return;
            }

            var content = e.NewValue as string;

            if (waitIndicator.waitIndicator != null)
            {
                waitIndicator.SetStatusContent(content);
            }
        }

        private static void OnRefreshRateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(d is WaitIndicator waitIndicator))
            {
                return;
            }

            var refreshRate = (double) e.NewValue;

            // The running timer is not reset, so the new interval applies from the next
            // comparison.
            waitIndicator.statusRefreshRate = System.TimeSpan.FromMilliseconds(refreshRate);
        }
      
        private static void OnShowCurtainPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(d is WaitIndicator waitIndicator))
            {
                return;
            }
            
            var showCurtain = (bool) e.NewValue;
            waitIndicator.CurtainElement.Visibility = showCurtain ? Visibility.Visible : Visibility.Hidden;
        }

        private void EnableStatus(bool enable)
        {
            // Invoke blocks until the threaded dispatcher has set Status, so the flag is in place
            // before SetStatusContent queues any text.
            ThreadedControl.ContentDispatcher.Invoke(() =>
            {
                waitIndicator.Status = enable;
            });
        }

        private void SetStatusContent(string content)
        {
            // With a 250 ms rate, text sent at 0 ms restarts the timer. Text at 100 ms is then
            // discarded and never resent, and text at 300 ms goes through.
            if (statusRefreshTimer.IsRunning && statusRefreshTimer.Elapsed <= statusRefreshRate)
            {
                return;
            }

            if (!Show)
            {
                return;
            }

            // BeginInvoke queues the assignment on the threaded dispatcher without waiting, so the
            // UI thread is not held by the indicator's thread.
            ThreadedControl.ContentDispatcher.BeginInvoke(new Action(() =>
            {
                waitIndicator.StatusContent = content;
            }));

            statusRefreshTimer.Reset();
            statusRefreshTimer.Start();
        }

        private void OnThreadedContentCreated()
        {
            // The as cast leaves the field null if the threaded content is of another type.
            waitIndicator = ThreadedControl.ThreadedContent as ThreadSafeWaitIndicatorControl;
        }

        #endregion
    }
}

/*
 * Drives a progress bar with a percentage label inside a dialog and reports when the work ends.
 * Values arrive through SetProgressValue or a request event, are clamped to 0–100 and animated.
 * The bar's ValueChanged handler reports Processing for each step. On reaching 100 it finishes
 * either at once or after the minimum open time, and ProgressBarMode decides the final
 * indeterminate display. Finishing or interrupting records the process state, after which every
 * setter does nothing, and raises both ProgressChanged and ActionStateChanged. The bar, the label
 * and the grid are built lazily, and the open-time clock starts when the grid is first built.
 */
using PrilaDex.Common.Interfaces.DynamicDialogs;
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Media.Animation;
using PrilaDex.Common.Controls.DynamicDialogs.Common;
using PrilaDex.Common.Interfaces.DynamicDialogs.Definitions;
using ProgressChangedEventArgs = PrilaDex.Common.Interfaces.DynamicDialogs.ProgressChangedEventArgs;

namespace PrilaDex.Common.Controls.DynamicDialogs.Definitions.Progress
{
    public class ProgressBarDefinition : ActionElementDefinition<Grid>, INotifyProgressChanged
    {
        /// <summary>
        /// Optional source of value requests; it is subscribed in the internal constructor and
        /// unsubscribed in Dispose.
        /// </summary>
        private readonly IProgressChangeRequested progressChangeRequested;

        private bool closeDialogAfterCompleted;
        private TimeSpan keepDialogOpenedMinDuration;
        private Stopwatch elementCreated;
        private ProgressBarMode progressBarMode;

        /// <summary>
        /// Last state passed to OnProgressChanged. Once it is Finished or Interupted, the public
        /// setters stop changing anything.
        /// </summary>
        private ProgressChangedEventArgs.ProcessState currentProcessState;

        private readonly LazyElement<ProgressBar> progressBarElement;
        private readonly LazyElement<TextBlock> progressTextBlockElement;
        private readonly LazyElement<Grid> gridElement;

        public event ProgressChangedEventHandler ProgressChanged;

        /// <summary>
        /// Completion is judged from the bar's displayed value, so it becomes true only when an
        /// animation actually reaches 100.
        /// </summary>
        private bool IsCompleted => ProgressValue >= 100;
        private bool IsIndeterminate => progressBarElement.GetValueSafe(pb => pb.IsIndeterminate);
        private int ProgressValue => (int)progressBarElement.GetValueSafe(pb => pb.Value);
        private bool IsCurrentProcessCompleted => currentProcessState == ProgressChangedEventArgs.ProcessState.Finished ||
                                                  currentProcessState == ProgressChangedEventArgs.ProcessState.Interupted;

        public override Grid Element => gridElement.Instance;

        public ProgressBarDefinition()
        {
            progressBarElement = LazyElement.Create(CreateDefaultProgressBarInstance);
            progressTextBlockElement = LazyElement.Create(CreateProgressTextBlockInstance);
            // Building the grid forces the bar and the label to be built first. The finally block
            // starts the clock even if grid creation throws.
            gridElement = LazyElement.Create(() =>
            {
                try
                {
                    return CreateDefaultGridInstance(progressBarElement.Instance, progressTextBlockElement.Instance);
                }
                finally
                {
                    elementCreated = Stopwatch.StartNew();
                }
            });
        }

        internal ProgressBarDefinition(IProgressChangeRequested progressChangeRequested)
            : this()
        {
            this.progressChangeRequested = progressChangeRequested;

            if (progressChangeRequested != null)
            {
                this.progressChangeRequested.ProgressChangeRequested += ProgressChangeRequested_ProgressChangeRequested;
            }
        }

        /// <summary>
        /// Returns early when the process has ended or the mode already matches. In indeterminate
        /// mode the label is Hidden, which keeps its 50 px column reserved.
        /// </summary>
        public ProgressBarDefinition SetIndeterminate(bool isIndeterminate = true)
        {
            if (IsCurrentProcessCompleted)
                return this;

            if (IsIndeterminate == isIndeterminate)
                return this;

            progressBarElement.Dispatch(x =>
            {
                x.IsIndeterminate = isIndeterminate;
            });

            progressTextBlockElement.Dispatch(x =>
            {
                x.Visibility = isIndeterminate ? Visibility.Hidden : Visibility.Visible;
            });

            return this;
        }

        public ProgressBarDefinition SetProgressValue(int progressValue)
        {
            if (IsCurrentProcessCompleted)
            {
                return this;
            }

            // Clamps to 0–100, so 130 becomes 100 and -5 becomes 0. After clamping, an unchanged
            // value is ignored.
            progressValue = Math.Max(progressValue, 0);
            progressValue = Math.Min(progressValue, 100);

            if (ProgressValue == progressValue)
            {
                return this;
            }

            if (progressValue > 0 && IsIndeterminate)
            {
                SetIndeterminate(false);
            }

            // The value is animated rather than set. Each animated step raises ValueChanged, and
            // HoldEnd keeps the bar at the target after the animation ends.
            progressBarElement.Dispatch(instance =>
            {
                var animationDuration = GetProgressBarAnimationDuration((int)instance.Value, progressValue);
                var animation = new DoubleAnimation(progressValue, animationDuration, FillBehavior.HoldEnd);

                instance.BeginAnimation(RangeBase.ValueProperty, animation);
            });

            return this;
        }

        public ProgressBarDefinition SetKeepDialogOpenedMinDuration(TimeSpan keepDialogOpenedMinDuration)
        {
            if (IsCurrentProcessCompleted)
            {
                return this;
            }

            this.keepDialogOpenedMinDuration = keepDialogOpenedMinDuration;
            return this;
        }

        public ProgressBarDefinition CloseDialogAfterCompleted(bool closeDialogAfterCompleted = true)
        {
            if (IsCurrentProcessCompleted)
            {
                return this;
            }

            this.closeDialogAfterCompleted = closeDialogAfterCompleted;
            return this;
        }

        public ProgressBarDefinition UseProgressBarMode(ProgressBarMode progressBarMode)
        {
            if (IsCurrentProcessCompleted)
            {
                return this;
            }

            this.progressBarMode = progressBarMode;
            return this;
        }

        /// <summary>
        /// Applies the settings in order; the two Indeterminate modes also turn on the
        /// indeterminate display. A null configuration throws ArgumentNullException.
        /// </summary>
        internal ProgressBarDefinition Configure(ProgressBarConfiguration configuration)
        {
            if (configuration == null) throw new ArgumentNullException("configuration");

            CloseDialogAfterCompleted(configuration.CloseDialog);
            SetKeepDialogOpenedMinDuration(configuration.KeepDialogOpenedMinDuration);
            UseProgressBarMode(configuration.ProgressBarMode);
            SetIndeterminate(configuration.ProgressBarMode == ProgressBarMode.IndeterminateManual || configuration.ProgressBarMode == ProgressBarMode.IndeterminateAutomatic);

            return this;
        }

        /// <summary>
        /// Below 100, each change is reported as Processing with the value truncated to int, so
        /// 42.7 reports 42.
        /// </summary>
        private void Progress_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (!IsCompleted)
            {
                OnProgressChanged(ProgressChangedEventArgs.ProcessState.Processing, (int)e.NewValue);
                return;
            }

            // If closing is enabled and the minimum open time is already used up, it finishes now.
            // Otherwise the mode sets the final display and finishing happens later.
            if (CanCloseImmidiately())
            {
                RaiseActionFinished();
                return;
            }

            // Automatic modes end on a determinate full bar and Manual modes switch to
            // indeterminate. Any other enum value throws ArgumentOutOfRangeException.
            switch (progressBarMode)
            {
                case ProgressBarMode.Automatic:
                case ProgressBarMode.IndeterminateAutomatic:
                    ReportCompleted(() => SetIndeterminate(false));
                    break;
                case ProgressBarMode.Manual:
                case ProgressBarMode.IndeterminateManual:
                    ReportCompleted(() => SetIndeterminate(true));
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            e.Handled = true;
        }

        /// <summary>
        /// Reports Finished at 100, which also blocks further setters. It then raises
        /// ActionStateChanged with true and the close flag, and the action name becomes
        /// RaiseActionFinished.
        /// </summary>
        private void RaiseActionFinished()
        {
            OnProgressChanged(ProgressChangedEventArgs.ProcessState.Finished, 100);

            OnActionStateChanged(true, closeDialogAfterCompleted);
        }

        /// <summary>
        /// This is false whenever closeDialogAfterCompleted is off, so ReportCompleted then waits
        /// out the remaining time before finishing.
        /// </summary>
        private bool CanCloseImmidiately()
        {
            return closeDialogAfterCompleted && GetTimeToClose() <= TimeSpan.Zero;
        }

        /// <summary>
        /// Returns the remaining minimum open time, never negative. With 3000 ms required and 1200
        /// ms elapsed it returns 1800 ms; after 3500 ms have elapsed it returns zero.
        /// </summary>
        private TimeSpan GetTimeToClose()
        {
            return TimeSpan.FromMilliseconds(Math.Max(keepDialogOpenedMinDuration.TotalMilliseconds - elementCreated.Elapsed.TotalMilliseconds, 0));
        }

        /// <summary>
        /// The state is recorded before the event is raised, so handlers already see the process as
        /// ended when the state is Finished or Interupted.
        /// </summary>
        protected virtual void OnProgressChanged(ProgressChangedEventArgs.ProcessState state, int value)
        {
            currentProcessState = state;
            ProgressChanged?.Invoke(this, new ProgressChangedEventArgs(state, value));
        }

        /// <summary>
        /// Reports the current bar value as Interupted, then raises ActionStateChanged with false;
        /// the Przerwij button in ProgressDialogViewModel calls this.
        /// </summary>
        public void RaiseProgressInterupted()
        {
            OnProgressChanged(ProgressChangedEventArgs.ProcessState.Interupted, (int)progressBarElement.Instance.Value);
            OnActionStateChanged(false, closeDialogAfterCompleted);
        }

        private void ProgressChangeRequested_ProgressChangeRequested(object sender, ProgressChangeRequestedEventArgs args)
        {
            // The requested value is applied only in determinate mode and is ignored when
            // indeterminate display is requested.
            SetIndeterminate(args.IndeterminateRequested);
            if (!args.IndeterminateRequested)
            {
                SetProgressValue(args.ValueRequested);
            }
        }

        /// <summary>
        /// Spreads the remaining open time over the range: going from 20 to 70 with 1800 ms left
        /// gives 50 × 1800 / 100 = 900 ms. The new value must exceed the old one, or
        /// ArgumentException is thrown. When no time is left, WPF picks the length
        /// (Duration.Automatic).
        /// </summary>
        private Duration GetProgressBarAnimationDuration(int oldValue, int newValue)
        {
            int valueDiff = newValue - oldValue;
            if (valueDiff <= 0)
                throw new ArgumentException("Nowa wartość musi być większa od poprzedniej");

            double totalTime = GetTimeToClose().TotalMilliseconds;
            if (totalTime <= 0)
                return Duration.Automatic;

            return new Duration(TimeSpan.FromMilliseconds(valueDiff * totalTime / 100));
        }

        /// <summary>
        /// Waits 10 ms, runs onCompleted, then finishes either at once or after the remaining open
        /// time. Every continuation is scheduled on the caller's synchronization context, so this
        /// must run on a thread that has one, such as the UI thread.
        /// </summary>
        private void ReportCompleted(Action onCompleted)
        {
            if (onCompleted == null)
                onCompleted = () => { };

            Task.Delay(10).ContinueWith(t => onCompleted(), TaskScheduler.FromCurrentSynchronizationContext())
            .ContinueWith(t =>
            {
                if (CanCloseImmidiately())
                {
                    RaiseActionFinished();
                }
                else
                {
                    Task.Delay(GetTimeToClose())
                    .ContinueWith(x => RaiseActionFinished(), TaskScheduler.FromCurrentSynchronizationContext());
                }
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// This subscription drives all progress reporting and completion. An override that does
        /// not call this base method loses it.
        /// </summary>
        protected virtual ProgressBar CreateDefaultProgressBarInstance()
        {
            var progressBarInstance = new ProgressBar
            {
                IsIndeterminate = false,
                Value = 0
            };

            progressBarInstance.ValueChanged += Progress_ValueChanged;

            return progressBarInstance;
        }

        protected virtual TextBlock CreateProgressTextBlockInstance()
        {
            // The starting text shows 0 right-aligned in three characters; the grid's binding
            // later replaces it.
            return new TextBlock
            {
                Text = string.Format("{0,3} %", 0d),
                Margin = new Thickness(10, 0, 0, 0),
                VerticalAlignment = VerticalAlignment.Center,
                HorizontalAlignment = HorizontalAlignment.Right
            };
        }

        /// <summary>
        /// The bar fills a star column and the label sits in a fixed 50 px column. The label's text
        /// is bound one way to the bar's Value with no decimals, so 42.7 shows as 43 %.
        /// </summary>
        protected virtual Grid CreateDefaultGridInstance(ProgressBar progressBar, TextBlock progressText)
        {
            var grid = new Grid
            {
                MinWidth = 400
            };

            grid.ColumnDefinitions.Add(new ColumnDefinition
            {
                Width = new GridLength(1, GridUnitType.Star)
            });

            grid.ColumnDefinitions.Add(new ColumnDefinition
            {
                Width = new GridLength(50, GridUnitType.Pixel)
            });

            progressBar.SetValue(Grid.ColumnProperty, 0);
            progressText.SetValue(Grid.ColumnProperty, 1);

            var pbinding = new Binding("Value")
            {
                Source = progressBar,
                Mode = BindingMode.OneWay,
                StringFormat = "{0,3:N0} %"
            };

            progressText.SetBinding(TextBlock.TextProperty, pbinding);

            grid.Children.Add(progressBar);
            grid.Children.Add(progressText);

            return grid;
        }

        /// <summary>
        /// Runs only on explicit disposal. It detaches both handlers, skips the bar if it was never
        /// built, and ignores exceptions raised while detaching.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (progressChangeRequested != null)
                {
                    try { progressChangeRequested.ProgressChangeRequested -= ProgressChangeRequested_ProgressChangeRequested; }
                    catch { }
                }

                if (progressBarElement?.IsCreated == true)
                {
                    try { progressBarElement.Instance.ValueChanged -= Progress_ValueChanged; }
                    catch { }
                }
            }

            base.Dispose(disposing);
        }
    }
}

/*
 * Runs a wait indicator on its own STA thread with its own dispatcher, and shows it inside this
 * element through a HostVisual. The constructor blocks until that thread has built the content, so
 * ThreadedContent and ContentDispatcher are set by the time it returns. ThreadedContentCreated is
 * raised later, on the UI dispatcher. Because the content lives on the other thread, every change
 * to it must go through ContentDispatcher, as ArrangeOverride does.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;
using PrilaDex.Common.Controls.ThreadedWaitIndicator;

namespace PrilaDex.Common.Controls.CustomThreadedControl
{
    /// <summary>
    /// Hosts a wait indicator built on its own STA thread (through a HostVisual and a
    /// VisualTargetPresentationSource), so it keeps animating while the UI thread is busy.
    /// ThreadedContent and ContentDispatcher are set on that thread before ThreadedContentCreated
    /// is raised.
    /// </summary>
    public class CustomThreadedControl : FrameworkElement
    {
        private readonly HostVisual hostVisual;

        public event Action ThreadedContentCreated;

        public UIElement ThreadedContent { get; private set; }

        public Dispatcher ContentDispatcher { get; private set; }

        public CustomThreadedControl()
        {
            hostVisual = new HostVisual();
            AddVisualChild(hostVisual);

            // The wait ends when ThreadProc calls Set, which happens after both properties are
            // assigned. The event handle is disposed only after that.
            using (var created = new ManualResetEvent(false))
            {
                var thread = new Thread(() => ThreadProc(created));
                thread.SetApartmentState(ApartmentState.STA);
                thread.Name = "CustomThreadedControl";
                // A background thread does not keep the process alive once the UI thread ends.
                thread.IsBackground = true;
                thread.Start();
                created.WaitOne();
            }

            // Raised once the owner has subscribed (after its InitializeComponent).
            Dispatcher.BeginInvoke(new Action(() => ThreadedContentCreated?.Invoke()), DispatcherPriority.Loaded);
        }

        private void ThreadProc(ManualResetEvent created)
        {
            var source = new VisualTargetPresentationSource(hostVisual);
            ThreadedContent = new ThreadSafeWaitIndicatorControl();
            source.RootVisual = ThreadedContent;
            ContentDispatcher = Dispatcher.CurrentDispatcher;
            created.Set();
            // Runs this thread's message loop, which keeps the indicator animating. It returns
            // only when this dispatcher is shut down.
            Dispatcher.Run();
        }

        /// <summary>
        /// The HostVisual is the only visual child, at index 0.
        /// </summary>
        protected override int VisualChildrenCount
        {
            get { return 1; }
        }

        protected override Visual GetVisualChild(int index)
        {
            if (index != 0)
                throw new ArgumentOutOfRangeException(nameof(index));
            return hostVisual;
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            var content = ThreadedContent as FrameworkElement;
            if (content != null && ContentDispatcher != null)
            {
                // Sizing is queued on the content's thread and not waited for, so the indicator
                // may take its new size only after this arrange pass has returned.
                ContentDispatcher.BeginInvoke(new Action(() =>
                {
                    content.Width = finalSize.Width;
                    content.Height = finalSize.Height;
                    content.Measure(finalSize);
                    content.Arrange(new Rect(finalSize));
                }));
            }
            return finalSize;
        }
    }
}

using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using PrilaDex.Common.Styles.Generic.Controls;

namespace PrilaDex.Common.Controls.ThreadedVisual
{
    /// <summary>
    /// Shows content built on a separate STA thread through a HostVisual, so it keeps animating
    /// while this element's thread is blocked.
    /// </summary>
    public abstract class ThreadedVisualWrapper : FrameworkElement
    {
        protected UIElement content;
        private HostVisual hostVisual;
        private Dispatcher ContentDispatcher;

        // abstract method used to create content visual
        protected abstract UIElement CreateContentVisual();

        /// <summary>
        /// Shared by all instances; constructors that run concurrently on different threads may be
        /// released by each other's signal.
        /// </summary>
        private static AutoResetEvent autoResetEvent = new AutoResetEvent(false);

        /// <summary>
        /// Blocks the calling thread until the content thread has created its presentation source.
        /// </summary>
        public ThreadedVisualWrapper()
        {
            hostVisual = CreateHostVisual();
        }

        protected override Visual GetVisualChild(int index)
        {
            if (hostVisual != null && index == 0)
            {
                return hostVisual;
            }
            throw new ArgumentOutOfRangeException("index");
        }

        protected override int VisualChildrenCount
        {
            get
            {
                return hostVisual != null ? 1 : 0;
            }
        }

        private Size ContentDesiredSize { get; set; }

        /// <summary>
        /// Expects content to be set already; it is assigned on the other thread after the
        /// constructor is released.
        /// </summary>
        protected override Size MeasureOverride(Size constraint)
        {
            base.MeasureOverride(constraint);

            double sizeMax = Math.Min(constraint.Height, constraint.Width);
            Size sizeContraint = new Size(sizeMax, sizeMax);

            return content.DesiredSize;
        }

        protected override Size ArrangeOverride(Size arrangeSize)
        {
            Size finalSize = base.ArrangeOverride(arrangeSize);

            // Any failure here is swallowed, for example while ContentDispatcher is still null
            // before the thread sets it.
            try
            {
                // Arrange has to run on the content's dispatcher, because the content belongs to
                // that thread.
                ContentDispatcher.Invoke(new Action<Rect>(content.Arrange), new Rect(finalSize));

                // The content must derive from Control, or the cast throws and the catch below
                // swallows it.
                Control ctrl = (Control)content;
                ContentDispatcher.Invoke(new Action(() =>
                {
                    ctrl.Width = finalSize.Width;
                    ctrl.Height = finalSize.Height;
                }));
            }
            catch
            { }
            return finalSize;
        }

        private void SafeInvalidateMeasure()
        {
            // this method safely invalidates the measure - it should work even if the content
            // dispatcher is different than the main visual dispatcher 
            // (it also fixes the width and height late being applied in the ArrangeOverride)
            Dispatcher.BeginInvoke(new Action(InvalidateMeasure), DispatcherPriority.Loaded);
        }

        private HostVisual CreateHostVisual()
        {
            // create a host visual on current thread
            // this host visual will live on it's own Visual in the visual tree
            // our content visual will be hosted in different visual tree
            // VisualTargetPresentationSource that is on UI thread can then be used to host this visual
                        
            hostVisual = new HostVisual();

            // We do not want to use the Dispatcher of the current thread.
            // So we create a new thread and run a Dispatcher in it.
            // Any UIElement created by this thread shall requires this Dispatcher.
            Thread uiNonUiThread = new Thread(ThreadProc);
            // WPF elements require an STA thread.
            uiNonUiThread.SetApartmentState(ApartmentState.STA);
            uiNonUiThread.Name = "ThreadedVisualWrapper";
            // As a background thread, it does not keep the process alive once the main thread
            // exits.
            uiNonUiThread.IsBackground = true;
            uiNonUiThread.Start(hostVisual);

            // Wait for createVisualTree to complete.
            autoResetEvent.WaitOne();

            return hostVisual;
        }

        private void ThreadProc(object arg)
        {
            // We now have a VisualTarget on current thread (which we will not use for UI!)
            HostVisual hostVisual = (HostVisual)arg;
            // The source has to be created on this thread so the content tree is rendered by this
            // thread's dispatcher.
            VisualTargetPresentationSource ps = new VisualTargetPresentationSource(hostVisual);

            // Signal that hostVisual has been created.
            autoResetEvent.Set();

            // create the content visual - this content visual has to live in a visual tree of a different visual!
            content = CreateContentVisual();

            ((WaitIndicator)this.content).Show = true;

            // when we set content into a different visual tree (it could be also a visual tree of current visual target),
            // the content is actually detached from the current visual target (we do not have to worry about it)
            // now get the content visual to run on a HostVisual target - whenever the target gets a measure/arrange invoked,
            // it wakes the UI thread and content visual gets it's measure/arrange invoked softly
            ps.RootVisual = content;

            // Read on the content thread; no measure is shown running before this, so the value
            // may be empty.
            ContentDesiredSize = ps.DesiredSize;
            SafeInvalidateMeasure();

            // Set after SafeInvalidateMeasure is queued, so an arrange running before this finds a
            // null dispatcher.
            ContentDispatcher = Dispatcher.CurrentDispatcher;
            
            // keep a run loop on this host visual - this is what "softly" updates the visual and invokes the wake up
            Dispatcher.Run();
        }
    }
}

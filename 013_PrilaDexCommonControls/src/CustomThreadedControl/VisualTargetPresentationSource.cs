/*
 * Wraps a VisualTarget bound to a HostVisual as a WPF presentation source, so a visual tree
 * assigned through RootVisual gets source-change notification and an initial layout; the
 * constructor registers the source and Dispose unregisters it.
 */
using System;
using System.Windows;
using System.Windows.Media;

namespace PrilaDex.Common.Controls.CustomThreadedControl
{
    public class VisualTargetPresentationSource : PresentationSource, IDisposable
    {
        private readonly VisualTarget visualTarget;
        private bool isDisposed;

        public VisualTargetPresentationSource(HostVisual hostVisual)
        {
            visualTarget = new VisualTarget(hostVisual);
            // Registers this source with PresentationSource so it appears among the current
            // sources; Dispose reverses this with RemoveSource.
            AddSource();
        }

        public override Visual RootVisual
        {
            get
            {
                // Any exception thrown while reading the VisualTarget's root is reported as a null
                // root.
                try
                {
                    return visualTarget.RootVisual;
                }
                catch (Exception)
                {
                    return null;
                }
            }

            set
            {
                Visual oldRoot = visualTarget.RootVisual;

                visualTarget.RootVisual = value;

                // Raises source-change notification for elements in both the old and the new tree.
                RootChanged(oldRoot, value);

                if (value is UIElement rootElement)
                {
                    // Nothing else lays out this root, so it is measured with unbounded space and
                    // arranged at its desired size from the origin.
                    rootElement.Measure(new Size(double.PositiveInfinity,
                                                 double.PositiveInfinity));
                    rootElement.Arrange(new Rect(rootElement.DesiredSize));
                }
            }
        }

        protected override CompositionTarget GetCompositionTargetCore()
        {
            return visualTarget;
        }

        public override bool IsDisposed => isDisposed;

        public void Dispose()
        {
            RemoveSource();
            isDisposed = true;
        }
    }
}

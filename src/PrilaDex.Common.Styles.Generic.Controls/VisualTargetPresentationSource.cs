using System.Windows;
using System.Windows.Media;

namespace PrilaDex.Common.Styles.Generic.Controls
{
    /// <summary>
    /// The presentation source of a visual tree that runs on its own thread and is shown in a
    /// HostVisual of the UI thread: its root is measured and arranged to its desired size.
    /// </summary>
    public class VisualTargetPresentationSource : PresentationSource
    {
        private readonly VisualTarget visualTarget;

        public VisualTargetPresentationSource(HostVisual hostVisual)
        {
            visualTarget = new VisualTarget(hostVisual);
        }

        public override Visual RootVisual
        {
            get { return visualTarget.RootVisual; }
            set
            {
                Visual oldRoot = visualTarget.RootVisual;
                visualTarget.RootVisual = value;
                RootChanged(oldRoot, value);

                if (value is UIElement rootElement)
                {
                    rootElement.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
                    rootElement.Arrange(new Rect(rootElement.DesiredSize));
                }
            }
        }

        /// <summary>The size the root asked for when it was set.</summary>
        public Size DesiredSize => (RootVisual as UIElement)?.DesiredSize ?? Size.Empty;

        public override bool IsDisposed => false;

        protected override CompositionTarget GetCompositionTargetCore()
        {
            return visualTarget;
        }
    }
}

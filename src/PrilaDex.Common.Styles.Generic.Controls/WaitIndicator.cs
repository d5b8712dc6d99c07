/*
 * Shows a dashed ring that spins while Show is true and is hidden otherwise; OnShowChanged starts
 * or stops a rotation animation on the control's own RotateTransform and switches its visibility.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;

namespace PrilaDex.Common.Styles.Generic.Controls
{
    /// <summary>
    /// A circular busy indicator: an arc that turns while Show is true; hidden otherwise.
    /// </summary>
    public class WaitIndicator : UserControl
    {
        /// <summary>
        /// Defaults to false, matching the Hidden state the constructor sets, so the callback only
        /// has to act on a real change.
        /// </summary>
        public static readonly DependencyProperty ShowProperty = DependencyProperty.Register(
            nameof(Show), typeof(bool), typeof(WaitIndicator), new PropertyMetadata(false, OnShowChanged));

        private readonly RotateTransform rotation = new RotateTransform();

        public WaitIndicator()
        {
            // The dashes make the turn visible; a solid ring would look still while rotating about
            // its centre (origin 0.5, 0.5).
            var arc = new Ellipse
            {
                Stroke = SystemColors.HighlightBrush,
                StrokeThickness = 4,
                StrokeDashArray = new DoubleCollection { 10, 6 },
                RenderTransformOrigin = new Point(0.5, 0.5),
                RenderTransform = rotation,
                Margin = new Thickness(4),
            };
            Content = arc;
            MinWidth = MinHeight = 24;
            // Hidden rather than Collapsed keeps the control's layout space, so showing it does
            // not shift its neighbours.
            Visibility = Visibility.Hidden;
        }

        public bool Show
        {
            get { return (bool)GetValue(ShowProperty); }
            set { SetValue(ShowProperty, value); }
        }

        private static void OnShowChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var indicator = (WaitIndicator)d;
            if ((bool)e.NewValue)
            {
                indicator.Visibility = Visibility.Visible;
                // One full turn per second, repeated forever; starting again replaces any running
                // animation.
                indicator.rotation.BeginAnimation(RotateTransform.AngleProperty,
                    new DoubleAnimation(0, 360, TimeSpan.FromSeconds(1)) { RepeatBehavior = RepeatBehavior.Forever });
            }
            else
            {
                // Null removes the animation, so the angle goes back to its base value and the
                // ring stops.
                indicator.rotation.BeginAnimation(RotateTransform.AngleProperty, null);
                indicator.Visibility = Visibility.Hidden;
            }
        }
    }
}

/*
 * Button that hides its label when its bound command plugin asks for it and clicks on Return or
 * Space key-down. It also reports widths computed from its template elements. Both measuring
 * methods read DesiredSize of named template parts, so their numbers mean something only after
 * layout has measured the button.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using PrilaDex.App.Interfaces.Commands;
using PrilaDex.Common.Controls.Helpers;

namespace PrilaDex.Common.Controls
{
    public class CommandButton : Button
    {
        public static readonly DependencyProperty OrientationProperty;
        public static readonly DependencyProperty ShowButtonLabelProperty;

        static CommandButton()
        {
            OrientationProperty = DependencyProperty.Register("Orientation", typeof(Orientation), typeof(CommandButton),
                new PropertyMetadata(Orientation.Vertical, OnOrientationChanged));
            ShowButtonLabelProperty = DependencyProperty.Register("ShowButtonLabel", typeof(bool), typeof(CommandButton),
                new PropertyMetadata(true));

            DefaultStyleKeyProperty.OverrideMetadata(typeof(CommandButton), new FrameworkPropertyMetadata(typeof(CommandButton)));
        }

        private static void OnOrientationChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        public Orientation Orientation
        {
            get => (Orientation)GetValue(OrientationProperty);
            set => SetValue(OrientationProperty, value);
        }

        public bool ShowButtonLabel
        {
            // The definition flag wins: a plugin with ShowCommandLabel false yields false whatever
            // was set. XAML bindings read the dependency property directly, so only code that goes
            // through this wrapper sees the combined value.
            get => !IsLabelHiddeenByDefinition && (bool)GetValue(ShowButtonLabelProperty);
            set => SetValue(ShowButtonLabelProperty, value);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Handled on key-down and not passed to the base, so the click fires as soon as the
            // key is pressed.
            if (e.Key == Key.Return || e.Key == Key.Space)
            {
                OnClick();
            }
            else
            {
                base.OnKeyDown(e);
            }
        }

        public bool IsLabelHiddeenByDefinition
        {
            get
            {
                // Any other DataContext, including null, counts as not hidden.
                if (DataContext is ICommandPlugin cmd)
                {
                    return !cmd.ShowCommandLabel;
                }

                return false;
            }
        }

        /// <summary>
        /// Sums padding, margin and image width. It then adds the label width, taken from
        /// LabelPanel when the Content panel is visible, or else from the formatted width of the
        /// ButtonLabel text plus its margins. For example, padding 4+4, margin 2+2, image 16, text
        /// 40 and label margins 3+3 give 74.
        /// </summary>
        public double MeasureButtonsWithLabels()
        {
            double width = 0;

            width += Padding.Left + Padding.Right;
            width += Margin.Left + Margin.Right;

            StackPanel panel = VisualTreeHelpers.FindChild<StackPanel>(this, "Content");
            Image imageElement = GetButtonImageElement();
            StackPanel labelPanel = GetButtonLabelPanel();

            width += imageElement.DesiredSize.Width;

            if (panel?.Visibility == Visibility.Visible)
                width += labelPanel.DesiredSize.Width;
            else
            {
                AccessText label = VisualTreeHelpers.FindChild<AccessText>(this, "ButtonLabel");

                // A collapsed panel reports no useful desired width, so the label text is measured
                // with the button's own font instead.
                System.Windows.Media.FormattedText text = new System.Windows.Media.FormattedText(
                    label?.Text ?? string.Empty,
                    System.Globalization.CultureInfo.CurrentCulture,
                    FlowDirection.LeftToRight,
                    new Typeface(FontFamily, FontStyle, FontWeight, FontStretch),
                    FontSize,
                    BorderBrush,
                    new System.Windows.Media.NumberSubstitution(), 
                    1.0);

                width += text.Width + (label?.Margin.Left ?? 0.0) + (label?.Margin.Right ?? 0.0);
            }

            return width;
        }


        public double MeasureMinWidth()
        {
            double minWidth = 0;
            Image imageElement = GetButtonImageElement();
            StackPanel labelPanel = GetButtonLabelPanel();

            // Horizontal buttons need at least the image width, while vertical ones take the
            // smaller of the image and label panel widths. For example, image 24 and label 60 give
            // 24 plus margins and padding.
            return minWidth + ((Orientation == Orientation.Horizontal) ? imageElement?.DesiredSize.Width ?? 0 : Math.Min(imageElement?.DesiredSize.Width ?? 0, labelPanel?.DesiredSize.Width ?? 0))
                + (Margin.Left + Margin.Right + Padding.Left + Padding.Right);
        }

        private Image GetButtonImageElement()
        {
            return VisualTreeHelpers.FindChild<Image>(this, "ImageElement");
        }

        private StackPanel GetButtonLabelPanel()
        {
            return VisualTreeHelpers.FindChild<StackPanel>(this, "LabelPanel");
        }

    }
}

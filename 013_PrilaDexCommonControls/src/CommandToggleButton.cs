/*
 * A toggle button with on/off label text, an orientation and a button width held in dependency
 * properties, styled by the default style keyed to its own type. MeasureToggleButtonsWithLabels
 * finds the two labels by name in the visual tree and adds their widths to the button's horizontal
 * padding and margin and a fixed 56-unit allowance. A label that isn't found counts as zero, so
 * the sum then covers only padding, margin and the allowance.
 */
namespace PrilaDex.Common.Controls
{
   using System.Windows.Controls.Primitives;
   using System.Windows;
   using Helpers;
   using System.Windows.Controls;
   using System.Windows.Media;

   /// <summary>
   /// Defines a superset of a <see cref="ToggleButton"/> with convenient methods for laying out On/Off text.
   /// </summary>
   public class CommandToggleButton : ToggleButton
   {
      public static readonly DependencyProperty OrientationProperty =
        DependencyProperty.Register("Orientation", typeof(Orientation), typeof(CommandToggleButton), new PropertyMetadata(Orientation.Vertical, OnOrientationChanged));

      /// <summary>
      /// ButtonWidth defaults to 0 and both labels to empty strings; MeasureToggleButtonsWithLabels
      /// reads none of these values and works from the label elements instead.
      /// </summary>
      public static readonly DependencyProperty ButtonWidthProperty =
         DependencyProperty.Register("ButtonWidth", typeof(double), typeof(CommandToggleButton), new PropertyMetadata(default(double)));

      public static readonly DependencyProperty OnLabelProperty =
         DependencyProperty.Register("OnLabel", typeof(string), typeof(CommandToggleButton), new PropertyMetadata(""));

      public static readonly DependencyProperty OffLabelProperty =
         DependencyProperty.Register("OffLabel", typeof(string), typeof(CommandToggleButton), new PropertyMetadata(""));

      static CommandToggleButton()
      {
         // Overriding the default style key makes WPF apply the style keyed by CommandToggleButton
         // rather than the ToggleButton one.
         DefaultStyleKeyProperty.OverrideMetadata(
             typeof(CommandToggleButton),
             new FrameworkPropertyMetadata(typeof(CommandToggleButton)));
      }

      private static void OnOrientationChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
      {
      }

      public Orientation Orientation
      {
         get { return (Orientation)GetValue(OrientationProperty); }
         set { SetValue(OrientationProperty, value); }
      }

      public double ButtonWidth
      {
         get { return (double)GetValue(ButtonWidthProperty); }
         set { SetValue(ButtonWidthProperty, value); }
      }

      public string OnLabel
      {
         get { return (string)GetValue(OnLabelProperty); }
         set { SetValue(OnLabelProperty, value); }
      }

      public string OffLabel
      {
         get { return (string)GetValue(OffLabelProperty); }
         set { SetValue(OffLabelProperty, value); }
      }

      /// <summary>
      /// Returns the smallest width that fits both labels. For example, padding 2+2, margin 0+0 and
      /// label widths 30 and 40 give 4 + 56 + 30 + 40 = 130.
      /// </summary>
      public double MeasureToggleButtonsWithLabels()
      {
         double minWidth = 0;

         //Padding and margin outside check and image.
         minWidth += Padding.Left + Padding.Right + Margin.Left + Margin.Right;

         //This is passe-partout for image and check button;
         int passepartoutRibbonBtn = 56;

         var _labelOff = VisualTreeHelpers.FindChild<Label>(this, "_labelOff");
         var _labelOn = VisualTreeHelpers.FindChild<Label>(this, "_labelOn");

         return minWidth + passepartoutRibbonBtn + MeasureLabelWidth(_labelOn) + MeasureLabelWidth(_labelOff);
      }

      private double MeasureLabelWidth(Label label)
      {
         var result = 0d;

         // A missing label adds 0, so the total still includes padding, margin and the allowance.
         if (label == null)
         {
            return result;
         }
         if (label.Visibility == Visibility.Visible)
         {
            // DesiredSize comes from the label's last measure pass and already includes its own
            // margin and padding.
            result += label.DesiredSize.Width;
         }
         else
         {
            //Is not visible --> so DesiredSize will not return proper values
            //--> use of FormattedText (similar to ButtonItemTemplateSelector --> CommandButton) is needed
            var fText = new FormattedText(
                   label.Content.ToString(),
                   System.Globalization.CultureInfo.CurrentCulture,
                   FlowDirection.LeftToRight,
                   new Typeface(label.FontFamily, label.FontStyle, label.FontWeight, label.FontStretch),
                   label.FontSize,
                   label.BorderBrush,
                   new NumberSubstitution(),
                   1);
            // The formatted text width covers only the glyphs, so margin and padding are added
            // here to match what DesiredSize would include for a visible label.
            result += fText.Width + label.Margin.Left + label.Margin.Right + label.Padding.Left + label.Padding.Right;
         }

         return result;
      }

   }
}

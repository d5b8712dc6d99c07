/*
 * Shows a mark as one of three visuals chosen whenever the MarkName dependency property changes:
 * an image from the shared static CustomMarkersProvider, a labelled rectangle with a fixed colour
 * for single-letter or single-digit names, or an unlabelled rectangle whose colour is computed
 * from the name. The static NameChanged callback does all the work by toggling the visibility of
 * the label, rectangle and image elements declared in the XAML part of this class. A custom image
 * takes precedence over the built-in colours, so the provider must be set before names are
 * assigned for images to appear.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace PrilaDex.Common.Controls
{
    /// <summary>
    /// Interaction logic for MarkPresenter.xaml
    /// </summary>
    public partial class MarkPresenter : UserControl
    {
        /// <summary>
        /// Registered with NameChanged as the change callback, so every new value reshapes the
        /// visuals; the default is null, which hides everything.
        /// </summary>
        public static readonly DependencyProperty MarkNameProperty =
           DependencyProperty.Register(nameof(MarkName), typeof(string), typeof(MarkPresenter), new FrameworkPropertyMetadata(null, NameChanged));

        public string MarkName
        {
            get { return (string)GetValue(MarkNameProperty); }
            set { SetValue(MarkNameProperty, value); }
        }

        /// <summary>
        /// Shared by every MarkPresenter; null simply skips the image lookup, and changing it does
        /// not refresh presenters whose names are already set.
        /// </summary>
        public static PrilaDex.Common.Interfaces.ICustomMarkersProvider CustomMarkersProvider { get; set; } = null;

        public MarkPresenter()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Null, whitespace or ".pusty" collapse all three elements and return early, leaving the
        /// label's previous Content untouched.
        /// </summary>
        private static void NameChanged(DependencyObject source, DependencyPropertyChangedEventArgs e)
        {
            var markPresenter = source as MarkPresenter;

            var name = e.NewValue?.ToString();

            if (string.IsNullOrWhiteSpace(name) || name == ".pusty")
            {
                markPresenter.label.Visibility = Visibility.Collapsed;
                markPresenter.rectangle.Visibility = Visibility.Collapsed;
                markPresenter.image.Visibility = Visibility.Collapsed;

                return;
            }

            // A null provider, a null result or a result that is not a BitmapSource all yield null
            // here, so the colour branches run instead.
            var image = CustomMarkersProvider?.GetBitmapSource(name) as System.Windows.Media.Imaging.BitmapSource;

            if (image != null)
            {
                markPresenter.label.Visibility = Visibility.Collapsed;
                markPresenter.rectangle.Visibility = Visibility.Collapsed;
                markPresenter.image.Source = image;
                markPresenter.image.Visibility = Visibility.Visible;
            }
            else if (predefiniedColors.Any(x => x.Key == name))
            {
                // Matching is exact and case-sensitive, so "a" or "AB" misses the table and falls
                // through to GenerateColor.
                var pcolor = predefiniedColors.FirstOrDefault(x => x.Key == name);

                markPresenter.label.Visibility = Visibility.Visible;
                markPresenter.rectangle.Visibility = Visibility.Visible;
                markPresenter.image.Visibility = Visibility.Collapsed;
                markPresenter.rectangle.Fill = new SolidColorBrush(pcolor.Value);

            }
            else
            {
                markPresenter.label.Visibility = Visibility.Collapsed;
                markPresenter.rectangle.Visibility = Visibility.Visible;
                markPresenter.image.Visibility = Visibility.Collapsed;
                markPresenter.rectangle.Fill = new SolidColorBrush(GenerateColor(name));
            }

            // Set in all three branches, though the label is visible only in the predefined-colour
            // branch.
            markPresenter.label.Content = name;

        }

        /// <summary>
        /// Holds one key for each uppercase letter and each digit; the Any check scans the entries
        /// instead of using a keyed lookup.
        /// </summary>
        private static Dictionary<string, System.Windows.Media.Color> predefiniedColors = new Dictionary<string, System.Windows.Media.Color>()
        {
            {"A", System.Windows.Media.Color.FromRgb( 233,173,114)},
            {"B", System.Windows.Media.Color.FromRgb( 233,116,179)},
            {"C", System.Windows.Media.Color.FromRgb( 120,210,233)},
            {"D", System.Windows.Media.Color.FromRgb( 121,233,187)},
            {"E", System.Windows.Media.Color.FromRgb( 230,234,122)},
            {"F", System.Windows.Media.Color.FromRgb( 234,149,116)},
            {"G", System.Windows.Media.Color.FromRgb( 148,118,234)},
            {"H", System.Windows.Media.Color.FromRgb( 125,234,186)},
            {"I", System.Windows.Media.Color.FromRgb( 124,228,234)},
            {"J", System.Windows.Media.Color.FromRgb( 234,121,196)},
            {"K", System.Windows.Media.Color.FromRgb( 234,200,118)},
            {"L", System.Windows.Media.Color.FromRgb( 209,132,234)},
            {"M", System.Windows.Media.Color.FromRgb( 108,168,230)},
            {"N", System.Windows.Media.Color.FromRgb( 178,220,173)},
            {"O", System.Windows.Media.Color.FromRgb( 220,172,188)},
            {"P", System.Windows.Media.Color.FromRgb( 194,183,232)},
            {"Q", System.Windows.Media.Color.FromRgb( 248,164,129)},
            {"R", System.Windows.Media.Color.FromRgb( 152,164,241)},
            {"S", System.Windows.Media.Color.FromRgb( 164,164,165)},
            {"T", System.Windows.Media.Color.FromRgb( 41,157,95)},
            {"U", System.Windows.Media.Color.FromRgb( 235,223,165)},
            {"V", System.Windows.Media.Color.FromRgb( 204,142,165)},
            {"W", System.Windows.Media.Color.FromRgb( 162,197,233)},
            {"X", System.Windows.Media.Color.FromRgb( 229,201,127)},
            {"Y", System.Windows.Media.Color.FromRgb( 141,238,223)},
            {"Z", System.Windows.Media.Color.FromRgb( 115,114,114)},
            {"0", System.Windows.Media.Color.FromRgb( 108,112,123)},
            {"1", System.Windows.Media.Color.FromRgb( 234,178,118)},
            {"2", System.Windows.Media.Color.FromRgb( 135,197,132)},
            {"3", System.Windows.Media.Color.FromRgb( 192,124,190)},
            {"4", System.Windows.Media.Color.FromRgb( 139,131,198)},
            {"5", System.Windows.Media.Color.FromRgb( 180,196,130)},
            {"6", System.Windows.Media.Color.FromRgb( 189,121,131)},
            {"7", System.Windows.Media.Color.FromRgb( 122,204,224)},
            {"8", System.Windows.Media.Color.FromRgb( 183,122,225)},
            {"9", System.Windows.Media.Color.FromRgb( 131,226,128)},
        };

        /// <summary>
        /// Builds a name-dependent light colour; for "AB" the sum is 65 + 16×66 = 1121, giving r =
        /// 10496035.1 % 100 + 150 = 185, g = 246 and b = 181.
        /// </summary>
        private static System.Windows.Media.Color GenerateColor(string name)
        {
            int kbase = 1;
            int sum = 0;

            foreach (var c in name.ToCharArray())
            {
                // Arithmetic is unchecked, so the sum can wrap negative; by the ninth character
                // kbase has wrapped to zero (16^8 = 2^32), and later characters add nothing.
                sum += kbase * c;
                kbase *= 16;
            }
            // For a positive sum each channel falls in 150..249; a negative sum gives a remainder
            // in (-100, 0], so the channel drops to about 50..150.
            var r = (byte)(((sum * 9363.1) % 100.0) + 150);
            var g = (byte)(((sum * 6216.5) % 100.0) + 150);
            var b = (byte)(((sum * 2563.9) % 100.0) + 150);

            return System.Windows.Media.Color.FromArgb(255, r, g, b);
        }
    }
}

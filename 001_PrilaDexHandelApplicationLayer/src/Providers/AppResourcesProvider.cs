using System.Windows;

namespace PrilaDex.Handel.ApplicationLayer.Providers
{
    /// <summary>
    /// Provider zasobów rozproszonych po całym App
    /// </summary>
    public class AppResourcesProvider
    {
        /// <summary>
        /// Private constructor: the class is only used through its static member.
        /// </summary>
        private AppResourcesProvider()
        {
        }

        /// <summary>
        /// Zwraca providera tekstu danego interface'u ze słownikami zasobów dla odpowiedniego języka
        /// </summary>
        public static Interfaces.IStringResourceProvider Language => Application.Current.FindResource("Language") as Interfaces.IStringResourceProvider;
    }
}

using System.Windows;

namespace Symfonia.MF.Reports.Common
{
    /// <summary>
    /// Scales sizes given for the terminal's design screen (1280 x 800, WXGA) to the primary screen the
    /// terminal runs on, so margins and widths keep their proportion on other resolutions.
    /// </summary>
    public static class GlobalFunctions
    {
        public const double DesignWidth = 1280;

        public const double DesignHeight = 800;

        public static double GetWidth(double designWidth)
            => designWidth * SystemParameters.PrimaryScreenWidth / DesignWidth;

        public static double GetHeight(double designHeight)
            => designHeight * SystemParameters.PrimaryScreenHeight / DesignHeight;
    }
}

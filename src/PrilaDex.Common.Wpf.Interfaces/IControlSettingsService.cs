namespace PrilaDex.Common.Wpf.Interfaces
{
    /// <summary>
    /// Keeps the size, place and zoom of the windows that host controls, per control.
    /// </summary>
    public interface IControlSettingsService
    {
        void SaveSettings(object control, ControlSettings settings);

        /// <summary>The settings kept for the control; null when there are none.</summary>
        ControlSettings RestoreSettings(object control);
    }

    /// <summary>
    /// The size, place and zoom of a hosted control's window.
    /// </summary>
    public class ControlSettings
    {
        public double Width { get; set; }

        public double Height { get; set; }

        public double PositionLeft { get; set; }

        public double PositionTop { get; set; }

        public double Zoom { get; set; }

        public bool Maximized { get; set; }
    }
}

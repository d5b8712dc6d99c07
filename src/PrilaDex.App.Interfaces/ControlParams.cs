using System.Windows;

namespace PrilaDex.App.Interfaces
{
    /// <summary>
    /// How the shell hosts a control in a window: the title, the size it wants, the smallest size and
    /// the owner window.
    /// </summary>
    public class ControlParams
    {
        public ControlParams(string title, Size desiredSize)
        {
            Title = title;
            DesiredSize = desiredSize;
            MinSize = Size.Empty;
        }

        public string Title { get; set; }

        public Size DesiredSize { get; set; }

        public Size MinSize { get; set; }

        public Window Owner { get; set; }
    }
}

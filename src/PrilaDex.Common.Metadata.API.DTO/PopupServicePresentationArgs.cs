/*
 * Settings for how a metadata popup window looks: title, size, window and layout type, and two
 * window flags, with no behaviour of their own.
 */
using PrilaDex.App.Interfaces.Enums;
using PrilaDex.Common.Metadata.API.Enums;

namespace PrilaDex.Common.Metadata.API.DTO
{
    /// <summary>How a metadata popup window is presented.</summary>
    public class PopupServicePresentationArgs
    {
        public string Title { get; set; }

        /// <summary>
        /// Width and Height are 0 when left unset, and each enum is its zero value.
        /// </summary>
        public double Width { get; set; }

        public double Height { get; set; }

        public WindowType WindowType { get; set; }

        public WindowLayoutType LayoutType { get; set; }

        public bool IsSingleInstanceWindow { get; set; }

        public bool Topmost { get; set; }
    }
}

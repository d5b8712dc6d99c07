/*
 * Pairs a standard image with a title; this is the display definition that MainMenuPosition and
 * SubMenuPosition hold.
 */
using System.Drawing;

namespace PrilaDex
{
    public sealed class MenuPosition : TwoElementContainer<Image, string>, IMenuPosition, IImageAndTitle
    {
        public MenuPosition(Image standardImage, string title)
            : base(standardImage, title)
        { }

        public Image StandardImage
        {
            get { return Param1; }
        }

        public string Title
        {
            get { return Param2; }
        }
    }
}

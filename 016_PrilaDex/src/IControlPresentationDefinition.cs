/*
 * Styling for one element kind: a background given as a colour or as an image with a layout, a
 * secondary colour, and a foreground colour and font, all as WinForms drawing types.
 */
using System.Drawing;
using System.Windows.Forms;

namespace PrilaDex
{
    public interface IControlPresentationDefinition
    {
        SpecificAppElementBackgroundStyle BackgroundStyle { get; }
        Image BackgroundImage { get; }
        ImageLayout BackgroundImageLayout { get; }
        Color BackgroundColor { get; }
        Color BackgroundSecondaryColor { get; }
        Color ForegroundColor { get; }
        Font ForegroundFont { get; }
    }
}

/*
 * A title plus a standard image, shared by the navigation bar element, element group and group
 * contracts.
 */
using System.Drawing;

namespace PrilaDex
{
    public interface IImageAndTitle
    {
        string Title { get; }
        Image StandardImage { get; }
    }
}

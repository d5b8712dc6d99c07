/*
 * Marks a type that exposes a layout drop-down view model.
 */
using PrilaDex.Handel.ApplicationLayer.ViewModels;

namespace PrilaDex.Handel.ApplicationLayer.Interfaces
{
    public interface ILayoutDropDownCompatibable
    {
        LayoutDropDownViewModel LayoutDropDownViewModel { get; }
    }
}

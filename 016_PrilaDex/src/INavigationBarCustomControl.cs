/*
 * Custom control for a navigation bar group that raises LinkClicked with the clicked element.
 */
using System.Windows.Forms;

namespace PrilaDex
{
    public interface INavigationBarCustomControl
    {
        Control Control { get; }
        event NavBarElementClick LinkClicked;
    }
}

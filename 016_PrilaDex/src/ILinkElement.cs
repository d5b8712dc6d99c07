/*
 * A named link, optionally tied to a functionality, that acts when it is selected.
 */
using System.Windows.Forms;

namespace PrilaDex
{
    public interface ILinkElement
    {
        string Name { get; }

        ApplicationFuncionality? Functionality { get; }

        void PerformSelection(Control parentControl);
    }
}

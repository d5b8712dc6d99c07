/*
 * A closable control with a title, a tool style flag, a minimal size and a help keyword.
 */
using System.Windows.Forms;

namespace PrilaDex
{
    public interface IOpenableControl : ICustomShowControl, ISizeControlledElement, IHelpInfo
    {
        string Title { get; }
        bool ToolStyle { get; }
    }
}

/*
 * Pairs a WinForms control with the cancelable close contract.
 */
using System.Windows.Forms;

namespace PrilaDex
{
    public interface ICustomShowControl : ICancelableClosable
    {
        Control Control { get; }
    }
}

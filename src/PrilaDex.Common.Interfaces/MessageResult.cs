using System;

namespace PrilaDex.Common.Interfaces
{
    /// <summary>
    /// The answer of a message box; a check box on the box adds its flag to the button's value.
    /// </summary>
    [Flags]
    public enum MessageResult
    {
        None = 0,
        OK = 1,
        Cancel = 2,
        Yes = 4,
        No = 8,
        Abort = 16,
        Retry = 32,
        Ignore = 64,
        Continue = 128,
        Save = 256,
        CheckBoxChecked = 0x10000,
        CheckBoxSelected = CheckBoxChecked,
    }
}

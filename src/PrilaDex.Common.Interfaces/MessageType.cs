using System;

namespace PrilaDex.Common.Interfaces
{
    /// <summary>
    /// The kind of a message (its icon and colour); WithCheckBoxAndText adds a check box to a box.
    /// </summary>
    [Flags]
    public enum MessageType
    {
        None = 0,
        Information = 1,
        Warning = 2,
        Error = 4,
        Question = 8,
        Help = 16,
        ChangesNotSaved = 32,
        NoIcon = 64,
        Licence = 128,
        Alert = 256,
        WithCheckBoxAndText = 0x10000,
    }
}

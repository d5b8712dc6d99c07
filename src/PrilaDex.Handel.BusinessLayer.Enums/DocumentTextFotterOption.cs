// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers.
using System;

namespace PrilaDex.Handel.BusinessLayer.Enums
{
    /// <summary>The sources of an e-invoice's footer texts: the bits of the footer setting's selector (TextStopka),
    /// as its settings view sets them (0x01 note, 0x02 description, 0x04 a chosen own field, 0x08 the user's text).</summary>
    [Flags]
    public enum DocumentTextFotterOption : byte
    {
        Note = 0x01,
        Description = 0x02,
        Attribute = 0x04,
        CustomText = 0x08
    }
}

// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers and from the Handel DAL mappings.
using System;
using System.Collections.Generic;

namespace PrilaDex.Handel.BusinessLayer.Consts
{
    /// <summary>The bits of the footer setting's selector (the settings view reads 0x01, 0x02, 0x04, 0x08).</summary>
    [Flags]
    public enum KsefAdditionalSettingsSaleDocumentFooterEnum : byte
    {
        IsDocumentNote = 0x01,
        IsDocumentDescription = 0x02,
        IsSelectedDocumentField = 0x04,
        IsUserText = 0x08
    }
}

// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers and from the Handel DAL mappings.
using System;
using System.Collections.Generic;

namespace PrilaDex.Handel.BusinessLayer.Enums
{
    /// <summary>
    /// The self-billing footer setting's selector: a bit mask of the footer's sources (the settings screen sets and
    /// clears single bits, the FA(3) invoice reads note 1, description 2, selected field 4, user text 8); Empty is
    /// no bit. Kept in a byte, as the screen reads the stored number.
    /// </summary>
    [Flags]
    public enum KsefAdditionalSettingsDocumentOwnInvoicingFooterEnum : byte
    {
        Empty = 0x00,
        DocumentNote = 0x01,
        DocumentDescription = 0x02,
        SelectedDocumentField = 0x04,
        UserText = 0x08
    }
}

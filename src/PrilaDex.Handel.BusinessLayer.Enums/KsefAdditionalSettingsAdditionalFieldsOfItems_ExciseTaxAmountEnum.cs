// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers and from the Handel DAL mappings.
using System;
using System.Collections.Generic;

namespace PrilaDex.Handel.BusinessLayer.Enums
{
    public enum KsefAdditionalSettingsAdditionalFieldsOfItems_ExciseTaxAmountEnum
    {
        Nie_przekazuj,
        Przekaż_dane_z_edytowanej_pozycji_sprzedaży,
        Przekaż_z_karty_towaru,
        // The settings screen keys the document-line fields by selector 1 and the product fields by 2.
        DocumentPositionOwnField = Przekaż_dane_z_edytowanej_pozycji_sprzedaży,
        ProductOwnField = Przekaż_z_karty_towaru
    }
}

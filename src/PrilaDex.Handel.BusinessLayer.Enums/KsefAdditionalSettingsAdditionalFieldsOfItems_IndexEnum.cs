// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers and from the Handel DAL mappings.
using System;
using System.Collections.Generic;

namespace PrilaDex.Handel.BusinessLayer.Enums
{
    public enum KsefAdditionalSettingsAdditionalFieldsOfItems_IndexEnum
    {
        DocumentPositionOwnField,
        ProductOwnField,
        Przekaż_dane_z_pozycji_sprzedaży,
        Nie_przekazuj,
        NotSent,
        Przekaż_dane_z_edytowanej_pozycji_sprzedaży,
        Przekaż_z_karty_towaru,
        Przekaż_dane_z_kodu_kontrahenta,
        PositionsLines,
        BuyersForeignCodePositionsLines,
        SupplierProductCode,
        BuyerProductCode
    }
}

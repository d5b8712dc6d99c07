// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers and from the Handel DAL mappings.
using System;
using System.Collections.Generic;

namespace PrilaDex.Handel.BusinessLayer.Enums
{
    public enum KsefAdditionalSettingsAdditionalFieldsOfItems_GtinEnum
    {
        Przekaż_kod_kreskowy_GTIN_EAN_z_kartoteki_towaru__tylko_dla_opakowania_oznaczonego_jako_Karta_towaru_podstawowego,
        Nie_przekazuj,
        DocumentPositionOwnField,
        ProductOwnField,
        Przekaż_dane_z_edytowanej_pozycji_sprzedaży,
        Przekaż_z_karty_towaru,
        Sage,
        PositionsLines,
        BarcodeEAN_GTIN
    }
}

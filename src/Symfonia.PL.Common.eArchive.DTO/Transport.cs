namespace Symfonia.PL.Common.eArchive.DTO
{
    /// <summary>The kind of transport in the KSeF structure: Item1 road, Item2 rail, Item3 air, Item4 sea, Item5 inland
    /// waterway, Item6 post, Item7 fixed installation, Item8 other.</summary>
    public enum RodzajTransportu
    {
        Item1 = 1, Item2 = 2, Item3 = 3, Item4 = 4, Item5 = 5, Item6 = 6, Item7 = 7, Item8 = 8
    }

    /// <summary>The kind of cargo packaging in the KSeF structure.</summary>
    public enum Ladunek
    {
        BANKA = 1, BECZKA = 2, BUTLA = 3, KARTON = 4, KANISTER = 5, KLATKA = 6, KONTENER = 7, KOSZ = 8, LUBIANKA = 9,
        OPAKOWANIE_ZBIORCZE = 10, PACZKA = 11, PAKUNEK = 12, PALETA = 13, POJEMNIK = 14, POJEMNIK_MASOWE_STALE = 15,
        POJEMNIK_MASOWE_PLYNNE = 16, PUDELKO = 17, PUSZKA = 18, SKRZYNIA = 19, WOREK = 20
    }
}

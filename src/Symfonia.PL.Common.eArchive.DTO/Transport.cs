/*
 * Enums for the KSeF codes of the transport kind and the cargo packaging, whose numbers are what
 * the schema codes by. The FA(2) transport leg holds both as nullable fields, so an unset kind is
 * null rather than zero.
 */
namespace Symfonia.PL.Common.eArchive.DTO
{
    /// <summary>The kind of transport in the KSeF structure, by its code (Item1..Item8); the FA(2) service names
    /// the codes.</summary>
    public enum RodzajTransportu
    {
        Item1 = 1, Item2 = 2, Item3 = 3, Item4 = 4, Item5 = 5, Item6 = 6, Item7 = 7, Item8 = 8,
        /// <summary>
        /// The named members are aliases of the Item codes, so MORSKI and Item1 are the same value
        /// and compare equal. Item6 has no name here. ToString on an aliased value may give either
        /// name.
        /// </summary>
        MORSKI = Item1, KOLEJOWY = Item2, DROGOWY = Item3, LOTNICZY = Item4, POCZTOWY = Item5,
        INSTALACJE_PRZESYLOWE = Item7, ZEGLUGA_SRODLADOWA = Item8
    }

    /// <summary>The kind of cargo packaging in the KSeF structure.</summary>
    public enum Ladunek
    {
        BANKA = 1, BECZKA = 2, BUTLA = 3, KARTON = 4, KANISTER = 5, KLATKA = 6, KONTENER = 7, KOSZ = 8, LUBIANKA = 9,
        OPAKOWANIE_ZBIORCZE = 10, PACZKA = 11, PAKUNEK = 12, PALETA = 13, POJEMNIK = 14, POJEMNIK_MASOWE_STALE = 15,
        POJEMNIK_MASOWE_PLYNNE = 16, PUDELKO = 17, PUSZKA = 18, SKRZYNIA = 19, WOREK = 20,
        // the kinds of goods that the FA(3) service names
        ArtykulyDokumentujaceSciecieDrzew = 21, ArtykulyRzeznicze = 22, Ciecz = 23, Gaz = 24, ProduktyDlaMlodychZwierzat = 25,
        /// <summary>
        /// Values 21 to 40 continue straight after WOREK = 20 with no gaps or repeats, so each
        /// member maps to one distinct number.
        /// </summary>
        ProduktySypkie = 26, PrzesyłkiElementarne = 27, ŚwiezeLubSchłodzonePrzetworyZPodrobow = 28,
        ŚwiezeLubSchłodzonePrzetworyZMiesa = 29, TowaryOporoweTransportoweLubUrządzeniaWChłodnictwieLubKlimatyzacji = 30,
        TowaryOporoweTransportoweLubUrządzeniaWChłodnictwieLubKlimatyzacjiKlasaT1 = 31,
        TowaryOporoweTransportoweLubUrządzeniaWChłodnictwieLubKlimatyzacjiKlasaT2 = 32,
        TowaryOporoweTransportoweLubUrządzeniaWChłodnictwieLubKlimatyzacjiKlasaT3 = 33,
        TowaryOporoweTransportoweLubUrządzeniaWChłodnictwieLubKlimatyzacjiKlasaT4 = 34,
        TowaryOporoweTransportoweLubUrządzeniaWChłodnictwieLubKlimatyzacjiKlasaT5 = 35,
        TowaryOporoweTransportoweLubUrządzeniaWChłodnictwieLubKlimatyzacjiKlasaT6 = 36,
        TowaryWTemperaturze15TransportowaneBezJejRegulacji = 37, TranportWszkoJezdnyLubOdpadyPrzemyslowe = 38,
        TransportZwierzatMlodych = 39, ŻywnośćPodobnaDoArtykulowOgrzewczych = 40
    }
}

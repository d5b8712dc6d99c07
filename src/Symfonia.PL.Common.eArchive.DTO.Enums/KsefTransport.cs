/*
 * Two enums give each transport kind and each cargo of a transport order a fixed number, and each
 * base member a Polish Description text for display; aliases that the e-invoice services map from
 * reuse an existing number, so any of a value's names stores and compares as the same number.
 */
using System.ComponentModel;

namespace Symfonia.PL.Common.eArchive.DTO.Enums
{
    /// <summary>The transport kind stored with a document's transport order (the numbers are the indices that the
    /// delivery settings list: 9 is the other transport); the names the e-invoice services map from share them.</summary>
    public enum KsefTransportV2RodzajTransportu
    {
        [Description("Morski")] Morski = 1,
        [Description("Kolejowy")] Kolejowy = 2,
        [Description("Drogowy")] Drogowy = 3,
        [Description("Powietrzny")] Powietrzny = 4,
        [Description("Rurociągowy")] Rurociagowy = 5,
        [Description("Ręcznie")] Recznie = 7,
        [Description("Konno")] Konno = 8,
        [Description("Inny")] Inny = 9,
        /// <summary>
        /// From here on the aliases have no Description and share a number with a base member, so
        /// Enum.ToString or a display lookup on 4 may yield Powietrzny or Lotniczy, as which name
        /// is returned for a shared value is not defined; compare by value, not by name.
        /// </summary>
        Lotniczy = Powietrzny,
        MorskieILodowce = Morski,
        StaleInstalacjePrzesylowe = Rurociagowy,
        Stacjonarny = Rurociagowy,
        Other_transport = Inny,
        /// <summary>
        /// PrzesylkaPocztowa and ZeglugaSrodladowa take new numbers 10 and 11, past Inny, and
        /// Srodladowy then shares 11.
        /// </summary>
        PrzesylkaPocztowa = 10,
        ZeglugaSrodladowa = 11,
        Srodladowy = ZeglugaSrodladowa
    }

    /// <summary>The cargo stored with a document's transport order (the numbers are the indices that the delivery
    /// settings list: 21 is the other cargo); the packaging and goods kinds the e-invoice services map from follow.</summary>
    public enum KsefTransportV2Ladunek
    {
        [Description("Materiały")] Materialy = 1,
        [Description("Energia")] Energia = 2,
        [Description("Palety ABC")] PalletABC = 3,
        [Description("Wszystko")] Wszystko = 4,
        [Description("System")] Sytem = 5,
        [Description("Paliwo do silnika lotniczego")] PaliwoDoSilnikaLotniczego = 6,
        [Description("Towar gazowy")] TowarGazowy = 7,
        [Description("Chemikalia")] Chemikalia = 8,
        [Description("Żywność")] Zywnosc = 9,
        [Description("Pasażerowie i bagaż")] PasazerowieIBagaz = 10,
        [Description("Inne")] Inne = 11,
        [Description("Zwierzęta")] Zwierzeta = 12,
        [Description("Płyny")] Plyny = 13,
        [Description("Drewno")] Drewno = 14,
        [Description("Materiały budowlane")] MateralyBudowlane = 15,
        [Description("Kontener")] Kontener = 16,
        [Description("Ładunki")] Ladunki = 17,
        [Description("Pojazdy samochodowe")] PojazdySamochodowe = 18,
        [Description("Produkty")] Produkty = 19,
        [Description("Samochody ciężarowe")] SamochodyCiezarowe = 20,
        /// <summary>
        /// Others (21) is the catch-all cargo; its Description reads differently from its name.
        /// </summary>
        [Description("Inny ładunek")] Others = 21,
        /// <summary>
        /// From Banka on, members have no Description and count up by one from 22: Beczka is 23,
        /// Paleta 33, Worek 40, and the last member 60. Inserting or reordering a name here shifts
        /// every later number that is stored.
        /// </summary>
        Banka = 22, Beczka, Butla, Karton, Kanister, Klatka, Kosz, Lubianka, OpakowanieZbiorcze, Paczka, Pakunek, Paleta,
        Pojemnik, PojemnikMasoweStale, PojemnikMasowePlynne, Pudelko, Puszka, Skrzynia, Worek,
        ArtykulyDokumentujaceSciecieDrzew, ArtykulyRzeznicze, Ciecz, Gaz, ProduktyDlaMlodychZwierzat, ProduktySypkie,
        PrzesyłkiElementarne, ŚwiezeLubSchłodzonePrzetworyZPodrobow, ŚwiezeLubSchłodzonePrzetworyZMiesa,
        TowaryOporoweTransportoweLubUrządzeniaWChłodnictwieLubKlimatyzacji,
        TowaryOporoweTransportoweLubUrządzeniaWChłodnictwieLubKlimatyzacjiKlasaT1,
        TowaryOporoweTransportoweLubUrządzeniaWChłodnictwieLubKlimatyzacjiKlasaT2,
        TowaryOporoweTransportoweLubUrządzeniaWChłodnictwieLubKlimatyzacjiKlasaT3,
        TowaryOporoweTransportoweLubUrządzeniaWChłodnictwieLubKlimatyzacjiKlasaT4,
        TowaryOporoweTransportoweLubUrządzeniaWChłodnictwieLubKlimatyzacjiKlasaT5,
        TowaryOporoweTransportoweLubUrządzeniaWChłodnictwieLubKlimatyzacjiKlasaT6,
        TowaryWTemperaturze15TransportowaneBezJejRegulacji, TranportWszkoJezdnyLubOdpadyPrzemyslowe,
        TransportZwierzatMlodych, ŻywnośćPodobnaDoArtykulowOgrzewczych
    }
}
